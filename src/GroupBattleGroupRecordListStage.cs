/*
 * Shows the player's group record: name, level, win rate, fight count, logo and a list of entries.
 * Start either renders a reply that another stage stored in WcfValue or sends BattleGroup_Self;
 * both go through InitStage. Clicking a list icon remembers a group ID, and the fight-record
 * button then asks for that group's BattleGroup_BattleLog and passes the reply to
 * GroupBattleStage.
 */
using UnityEngine;
using CommonTool.Xml;

public class GroupBattleGroupRecordListStage : StageBase
{
	#region COMPONENT
	public UILabel Label_Name;
	public UILabel Label_Lv;
	public UILabel Label_WinPercent;
	public UILabel Label_FightCount;
	public UILabel Label_Title;
	public UIGrid grid;
	public UITexture Texture_FightRecordBtn;
	public UITexture Texture_Title;
	public GameObject Anchor;
	#endregion
	#region PRIVATE_FIELD
	/// <summary>
	/// GroupBattleOpponentStage fills this with its BattleGroup_Self reply. When it is set, Start
	/// sends no request and creates no mask.
	/// </summary>
	public WCFValue WcfValue;
	/// <summary>
	/// Stays empty until a list icon is clicked, and until then the fight-record button does
	/// nothing.
	/// </summary>
	string _selectGroupID;
	#endregion 
	#region MONOBEHAVIOUR_MESSAGE

	void Start ()
	{
		Label_Title.text = LanguageManager.GetLanguage("100,124");
		Texture_FightRecordBtn.MakePixelPerfect ();
		Texture_Title.MakePixelPerfect ();
		if (WcfValue == null) {
			GameMask.CreateMask ();
			WCFManager.SendToServer (this, "BattleGroup_Self", "_loginKey", GameSystem.Self.LoginKey);
		} else {
			InitStage (WcfValue);
		}
	}
	#endregion
	#region PRIVATE_METHOD
	#endregion
	#region PUBLIC_METHOD
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case "BattleGroup_Self":
			InitStage (_result);
			break;
		case "BattleGroup_BattleLog":
			// Opens the battle stage and hands it the log reply.
			GroupBattleStage stage = UIManager.Change<GroupBattleStage> ("GroupBattleStage", this.gameObject, true);
			stage.WcfValue = _result;
			break;
		}
	}
	#endregion
	#region EVENT_HANDLER
	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		Label_Name.text = _result.GetValue (1);
		// Reply layout: 0 logo value, 1 name, 2 level (also passed to the logo as an int), 3 win
		// rate, 4 fight count, table 5 entries.
		Label_Lv.text = LanguageManager.GetLanguage ("100,125") + ":" + _result.GetValue (2);
		Label_WinPercent.text = LanguageManager.GetLanguage ("300,019") + ":" + _result.GetValue (3) ;
		Label_FightCount.text = LanguageManager.GetLanguage ("100,126") + ":" + _result.GetValue (4);
		Item_LegionLogo legionLogo = UIManager.InistateGameObject<Item_LegionLogo> ("Component/Item_LegionLogo","Item_JuntuanLogo",Anchor,new Vector3(-280f,158f,-10f),Vector3.one);
		legionLogo.InitUI (_result.GetValue (0), System.Convert.ToInt32 (_result.GetValue (2)));
		int index = 0;
		int count = _result.GetTable (5).ChildNodes.Count;
		foreach (XmlNode item in _result.GetTable(5)) {
			// The helper gets a one-based position and the total. For example, the third of five
			// rows gets (3, 5).
			ListItem_GroupRecord itemRecordReport = UIManager.InistateGameObject<ListItem_GroupRecord> ("Component/ListItem_GroupRecord", CommonUntils.GetListItemNameByListCount ("ListItem_GroupRecord", index + 1, count), grid.transform.gameObject);
			// Attribute "e" is not read.
			itemRecordReport.SetInfo (item.Attributes["a"].Value, item.Attributes["b"].Value, item.Attributes["c"].Value, item.Attributes["d"].Value, 
			                         item.Attributes["f"].Value, item.Attributes["g"].Value, item.Attributes["h"].Value);
			itemRecordReport.OnIconClickEvent += new ListItemClick (_listItemScript_OnIconClickEvent);
			index ++;
		}
		grid.repositionNow = true;
	}

	void _listItemScript_OnIconClickEvent (params string[] paras)
	{
		// The first parameter is taken as the group ID for the log request.
		_selectGroupID = paras [0];
	}

	void OnClickFunction (GameObject _sender)
	{
		switch (_sender.name) {
		case"ReturnButton":
			UIManager.Back ();
			break;
		case"Button_FightRecord":
			if (!string.IsNullOrEmpty(_selectGroupID)) {
				GameMask.CreateMask ();
				WCFManager.SendToServer (this, "BattleGroup_BattleLog","_loginKey", GameSystem.Self.LoginKey,"_groupId", _selectGroupID);
			}
			break;
		}
	}
	#endregion
}
