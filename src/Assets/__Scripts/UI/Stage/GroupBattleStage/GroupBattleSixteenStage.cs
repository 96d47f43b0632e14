/*
 * Draws a sixteen-team bracket from a "BattleGroup_Top" reply, either passed in through WcfValue
 * or requested in Start when none was given. InitStage sets the match title and picks one of three
 * clip layouts for the scroll panel. It then fills one FightTeam per table row, which writes its
 * name, logo, bet count and per-round marks into the matching UI slots. Clicking a team button
 * calls SelectButton to store selectTeam, and Button_Bet opens the betting window for that team.
 * All per-team arrays share the row index, and the logo and mark arrays are also indexed by
 * bracket slots up to 30.
 */
using UnityEngine;
using CommonTool.Xml;

public class GroupBattleSixteenStage : StageBase
{
	private UIImageButton selectButton;
	public UnityEngine.GameObject[] team;// 组队
	/// <summary>
	/// Round marks indexed by slot: 0–15 are first-round marks by position, and 16–23, 24–27 and
	/// 28–29 belong to later rounds. showStatus needs at least 30 entries.
	/// </summary>
	public UISprite[] teamWin;//胜利标战
	public UITexture[] teamWinTex;//胜利字样
	public UIImageButton[] teamImageButton; //按键
	/// <summary>
	/// Logos are indexed like teamWin, plus slot 30 for the champion, so at least 31 entries are
	/// needed.
	/// </summary>
	public Item_LegionLogo[] teamLegionLogo; // 军团图标
	/// <summary>
	/// One label per row, showing that team's bet count.
	/// </summary>
	public UILabel[] betCounts;
	public UILabel _finalName;
	public UILabel matchName;	//比赛名(冠军争夺赛）
	public UIPanel dragPanel;

	public UITexture Texture_Title;

	public WCFValue WcfValue;

	/// <summary>
	/// Filled from reply rows, with row i always writing index i, so the row count has to fit this
	/// array and the UI arrays.
	/// </summary>
	public GroupBattleSixteenStage.FightTeam[] fightTeam = new GroupBattleSixteenStage.FightTeam[16];
	/// <summary>
	/// Stays -1 until a team is chosen, and Button_Bet won't open the window while it is negative.
	/// </summary>
	public int selectTeam = -1;

