/*
 * A legion member row that fills its labels and portrait from a ten-item parameter array and marks
 * whether a gift was sent to other members. It keeps one selected row among its siblings and
 * raises a click event with the member's details.
 */
using UnityEngine;

/// <summary>
/// 军团成员列表项脚本
/// </summary>
public class LegionMemberItem : MonoBehaviourBase
{
	public UILabel		PlayerNameLabel;
	public UILabel		PlayerLvLabel;
	public UILabel		PostLabel;
	public UILabel		JoinTimeLabel;
	public UILabel 		PrestigeLabel;
	public UILabel		ContributionLabel;
	public UILabel		LastLoginTimeLabel;
	public UITexture	Portrait;
	public UISprite		BgSprite;
	public UITexture	PresentIcon;

	string				PlayerId;

	public event ListItemClick OnClickEvent;
	
	bool				_isSelected;

	void Start ()
	{
	}

	public bool IsSelected {
		get { return _isSelected; }

		set {
			_isSelected = value;
			if (_isSelected) {
				BgSprite.spriteName = "select_select";
			} else {
				BgSprite.spriteName = "select_normal";
			}
		}
	}

	void Update() {
		UpdateGifFrames();
	}

	/// <summary>
	/// The indexes are: 0 name, 1 level, 2 post, 3 join time, 4 contribution, 5 last login, 6
	/// player ID, 7 head icon, 8 gift flag, 9 prestige.
	/// </summary>
	public void SetData (params string[] param)
	{
		PlayerNameLabel.text = param [0];
		PlayerLvLabel.text = LanguageManager.GetLanguage ("100,014") + "：" + param [1];
		PostLabel.text = LanguageManager.GetLanguage ("300,147") + "：" + param [2];
		JoinTimeLabel.text = LanguageManager.GetLanguage ("300,148") + param [3];
		ContributionLabel.text = LanguageManager.GetLanguage ("300,150") + "：" + param [4];
		LastLoginTimeLabel.text = LanguageManager.GetLanguage ("300,149") + param [5];
		PrestigeLabel.text = LanguageManager.GetLanguage ("300,158") + param [9];
		PlayerId = param [6];

		// For the player's own row no gift texture is loaded, so the icon keeps its current
		// texture.
		if (PlayerId != GameSystem.Self.PlayerId) {
			if(param [8] == "1") {
				PresentIcon.mainTexture = Resources.Load("Texture/Icon/yizengsong") as Texture;
			}
			else {
				PresentIcon.mainTexture = Resources.Load("Texture/Icon/weizengsong") as Texture;
			}
			PresentIcon.MakePixelPerfect();
		}

		PresentIcon.MakePixelPerfect();

		AssetBundleUntils.LoadHeadTexture(param [7],Portrait);
	}

	void OnClickFunction (GameObject obj)
	{
		LegionMemberItem[] listItems = obj.transform.parent.GetComponentsInChildren<LegionMemberItem> ();
		foreach (LegionMemberItem item in listItems) {
			if (item.IsSelected) {
				item.IsSelected = false;
			}
		}
		IsSelected = true;
		if (OnClickEvent != null) {
			// The clicked object's name must be at least six characters long; everything after the
			// sixth character is sent between the player ID and the name.
			OnClickEvent (new string[] { PlayerId, obj.name.Substring (6), PlayerNameLabel.text });
		}
	}

	public void SetItemActive(bool active) {
		// Toggles only the first child and leaves this object active.
		transform.GetChild(0).gameObject.SetActive(active);
	}
}
