/*
 * Shows the maze entry screen for the current map and handles paid or free resets of it. Start
 * sends Map_Maze_Info, and OnReceive fills the labels, the luck gauge, the countdown and the
 * reward grid from the reply, and copies the reply into the current map level's MazeData. Pressing
 * reset either confirms a free reset at once or first asks the server for a price
 * (Player_ClearCD_Price) and shows a stamp or money prompt. Confirming sends Map_Maze_Reload,
 * whose reply takes the cost and asks for Map_Maze_Info again. Clicks are ignored until the first
 * Map_Maze_Info reply arrives.
 */
using System.Xml;
using CommonTool.Xml;
using UnityEngine;

public class GetMazeInfo : StageBase
{
	public GameObject Anchor;
    public GameObject Grid;

    public UIImageButton Button_Reset;
    public UIImageButton Button_Enter;
    public UILabel Label_LuckyDes;
    public UILabel Label_ResetDaily;
    public UILabel Label_Info;

    public UILabel Label_MazeName;
    public UILabel Label_ResetInfo;
    public UILabel Label_CurrentLayer;
    public UILabel Label_LuckForces;
    public UILabel Label_LuckTime;
    public UISprite SpriteLuckForces;
    public UISprite SpriteLuck2;
    public UISprite SpriteLuck3;

    /// <summary>
    /// Set when reply field 5 is "1". Start and each Map_Maze_Reload reply clear it. When set, the
    /// reset button skips the price query.
    /// </summary>
    bool canFreeReset = false;
	/// <summary>
	/// Seconds read from reply field 13. updateEscapeTime lowers it by one each second and redraws
	/// Label_LuckTime.
	/// </summary>
	long escapeTimeSec = 0L;
    /// <summary>
    /// Luck value and its maximum, from reply fields 11 and 12. They drive the gauge fill and the
    /// count-up animation.
    /// </summary>
    int luckForces = 0;
    int luckForcesMax = 0;
    /// <summary>
    /// Amount taken from GameSystem.Self.Money when the Map_Maze_Reload reply arrives. It is 0 for
    /// free resets and stamp resets, and the quoted price otherwise. It must be set before
    /// script_DelegateButtonSureClickEvent sends the reload.
    /// </summary>
    int ResetCost = 0;

    /// <summary>
    /// Marks a pending reset paid with a stamp, so the reload reply takes exactly one stamp and
    /// then clears the flag.
    /// </summary>
    bool UseBrokenArrayStamps = false;

    /// <summary>
    /// Reward entries built from reply tables 15 and 16. Every Map_Maze_Info reply appends to this
    /// list, but the entries are drawn only while Grid has no children.
    /// </summary>
    ItemPropCollection listProps = new ItemPropCollection();

    void Start()
    {
        Label_LuckyDes.text = LanguageManager.GetLanguage("200,078");
        Label_ResetDaily.text = LanguageManager.GetLanguage("200,079");

        InitNewerInfo();
        canFreeReset = false;
        // False blocks OnClickFunction until the Map_Maze_Info reply sets it back to true, so no
        // button acts on missing maze data.
        isReturnWcf = false;

        WCFManager.SendToServer(this, "Map_Maze_Info"
                                , "_loginKey", GameSystem.Self.LoginKey
                                , "_mapId", GameSystem.Self.maps.CurrentMap);

        var btmFunctionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea",
              "BtmFunctionArea", Anchor, new Vector3(0, 2.64F, 0), Vector3.one);