	void Start ()
	{
		Texture_Title.MakePixelPerfect ();
		// The caller sets this right after UIManager.Change, before Start runs, when it already
		// has a reply. Otherwise the stage fetches its own data.
		if (WcfValue == null)
		{
			WCFManager.SendToServer(this, "BattleGroup_Top", "_loginKey",GameSystem.Self.LoginKey);
		}
		else
		{
			InitStage(WcfValue);
		}
	}

	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		switch (_method) {
		case "BattleGroup_Top":
			InitStage(_result);
			break;
		}
	}

	void InitStage (WCFValue _result)
	{
		GameMask.DestoryMask ();
		//比赛名称
		matchName.text = _result.GetValue (2);
		if (!string.IsNullOrEmpty (_result.GetValue (2)))
		{
			switch (_result.GetValue (2))
			{
			case "1":
				matchName.text = LanguageManager.GetLanguage ("400,001");
				break;
			case "2":
				matchName.text = LanguageManager.GetLanguage ("400,002");
				break;
			case "3":
				matchName.text = LanguageManager.GetLanguage ("400,003");
				break;
			case "4":
				matchName.text = LanguageManager.GetLanguage ("400,004");
				break;
			}
		}

		// Field 3 picks the scroll view: 5–8, 9–12 and 13–16 each set a preset clip range and
		// panel position. Any other value keeps the current layout.
		string index = _result.GetValue (3);
		switch (index)
		{
		case "5":
		case "6":
		case "7":
		case "8":
            dragPanel.GetComponent<UIPanel>().clipRange = new Vector4(-62, -378, 840, 565);
            dragPanel.transform.position = new Vector3(0, 340, 0);
			break;
		case "9":
		case "10":
		case "11":
		case "12":
            dragPanel.GetComponent<UIPanel>().clipRange = new Vector4(555, -38, 840, 565); 
            dragPanel.transform.position = new Vector3(-615, 0, 0);
			break;
		case "13":
		case "14":
		case "15":
		case "16":
            dragPanel.GetComponent<UIPanel>().clipRange = new Vector4(555, -378, 840, 565);
            dragPanel.transform.position = new Vector3(-615, 340, 0);
			break;
		}

		int i = 0;
		// Rows in table 5 fill entries 0, 1, 2 and so on, in order.
		foreach (XmlNode xml in _result.GetTable(5))
		{
			fightTeam[i] = new FightTeam();
			UITexture GifBetTexture = teamWinTex[i];

			// A row with an empty attribute a is treated as an empty slot, with no name, logo or
			// bet parsing.
			if (!string.IsNullOrEmpty(xml.Attributes["a"].Value))
			{
				fightTeam[i].teamId = xml.Attributes["a"].Value;
				fightTeam[i].teamName = xml.Attributes["b"].Value;
				fightTeam[i].teamIcon = xml.Attributes["c"].Value;
				fightTeam[i].teamLv = xml.Attributes["d"].Value;
				fightTeam[i].teamStatus = xml.Attributes["e"].Value;
				fightTeam[i].teamPos = xml.Attributes["f"].Value;
				
				// The bet count is parsed only when g is non-empty; otherwise betCount stays 0 and
				// the label is left as it was.
				if(!string.IsNullOrEmpty ( xml.Attributes ["g"].Value ))
				{
					fightTeam[i].betCount = int.Parse(xml.Attributes["g"].Value);
					fightTeam[i].showBets(betCounts[i]);
				}

				UILabel teamName = team[i].GetComponentInChildren<UILabel>();
				Debug.Log("index = " + i);
				// Uses the first UITexture under the team object as its win text.
				UITexture isWinString = team[i].GetComponentsInChildren<UITexture>()[0];
				UIImageButton teamButton = teamImageButton[i];


				fightTeam[i].showName(teamName);
				Item_LegionLogo logo = teamLegionLogo[i];
				fightTeam[i].showIcon(logo);
				fightTeam[i].showStatus(isWinString, teamWin, teamButton, teamLegionLogo,_finalName,GifBetTexture);
			}
			else
			{
				GifBetTexture.enabled = false;
				// betCount is 0 for an empty slot, so this clears the label.
				fightTeam[i].showBets(betCounts[i]);
				UITexture isWinString = team[i].GetComponentsInChildren<UITexture>()[0];
				UIImageButton teamButton = teamImageButton[i];
				// For status "10000", the first char '1' hides the marks and disables the button,
				// and the '0' chars change nothing.
				fightTeam[i].teamStatus = "10000";
				fightTeam[i].teamPos = xml.Attributes["f"].Value;
				fightTeam[i].showStatus(isWinString, teamWin, teamButton, teamLegionLogo,_finalName,GifBetTexture);

			}
			i++;
		}
	}
	public void OnClickFunction (GameObject obj)
	{
		switch (obj.name) {
		case "Button_MyGuess":
			UIManager.Change ("GroupBattleGuessListStage", gameObject, true);
			break;
		case "Button_OddsDetail":
			UIManager.ShowWindow ("Window_GroupGuessDetail");
			break;
		case "Button_TodayBattle":
			UIManager.Change ("GroupBattleGroupRecordListStage", gameObject, true);
			break;
		case "Button_Bet":
			//触发投注窗口
			if (selectTeam < 0)
			{
				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,156"));
			}
			else
			{
				// Copies the selected entry's id and name onto the window after opening it.
				Window_GroupBattleGuess window = UIManager.ShowWindow<Window_GroupBattleGuess>("Window_GroupBattleGuess");
				window.GroupID = fightTeam[selectTeam].teamId;
				window.GroupName = fightTeam[selectTeam].teamName;
			}
			break;
		case "Button_Return":
			UIManager.Back();
			break;
		}
	}

	public void SelectButton(GameObject obj)
	{
		// Restores the previously selected button's sprites before highlighting the new one, so
		// only one team looks selected.
		if (selectButton != null)
		{
			selectButton.normalSprite = "16_null";
			selectButton.GetComponentInChildren<UISprite>().spriteName = "16_null";
		}
		selectButton = obj.GetComponent<UIImageButton>();
		selectButton.GetComponentInChildren<UISprite>().spriteName = "16_juntuan_selected";
		selectButton.normalSprite = "16_juntuan_selected";
		// Parses the name from index 12 on as a 1-based number; for example, a suffix "5" gives
		// selectTeam 4.
		selectTeam =int.Parse ( selectButton.name.Substring (12))-1;
	}
	 /// <summary>
	 /// Holds one bracket entry's attributes as strings and writes them into the UI slots the
	 /// caller passes in.
	 /// </summary>
	 public class FightTeam //队伍
	 {
	    public string teamId = string.Empty;//*战队ID
	    public string teamName = string.Empty;//*名字
	    public string teamIcon = string.Empty;//*Icon
	    public string teamLv = string.Empty;//*军团等级
		public string teamStatus = string.Empty; // 状态图片
		/// <summary>
		/// 1-based bracket position "1" to "16". It picks the first-round mark (teamPos − 1) and
		/// the later-round slots.
		/// </summary>
		public string teamPos = string.Empty;
		/// <summary>
		/// 0 means no bets, and showBets then leaves the bet label empty.
		/// </summary>
		public int betCount = 0;



	    public void showName(UILabel _label )
		{
			_label.text = this.teamName;
		}
		public void showIcon(Item_LegionLogo _Logo)
		{
			_Logo.gameObject.SetActive(true);
			// teamLv must parse as an int, or int.Parse throws.
			_Logo.InitUI(this.teamIcon,int.Parse(this.teamLv));
		}
	    public void showBets (UILabel label_bet)
	    {
			if (betCount != 0)
			{
				label_bet.text = this.betCount + LanguageManager.GetLanguage("400,005");
			}
			else
			{
				label_bet.text = string.Empty;
			}
	   }

	   public void showStatus (UITexture _isWinString, UISprite[] _isWinPic, UIImageButton _teamButton, Item_LegionLogo[] _logo,UILabel _winName, UITexture _winText)
	   {
		    // Needs at least five characters, one per round: index 0 is the first round, 1 to 3
		    // are later rounds and 4 is the final. '2' means the team went on, '1' means it
		    // stopped. Shorter strings throw on indexing.
		    char[] teamStatus = this.teamStatus.ToCharArray();
			// '2' shows the first-round mark at teamPos − 1 plus the win text. '1' hides them and
			// disables the button, and '0' only hides them.
			switch (teamStatus[0])
			{
			
			case '2':
				_isWinString.enabled = true;
				_isWinString.MakePixelPerfect();
				_isWinPic[int.Parse(this.teamPos) - 1].enabled = true;
			   
			   _winText.enabled = true;
				break;
			case '1':
				_isWinString.enabled = false;
				_isWinPic[int.Parse(this.teamPos) - 1].enabled = false;
				_teamButton.isEnabled = false;
				_winText.enabled = false;
				break;
			case '0':
				_isWinString.enabled = false;
				_isWinPic[int.Parse(this.teamPos) - 1].enabled = false;
				_winText.enabled = false;
				break;
			}
	   // 进8
		   if(teamStatus[1]=='2')
		   {
			   // Positions pair up into slots 16 to 23: 1–2 share 16, 3–4 share 17, and so on, so
			   // position 7 goes to 19.
			   switch (this.teamPos)
			   {
			   case "1":
			   case "2":
				   _logo[16].gameObject.SetActive(true);
				   _logo[16].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[16].gameObject.SetActive(true);
				   break;
			   case "3":
			   case "4":
				   _logo[17].gameObject.SetActive(true);
				   _logo[17].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[17].gameObject.SetActive(true);
				   break;
			   case "5":
			   case "6":
				   _logo[18].gameObject.SetActive(true);
				   _logo[18].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[18].gameObject.SetActive(true);
				   break;
			   case "7":
			   case "8":
				   _logo[19].gameObject.SetActive(true);
				   _logo[19].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[19].gameObject.SetActive(true);
				   break;
			   case "9":
			   case "10":
				   _logo[20].gameObject.SetActive(true);
				   _logo[20].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[20].gameObject.SetActive(true);
				   break;
			   case "11":
			   case "12":
				   _logo[21].gameObject.SetActive(true);
				   _logo[21].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[21].gameObject.SetActive(true);
				   break;
			   case "13":
			   case "14":
				   _logo[22].gameObject.SetActive(true);
				   _logo[22].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[22].gameObject.SetActive(true);
				   break;
			   case "15":
			   case "16":
				   _logo[23].gameObject.SetActive(true);
				   _logo[23].InitUI(this.teamIcon,int.Parse(this.teamLv));
				   _isWinPic[23].gameObject.SetActive(true);
				   break;
			   }
		   }
		   // A '1' at any of indexes 1 to 4 hides the win text and disables the button, overriding
		   // a first-round '2'.
		   if(teamStatus[1]=='1')
		   {
			   _isWinString.enabled = false;
			   _teamButton.isEnabled = false;
			   _winText.enabled = false;
		   }


			if (teamStatus[2] == '1')
			{
				_isWinString.enabled = false;
				_teamButton.isEnabled = false;
				_winText.enabled = false;
			}

			if (teamStatus[3] == '1')
			{
				_isWinString.enabled = false;
				_teamButton.isEnabled = false;
				_winText.enabled = false;
			}

			if (teamStatus[4] == '1')
			{
				_isWinString.enabled = false;
				_teamButton.isEnabled = false;
				_winText.enabled = false;
			}
			// 进决赛4强
			if (teamStatus[2] == '2')
			{
				// Groups of four positions map to slots 24 to 27, so position 7 goes to 25.
				switch (this.teamPos)
				{
				case "1":
				case "2":
				case "3":
				case "4":
					_logo[24].gameObject.SetActive(true);
					_logo[24].InitUI(this.teamIcon,int.Parse(this.teamLv));
					_isWinPic[24].gameObject.SetActive(true);
					break;
				case "5":
				case "6":
				case "7":
				case "8":
					_logo[25].gameObject.SetActive(true);
					_logo[25].InitUI(this.teamIcon,int.Parse(this.teamLv));
					_isWinPic[25].gameObject.SetActive(true);
					break;
				case "9":
				case "10":
				case "11":
				case "12":
					_logo[26].gameObject.SetActive(true);
					_logo[26].InitUI(this.teamIcon,int.Parse(this.teamLv));
					_isWinPic[26].gameObject.SetActive(true);
					break;
				case "13":
				case "14":
				case "15":
				case "16":
					_logo[27].gameObject.SetActive(true);
					_logo[27].InitUI(this.teamIcon,int.Parse(this.teamLv));
					_isWinPic[27].gameObject.SetActive(true);
					break;
				}
			}
			// 进决赛2强
			if (teamStatus[3] == '2')
			{
				// Positions 1–8 go to slot 28 and 9–16 to slot 29.
				switch (this.teamPos)
				{
				case "1":
				case "2":
				case "3":
				case "4":
				case "5":
				case "6":
				case "7":
				case "8":
					_logo[28].gameObject.SetActive(true);
					_logo[28].InitUI(this.teamIcon,int.Parse(this.teamLv));
					_isWinPic[28].gameObject.SetActive(true);
					break;
				case "9":
				case "10":
				case "11":
				case "12":
				case "13":
				case "14":
				case "15":
				case "16":
					_logo[29].gameObject.SetActive(true);
					_logo[29].InitUI(this.teamIcon,int.Parse(this.teamLv));
					_isWinPic[29].gameObject.SetActive(true);
					break;
				}
			}
			// 冠军
			if (teamStatus[4] == '2')
			{
				// Slot 30 gets a logo but no mark, and the name goes to _finalName. For example,
				// teamPos "7" with status "22210" shows mark 6 and fills slots 19 and 25, and the
				// '1' at index 3 disables the button.
				_logo[30].gameObject.SetActive(true);
				_logo[30].InitUI(this.teamIcon,int.Parse(this.teamLv));
				_winName.text = this.teamName;
			}
	   }

	}
	
}
