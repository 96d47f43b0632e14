/*
 * Drives the maze screen: on start it asks the server for the current maze state, then fills the
 * header, background, help card and hero list from the reply. Each forward step is a chain of
 * calls. An arrow click sends Map_Maze_Forward, and that reply picks an event type and shows its
 * visuals. A delayed setFightReady then sends Map_Maze_Action, whose reply either opens a reward
 * window or switches to the fight stage. The fields mazeForwardType, maze, friendId and battleId
 * carry state between these steps, and btnLock is false while a step is in flight and set true
 * again when the action reply or a server error comes back.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

/// <summary>
/// Maze stage.
/// </summary>
public class GameMazeStage : StageBase
{
    #region 操作物件

    /// <summary>
    /// 中心節點
    /// </summary>
    public GameObject Anchor_Center;

    /// <summary>
    /// 玩家名稱
    /// </summary>
    public UILabel PlayerName;

    /// <summary>
    /// 玩家頭像
    /// </summary>
    public GameObject HeadParent;

    /// <summary>
    /// 玩家等級
    /// </summary>
    public UILabel PlayerLevel;

    /// <summary>
    /// 背景1
    /// </summary>
    public UITexture BG1;

    /// <summary>
    /// 背景2
    /// </summary>
    public UITexture BG2;

    /// <summary>
    /// 關卡名稱
    /// </summary>
    public UILabel MazeName;

    /// <summary>
    /// 樓層顯示
    /// </summary>
    public UILabel Label_Layer;

    /// <summary>
    /// 行動力顯示
    /// </summary>
    public UILabel Label_Action;

    /// <summary>
    /// 戰法牌列表
    /// </summary>
    public UIGrid Grid_List;

    /// <summary>
    /// 列表拖曳區(跳到第一個用)
    /// </summary>
    public UIDraggablePanel DragPanel;

    /// <summary>
    /// 樓層對應的UI物件
    /// </summary>
    public GameObject layer;

    /// <summary>
    /// 層數對應的UI物件
    /// </summary>
    public GameObject af;

    /// <summary>
    /// BOSS臉
    /// </summary>
    public UITexture BossFace;

    /// <summary>
    /// 向前進提示
    /// </summary>
    public UITexture text1;

    /// <summary>
    /// 暗算提示
    /// </summary>
    public UITexture text2;

    /// <summary>
    /// 向前進提示
    /// </summary>
    public UITexture text3;

    /// <summary>
    /// 箭頭物件
    /// </summary>
    public UISprite Sprite_arrow;

    /// <summary>
    /// 下方功能區域
    /// </summary>
    public BtmFunctionUI BtmFunctionUI;
    #endregion

    /// <summary>
    /// 搜查結果
    /// </summary>
    public WCFValue searchResult;

    /// <summary>
    /// 是否触发升级
    /// </summary>
    public bool isLevelup;

    /// <summary>
    /// 是否获取武将
    /// </summary>
    public bool isGetCard;

    /// <summary>
    /// 是否获得武将碎片
    /// </summary>
    public bool isChip;

    /// <summary>
    /// 星星获得数量
    /// </summary>
    int starCount;

    /// <summary>
    /// Maze state of the current map level; refreshed from the Map_Maze_Info reply and then
    /// advanced locally by setAfandLayer after each completed step.
    /// </summary>
    private MazeData maze;

    /// <summary>
    /// Map entry at the same index as the current map level; it holds the stored background name
    /// and the flag that asks for a new background.
    /// </summary>
    private Map _map;

    /// <summary>
    /// 前進事件類型(0：搜查，1：寶箱，2：暗算1，3：暗算2，4：BOSS)。
    /// </summary>
    private int mazeForwardType;

    /// <summary>
    /// 帮助武将对象
    /// </summary>
    private PlayerCardTemplate help_hero;

    /// <summary>
    /// 购买行动力价格
    /// </summary>
    private int _buyActionPointsPrice = 0;

    /// <summary>
    /// 戰鬥資料
    /// </summary>
    private GameFightResult gameFightResult;

    /// <summary>
    /// 按鈕鎖
    /// </summary>
    private bool btnLock = false;

    /// <summary>
    /// Clicks are accepted only while this is true; OnClickFunction returns early when it is false.
    /// </summary>
    public bool BtnLock
    {
        get { return btnLock; }
        set { btnLock = value; }
    }

    /// <summary>
    /// 按鈕鎖開
    /// </summary>
    public void setBtnLockF(){ btnLock = false; }

    /// <summary>
    /// 按鈕鎖關
    /// </summary>
    public void setBtnLockT() { btnLock = true; }

    /// <summary>
    /// Sent with every Map_Maze_Action request; within this class only MazeFight assigns it,
    /// copying the help card ID.
    /// </summary>
    public string friendId = string.Empty;

    /// <summary>
    /// Sent with every Map_Maze_Action request; replaced by a fresh timestamp-plus-random value
    /// before fight requests.
    /// </summary>
    public string battleId = string.Empty;

    string country = string.Empty;

    /// <summary>
    /// 帮助武将主将ID。
    /// </summary>
    private string helpCardName = string.Empty;

    /// <summary>
    /// Passed as the third argument of UIManager.Change when entering the fight stage; set to false
    /// when a forward reply carries "1" in its fourth value.
    /// </summary>
    private bool isOver = true;

    /// <summary>
    /// Unity calls Start once when the component first runs, so the stage sets itself up without an
    /// outside caller.
    /// </summary>
    private void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化変數與場景
    /// </summary>
    public override void Init()
    {
        // Clicks stay blocked from here until a Map_Maze_Action reply or a server error sets the
        // flag back to true.
        setBtnLockF();
        base.Init();

		// The bottom function bar is created under the center anchor and told which stage to
		// destroy when it navigates away.
		BtmFunctionUI = UIManager.InistateGameObject<BtmFunctionUI>(
			"Component/BtmFunctionArea",
			"BtmFunctionArea",
			Anchor_Center,
			new Vector3(0f, 2.64f, -110f),
			Vector3.one
			);
        BtmFunctionUI.Init();
        BtmFunctionUI.DestroyStage = gameObject.GetComponent<GameMazeStage>();
        // The reply arrives in OnReceive as "Map_Maze_Info", which fills the maze data and then
        // calls initMaze; the header, background and hero list are not built before that.
        WCFManager.SendToServer(this, "Map_Maze_Info", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap);

    }

    /// <summary>
    /// 初始化地圖
    /// </summary>
    private void initMaze()
    {
        //加载前先载入最新的道具信息
        InitNewerInfo();

        // CurrentNo is one-based, so level "1" maps to index 0 of both collections; the same index
        // is used for the map entry below.
        MapLevel ml = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1];
        _map = GameSystem.Self.maps[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1];
        maze = ml.MazeDate;

        if (string.IsNullOrEmpty(_map.MazeBG))
        {
            // Next(1, 3) returns 1 or 2, so the pick is maze_bg1 or maze_bg2, and both background
            // layers load that same image.
            System.Random seed1 = new System.Random(DateTime.Now.Millisecond);
            int ff = seed1.Next(1, 3);

            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath(string.Format("maze_bg{0}", ff)), BG1));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath(string.Format("maze_bg{0}", ff)), BG2));

            // Stored with a "Texture/" prefix; later visits strip everything up to the last slash,
            // so "Texture/maze_bg2" loads as "maze_bg2".
            _map.MazeBG = string.Format("Texture/maze_bg{0}", ff);
        }
        else if (maze.CurAf.Equals("1") && _map.NeedChangeMazeBgFlg)
        {
            // Re-rolls the background only on the first step of a floor when a forward reply has
            // asked for it, then clears the request so the new pick is kept for the rest of the
            // floor.
            System.Random seed1 = new System.Random(DateTime.Now.Millisecond);
            int ff = seed1.Next(1, 3);

            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath(string.Format("maze_bg{0}", ff)), BG1));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath(string.Format("maze_bg{0}", ff)), BG2));

            _map.MazeBG = string.Format("Texture/maze_bg{0}", ff);
            _map.NeedChangeMazeBgFlg = false;
        }
        else
        {
            // Reuses the stored background: the part after the last '/' is the texture name passed
            // to the asset path lookup.
            string url = _map.MazeBG.Substring(_map.MazeBG.LastIndexOf('/') + 1);
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath(url), BG1));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath(url), BG2));
        }

        PlayerName.text = GameSystem.Self.NickName;

        // The head icon frame is placed under HeadParent at a fixed offset and drawn at 0.9 scale.
        Item_HeadIconFrame item_HeadIconFrame = UIManager.InistateGameObject<Item_HeadIconFrame>(
            "Component/Item_HeadIconFrame",
            "head",
            HeadParent,
            new Vector3(230, 0, -1),
            new Vector3(0.9f, 0.9f, 1)
        );

        item_HeadIconFrame.SetHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode, null);


        PlayerLevel.text = GameSystem.Self.Level.ToString();
        MazeName.text = maze.Name;
        // Builds the floor line from two language texts around the numbers, showing the current
        // floor, then the current step over the step count of the floor.
        Label_Layer.text = string.Format(LanguageManager.GetLanguage("200,037") + "{0}" + LanguageManager.GetLanguage("200,088") + "{1}/{2}", maze.CurLayer, maze.CurAf, maze.MaxAf);
        Label_Action.text = LanguageManager.GetLanguage("200,063");

        //第一层起点帮助卡加载先读Maze下的帮助卡，在读card_my下的
        if (!WCFManager.SentToCard_My(this))
        {
            // When the Card_My request is not sent, the group request is tried, and when that is
            // not sent either the hero list is built at once from data already held; a sent
            // request continues the same chain from its reply in OnReceive.
            if (!WCFManager.SendToCard_My_Group(this))
            {
                CreateHerosUI();
            }
        }

        // On the first step of a floor the large floor-number sprite is shown; on any other step
        // the step counter, for example "3/5", is shown instead.
        if (maze.CurAf.Equals("1"))
        {
            // The sprite name is built from the floor number, so floor 2 uses "Text_2";
            // MakePixelPerfect then sizes it to the sprite.
            layer.transform.FindChild("Sprite_LayerNo").GetComponent<UISprite>().spriteName = "Text_" + maze.CurLayer;
            layer.transform.FindChild("Sprite_LayerNo").GetComponent<UISprite>().MakePixelPerfect();
            layer.gameObject.SetActive(true);
        }
        else
        {
            af.transform.FindChild("layer_af").GetComponent<UILabel>().text = maze.CurAf + "/" + maze.MaxAf;
            af.gameObject.SetActive(true);
        }

        // The mask is removed either here, when there is no help card, or in the Card_My handler
        // after the help card has been drawn.
        if (!string.IsNullOrEmpty(maze.HelpCard) && !maze.HelpCardID.Equals("no"))
        {
            WCFManager.SentToCard_MyByCards(this, maze.HelpCard);
        }
        else
        {
            GameMask.DestoryMask();         //没有帮助卡马上解锁。
        }
    }

    private void Update()
    {
        // Advances animated image frames each frame through the base stage.
        base.UpdateGifFrames();
    }

    /// <summary>
    /// 接收伺服器端錯誤訊息
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_errorDetail"></param>
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        // On any server error the mask is removed, clicks are re-enabled and the forward arrow is
        // shown so the player can try the step again.
        GameMask.DestoryMask();
        setBtnLockT();
        showSprite_arrow();
        UIManager.ShowSystemPromptWindow(_errorDetail);
    }
    /// <summary>
    /// OnReceive 事件接口
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_result"></param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        // The base handler runs before any of the cases below.
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Map_Maze_Info":
                MapLevel ml = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1];
                maze = ml.MazeDate;
                // Flags arrive as "1" for true; any other string reads as false.
                maze.IsComplete = _result.GetValue(0).Equals("1") ? true : false;
                maze.CurLayer = _result.GetValue(1);     //楼层
                maze.MaxLayer = _result.GetValue(2);     //最大楼层
                maze.CurAf = _result.GetValue(3);        //当前步数
                maze.MaxAf = _result.GetValue(4);        //最大步数
                maze.CanBeReset = _result.GetValue(5).Equals("1") ? true : false;   //是否刷新
                maze.HelpCard = _result.GetValue(6);     //武将
                maze.HelpCardLv = _result.GetValue(7);      //等级
                maze.HelpCardAT = _result.GetValue(8);      //攻击
                maze.HelpCardHP = _result.GetValue(9);      //血
                maze.HelpCardID = _result.GetValue(10);      //Debug用的ID

                // initMaze reads every value stored above, so they must be in place before it
                // runs.
                initMaze();

                break;

            case "Card_My":
                // The help card is drawn only when HelpCard is non-empty and not "no", at a fixed
                // position beside the list, with level, HP and attack taken from the maze data.
                if (!string.IsNullOrEmpty(maze.HelpCard) && !maze.HelpCard.Equals("no"))
                {
                    help_hero = GameSystem.HeroTemplates[maze.HelpCard];
                    Item_WarMethodHero item_WarMethodHero = UIManager.InistateGameObject<Item_WarMethodHero>(
                        "Component/Item_WarMethodHero", "HelpHero", Anchor_Center, new Vector3(328, -80, 0), Vector3.one);

                    item_WarMethodHero.SetInfo(help_hero);
                    item_WarMethodHero.Label_Level.text = maze.HelpCardLv;
                    item_WarMethodHero.HP_Script.NumberShow = "hp：" + maze.HelpCardHP;
                    item_WarMethodHero.HP_Script.GetComponent<NumberScript>().Show();
                    item_WarMethodHero.ATK_Script.NumberShow = "at：" + maze.HelpCardAT;
                    item_WarMethodHero.ATK_Script.GetComponent<NumberScript>().Show();
                    item_WarMethodHero.setHelpCard();
                    GameMask.DestoryMask();         //帮助卡解锁
                }
                // After the help card the chain goes on to the group request, falling back to
                // building the hero list directly when that request is not sent.
                if (!WCFManager.SendToCard_My_Group(this))
                {
                    CreateHerosUI();
                }
               
                
                break;

            case "Card_My_Group":
                CreateHerosUI();
                
                break;
                
            case "Player_Info":
                // This reply rebuilds the list from the full hero collection rather than from the
                // current group.
                SetMyHerosUI(GameSystem.Self.Heros);
                
                break;

            case "Map_Maze_Forward":    //前進轉換UI狀態
                // Clicks stay blocked while the event plays out; setBtnLockT at the end of the
                // Map_Maze_Action reply re-enables them.
                setBtnLockF();
                // A "1" here asks for a new background; initMaze applies it only when the step
                // counter is back at "1".
                if (_result.GetValue(2).Equals("1"))
                {
                    _map.NeedChangeMazeBgFlg = true;
                }
                if (_result.GetValue(3).Equals("1"))
                {
                    isOver = false;
                }

                // Value 0 picks the event type, stored in mazeForwardType for setFightReady and
                // for the later action reply; a value outside 0 to 4 schedules nothing.
                switch (_result.GetValue(0))
                {
                    case "0":       //搜查
                        mazeForwardType = 0;
                        // A search shows a fixed face texture with the text3 prompt instead of a
                        // face taken from the reply.
                        AssetBundleUntils.LoadHeadTexture("68040001", BossFace);
                        BossFace.transform.parent.gameObject.SetActive(true);
                        text3.gameObject.SetActive(true);
                        // setFightReady runs one second later, after the face and prompt have been
                        // shown.
                        Invoke("setFightReady", 1f);
                        break;

                    case "1":       //寶箱
                        mazeForwardType = 1;
                        
                        // The box is placed under the stage's first child and destroyed after two
                        // seconds; the action request goes out at 1.5 seconds, before it
                        // disappears.
                        GameObject bigTreasureBox = (GameObject)GameObject.Instantiate(Resources.Load("Component/BigTreasureBox"));
                        bigTreasureBox.transform.parent = this.transform.GetChild(0);
                        bigTreasureBox.transform.localPosition = Vector3.zero;
                        bigTreasureBox.transform.localScale = new Vector3(1f, 1f, 1f);
                        Destroy(bigTreasureBox, 2f);
                        Invoke("setFightReady", 1.5f);
                        break;

                    case "2":       //暗算1
                        mazeForwardType = 2;
                        text1.gameObject.SetActive(true);
                        // Ambush events take the face code from value 1 of the reply.
                        AssetBundleUntils.LoadHeadTexture(_result.GetValue(1), BossFace);
                        BossFace.transform.parent.gameObject.SetActive(true);
                        Invoke("setFightReady", 1f);
                        break;

                    case "3":     //暗算2
                        mazeForwardType = 3;
                        text2.gameObject.SetActive(true);
                        AssetBundleUntils.LoadHeadTexture(_result.GetValue(1), BossFace);
                        BossFace.transform.parent.gameObject.SetActive(true);
                        Invoke("setFightReady", 1f);
                        break;

                    case "4":       //BOSS
                        mazeForwardType = 4;
                        AssetBundleUntils.LoadHeadTexture("68030001", BossFace);
                        BossFace.transform.parent.gameObject.SetActive(true);
                        Invoke("setFightReady", 1f);
                        break;
                }
                break;

            case "Map_Maze_Action":
                // Value 14 carries the remaining action points, shown against the limit in the
                // bottom bar, for example "37/100".
                GameSystem.Self.ActionPoints = int.Parse(_result.GetValue(14));
                BtmFunctionUI.Label_ActionForce.text = string.Format("{0}/{1}", GameSystem.Self.ActionPoints, GameSystem.Self.ActionPointsLimit);
                if (mazeForwardType == 0)  //搜查
                {
                    // Search branch: keeps the reply for the reward window and sets the level-up
                    // flag when value 5 is "1".
                    searchResult = _result;
                    if (_result.GetValue(5).Equals("1"))
                    {
                        isLevelup = true;
                    }
                    isGetCard = false;
                    // A non-empty value 12 means a hero fragment was awarded; its code and name
                    // come from values 12 and 13.
                    isChip = !string.IsNullOrEmpty(_result.GetValue(12));
                    // The step counter is advanced locally rather than read again from the server.
                    setAfandLayer();

                    //初始化奖励结果
                    SystemGoldPrizeCollection coolection = new SystemGoldPrizeCollection(1);
                    SystemCardPizeCollection cardcollection = new SystemCardPizeCollection(1);

                    //Gold Prize
                    GoldPrize gold = new GoldPrize();
                    gold.Code = "20000001";
                    // Value 4 is the gold amount and value 1, below, the experience amount.
                    gold.Amount = Convert.ToInt32(searchResult.GetValue(4));
                    coolection.Add(gold);

                    //exP Prize
                    gold = new GoldPrize();
                    gold.Code = "30000001";
                    gold.Amount = Convert.ToInt32(searchResult.GetValue(1));
                    coolection.Add(gold);

                    //创建UI界面
                    GameObject window = UIManager.ShowWindow("Window_GetPrizeNormal");
                    window.transform.localPosition = new Vector3(0, 0, -300f);

                    //奖励窗口
                    gameFightResult = new GameFightResult();
                    gameFightResult.HeroSoulCode = _result.GetValue(12);
                    gameFightResult.HeroSoulName = _result.GetValue(13);
                    // Values after the step come from the reply, while the values before it are
                    // read from the current player data so the level-up window can show the
                    // change.
                    gameFightResult.CurrentOrder = int.Parse(searchResult.GetValue(6));
                    gameFightResult.CurrentForces = int.Parse(searchResult.GetValue(7)); 
                    gameFightResult.CardLimit = int.Parse(searchResult.GetValue(8));
                    gameFightResult.KitLimit = int.Parse(searchResult.GetValue(9));
                    gameFightResult.LvAfter = int.Parse(searchResult.GetValue(15));

                    gameFightResult.LvBefore = GameSystem.Self.Level;
                    gameFightResult.OrderBefore = GameSystem.Self.OrdersLimit;
                    gameFightResult.ForceBefore = GameSystem.Self.HeroBlood;

                    gameFightResult.CardKLimitBefore = GameSystem.Self.HeroLimit;
                    gameFightResult.KitLimitBefore = GameSystem.Self.KitLimit;
                    

                    Window_GetPrizeNormal getwindow = window.GetComponent<Window_GetPrizeNormal>();
                    getwindow.GoldPrizes = coolection;
                    getwindow.FightResult = gameFightResult;

                    // When value 3 is "1", OnLvUp is hooked to the window's button so the level-up
                    // window opens after the reward window.
                    if(_result.GetValue(3) == "1")
                    {
                        getwindow.ButtonClick += this.OnLvUp;
                    }


                    showSprite_arrow();
                }
                else if (mazeForwardType == 2 || mazeForwardType == 3 || mazeForwardType == 4)  //暗算Boss
                {
                    //暗算：如果有帮助卡，双方进行交互。
                    if (GameObject.Find("GameOperateWithStage") != null)
                    {
                        // When a GameOperateWithStage object is still present, the help card ID is
                        // used as the fight friend and that object is destroyed before the fight
                        // starts.
                        GameSystem.Self.FightFriendId = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardID;
                        Destroy(GameObject.Find("GameOperateWithStage"));
                    }
                    else
                    {
                        GameSystem.Self.FightFriendId = string.Empty;
                    }

                    FightStage.FightType = EnumFightType.Maze;
                    // Table 10 holds the fight log XML; old logs are cleared first so entries from
                    // an earlier fight are not mixed in.
                    XmlNode node = _result.GetTable(10);
                    GameFight.Logs.Clear();
                    FightStage nextStage = UIManager.Change<FightStage>("FightStage", gameObject, isOver);
                    bool isReverse = false;
                    GameFight.Stage = nextStage;
                    GameFight.LoadXml(node, nextStage, ref isReverse);
                    // Status is set to 1 only after the stage change and the log load.
                    GameFight.Status = 1;
                }
                else
                {
                    // Treasure box branch: the card rewards arrive as rows of table 11.
                    searchResult = _result;
                    if (_result.GetValue(5).Equals("1"))
                    {
                        isLevelup = true;
                    }

                    XmlNode crlist = _result.GetTable(11);
                    int i = 0;
                    SystemCardPizeCollection cardcollection = new SystemCardPizeCollection(1);

                    isChip = !string.IsNullOrEmpty(_result.GetValue(12));

                    foreach (XmlNode node in crlist)
                    {
                        i++;
                        CardPrize card = new CardPrize();
                        // Each row's attributes a, b, c and d give the card's code, ID, name and
                        // star count.
                        card.Code = node.Attributes["a"].Value;
                        card.Id = node.Attributes["b"].Value;
                        card.Name = node.Attributes["c"].Value;
                        card.Star = Convert.ToInt32(node.Attributes["d"].Value);
                        cardcollection.Add(card);
                    }

                    // The window opens only when at least one card or a fragment was won; an empty
                    // box just advances the step.
                    if (i > 0 || isChip)
                    {
                        Window_GetPrizeNormal window = UIManager.ShowWindow<Window_GetPrizeNormal>("Window_GetPrizeNormal");
                        window.gameObject.transform.localPosition = new Vector3(0, 0, -300f);
                        window.CardPrizes = cardcollection;

                        if (isChip)
                        {
                            GameFightResult result = new GameFightResult();
                            result.HeroSoulCode = _result.GetValue(12);
                            result.HeroSoulName = _result.GetValue(13);
                            window.FightResult = result;
                        }
                    }

                    setAfandLayer();
                    showSprite_arrow();
                }
                // Reached for every action reply, so clicks are re-enabled whichever event type
                // ran.
                setBtnLockT();
                break;
        }
    }

    /// <summary>
    /// 升級動畫
    /// </summary>
    private void OnLvUp()
    {
        // Uses gameFightResult built in the search branch, so it must be called after that reply.
        GameObject lvUpwindow = UIManager.ShowWindow("Window_LevUpNew");
        Window_LevUpNew window = lvUpwindow.GetComponent<Window_LevUpNew>();

        window.InitUI(gameFightResult);
    }

    /// <summary>
    /// boss戰鬥場景
    /// </summary>
    private void setFightReady()
    {
        // Called by name through Invoke after the forward reply; the event type saved there
        // chooses which path runs.
        if (mazeForwardType == 0)    //Search
        {
            BossFace.transform.parent.gameObject.SetActive(false);
            text3.gameObject.SetActive(false);
            WCFManager.SendToServer(this, "Map_Maze_Action", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_friendId", friendId, "_battleId", battleId);
        }
        else if(mazeForwardType == 1)    //寶箱
        {
            WCFManager.SendToServer(this, "Map_Maze_Action", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_friendId", friendId, "_battleId", battleId);
        }
        else
        {
            BossFace.transform.parent.gameObject.SetActive(false);
            text1.gameObject.SetActive(false);
            text2.gameObject.SetActive(false);
            // With no help card ID the player is sent to GameOperateWithStage first; otherwise a
            // battle ID is made and the action request goes out directly.
            if (string.IsNullOrEmpty(maze.HelpCardID))
            {
                GameFightWithStage.FightWithType = EnumFightWithType.OperateWith;
                FightStage.FightType = EnumFightType.Maze;
                UIManager.Change("GameOperateWithStage", gameObject, true);
            }
            else
            {
                // The ID is the time as yyyyMMddHHmmss (14 digits) followed by a random number
                // from 1000 to 9999, 18 digits in all.
                battleId = System.DateTime.Now.ToString("yyyyMMddHHmmss")+new System.Random().Next(1000,10000);
                WCFManager.SendToServer(this, "Map_Maze_Action", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_friendId", friendId, "_battleId", battleId);
            }
        }
    }

    /// <summary>
    /// 设置关卡的楼层显示。
    /// </summary>
    public void setAfandLayer()
    {
        // Step and floor are compared as strings, so only identical text counts as equal. With
        // step "3" of "5" the step becomes "4"; at "5" of "5" on floor "2" of "3" the step resets
        // to "1" and the floor becomes "3"; on the last step of the last floor both return to "1".
        if(maze.CurAf != maze.MaxAf)
        {
            maze.CurAf = (int.Parse(maze.CurAf) + 1).ToString();
        }
        else if(maze.CurLayer != maze.MaxLayer)
        {
            maze.CurAf = "1";
            maze.CurLayer = (int.Parse(maze.CurLayer) + 1).ToString();
        }
        else
        {
            //走到额最后就开始刷新
            maze.CurAf = "1";
            maze.CurLayer = "1";
        }
        // Rebuilds the floor line with the same format initMaze uses.
        Label_Layer.text = string.Format(LanguageManager.GetLanguage("200,037") + "{0}" + LanguageManager.GetLanguage("200,088") + "{1}/{2}", maze.CurLayer, maze.CurAf, maze.MaxAf);
    }
    
    /// <summary>
    /// 設置武將骨幹介面
    /// </summary>
    /// <param name="_heros"></param>
    private void SetMyHerosUI(PlayerHeroCollection _heros)
    { 
        // Clears the old items and, when a drag panel is set, scrolls the list back to the start
        // before rebuilding.
        UIManager.ClearChildren(Grid_List);
        int length = _heros.Count;
        PlayerHero hero = null;
        GameObject heroObj = null;

        if (DragPanel != null)
        {
            DragPanel.ResetPosition();
        }
        for (int i = 0; i < length; i++)
        {
            hero = _heros[i];
            // A null hero ends the method at once, so later heroes are skipped and the grid is not
            // repositioned.
            if (hero == null)
            {
                return;
            }

            heroObj = (GameObject)GameObject.Instantiate(Resources.Load("Component/Item_WarMethodHero"));
            heroObj.name = "Item_WarMethodHero" + i;
            heroObj.transform.parent = Grid_List.transform;
            heroObj.transform.localPosition = new Vector3(0, 0, 0);
            heroObj.transform.localScale = Vector3.one;

            Item_WarMethodHero item_WarMethodHero = heroObj.GetComponent<Item_WarMethodHero>();
            if (item_WarMethodHero != null)
            {
                item_WarMethodHero.SetInfo(hero);
                item_WarMethodHero.PlayerHeroCard = hero;
            }
        }
        Grid_List.repositionNow = true;
    }

    /// <summary>
    /// 創立戰鬥武將UI
    /// </summary>
    private void CreateHerosUI()
    {
        // Without a current group the list is left as it is.
        if (GameSystem.Self.CurrentHeroGroup == null)
        {
            return;
        }

        UIManager.ClearChildren(Grid_List);
        HeroGroup heroGroup = GameSystem.Self.CurrentHeroGroup;

        // Walks slots 0 to 9 and creates an item only for filled slots, so a group using slots 0,
        // 2 and 5 gives three items with no gaps.
        for (int i = 0; i < 10; i++)
		{
            GameObject heroObj = null;
            if (heroGroup.Groups.ContainsKey(i))
            {
                heroObj = (GameObject)GameObject.Instantiate(Resources.Load("Component/Item_WarMethodHero"));
                heroObj.name = "Item_WarMethodHero" + i;
                heroObj.transform.parent = Grid_List.transform;
                heroObj.transform.localPosition = new Vector3(0, 0, 0);
                heroObj.transform.localScale = Vector3.one;

                Item_WarMethodHero item_WarMethodHero = heroObj.GetComponent<Item_WarMethodHero>();
                PlayerHero hero = GameSystem.Self.Heros[heroGroup.Groups[i]];
                if (hero != null)
                {
                    item_WarMethodHero.PlayerHeroCard = hero;
                    item_WarMethodHero.SetInfo(hero);
                }  
            }
            // Setting the flag on each pass has the same effect as setting it once after the loop.
            Grid_List.repositionNow = true;
        }      
    }

    /// <summary>
    /// 退回搜查迷宫页面
    /// </summary>
    public override void Back()
    {
        UIManager.Back();
    }

    /// <summary>
    /// 按鈕事件
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        // Clicks are ignored while a step is in flight; the flag is false from the forward request
        // until its action reply.
        if (!btnLock)
            return;
        switch (_sender.name)
        {
            case "Image Button_Back":
                UIManager.Back();
                break;
            case "Sprite_arrow":
                // BG1 goes back to 960 by 640 and BG2 is shown for the transition; MazeBGReset
                // hides BG2 after two seconds and rewinds its tweens so the next step can replay
                // them.
                BG1.transform.localScale = new Vector3(960f, 640f, 1f);
                BG2.gameObject.SetActive(true);
                Sprite_arrow.gameObject.SetActive(false);
                Invoke("MazeBGReset", 2f);
                // The reply in OnReceive under "Map_Maze_Forward" drives the rest of the step.
                WCFManager.SendToServer(this, "Map_Maze_Forward", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap);
                break;
        }
    }

    /// <summary>
    /// 重置迷宫背景
    /// </summary>
    private void MazeBGReset()
    {
        BG2.gameObject.SetActive(false);
        // Rewinding both tweens lets them play again from the start the next time BG2 is shown.
        BG2.GetComponent<TweenScale>().Reset();
        BG2.GetComponent<TweenAlpha>().Reset();
    }

    /// <summary>
    /// 戰法前置
    /// </summary>
    public void MazeFight()
    {
            // Sends the same request as setFightReady, but first makes a fresh battle ID and takes
            // the help card ID of the current level as friendId; maze data must already be loaded.
            battleId = System.DateTime.Now.ToString("yyyyMMddHHmmss") + new System.Random().Next(1000, 10000);
            friendId = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardID;
            WCFManager.SendToServer(this, "Map_Maze_Action", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_friendId", friendId, "_battleId", battleId);
    }

    /// <summary>
    /// 顯示前進箭頭
    /// </summary>
    private void showSprite_arrow()
    {
        Sprite_arrow.gameObject.SetActive(true);
    }

    /// <summary>
    /// 顯示迷宮大背板圖
    /// </summary>
    private void showBg1Big()
    {
        // Enlarges BG1 to 1440 by 960 and then hides BG2 and rewinds its tweens.
        BG1.transform.localScale = new Vector3(1440f, 960f, 1f);
        MazeBGReset();
    }
}
