/*
 * Declares the string-array click delegate shared by list rows, and a legion list row that fills
 * its labels from a parameter array and keeps one selected row among its siblings.
 */
using UnityEngine;

public delegate void ListItemClick(params string[] param);

/// <summary>
/// 军团列表项脚本
/// </summary>
public class LegionListItem : MonoBehaviour
{
	public UILabel 	BJGuildLabel;
	public UILabel 	LegionIntroLabel;
	public UILabel 	LegionLvLabel;
	public UILabel 	LegionMasterLabel;
	public UILabel 	LegionNameLabel;
	public UISprite BgSprite;

	public Item_LegionLogo LegionLogo;

	public string 		LegionID;

	public event ListItemClick OnClickEvent;

	bool 				_isSelected;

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

	/// <summary>
	/// Index 0 is the legion ID, index 1 is the logo input, and indexes 2 to 6 are the labels.
	/// Index 5 is shown and also parsed as the logo level, so it must be numeric.
	/// </summary>
	public void SetData (params string[] param)
	{
		LegionLogo.InitUI (param [1], int.Parse (param [5]));
		BJGuildLabel.text = LanguageManager.GetLanguage ("300,140") + param [2];
		LegionNameLabel.text = LanguageManager.GetLanguage ("300,141") + param [3];
		LegionMasterLabel.text = LanguageManager.GetLanguage ("300,142") + param [4];
		LegionLvLabel.text = LanguageManager.GetLanguage ("300,143") + param [5];
		LegionIntroLabel.text = LanguageManager.GetLanguage ("300,144") + param [6];
		LegionID = param [0];
	}

	void OnClickFunction (GameObject obj)
	{
		// Siblings are found under the clicked object's parent, so only rows sharing that parent
		// are deselected.
		LegionListItem[] listItems = obj.transform.parent.GetComponentsInChildren<LegionListItem> ();
		foreach (LegionListItem item in listItems) {
			if (item.IsSelected) {
				item.IsSelected = false;
			}
		}
		IsSelected = true;
		if (OnClickEvent != null) {
			OnClickEvent (new string[] { LegionID });
		}
	}
}
