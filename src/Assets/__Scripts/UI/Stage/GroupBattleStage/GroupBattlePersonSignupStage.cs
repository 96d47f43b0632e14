/*
 * Shows the personal group battle screen. On start it asks the server for page 0 of the group
 * list, and InitStage rebuilds the labels, status images, buttons and grid from each reply. A
 * once-per-second timer counts the stored countdown down, and at zero it resets the draggable
 * panel and asks for page 0 again. The status field of the reply sets _status, which decides
 * whether Button_Signup sends a signup or asks for the battle result. The result, top-sixteen and
 * own-record replies are handed to the next stage, whose InitStage clears the mask raised here.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class GroupBattlePersonSignupStage : StageBase
{
	public UIDraggablePanel DraggablePanel;
	public UIGrid GroupGrid;
	public UILabel Label_BJ;
	public UILabel Label_Condition;
	public UILabel Label_GroupMoney;
	public UILabel Label_LastChampion;
	public UILabel Label_Note;
	public UILabel Label_Timer;
	public UILabel Label_GroupCount;
	public UILabel Label_Rule;
	public UITexture Texture_Signup;
	public UITexture Texture_Guess;
	public UITexture Texture_LastChampion;
	public UITexture Texture_LastChampionContinue;
	public UITexture Texture_GroupStatus;
	public UITexture Texture_MyGroupRecord;
	public UIImageButton Button_Signup;
	public UIImageButton Button_MyGroupRecord;
	public UIImageButton Button_BattleRecord;

	/// <summary>
	/// Set to 1 only when the status field is "1" and field 9 is "0". Every other reply leaves it
	/// at 2, so Button_Signup then asks for the battle result instead of signing up.
	/// </summary>
	int _status;
	public UITexture Texture_Status;
	/// <summary>
	/// Holds the remaining countdown from reply field 0, lowered by one on each UpdateTimer tick.
	/// It is set to 0 when the status is not "1", "2" or "3", which stops the display from ticking.
	/// </summary>
	long _signupTimer;

	void Start ()
	{
		InitLanguage ();
		UIDraggablePanelExtension draggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
		// Paging the panel down requests that page of the list, and the reply goes through
		// InitStage like the first page.
		draggablePanelExtension.OnPageDown = (int pageIndex) =>
		{
			GameMask.CreateMask();
			WCFManager.SendToServer(this, "BattleGroup_Personal", "_loginKey",GameSystem.Self.LoginKey,"_page",pageIndex);
		};
        WCFManager.SendToServer(this, "BattleGroup_Personal", "_loginKey", GameSystem.Self.LoginKey, "_page", "0");
        // Runs first after half a second and then every second, so _signupTimer counts seconds.
        InvokeRepeating("UpdateTimer", 0.5f, 1f);
	}

	void UpdateTimer()
	{
		// At 0 or below nothing happens, so the label keeps its last text until a reply brings a
		// new countdown.
		if (_signupTimer > 0)
		{
			_signupTimer--;
            Label_Timer.text = "[ffc100]" + CommonUntils.GetRemainTimeToStringdhms(_signupTimer);
			// Reaching zero resets the panel's paging and reloads page 0 once. If that reply's
			// field 0 is also 0, the countdown stays stopped.
			if (_signupTimer == 0)
			{
                UIDraggablePanelExtension draggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
                draggablePanelExtension.Init();
                WCFManager.SendToServer(this, "BattleGroup_Personal", "_loginKey", GameSystem.Self.LoginKey, "_page", "0");
			}
		}
	}
	
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case "BattleGroup_Personal":
			InitStage(_result);
			break;
		case "BattleGroup_Personal_Signup":
			// Reloads the view after a signup so the status field can switch the button image and
			// _status to their post-signup values.
			WCFManager.SendToServer(this, "BattleGroup_Personal", "_loginKey",GameSystem.Self.LoginKey);
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,121"));
			break;
		case "BattleGroup_Result":
			// Hands the reply to the new stage through WcfValue so it builds from this data. The
			// top and own-record cases below follow the same pattern.
			GroupBattleOpponentStage opponentStage = UIManager.Change<GroupBattleOpponentStage>("GroupBattleOpponentStage", gameObject, true);
			opponentStage.WcfValue = _result;
			break;
		// 16强
		case "BattleGroup_Top":
			GroupBattleSixteenStage sixteenStage = UIManager.Change<GroupBattleSixteenStage>("GroupBattleSixteenStage", gameObject, true);
			sixteenStage.WcfValue = _result;
			break;
		// 战报
		case "BattleGroup_Self":
			GroupBattleGroupRecordListStage recordStage = UIManager.Change<GroupBattleGroupRecordListStage>("GroupBattleGroupRecordListStage", gameObject, true);
			recordStage.WcfValue = _result;
			break;
		}
	}

	void InitLanguage ()
	{
		Label_Condition.text = LanguageManager.GetLanguage ("100,135");
		Label_Rule.text = LanguageManager.GetLanguage ("100,136");
		Texture_Guess.MakePixelPerfect ();
		Texture_Signup.MakePixelPerfect ();
		Texture_LastChampion.MakePixelPerfect ();
		Texture_LastChampionContinue.MakePixelPerfect ();
		Texture_MyGroupRecord.MakePixelPerfect ();
	}

	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		// Convert.ToInt64 throws on a non-numeric field 0, which aborts the rest of the rebuild.
		_signupTimer = Convert.ToInt64 (_result.GetValue (0));
		Label_LastChampion.text = _result.GetValue (1);
		// An empty champion name is replaced by placeholder text, and Label_BJ is hidden.
		if (string.IsNullOrEmpty (Label_LastChampion.text))
		{
			Label_LastChampion.text = LanguageManager.GetLanguage("100,145");
			Label_BJ.gameObject.SetActive (false);
		}
		Texture_LastChampionContinue.gameObject.SetActive (_result.GetValue (2) == "1");
		Label_BJ.text = LanguageManager.GetLanguage ("100,114") + ":" + _result.GetValue (3);
		Label_GroupCount.text = LanguageManager.GetLanguage ("100,113") + ":" + _result.GetValue (5);
		Label_GroupMoney.text = LanguageManager.GetLanguage ("100,118") + ":" + _result.GetValue (6);
		// Sets defaults first so each status branch only changes what differs: _status is 2, both
		// record buttons and the status image are on, and the group status image is off.
		string status = _result.GetValue (7);
		_status = 2;
		Button_MyGroupRecord.gameObject.SetActive (true);
		Button_BattleRecord.gameObject.SetActive (true);
		Texture_Status.gameObject.SetActive (true);
		Texture_GroupStatus.gameObject.SetActive (false);
		// This is the only branch that can set _status to 1, and only when field 9 is "0". Any
		// other field 9 keeps _status at 2 and shows the alternative button image.
		if (status == "1") { //待报名
			if (_result.GetValue (9) == "0")
			{
				_status = 1;
                Texture_Signup.mainTexture = Resources.Load<Texture>("Texture/btn/canyubaoming");
				Texture_Signup.MakePixelPerfect ();
			}
			else
			{
                Texture_Signup.mainTexture = Resources.Load<Texture>("Texture/btn/jinruzhanchang");
				Texture_Signup.MakePixelPerfect ();
			}
			Texture_Status.gameObject.SetActive (true);
			Texture_Status.mainTexture = Resources.Load<Texture>("Texture/icon/zhunbeizhong");
			Texture_Status.MakePixelPerfect ();
			Label_Note.text = LanguageManager.GetLanguage ("100,148");
		}
		else if (status == "2") //匹配对手
		{
			Texture_Status.gameObject.SetActive (true);
			Texture_Status.mainTexture = Resources.Load<Texture>("Texture/icon/zhunbeizhong");
			Texture_Status.MakePixelPerfect ();
            Texture_Signup.mainTexture = Resources.Load<Texture>("Texture/btn/jinruzhanchang");
			Texture_Signup.MakePixelPerfect ();
			Label_Note.text = LanguageManager.GetLanguage ("100,149");
		}
		else if (status == "3") //开始战斗
		{
			Label_Note.text = LanguageManager.GetLanguage ("100,150");
			Texture_Status.gameObject.SetActive (true);
			InitButton ();
		}
		else
		{
			Label_Note.text = LanguageManager.GetLanguage ("100,147");
			Label_Rule.text = LanguageManager.GetLanguage ("100,151");
			_signupTimer = 0;
		}


		// Field 8 "0" or "1" hides both record buttons. "2" and "3" keep them and show one of two
		// group status images, and any other value leaves the defaults.
		if (_result.GetValue (8) == "0") //战败
		{
			Button_MyGroupRecord.gameObject.SetActive (false);
			Button_BattleRecord.gameObject.SetActive (false);
		}
		else if (_result.GetValue (8) == "1") //正常
		{
			Button_MyGroupRecord.gameObject.SetActive (false);
			Button_BattleRecord.gameObject.SetActive (false);
		}
		else if (_result.GetValue (8) == "2") //晋级
		{
			Texture_GroupStatus.gameObject.SetActive (true);
            Texture_GroupStatus.mainTexture = Resources.Load<Texture>("Texture/icon/jinji");
			Texture_GroupStatus.MakePixelPerfect ();
		}
		else if (_result.GetValue (8) == "3") //淘汰
		{
			Texture_GroupStatus.gameObject.SetActive (true);
            Texture_GroupStatus.mainTexture = Resources.Load<Texture>("Texture/icon/taotai");
			Texture_GroupStatus.MakePixelPerfect ();
		}
		
		
		UIManager.ClearChildren (GroupGrid);
		int i = 0;
		// Rows come from table 10. Attributes a to f of each row go to the list item unchanged, so
		// a row missing one of them throws.
		int maxcount = _result.GetTable (10).ChildNodes.Count;
		foreach (XmlNode xml in _result.GetTable(10))
		{
			ListItem_Group listItemGroup = UIManager.InistateGameObject<ListItem_Group> ("Component/ListItem_Group",
			                                                                           CommonUntils.GetListItemNameByListCount("ListItem_Group",i+1,maxcount),
			                                                                           GroupGrid.transform.gameObject,
			                                                                           Vector3.zero, Vector3.one);
			listItemGroup.SetInfo(xml.Attributes["a"].Value,
			                      xml.Attributes["b"].Value,
			                      xml.Attributes["c"].Value,
			                      xml.Attributes["d"].Value,
			                      xml.Attributes["e"].Value,
			                      xml.Attributes["f"].Value);
			i++;
			// i is incremented before this check, so it hides the first child of the 11th row
			// onward (i = 11); rows 1 to 10 keep theirs.
			if (i > 10)
			{
				listItemGroup.transform.GetChild (0).gameObject.SetActive (false);
			}
		}
		
		// An empty table marks the draggable panel as empty.
		if (maxcount == 0)
		{
			DraggablePanel.GetComponent<UIDraggablePanelExtension>().IsEmpty = true;
		}
		// Asks the grid to lay out its new children on its next update.
		GroupGrid.repositionNow = true;
	}

	void InitButton ()
	{
        Texture_Status.mainTexture = Resources.Load<Texture>("Texture/icon/zhandouzhong");
		Texture_Status.MakePixelPerfect ();
        Texture_Signup.mainTexture = Resources.Load<Texture>("Texture/btn/jinruzhanchang");
		Texture_Signup.MakePixelPerfect ();
	}

    public void ButtonSureClick()
    {
        WCFManager.SendToServer(this, "GroupBattle_GroupSignup", "_loginKey", GameSystem.Self.LoginKey);
    }

	public void OnClickFunction (GameObject obj)
	{
		switch (obj.name) {
		case "Button_Signup":
			// Uses the _status set by the last InitStage: 1 signs up, and anything else asks for
			// the battle result, whose reply opens the opponent stage.
			if (_status == 1) //报名
			{
				WCFManager.SendToServer(this, "BattleGroup_Personal_Signup", "_loginKey", GameSystem.Self.LoginKey);
			}
			else
			{
				WCFManager.SendToServer(this, "BattleGroup_Result", "_loginKey",GameSystem.Self.LoginKey);
			}
			break;
		case "Button_MyGroupRecord":
			UIManager.Change("GroupBattleMyRecordStage", gameObject, true);
			break;
		// The reply opens the top-sixteen stage with this data.
		case "Button_Guess":
			GameMask.CreateMask();
			WCFManager.SendToServer(this, "BattleGroup_Top", "_loginKey",GameSystem.Self.LoginKey);
			break;
		case "Button_BattleRecord":
			GameMask.CreateMask();
			WCFManager.SendToServer(this, "BattleGroup_Self", "_loginKey",GameSystem.Self.LoginKey);
			break;
		case "Button_Return":
			UIManager.Back();
			break;
		}
	}
}
