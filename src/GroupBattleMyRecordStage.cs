/*
 * Shows the player's own group battle summary. Start sends BattleGroup_My and InitStage renders
 * the reply: the logo, labels, a title and result texture chosen by code, and one prize row for
 * each node of table 8.
 */
using UnityEngine;
using CommonTool.Xml;

public class GroupBattleMyRecordStage : StageBase
{
	#region INSPECTOR_FIELD
	public UILabel Label_Name;
	public UILabel Label_Lv;
	public UILabel Label_PlayerCount;
	public UILabel Label_WinRate;
	public UILabel Label_BattleCount;
	public UITexture Texture_Result;
	public UITexture Texture_Title;
	public UIGrid PrizeItem;
	public GameObject GroupItem;
	#endregion
	#region MONOBEHAVIOUR_METHOD

	void Start ()
	{
		WCFManager.SendToServer (this, "BattleGroup_My", "_loginKey", GameSystem.Self.LoginKey);
	}
	#endregion
	#region PUBLIC_METHOD
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case"BattleGroup_My":
			InitStage (_result);
			break;
		}
	}
	#endregion
	#region PRIVATE_METHOD
	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		Item_LegionLogo legionLogo = UIManager.InistateGameObject<Item_LegionLogo> ("Component/Item_LegionLogo", "Item_JuntuanLogo", GroupItem,new Vector3(-376.4f,150.87f,-70f),Vector3.one);
		// Field 3 serves both as the logo's level and as the text of the level label.
		legionLogo.InitUI (_result.GetValue (1), System.Convert.ToInt32 (_result.GetValue (3)));
		Label_Lv.text = LanguageManager.GetLanguage ("300,018") + ":" + _result.GetValue (3);
		// Field 0 "0" and "1" pick a title texture. Any other value keeps the texture already set.
		if (_result.GetValue (0) == "0") {
			Texture_Title.mainTexture = Resources.Load<Texture> ("Texture/title/taotaisai");
		} else if (_result.GetValue (0) == "1") {
			Texture_Title.mainTexture = Resources.Load<Texture> ("Texture/title/zhengbasai");
		}
		Texture_Title.MakePixelPerfect ();
		Label_Name.text = _result.GetValue (2);
		Label_PlayerCount.text = LanguageManager.GetLanguage ("100,141") + ":" + _result.GetValue (4);
		Label_WinRate.text = LanguageManager.GetLanguage ("300,019") + ":" + _result.GetValue (5) + "%";
		Label_BattleCount.text = LanguageManager.GetLanguage ("100,126") + ":" + _result.GetValue (6);
		// Field 7 "2" loads jinji, "3" loads taotai, and any other value loads zhandouzhong.
		if (_result.GetValue (7) == "2") {
			//win
			Texture_Result.mainTexture = Resources.Load<Texture> ("Texture/icon/jinji");
		} else if (_result.GetValue (7) == "3") {
			Texture_Result.mainTexture = Resources.Load<Texture> ("Texture/icon/taotai");
		} else {
			Texture_Result.mainTexture = Resources.Load<Texture> ("Texture/icon/zhandouzhong");
		}
		Texture_Result.MakePixelPerfect ();
		XmlNode node = _result.GetTable (8);
		int count = node.ChildNodes.Count;
		int index = 0;
		foreach (XmlNode itemNode in node) {
			// Each prize row reads attributes a and b, and the rows are named by one-based
			// position out of the count.
			ListItem_GroupBattleAward itemSupport = UIManager.InistateGameObject<ListItem_GroupBattleAward> ("Component/ListItem_GroupBattleAward", CommonUntils.GetListItemNameByListCount("ListItem_GroupBattleAward", index + 1, count), PrizeItem, new Vector3 (0, 0, -10F), new Vector3 (1, 1, 1));
			itemSupport.SetInfo (itemNode.Attributes ["a"].Value, itemNode.Attributes ["b"].Value);
			index ++;
		}
		PrizeItem.repositionNow = true;
	}
	#endregion
	#region EVENT_HANDLER
	public void OnClickFunction (GameObject obj)
	{
		switch (obj.name) {
		case"Button_Return":
			UIManager.Back ();
			break;
		}
	}
	#endregion
}
