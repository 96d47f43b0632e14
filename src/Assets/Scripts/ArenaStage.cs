/*
 * Drives the arena screen by asking the server for the rank list on start and filling the labels
 * and an opponent grid from the reply in OnReceive. Button clicks in OnClickFunction send further
 * requests: price queries, buying battle times, clearing the cooldown, or starting a battle. Each
 * reply is handled by method name in OnReceive, often by opening a prompt window whose confirm
 * handler sends the follow-up request. A once-per-second timer counts down the refresh and
 * cooldown seconds in RefreshTime and CDTime, and re-requests the list when the refresh count
 * reaches zero. The selected opponent ID comes from the first grid item or from a select click,
 * and it is what the battle request sends.
 */
using System;
using CommonTool.Xml;
using UnityEngine;
public class ArenaStage : StageBase
{
	public UILabel RankLabel;
	public UILabel ScoreLabel;
	public UILabel TimesLabel;
	public UILabel RefreshTimeLabel;
	public UILabel CDLabel;
	public UIGrid Grid;
	public UITexture CurrentRankTexture;
	public UITexture TodayBattleTexture;
	public UITexture CurrentScoreTexture;
	public UITexture NextRefreshTexture;
	public GameObject Button_Detail;
	public UITexture DetailFontSprite;
	public UITexture FontTexture1;
	public UITexture FontTexture2;
	public GameObject AddTimesObject;
	private string _selectedPlayerID;
	private string _selectedPlayerNick;
	private long RefreshTime;
	private long CDTime;
	private int costMoney;
	private bool GridResposition;
	
