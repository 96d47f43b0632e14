/*
 * A shop row that shows an item's price, a limited-date note, a first five-star marker and a
 * free-claim countdown. SetInfo fills everything and, for free items with time left, starts
 * UpdateFreeTimer once per second. At zero the timer swaps the price for the free badge and stops
 * itself. Clicking records the row in GameMarketStage.Selected_GameMarket and reports its code.
 */
using UnityEngine;

public class ListItem_GameMarket : ListItemBase
{
	
	#region 一级控件

	public UILabel Label_Content;
	public UILabel Label_Note;
	public UILabel Label_Price;
	public UILabel Label_PriceValue;
	public UILabel Label_Title;
	public UISprite Sprite_Icon;
	
	public GameObject Sprite_LimitDate;
	public GameObject Sprite_FirtFiveStar;

	public GameObject Texture_Free;
	public UILabel	  Label_FreeGetTime;

	public string ConsumeValue = string.Empty;

	#endregion
	
	public event ListItemClick OnListItemClick;

	/// <summary>
	/// 道具code
	/// </summary>
	private string _code = string.Empty;

	/// <summary>
	/// A value of -1 means no countdown, and UpdateFreeTimer ignores negative values.
	/// </summary>
	public long FreeTime = -1;

	void Start ()
	{

	}
	
	public override void Button_OnClick_Item ()
	{
		base.Button_OnClick_Item ();
		GameMarketStage.Selected_GameMarket = this;
		if (OnListItemClick != null) {
			OnListItemClick (new string[] { _code });
		}
	}

	public void UpdateFreeTimer(){
		// Each call shows the remaining time and then decrements it. Starting from 3, the label
		// shows the times for 3, 2 and 1, and the fourth call, at 0, shows the free badge.
		if (FreeTime > 0) {
			Label_FreeGetTime.text = "[ff0000]" + CommonUntils.GetRemainTimeString (FreeTime) +  LanguageManager.GetLanguage ("100,168");
			FreeTime--;
		} else if (FreeTime == 0) {
			Label_FreeGetTime.text = string.Empty;
			Texture_Free.SetActive(true);
			Label_Price.gameObject.SetActive(false);
			Label_PriceValue.gameObject.SetActive(false);

			CancelInvoke("UpdateFreeTimer");
		}
	}

	public void SetInfo (string code, string name, string content, string consumeType, int consumeValue, string dateStart, string dateEnd, int buyTimes,int totalBuyTimes,int firstStartFive,string resourceCode,bool isFree,long freeTime)
	{
		Sprite_FirtFiveStar.SetActive(firstStartFive == 1);
		_code = code;
		Sprite_Icon.spriteName = resourceCode;
		Label_Title.text = name;
		Label_Content.text = content;
		Label_PriceValue.text = "[ffe288]" + consumeValue;
		ConsumeValue = consumeValue.ToString ();

		string _date = string.Empty;

		// With both dates the note reads start-end, and with only a start it ends in a hyphen.
		// With neither, the note is empty and the limit marker is left as it was.
		if (!string.IsNullOrEmpty (dateStart)) {
			_date += dateStart + "-";
		}
		if (!string.IsNullOrEmpty (dateEnd)) {
			_date += dateEnd;
		}
		if (!string.IsNullOrEmpty (_date)) {
			Sprite_LimitDate.SetActive(true);
			_date = "[ffff00]" + LanguageManager.GetLanguage ("100,100") + ":" + _date;
		}
		Label_Note.text = _date;

		// An unlisted consume type leaves Label_Price unchanged.
		switch (consumeType) {

		case "20000001":
			Label_Price.text = LanguageManager.GetLanguage ("000,004");
			break;
		case "20000004":
			Label_Price.text = LanguageManager.GetLanguage ("000,001");
			break;
		case "20000002":
			Label_Price.text = LanguageManager.GetLanguage ("000,003");
			break;
		}
		if (isFree) {

			FreeTime = freeTime;

			if(freeTime == 0){
				Texture_Free.SetActive(true);
				Label_Price.gameObject.SetActive(false);
				Label_PriceValue.gameObject.SetActive(false);
			}else{
				InvokeRepeating("UpdateFreeTimer",0.2f,1.0f);
			}

		}
	}
}