        btmFunctionUI.Init();
        btmFunctionUI.DestroyStage = gameObject.GetComponent<GetMazeInfo>();
    }

    /// <summary>
    /// Starts true, but Start sets it to false before the first request.
    /// </summary>
    bool isReturnWcf = true;
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Map_Maze_Info":
                // Reply field 0 "1" marks the maze as complete. Label_Info then gets the fixed
                // text that OnClickFunction compares against to refuse entry.
                if (_result.GetValue(0).Equals("1"))
                {
                    if (_result.GetValue(5).Equals("1"))
                    {
                        canFreeReset = true;
                        Label_ResetInfo.text = LanguageManager.GetLanguage("200,080");
                    }
                    else
                    {
                        Label_ResetInfo.text = string.Empty;
                    }
                    Label_Info.text = LanguageManager.GetLanguage("200,081");
                    InitNewerInfo(true);
                }
                else
                {
                    if (_result.GetValue(5).Equals("1"))
                    {
                        canFreeReset = true;
                        Label_ResetInfo.text = LanguageManager.GetLanguage("200,080");
                    }
                    else
                    {
                        Label_ResetInfo.text = string.Empty;
                    }
                    // For an incomplete maze, the current layer from field 1 is placed between two
                    // localized parts.
                    Label_Info.text = LanguageManager.GetLanguage("200,082") + _result.GetValue(1) + LanguageManager.GetLanguage("200,083");
                }
                // CurrentNo is a one-based number held as a string, so "3" selects mapLevels[2].
                MapLevel mapLevel = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1];
                MazeData md = mapLevel.MazeDate;
                // A MazeData is created and attached when missing, so whatever reads
                // mapLevel.MazeDate afterwards sees this reply.
                if (md == null)
                {
                    md = new MazeData();
                    mapLevel.MazeDate = md;
                }
                Debug.Log("mapLevel.Name = " + mapLevel.Name);
                Label_MazeName.text = "[ffd145]" + mapLevel.Name;

                // Reply layout: 0 complete flag, 1 current layer, 2 max layer, 3 and 4 current and
                // max "Af", 5 reset flag, 6 to 10 helper card data, 11 and 12 luck, 13 seconds,
                // tables 15 and 16 rewards.
                md.Name = mapLevel.Name;
                md.IsComplete = _result.GetValue(0).Equals("1") ? true : false;
                md.CurLayer = _result.GetValue(1);
                md.MaxLayer = _result.GetValue(2);
                md.CurAf = _result.GetValue(3);
                md.MaxAf = _result.GetValue(4);
                md.CanBeReset = _result.GetValue(5).Equals("1") ? true : false;
                md.HelpCard = _result.GetValue(6);
                md.HelpCardLv = _result.GetValue(7);
                md.HelpCardAT = _result.GetValue(8);
                md.HelpCardHP = _result.GetValue(9);
                md.HelpCardID = _result.GetValue(10);

                isReturnWcf = true;
                // A layer below 1, such as "0", shows the same text as a completed maze. Otherwise
                // the label reads "(" + parts + ")", built around the layer number.
                if (int.Parse(md.CurLayer) < 1)
                {
                    Label_CurrentLayer.text = LanguageManager.GetLanguage("200,081");
                }
                else
                {
                    Label_CurrentLayer.text = "(" + LanguageManager.GetLanguage("200,082") + md.CurLayer + LanguageManager.GetLanguage("200,083") + ")";
                }
				escapeTimeSec = System.Convert.ToInt64(_result.GetValue(13));

				// The guard stops later replies, such as the one after a reset, from starting a
				// second countdown that would make the label tick twice per second.
				if(!IsInvoking("updateEscapeTime"))
				{
					InvokeRepeating("updateEscapeTime", 0, 1);
				}

                luckForces = int.Parse(_result.GetValue(11));
                luckForcesMax = int.Parse(_result.GetValue(12));

                // At or above the maximum, the two extra sprites show, the gauge fills fully, and
                // luckfull spins SpriteLuck3 every 0.1 s.
                if (luckForces >= luckForcesMax)
                {
                    SpriteLuck2.enabled = true;
                    SpriteLuck3.enabled = true;
                    SpriteLuckForces.fillAmount = 1;
                    InvokeRepeating("luckfull", 0, 0.1f);
                }
                else
                {
                    SpriteLuck2.enabled = false;
                    SpriteLuck3.enabled = false;
                    // GameSystem.Self.MazeLuckForces keeps the last value shown, with -1 meaning
                    // none. If it is lower than the new value, the gauge counts up. For example,
                    // stored 3 and new 6 shows 3, 4, 5, then 6/max, one step every 0.2 s after a 1
                    // s delay.
                    if (GameSystem.Self.MazeLuckForces < luckForces && GameSystem.Self.MazeLuckForces != -1)
                    {
                        InvokeRepeating("updateLuckForce", 1, 0.2f);
                    }
                    else
                    {
                        // With no stored value, or one at or above the new value, the gauge jumps
                        // to the new value and stores it.
                        GameSystem.Self.MazeLuckForces = luckForces;
                        Label_LuckForces.text = _result.GetValue(11) + "/" + _result.GetValue(12);
                        SpriteLuckForces.fillAmount = (luckForces * 1.0f) / luckForcesMax;
                    }
                }
                // Hero shards come from table 15, reading attributes a code, b name, c count, d
                // star level, e "1" flag.
                GameFightResult gameFightResult = new GameFightResult();
                CommonTool.Xml.XmlNode table = _result.GetTable(15);
                foreach (CommonTool.Xml.XmlNode node in table)
                {
                    HeroShard heroshard = new HeroShard();
                    heroshard.Code = node.Attributes["a"].Value;
                    heroshard.Name = node.Attributes["b"].Value;
                    heroshard.Num = node.Attributes["c"].Value;
                    heroshard.StarLev = int.Parse(node.Attributes["d"].Value);
                    heroshard.IsWuhun = node.Attributes["e"].Value == "1" ? true : false;
                    gameFightResult.HeroShardList.Add(heroshard);
                }
                // Card prizes come from table 16. A code containing "800" anywhere becomes
                // HeroSoul; any other code becomes Props.
                SystemCardPizeCollection carditemCollection = new SystemCardPizeCollection(1);
                carditemCollection.AddCardPrizes(_result.GetTable(16));
                ItemDropVO idvo = null;
                foreach (CardPrize item in carditemCollection)
                {
                    idvo = new ItemDropVO();
                    idvo.Code = item.Code;
                    idvo.Name = item.Name;
                    idvo.Type = item.Code.IndexOf("800") != -1 ? AwardTypeEnum.HeroSoul : AwardTypeEnum.Props;
                    idvo.StarLev = item.Star;
                    idvo.IsNew = true;
                    listProps.Add(idvo);
                }

                if (gameFightResult != null)
                {
                    // A hero soul entry is added only when HeroSoulCode is not empty.
                    if (gameFightResult.HeroSoulCode != string.Empty)
                    {
                        listProps.Add(new ItemDropVO(AwardTypeEnum.HeroSoul, gameFightResult.HeroSoulCode, gameFightResult.HeroSoulName));
                    }
                    foreach (HeroShard item in gameFightResult.HeroShardList)
                    {
                        Debug.Log(item.Code);
                        listProps.Add(new ItemDropVO(AwardTypeEnum.Props, item.Code, item.Name, item.StarLev, item.Num, item.IsWuhun));
                    }
                }
                // Items are placed 130 units apart along x, at 0, 130, 260, and so on.
                int x = 0;
                // Items are built only once per stage instance. Later replies leave the existing
                // items as they are.
                if (Grid.transform.childCount == 0)
                {
                    foreach (ItemDropVO p in listProps)
                    {
                        Item_GetFightSpecial fightItem = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial"
                              , "Item_GetFightSpecial", Grid, new Vector3(x, 0, -12), Vector3.one);
                        fightItem.InitUI(p);
                        fightItem.Head.CardCode = p.Code;
                        // Only heads whose code starts with "800" or "820" open the card detail on
                        // click.
                        if (fightItem.Head.CardCode.IndexOf("800") == 0 || fightItem.Head.CardCode.IndexOf("820") == 0)
                        {
                            fightItem.Head.GameObjectClickEvent += HeadSelected;
                        }
                        fightItem.Head.transform.localPosition = new Vector3(0, 0, -10);

                        x += 130;
                    }
                }

                GameMask.DestoryMask();
                break;
            case "Player_ClearCD_Price":
                // With stamps held, the reset costs no money. The prompt shows the quoted price
                // (field 0) and the stamp count, and confirming sends the reload.
                if (GameSystem.Self.BrokenArrayStamps > 0)
                {
                    UseBrokenArrayStamps = true;
                    ResetCost = 0;
                    UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,254"), _result.GetValue(0), GameSystem.Self.BrokenArrayStamps), ButtonNum.TwoButton, script_DelegateButtonSureClickEvent, LanguageManager.GetLanguage("200,120"), LanguageManager.GetLanguage("200,093"), false);
                }
                else
                {
                    UseBrokenArrayStamps = false;
                    ResetCost = int.Parse(_result.GetValue(0));
                    // Field 2 minus field 1. For example, 5 and 2 gives 3. A positive result lets
                    // the confirm button send the reload; 0 or less opens the VIP prompt instead.
                    int threshold = System.Convert.ToInt32(_result.GetValue(2)) - System.Convert.ToInt32(_result.GetValue(1));
                    Window_SystemMoneyPrompt window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                    Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("200,084") + "{0}" + LanguageManager.GetLanguage("000,003")+ "！\n\n"+ LanguageManager.GetLanguage("200,085") + " {1}", _result.GetValue(0), threshold);
                    // The money button opens the platform's recharge screen.
                    window.DelegateButtonMoneyClickEvent += delegate()
                    {
                        UIManager.EnterRechargeUIByPlatform(this.gameObject);
                    };
                    if (threshold > 0)
                    {
                        window.DelegateButtonSureClickEvent += new DelegateButtonSureClick(script_DelegateButtonSureClickEvent);
                    }
                    else
                    {
                        window.DelegateButtonSureClickEvent += delegate()
                        {
                            Window_VIPPrompt w = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                            w.Obj_CurrentStage = gameObject;
                            w.GetPromoptInfo(VIPPromoptEnum.ResetMiGong);
                        };
                    }
                }
                break;
            case "Map_Maze_Reload":
                // One stamp is taken only when the prompt chose the stamp path.
                if (UseBrokenArrayStamps)
                {
                    GameSystem.Self.BrokenArrayStamps--;
                    UseBrokenArrayStamps = false;
                }
                canFreeReset = false;
                // Subtracts the cost locally. The cost is 0 for free and stamp resets.
                GameSystem.Self.Money -= ResetCost;
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,263"));
                // Asks for the maze info again so the labels and the gauge show the state after
                // the reset.
                WCFManager.SendToServer(this, "Map_Maze_Info"
                                , "_loginKey", GameSystem.Self.LoginKey
                                , "_mapId", GameSystem.Self.maps.CurrentMap);
                break;
        }
    }

    /// <summary>
    /// Opens CardStage for the clicked head's card code. Its return button hides the window again.
    /// </summary>
    void HeadSelected(GameObject obj)
    {
        CardStage stage = UIManager.ShowWindow<CardStage>("CardStage", gameObject, "Stages/");
        stage.CardCode = obj.GetComponent<HeadScript>().CardCode;
        stage.ButtonReturnClick += delegate()
             {
                 UIManager.HideWindow("CardStage", gameObject);
             };
    }
	
	/// <summary>
	/// Called once per second by InvokeRepeating. It lowers the seconds by one and redraws them
	/// with a color tag prefix.
	/// </summary>
	void updateEscapeTime()
	{
        escapeTimeSec--;
        Label_LuckTime.text = "[fee187]" + CommonUntils.GetRemainTimeString(escapeTimeSec);
	}

    /// <summary>
    /// Each tick shows the stored value at scale 30 and then raises it by one. Once it reaches
    /// luckForces, the label returns to scale 20, shows the final value and stops repeating.
    /// </summary>
    void updateLuckForce()
    {
        Label_LuckForces.transform.localScale = new Vector3(30, 30, 1);
        if (luckForces > GameSystem.Self.MazeLuckForces)
        {
            Label_LuckForces.text = GameSystem.Self.MazeLuckForces +"/"+ luckForcesMax;
            SpriteLuckForces.fillAmount = (GameSystem.Self.MazeLuckForces * 1.0f) / luckForcesMax;
            GameSystem.Self.MazeLuckForces++;
        }
        else
        {
            Label_LuckForces.transform.localScale = new Vector3(20, 20, 1);
            Label_LuckForces.text = luckForces + "/" + luckForcesMax;
            SpriteLuckForces.fillAmount = (luckForces * 1.0f) / luckForcesMax;
            CancelInvoke("updateLuckForce");
        }
    }

    /// <summary>
    /// Rotates -20 degrees around z on each 0.1 s call, which is 200 degrees per second.
    /// </summary>
    void luckfull()
    {
        SpriteLuck3.transform.Rotate(0, 0, -20);
    }

    /// <summary>
    /// Sends the reload. The reply handler reads ResetCost and UseBrokenArrayStamps, so callers set
    /// those first.
    /// </summary>
    void script_DelegateButtonSureClickEvent()
    {
        WCFManager.SendToServer(this, "Map_Maze_Reload"
                     , "_loginKey", GameSystem.Self.LoginKey
                     , "_mapId", GameSystem.Self.maps.CurrentMap);
    }
    public override void Back()
    {
        UIManager.Back();
    }
    void OnClickFunction(GameObject _sender)
    {
        if (!isReturnWcf)
            return;

        switch (_sender.name)
        {
            case "Image Button_Back":
                UIManager.Back();
                break;
            case "Image Button_Reset":
                // A free reset only asks for confirmation, with the cost at 0.
                if (canFreeReset)
                {
                    ResetCost = 0;
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,086") , ButtonNum.TwoButton, script_DelegateButtonSureClickEvent);
                }
                else
                {
                    // Cooldown type "5" asks for the reset price. The reply is handled under
                    // Player_ClearCD_Price.
                    WCFManager.SendToServer(this, "Player_ClearCD_Price"
                                            , "_loginKey", GameSystem.Self.LoginKey
                                            , "_cdType", "5");
                }
                break;
            case "Image Button_Normal":
            case "Image Button_Jinji":

                // Entry is refused while Label_Info holds the text set for a completed maze.
                if(Label_Info.text.Equals(LanguageManager.GetLanguage("200,081")))
                {
					UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,087"));
                    return;
                }
                UIManager.Change("MazeStage", gameObject, true);
                break;
        }
    }
}