	void Start ()
	{
		// The detail button is shown only when the platform string equals one of two specific
		// values.
		Button_Detail.SetActive(DataManager.GamePlatForm.Equals("fenrolintv") || DataManager.GamePlatForm.Equals("test"));
		InitTexture();
		// This is the same request that UpdateServerTime sends again when the refresh countdown
		// runs out.
		WCFManager.SendToServer(this, "Rank_List", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_index", "-1"});
		// Calls UpdateServerTime every second, starting one second from now.
		InvokeRepeating("UpdateServerTime", 1, 1);
	}
	
	private void InitTexture()
	{
		// Korean layout moves several widgets to fixed positions and resizes the textures to their
		// native pixel size.
		if (LanguageManager.IsKorea)
		{
			DetailFontSprite.MakePixelPerfect();
			TodayBattleTexture.transform.localPosition = new Vector3(-25.84f, -227.5f, -2);
			RefreshTimeLabel.transform.localPosition = new Vector3(193.5f, -276.2f, -2);
			TimesLabel.transform.localPosition = new Vector3(46, -230, -2);
			AddTimesObject.transform.localPosition = new Vector3(123, -227, 0);
			CurrentRankTexture.MakePixelPerfect();
			TodayBattleTexture.MakePixelPerfect();
			CurrentScoreTexture.MakePixelPerfect();
			NextRefreshTexture.MakePixelPerfect();
			FontTexture1.MakePixelPerfect();
			FontTexture2.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// RefreshTime is decremented past zero to -1, so the list is requested exactly once; later
	/// ticks do nothing until the reply sets a new value. For example, 2 becomes 1, then 0, and the
	/// next tick sends the request. CDTime stops at 0.
	/// </summary>
	private void UpdateServerTime()
	{
		if (RefreshTime > 0)
		{
			RefreshTime--;
			RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
		}else if( RefreshTime == 0)
		{
			RefreshTime--;
			RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
			WCFManager.SendToServer(this, "Rank_List", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_index", "-1"});
		}
		
		if (CDTime > 0)
		{
			CDTime--;
			CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
		}
	}
	
	private void OnClickFunction(GameObject obj)
	{
		switch(obj.name)
		{
		case "AddTimesButton": //Add Times
			// TimesLabel's text serves as the count of battles left. Buying is only offered when
			// it reads "0"; otherwise a prompt is shown.
			if (TimesLabel.text!="0")
			{
				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200284"));
				return;
			}
			WCFManager.SendToServer(this, "Player_Attr_Price", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_type", 1.ToString()});
			break;
		case "BattleButton": // 挑战(Challenge)
			// With no battles left, a challenge turns into the buy-times price query instead.
			if (TimesLabel.text == "0")
			{
				WCFManager.SendToServer(this, "Player_Attr_Price", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_type", 1.ToString()});
			}
			else
			{
				// Sends the opponent currently held in _selectedPlayerID with an empty battle id.
				WCFManager.SendToServer(this, "Rank_Battle", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_targetPlayerId", _selectedPlayerID, "_battleId", string.Empty});
			}
			break;
		case "TimerButton": // 洗牌(Shuffle)
			// Only asks for the price. The cooldown is cleared after the player confirms in the
			// prompt opened by the reply.
			WCFManager.SendToServer(this, "Player_ClearCD_Price", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_cdType", 1.ToString()});
			break;
		case "RankButton": // 排名(Rank)
			UIManager.Change("ArenaRankStage", gameObject);
			break;
		case "ReturnButton":
			UIManager.Back();
			break;
		case "Button_Detail":
			Window_Detail window = UIManager.ShowWindow<Window_Detail>("Window_Detail");
			window.gameObject.transform.localPosition = new Vector3(0f,0f,-500);
			window.InitUI(LanguageManager.GetLanguage("200183"));
			break;
		}
	}
	
	public override void Back ()
	{
		UIManager.Back();
	}
	
	public override void OnReceive (string _method, WCFValue _result)
	{
		base.OnReceive (_method, _result);
		
		switch(_method)
		{
		case "Rank_List":
			// The reply is read by position: 0 rank ("-1" shows localized text), 1 refresh
			// seconds, 2 score, 3 battles left, 4 cooldown seconds, 5 the opponent table.
			RankLabel.text = _result.GetValue(0) == "-1" ? LanguageManager.GetLanguage("100016") : _result.GetValue(0);
			RefreshTime = Convert.ToInt64(_result.GetValue(1));
			RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
			ScoreLabel.text = _result.GetValue(2);
			TimesLabel.text = _result.GetValue(3);
			CDTime = Convert.ToInt64(_result.GetValue(4));
			CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
			XmlNode fightListNode = _result.GetTable(5);
			LoadItemList(fightListNode);
			break;
		case "Player_ClearCD_Price":
			int price = Convert.ToInt32(_result.GetValue(0));
			Window_SystemMoneyPrompt window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
			Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100017"), price);
			window.DelegateButtonMoneyClickEvent += ()=>{
				UIManager.EnterRechargeUIByPlatform(gameObject);
      };
			// Confirming sends Player_ClearCD through script_DelegateButtonSureClickEvent.
			window.DelegateButtonSureClickEvent += script_DelegateButtonSureClickEvent;
			break;
		case "Player_Attr_Price":
			int price2 = 0;
			int times2 = 0;
			// Picks the row whose "a" attribute equals the ArenaTime value. "b" is the price,
			// cached in costMoney for Player_Attr_Buy. Remaining purchases are d minus c, so d=5
			// and c=2 gives 3. If no row matches, both the price and the remaining count stay 0.
			foreach(XmlNode child in _result.GetTable(0))
			{
				string attributeType = child.Attributes["a"].Value;
				if (attributeType == ((int)PlayerAttribute.ArenaTime).ToString())
				{
					price2 = Convert.ToInt32(child.Attributes["b"].Value);
					costMoney = price2;
					times2 = int.Parse(child.Attributes["d"].Value) - int.Parse(child.Attributes["c"].Value);
				}
			}
			Window_SystemMoneyPrompt window3 = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
      Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("300297"), price2, times2.ToString());
			window3.DelegateButtonMoneyClickEvent += ()=>{
				UIManager.EnterRechargeUIByPlatform(gameObject);
      };
			// With purchases left, confirming sends Player_Attr_Buy; otherwise confirming opens
			// the VIP prompt.
			if(times2 > 0)
				window3.DelegateButtonSureClickEvent += script_DelegateButtonSureClickTimesEvent;
			else
				window3.DelegateButtonSureClickEvent += () => {
					Window_VIPPrompt window2 = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
					window2.Obj_CurrentStage = gameObject;
					window2.GetPromoptInfo(VIPPromoptEnum.BuyArenaTimesUpper);
				};
			break;
		case "Player_Attr_Buy":
			// Deducts the price cached from the last price reply and adds one to the displayed
			// count locally, without re-requesting the list.
			GameSystem.Self.Money -= costMoney;
			TimesLabel.text = (Convert.ToInt32(TimesLabel.text) + 1).ToString();
			break;
		case "Player_ClearCD":
			CDTime = 0;
			CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
			break;
		case "Rank_Battle":
			// The fight result, plus score, exp and gold read from positions 3, 5 and 8, are
			// attached to the new FightStage. Table 14 is the fight data passed to
			// GameFight.LoadXml.
			GameFightResult result = new GameFightResult();
			result.AddRankBattleResult(_result);
			
			SystemGoldPrizeCollection wincollection = new SystemGoldPrizeCollection(1);
			wincollection.AddScore(Convert.ToInt32(_result.GetValue(3)));
			wincollection.AddExp(Convert.ToInt32(_result.GetValue(5)));
			wincollection.AddGold(Convert.ToInt32(_result.GetValue(8)));
			
			GameSystem.Self.NewData = false;
			
			FightStage.FightType = EnumFightType.Arena;
			GameFight.Logs.Clear();
			
			XmlNode ts = _result.GetTable(14);
			// The stage switch comes before LoadXml so that LoadXml gets the new FightStage.
			// Status is set only after loading.
			FightStage fightStage = UIManager.Change<FightStage>("FightStage", gameObject);
			fightStage.ResultOfFight = result;
			fightStage.GoldPrize = wincollection;
			bool ret = false;
			GameFight.Stage = fightStage;
			GameFight.LoadXml(ts, fightStage, ref ret);
			GameFight.Status = 1;
			break;
		}
	}
	
	private void script_DelegateButtonSureClickTimesEvent()
	{
		WCFManager.SendToServer(this, "Player_Attr_Buy", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_type", 1.ToString()});
	}
	
	private void script_DelegateButtonSureClickEvent()
	{
		WCFManager.SendToServer(this, "Player_ClearCD", new object[]{"_loginKey", GameSystem.Self.LoginKey, "_cdType", 1.ToString()});
	}
	
	/// <summary>
	/// Once a list has loaded, the grid is repositioned on every frame.
	/// </summary>
	public void Update()
	{
		if(GridResposition)
		{
			Grid.Reposition();
		}
	}
	
	/// <summary>
	/// Clears the grid, then adds one item per row. Attribute "b" is passed both as the player ID
	/// and as the number. An empty table leaves the grid empty and the selection unchanged.
	/// </summary>
	private void LoadItemList(XmlNode table)
	{
		GameMask.DestoryMask();
		UIManager.ClearChildren(Grid);
		if(table.ChildNodes.Count > 0)
		{
			int index = 0;
			foreach (XmlNode child in table)
			{
				AddItem(index++, child.Attributes["b"].Value, child.Attributes["c"].Value, child.Attributes["d"].Value, child.Attributes["e"].Value, child.Attributes["b"].Value, Convert.ToInt32(child.Attributes["a"].Value), child.Attributes["f"].Value, child.Attributes["h"].Value);
			}
			GridResposition = true;
		}
	}
	
	private void AddItem(int index, string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win, string frameCode)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
		// Zero-pads the name to two digits so items sort by index: 3 gives "icon03", 12 gives
		// "icon12".
		obj.name = 	"icon" + (index <= 9 ? "0" + index : index + "");
		obj.transform.parent = Grid.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		UnionHeroItem item = obj.GetComponent<UnionHeroItem>();
		if( item != null )
		{
			item.OnSelectClickEvent += info_OnSelectClickEvent;
			item.OnIconClickEvent += info_OnIconClickEvent;
			// The first row becomes the default selection, so a battle can be sent without a
			// click.
			if(index == 0)
			{
				_selectedPlayerID = playerID;
				_selectedPlayerNick = name;
				item.IsSelected = true;
			}
			item.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win + "%", frameCode);
		}
	}
	
	void info_OnSelectClickEvent (params string[] paras)
	{
		// Both selection fields are set from the first event parameter.
		_selectedPlayerID = paras[0];
		_selectedPlayerNick = paras[0];
	}
	
	void info_OnIconClickEvent (params string[] paras)
	{
		// An icon click opens the info stage for the player in the first parameter.
		UnionInfoStage stage = UIManager.Change<UnionInfoStage>("UnionInfoStage", gameObject);
		if( stage != null )
		{
			stage.PlayerID = paras[0];
		}
	}
	
}
