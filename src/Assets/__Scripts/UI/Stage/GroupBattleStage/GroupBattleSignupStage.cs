/*
 * Shows the group signup screen. On start it asks for page 0 of the group list, and InitStage
 * rebuilds the champion, fee, count and money labels and the grid from each reply. A
 * once-per-second timer only counts the stored countdown down for display. Button_Signup opens a
 * two-button confirmation that shows the fee from the last reply. Confirming sends the signup, and
 * that reply shows a prompt and reloads the list.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class GroupBattleSignupStage : StageBase
{
	public UIDraggablePanel DraggablePanel;
	public UIGrid GroupGrid;
	public UILabel Label_BJ;
	public UILabel Label_Condition;
	public UILabel Label_GroupMoney;
	public UILabel Label_LastChampion;
	public UILabel Label_SignupMoney;
	public UILabel Label_Note;
	public UILabel Label_Timer;
	public UILabel Label_GroupCount;
	public UITexture Texture_Signup;
	public UITexture Texture_Detail;
	public UITexture Texture_LastChampion;
	public UITexture Texture_LastChampionContinue;
	public UILabel Label_SignupMoneyNote;

	/// <summary>
	/// Holds the signup fee from reply field 4. It stays empty until the first reply arrives, so
	/// Button_Signup does nothing before then.
	/// </summary>
	private string _signupMoney = string.Empty;
	long _signupTimer;
    
	void Start ()
	{
		InitLanguage ();
		UIDraggablePanelExtension draggablePanelExtension = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
		draggablePanelExtension.OnPageDown = (int pageIndex) =>
		{
			GameMask.CreateMask();
			WCFManager.SendToServer(this, "BattleGroup_Group", "_loginKey",GameSystem.Self.LoginKey,"_page",pageIndex);
		};
        WCFManager.SendToServer(this, "BattleGroup_Group", "_loginKey", GameSystem.Self.LoginKey, "_page", "0");
        InvokeRepeating("UpdateTimer", 0.5f, 1f);
	}

	/// <summary>
	/// Reaching zero here only stops the count; unlike the personal stage, no reload is sent.
	/// </summary>
	void UpdateTimer()
	{
		if (_signupTimer > 0)
		{
			_signupTimer--;
            Label_Timer.text = "[ffc100]" + CommonUntils.GetRemainTimeToStringdhms(_signupTimer);
		}
	}
	
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case "BattleGroup_Group":
			InitStage(_result);
			break;
		case "BattleGroup_Group_Signup":
			UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,121"));
			// The reload carries no page argument, so the fee and list show the state after the
			// signup.
			WCFManager.SendToServer(this, "BattleGroup_Group", "_loginKey",GameSystem.Self.LoginKey);
			break;
		}
	}

	void InitLanguage ()
	{
		Label_Note.text = LanguageManager.GetLanguage ("100,112");
		Label_Condition.text = LanguageManager.GetLanguage ("100,115");
		Label_SignupMoneyNote.text = LanguageManager.GetLanguage ("100,153");
		Texture_Detail.MakePixelPerfect ();
		Texture_Signup.MakePixelPerfect ();
		Texture_LastChampion.MakePixelPerfect ();
		Texture_LastChampionContinue.MakePixelPerfect ();
	}

	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		// Field 0 is the countdown in seconds, ticked once per second from Start. A non-numeric
		// value makes Convert.ToInt64 throw and stops the rebuild.
		_signupTimer = Convert.ToInt64 (_result.GetValue (0));
		Label_LastChampion.text = _result.GetValue (1);
		if (string.IsNullOrEmpty (Label_LastChampion.text))
		{
			Label_LastChampion.text = LanguageManager.GetLanguage("100,145");
			Label_BJ.gameObject.SetActive (false);
		}
		Texture_LastChampionContinue.gameObject.SetActive (_result.GetValue (2) == "1");
		Label_BJ.text = LanguageManager.GetLanguage ("100,114") + ":" + _result.GetValue (3);
		Label_SignupMoney.text = LanguageManager.GetLanguage ("100,116") + ":     " + _result.GetValue (4);
		// Keeps the raw value, without the label prefix, for the confirmation text.
		_signupMoney = _result.GetValue (4);
		Label_GroupCount.text = LanguageManager.GetLanguage ("100,113") + ":" + _result.GetValue (5);
		// clean 
		UIManager.ClearChildren (GroupGrid);
		Label_GroupMoney.text = LanguageManager.GetLanguage ("100,118") + ":" + _result.GetValue (6);
		int i = 0;
		int maxcount = _result.GetTable (7).ChildNodes.Count;
		// Rows come from table 7 here, and each one needs attributes a to f.
		foreach (XmlNode xml in _result.GetTable(7))
		{
			ListItem_Group listItemGroup = UIManager.InistateGameObject<ListItem_Group> ("Component/ListItem_Group",
			                                                                           CommonUntils.GetListItemNameByListCount("ListItem_Group", i + 1,maxcount),
			                                                                           GroupGrid.transform.gameObject,
			                                                                           Vector3.zero, Vector3.one);
			listItemGroup.SetInfo(xml.Attributes["a"].Value,
			                      xml.Attributes["b"].Value,
			                      xml.Attributes["c"].Value,
			                      xml.Attributes["d"].Value,
			                      xml.Attributes["e"].Value,
			                      xml.Attributes["f"].Value);
			i++;
			// The counter is incremented first, so items from the 11th onward (i = 11) hide their
			// first child.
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
		GroupGrid.repositionNow = true;
	}

	public void ButtonSureClick()
	{
		WCFManager.SendToServer(this, "BattleGroup_Group_Signup", "_loginKey",GameSystem.Self.LoginKey);
	}

	public void OnClickFunction (GameObject obj)
	{
		switch (obj.name) {
		case "Button_Signup":
			// Inserts the fee into the localized format string. Confirming the two-button prompt
			// calls ButtonSureClick, which sends the signup.
			if (!string.IsNullOrEmpty(_signupMoney))
            {
                UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("100,120"), _signupMoney), ButtonNum.TwoButton, ButtonSureClick);
			}
			break;
		case "Button_Detail":
			UIManager.ShowWindow("Window_GroupBattleDetail");
			break;
		case "Button_Return":
			UIManager.Back();
			break;
		}
	}
}
