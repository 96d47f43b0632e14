/*
 * A composition option row in the nature screen. It fetches the NatureStage script at start and
 * shows its kit sprite. It keeps a single selection by storing itself in NatureStage.selectCompose
 * and swapping background sprites. KitInfo opens a kit detail window and hides the stage until
 * return.
 */
using UnityEngine;

public class ListItem_GameKitCompose : MonoBehaviour
{
	public string code;
	public UISprite bg;
	public UISprite kit;
	public UILabel Label_title;
	public UILabel Label_price;
	public UILabel Label_context;
	public int needPrice;

	public string priceType;

	private GameObject _stage;

	private NatureStage _script;

	void Start ()
	{
		_stage = GameObject.Find ("NatureStage");
		_script = _stage.GetComponent<NatureStage> ();
		kit.spriteName = _script.showKitSprite (code);
	}

	void Button_OnClick_Item ()
	{ 
		// The previous selection must carry this component, and its background goes back to normal
		// before this row is marked.
		if (_script.selectCompose != null) {
			_script.selectCompose.GetComponent<ListItem_GameKitCompose> ().bg.spriteName = "select_normal";
		}
		_script.selectCompose = this.gameObject;
		
		bg.spriteName = "select_select";
	}

	/// <summary>
	/// 卡片详细
	/// </summary>
	private void KitInfo(){

		Debug.Log ("code=" + code);

		if (!string.IsNullOrEmpty (code)) {
			CardKitStage _cardKitStage = UIManager.ShowWindow<CardKitStage> ("CardKitStage", null);
			_cardKitStage.CardCode = code;
			_stage.gameObject.SetActive (false);		
			_cardKitStage.gameObject.transform.localPosition = new Vector3 (0f, 0f, -300f);
			_cardKitStage.ButtonReturnClick += delegate {
				UIManager.HideWindow("CardKitStage");
				_stage.gameObject.SetActive(true);
			};
		}
	}
}
