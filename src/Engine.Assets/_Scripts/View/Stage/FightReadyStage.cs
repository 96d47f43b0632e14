/*
 * Drives the screen shown before a map level fight. Start reads the current level from mapLevels,
 * fills the labels, derives the difficulty to request and sets the buttons through
 * showLevelButton. Button clicks send Novice_Step_NPC, Map_NPC_Battle or Map_NPC_Explore to the
 * server. OnReceive either switches to FightStage and loads the fight XML, or, for an explore,
 * deducts action points and stores the reply in searchResult. showGoldExp, scheduled by search_CB,
 * turns that stored reply into a prize window whose button chains to OnLvUp, OnRebel or OnTrail.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class FightReadyStage : StageBase
{
    public GameObject Anchor_Center;
    public UILabel Label_ActionDes;
    public UILabel Label_Easy;
    public UILabel Label_Normal;
    public UILabel Label_Hard;
    public UILabel Label_Name;
    public UISprite star1;
    public UISprite star2;
    public UISprite star3;
    public UITexture pass1;
    public UITexture pass2;
    public UITexture pass3;
    public UISprite treasure;
    public UIImageButton Button_Easy;
    public UIImageButton Button_Normal;
    public UIImageButton Button_Hard;
    public UIImageButton Button_Fight;
    public UIImageButton Button_Search;
    public BtmFunctionUI BtmFunctionUI;
    /// <summary>
    /// OnTrail shows an error prompt instead of opening the trail when this is "1".
    /// </summary>
    public string TrailError = "0";
    /// <summary>
    /// Reply of the last Map_NPC_Explore. showGoldExp and OnLvUp index into it, so they need an
    /// explore reply to have arrived.
    /// </summary>
    public WCFValue searchResult;
    public bool isLevelup;
    public bool isGetCard;
    public bool isRebels;
    public bool isChip;
    /// <summary>
    /// Outcome of the last explore: 0 none yet (reset in Start), 1 rebels, 2 card, 3 nothing, and 4
    /// when reply value 22 is "2". Only 4 lets OnTrail open the trail.
    /// </summary>
    public int isSearchResult;
    public UISprite sp;
    
    /// <summary>
    /// Result built by showGoldExp and handed to the level-up window in OnLvUp.
    /// </summary>
    private GameFightResult fightResult;

    /// <summary>
    /// The level's LevelType; "2" sends fight clicks to GameOperateWithStage instead of to the
    /// server.
    /// </summary>
    private string type = string.Empty;
    /// <summary>
    /// Difficulty to request, one above the level's Complete count.
    /// </summary>
    private string star = string.Empty;
    private bool searchButtonEnable = true;

    private void Start()
    {
        this.InitNewerInfo();
        this.isSearchResult = 0;
        // CurrentNo is 1-based, hence the -1; int.Parse throws if it is not numeric.
        MapLevel level = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo)-1];
        this.Label_Easy.text = level.EasyCondition;
        this.Label_Normal.text = level.NomarlCondition;
        this.Label_Hard.text = level.HardCondition;
        this.Label_Name.text = level.Name;
        this.Label_ActionDes.text = LanguageManager.GetLanguage("200,063");
        this.type = level.LevelType;
        // Complete "1" gives star "2"; int.Parse throws if Complete is not numeric.
        this.star = (int.Parse(level.Complete) + 1).ToString();
        this.showLevelButton();
        this.BtmFunctionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", this.Anchor_Center, new Vector3(0f, 2.6400001f, -1f), Vector3.one);
        this.BtmFunctionUI.Init();
        this.BtmFunctionUI.DestroyStage = base.gameObject.GetComponent<FightReadyStage>();
		GameMask.DestoryMask();
    }

    /// <summary>
    /// Each case turns on one star icon and one pass mark per completed difficulty. Buttons for
    /// passed difficulties stay enabled but lose their collider, so only the next difficulty takes
    /// clicks. With "3", all colliders are off and both Fight and treasure are hidden.
    /// </summary>
    public void showLevelButton()
    {
        MapLevel level = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo)-1];
        switch (level.Complete)
        {
            case "0":
                this.star1.spriteName = "star_icon_black";
                this.star2.spriteName = "star_icon_black";
                this.star3.spriteName = "star_icon_black";
                this.pass1.gameObject.SetActive(false);
                this.pass2.gameObject.SetActive(false);
                this.pass3.gameObject.SetActive(false);
                this.Button_Easy.isEnabled = true;
                this.Button_Normal.isEnabled = false;
                this.Button_Hard.isEnabled = false;
                this.Button_Normal.collider.enabled = false;
                this.Button_Hard.collider.enabled = false;
                this.Button_Search.gameObject.SetActive(false);
                break;
            case "1":
                this.star1.spriteName = "TUI";
                this.star2.spriteName = "star_icon_black";
                this.star3.spriteName = "star_icon_black";
                this.pass1.gameObject.SetActive(true);
                this.pass2.gameObject.SetActive(false);
                this.pass3.gameObject.SetActive(false);
                this.Button_Easy.isEnabled = true;
                this.Button_Normal.isEnabled = true;
                this.Button_Hard.isEnabled = false;
                this.Button_Easy.collider.enabled = false;
                this.Button_Hard.collider.enabled = false;
                break;
            case "2":
                this.star1.spriteName = "TUI";
                this.star2.spriteName = "TUI";
                this.star3.spriteName = "star_icon_black";
                this.pass1.gameObject.SetActive(true);
                this.pass2.gameObject.SetActive(true);
                this.pass3.gameObject.SetActive(false);
                this.Button_Easy.isEnabled = true;
                this.Button_Normal.isEnabled = true;
                this.Button_Hard.isEnabled = true;
                this.Button_Easy.collider.enabled = false;
                this.Button_Normal.collider.enabled = false;
                break;
            case "3":
                this.star1.spriteName = "TUI";
                this.star2.spriteName = "TUI";
                this.star3.spriteName = "TUI";
                this.pass1.gameObject.SetActive(true);
                this.pass2.gameObject.SetActive(true);
                this.pass3.gameObject.SetActive(true);
                this.treasure.gameObject.SetActive(false);
                this.Button_Easy.isEnabled = true;
                this.Button_Normal.isEnabled = true;
                this.Button_Hard.isEnabled = true;
                this.Button_Easy.collider.enabled = false;
                this.Button_Normal.collider.enabled = false;
                this.Button_Hard.collider.enabled = false;
                this.Button_Fight.gameObject.SetActive(false);
                break;
            // Same as "0", except that Button_Easy's state is left as it was.
            default:
                this.star1.spriteName = "star_icon_black";
                this.star2.spriteName = "star_icon_black";
                this.star3.spriteName = "star_icon_black";
                this.pass1.gameObject.SetActive(false);
                this.pass2.gameObject.SetActive(false);
                this.pass3.gameObject.SetActive(false);
                this.Button_Normal.isEnabled = false;
                this.Button_Hard.isEnabled = false;
                this.Button_Normal.collider.enabled = false;
                this.Button_Hard.collider.enabled = false;
                this.Button_Search.gameObject.SetActive(false);
                break;
        }
    }

    public override void Back()
    {
        GameSystem.Self.mapLevels.NeedUpdateFlg = false;
        UIManager.Back();
    }

    /// <summary>
    /// Buttons are told apart by GameObject name, so renaming a button in the scene breaks its
    /// case.
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
		switch (_sender.name)
		{
		case "Image Button_Fight":
		case "Image Button_Easy":
		case "Image Button_Normal":
		case "Image Button_Hard":
		{
			// ActionPoints > 1 means at least 2, the amount OnReceive deducts when a fight plays.
			if (GameSystem.Self.ActionPoints > 1)
			{
				GameSystem.Self.SelectedNPCStar = star;
				// Type "2" levels send no request here; GameOperateWithStage takes over with
				// OperateWith.
				if (type.Equals("2"))
				{
					GameFightWithStage.FightWithType = EnumFightWithType.OperateWith;
					FightStage.FightType = EnumFightType.Warpath;
					GameFightWithStage gameFightWithstage = UIManager.Change<GameFightWithStage>("GameOperateWithStage",this.gameObject,true);
				}
				else
				{
					FightStage.FightType = EnumFightType.Warpath;	
					// FightFriendId is cleared before the request is built, so the Map_NPC_Battle
					// below sends an empty friend id.
					GameSystem.Self.FightFriendId = string.Empty;
					bool isNoviceStep = false;
					// Novice route: map "1", level number 2 or lower, and the lowest difficulty.
					// Every other case sends the regular battle request.
					if (GameSystem.Self.maps.CurrentMap == "1" && int.Parse(GameSystem.Self.mapLevels.CurrentNo) <= 2 && GameSystem.Self.SelectedNPCStar == "1")
					{
						isNoviceStep = true;
					}
					if (isNoviceStep)
					{
						WCFManager.SendToServer(this, "Novice_Step_NPC", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_npcId", GameSystem.Self.mapLevels.CurrentNo });
					}
	            	else
	            	{
						WCFManager.SendToServer(this, "Map_NPC_Battle", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_npcId", GameSystem.Self.mapLevels.CurrentNo, "_npcLevel", GameSystem.Self.SelectedNPCStar, "_friendId", GameSystem.Self.FightFriendId, "_battleId", GameSystem.Self.FightBattleId });
					}
					// The battle id and friend id are used once and cleared after the request is
					// sent.
					GameSystem.Self.FightBattleId = string.Empty;
					GameSystem.Self.FightFriendId = string.Empty;
				}
			}
			else
			{
				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,064"));
			}
			break;
		}
		case "Image Button_Back":
		{
			this.Back();
			break;
		}
		case "Image Button_Search":
		{
			// Search is ignored while the flag set by an explore reply is on;
			// HandleErrorFromServer clears it.
			if (TrailController.IsFightPlay)
			{
				return;
			}
			if (GameSystem.Self.ActionPoints > 1)
			{
				WCFManager.SendToServer(this, "Map_NPC_Explore", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_npcId", GameSystem.Self.mapLevels.CurrentNo });
				UIManager.ShowWindow("SearchWindows");
			}
			else
			{
				UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,064"));
			}
			break;
		}
		}
    }

    private void serachButtonReEnable()
    {
        this.searchButtonEnable = true;
    }

    /// <summary>
    /// Invoke calls showGoldExp by name after 0.3 s, so renaming that method breaks this without a
    /// compile error.
    /// </summary>
    public void search_CB()
    {
        Invoke("showGoldExp", 0.3f);
    }

    /// <summary>
    /// Builds the prize window from the stored explore reply by fixed index. Values 3 and 0 are the
    /// two amounts; 11, 16, 17 and 21 describe a card; 12–15 and 24 are the new limits and level;
    /// 19 and 20 a hero soul. Convert.ToInt32 turns a null value into 0, while int.Parse throws on
    /// null or empty.
    /// </summary>
    public void showGoldExp()
    {
        SystemGoldPrizeCollection gps = new SystemGoldPrizeCollection(1);
        SystemCardPizeCollection cps = new SystemCardPizeCollection(1);

        GoldPrize gp = new GoldPrize();

        gp.Code = "20000001";
        gp.Amount = System.Convert.ToInt32(searchResult.GetValue(3));
        gps.Add(gp);
        gp = new GoldPrize();
        gp.Code = "30000001";
        gp.Amount = System.Convert.ToInt32(searchResult.GetValue(0));
        gps.Add(gp);

        if (!string.IsNullOrEmpty(searchResult.GetValue(11)))
        {
            CardPrize cp = new CardPrize();

            cp.Code = searchResult.GetValue(11);
            cp.Id = searchResult.GetValue(16);
            cp.Name = searchResult.GetValue(17);
            cp.Star = System.Convert.ToInt32(searchResult.GetValue(21));

            cps.Add(cp);
        }


        GameFightResult r = new GameFightResult();

        r.CurrentOrder = int.Parse(searchResult.GetValue(12));
        r.CurrentForces = int.Parse(searchResult.GetValue(13));
        r.CardLimit = int.Parse(searchResult.GetValue(14));
        r.KitLimit = int.Parse(searchResult.GetValue(15));
        // The Before values come from the player's current state; the After values come from the
        // reply.
        r.LvBefore = GameSystem.Self.Level;
        r.OrderBefore = GameSystem.Self.OrdersLimit;
        r.ForceBefore = GameSystem.Self.HeroBlood;
        r.CardKLimitBefore = GameSystem.Self.HeroLimit;
        r.KitLimitBefore = GameSystem.Self.KitLimit;
        r.LvAfter = int.Parse(searchResult.GetValue(24));

        if (!string.IsNullOrEmpty(searchResult.GetValue(19)))
        {
            r.HeroSoulCode = searchResult.GetValue(19);
            r.HeroSoulName = searchResult.GetValue(20);
        }

        GameObject _go = UIManager.ShowWindow("Window_GetPrizeNormal");
        Window_GetPrizeNormal _window = _go.GetComponent<Window_GetPrizeNormal>();
        _window.GoldPrizes = gps;
        _window.CardPrizes = cps;
        _window.FightResult = r;
        // Lets the prize window refresh the bottom area through this stage.
        _window.RefreshBtmFunctionUI += delegate
        {
            this.BtmFunctionUI.Init();
        };
        this.fightResult = r;

        // Value 2 "0" means no level-up. In that case, value 22 "1" leads to rebels and anything
        // else to the trail; any other value 2 goes through OnLvUp first.
        if (searchResult.GetValue(2) == "0")
        {
            if (searchResult.GetValue(22) == "1")
            {
                _window.ButtonClick += new DelegateButtonSureClick(OnRebel);
            }
            else
            {
                _window.ButtonClick += new DelegateButtonSureClick(OnTrail);
            }

        }
        else
        {
            _window.ButtonClick += new DelegateButtonSureClick(OnLvUp);
        }

    }

    /// <summary>
    /// Shows the level-up window with the result kept by showGoldExp, then chains on value 22: "0"
    /// only refreshes action points, "1" opens rebels, and anything else goes to the trail.
    /// </summary>
    private void OnLvUp()
    {
        GameObject _go = UIManager.ShowWindow("Window_LevUpNew");
        Window_LevUpNew _window = _go.GetComponent<Window_LevUpNew>();
        _window.InitUI(fightResult);
        if (searchResult.GetValue(22) == "0")
        {
            _window.ButtonClick += new DelegateButtonSureClick(RefreshAP);
        }
        else if (searchResult.GetValue(22) == "1")
        {
            _window.ButtonClick += new DelegateButtonSureClick(OnRebel);
        }
        else
        {
            _window.ButtonClick += new DelegateButtonSureClick(OnTrail);
        }
    }

    private void RefreshAP()
    {
        this.BtmFunctionUI.SetAction();
    }

    private void OnRebel()
    {
        GameObject _go = UIManager.ShowWindow("GameRebelsAppearStage");
        _go.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
    }

    /// <summary>
    /// Checks run in order. A TrailError of "1" wins; otherwise the trail opens only for
    /// isSearchResult 4 with at least 2 action points. Any other outcome does nothing.
    /// </summary>
    private void OnTrail()
    {
        if (this.TrailError == "1")
        {
            // The map index is placed between the two language strings.
            UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("200,065")+"{0}"+LanguageManager.GetLanguage("200,066"), GameSystem.trail.MapIndex));
        }
        else if (this.isSearchResult == 4)
        {
            if (GameSystem.Self.ActionPoints >= 2)
            {
                GameObject _go = (GameObject)Instantiate(Resources.Load("Windows/TrailController"));
                _go.name = "TrailController";
                _go.transform.localPosition = new Vector3(0.0f, 0.0f, -50.0f);
                _go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                TrailController _window = _go.GetComponent<TrailController>();
                _window.open(EnterPoint.FightReady, "NORMAL", true);

            }
            else
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,101"));
            }
        }
    }

    /// <summary>
    /// On any server error, removes the mask, clears IsFightPlay so Search works again, closes
    /// SearchWindows and shows the server's message.
    /// </summary>
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
		GameMask.DestoryMask();
        TrailController.IsFightPlay = false;
        UIManager.HideWindow("SearchWindows");
        UIManager.ShowSystemPromptWindow(_errorDetail);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            // Novice battle: the fight XML arrives compressed in value 10 and the prizes in tables
            // 11 and 27. All of these are attached to the new FightStage before the fight loads.
            case "Novice_Step_NPC":
                FightStage.FightType = EnumFightType.Warpath;
                XmlDocument _xml = new XmlDocument();
                _xml.LoadXml(CommunicationValueBase.UTF8StringDeCompress(_result.GetValue(10)));
                GameFightResult _resultOfWarpath = new GameFightResult();
                _resultOfWarpath.AddWarpathFightResult(_result);
                SystemGoldPrizeCollection _goldPrizeCollection = new SystemGoldPrizeCollection(1);
                _goldPrizeCollection.AddExp(_resultOfWarpath.GetExp);
                _goldPrizeCollection.AddGold(_resultOfWarpath.GetCoin);
                SystemCardPizeCollection _cardPrizeCollection = new SystemCardPizeCollection(1);
                _cardPrizeCollection.AddCardPrizes(_result.GetTable(11));
                _cardPrizeCollection.AddCardPrizes(_result.GetTable(27));
                FightStage newStage = UIManager.Change<FightStage>("FightStage", gameObject, false);
                newStage.ResultOfFight = _resultOfWarpath;
                newStage.GoldPrize = _goldPrizeCollection;
                newStage.CardPrize = _cardPrizeCollection;
                bool _isPlay = false;
                // GameFight.Stage and a cleared log must be in place before LoadXml runs.
                GameFight.Stage = newStage;
                GameFight.Stage.IsNewerFight = true;
                GameSystem.Self.NewData = false;
                GameFight.Logs.Clear();
                GameFight.LoadXml(_xml.FirstChild, newStage, ref _isPlay);

                // LoadXml sets _isPlay through ref; 2 action points are spent only when it comes
                // back true.
                if (_isPlay)
                {
                    GameSystem.Self.ActionPoints -= 2;
                }

                // Status 1 is set last, after the stage and fight data are in place.
                GameFight.Status = 1;
                break;
            // Regular battle: the fight XML is table 0, and no prize collections are attached to
            // the stage.
            case "Map_NPC_Battle":
                FightStage.FightType = EnumFightType.Warpath;
                XmlNode _fightXml = _result.GetTable(0);
                FightStage _arenaStage = UIManager.Change<FightStage>("FightStage", gameObject,false);
                bool _isPlay2 = false;
                GameFight.Stage = _arenaStage;
                GameFight.Logs.Clear();
                GameFight.LoadXml(_fightXml, _arenaStage,ref _isPlay2);
                
                if (_isPlay2)
                {
                    GameSystem.Self.ActionPoints -= 2;
                }

                GameFight.Status = 1;
                break;
            case "Map_NPC_Explore":
                GameSystem.Self.NewData = false;
                // An explore always costs 2 points, whatever the reply. The label shows
                // points/limit, for example "8/20".
                GameSystem.Self.ActionPoints -= 2;
                this.BtmFunctionUI.Label_ActionForce.text = string.Format("{0}/{1}", GameSystem.Self.ActionPoints, GameSystem.Self.ActionPointsLimit);
                for (int k = 0; k < _result.getSize(); k++)
                {
                    Debug.Log(k + " = " + _result.GetValue(k));
                }
                this.isLevelup = _result.GetValue(2).Equals("1") ? true : false;
                this.isGetCard = (!string.IsNullOrEmpty(_result.GetValue(11)));
                this.isRebels = (!string.IsNullOrEmpty(_result.GetValue(6)));
                this.isChip = (!string.IsNullOrEmpty(_result.GetValue(19)));

                // Rebels take priority over a card, so a reply with both gives 1.
                if (!isRebels)
                {
                    if (isGetCard)
                    {
                        //抢到卡
                        this.isSearchResult = 2;
                    }
                    else
                    {
                        //啥都没抢到
                        this.isSearchResult = 3;
                    }
                }
                else
                {
                    //抢到叛军
                    this.isSearchResult = 1;
                }
                // Value 22 "2" overrides the outcome with 4 and blocks Search through IsFightPlay
                // until the flag is cleared.
                if (_result.GetValue(22) == "2")
                {
                    TrailController.IsFightPlay = true;
                    this.isSearchResult = 4;
                }

                // Stored last, after all the flags have been set from the same reply.
                searchResult = _result;
                break;

        }
    }

    private void script_DelegateButtonSureClickTimesEvent()
    {
        WCFManager.SendToServer(this, "Player_Attr_Buy", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_type", 3.ToString() });
    }

    /// <summary>
    /// Unlike the click path, this sends the battle request without an action point check and
    /// without clearing FightFriendId or FightBattleId.
    /// </summary>
    public void Fight()
    {
        FightStage.FightType = EnumFightType.Warpath;
        GameSystem.Self.SelectedNPCStar = star;
        WCFManager.SendToServer(this, "Map_NPC_Battle", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_npcId", GameSystem.Self.mapLevels.CurrentNo, "_npcLevel", GameSystem.Self.SelectedNPCStar, "_friendId", GameSystem.Self.FightFriendId, "_battleId", GameSystem.Self.FightBattleId });
    }
}
