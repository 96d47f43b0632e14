/*
 * A tavern card row that shows an icon, content and a title with a localized suffix. On click it
 * runs the base row handling, then reports its card code through OnListItemClick.
 */
using UnityEngine;

public class ListItem_FreeBattleCard : ListItemBase {
	
	public event ListItemClick OnListItemClick;

	public UILabel Label_Content;
	public UILabel Label_Title;
	public UISprite Sprite_Icon;

	/// <summary>
	/// 酒馆卡牌的code
	/// </summary>
	private string _code;

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetInfo(string code, string icon ,string content,string title){
		_code = code;
		Sprite_Icon.spriteName = icon;
		Label_Content.text = content;
		Label_Title.text = title + LanguageManager.GetLanguage("000,003");
	}

	void Button_OnClick_Item (GameObject obj)
	{
		base.Button_OnClick_Item ();
		if (OnListItemClick != null) {
			OnListItemClick(new string[] {_code});
		}
	}
	
}
