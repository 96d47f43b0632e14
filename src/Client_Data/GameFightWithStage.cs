/*
 * Two server-backed list screens, plus the row objects that carry parsed XML rows into them.
 * GameFightWithStage asks for the helper list when it starts and fills its grid from the first or
 * second result table, depending on the static FightWithType. Its fight button sends one of three
 * battle requests, chosen by the static FightStage.FightType. Each battle reply switches to a
 * FightStage, clears GameFight.Logs, loads the battle XML and then sets GameFight.Status to 1.
 * GameFramRankStage sends a rank request whose flag follows RankType and builds one row per
 * returned node. Every reply arrives through OnReceive keyed by method name.
 */
using System;
using UnityEngine;
using P31RestKit;
using CommonTool;
using CommonTool.Xml;

/// <summary>
/// 对战列表控制
/// </summary>
public class GameFightWithStage : StageBase, IUIEvent
{
    /// <summary>
    /// The two tab sprites; InitMainUI gives the selected tab "B_0002" and the other tab "B_0001".
    /// </summary>
    public UISprite Sprite_OperateWith;
    public UISprite Sprite_FriendWith;
    public UIGrid Grid_List;
    public UIDraggablePanel DragPanel;
    public UILabel Label_NoFriend;
    public UILabel Label_OperateWith;
    public UILabel Label_FriendWith;

    /// <summary>
    /// When a handler is attached, Back raises this event instead of calling UIManager.Back.
    /// </summary>
    public event DelegateButtonSureClick ButtonClick;

    /// 实例化对战类型
    public static EnumFightWithType FightWithType = EnumFightWithType.OperateWith;
    /// 该操作对象是否是好友
    private bool isFriend;

    void Start()
    {
        // Init runs again on every tab switch, so anything added to it also runs on each switch.
        Init();
    }

    /// <summary>
    /// 初始化控件
    /// </summary>
    private void Init()
    {
        Label_OperateWith.text = LanguageManager.GetLanguage("300,068");
        Label_FriendWith.text = LanguageManager.GetLanguage("300,069");
        // The tab visuals update at once, but the grid is rebuilt only when the Friend_Helper_List
        // reply reaches OnReceive.
        InitMainUI();
        GetOperateWithInfo();
    }

    /// <summary>
    /// 初始化主界面控件
    /// </summary>
    private void InitMainUI()
    {
        // Both branches set both sprites, so a tab switch always swaps the pair together.
        if (FightWithType == EnumFightWithType.OperateWith)
        {
            Sprite_OperateWith.spriteName = "B_0002";
            Sprite_FriendWith.spriteName = "B_0001";
        }
        else
        {
            Sprite_OperateWith.spriteName = "B_0001";
            Sprite_FriendWith.spriteName = "B_0002";
        }
    }

    /// <summary>
    /// 获取对战列表信息
    /// </summary>
    private void GetOperateWithInfo()
    {
        // Only the login key is sent. The reply holds both lists, table 0 for OperateWith and
        // table 1 for FriendWith, so each tab switch repeats this same request.
        WCFManager.SendToServer(this, "Friend_Helper_List", new object[] { "_loginKey", GameSystem.Self.LoginKey });
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public override void Back()
    {
        if (ButtonClick != null)
        {
            ButtonClick();
        }
        else
        {
            UIManager.Back();
        }
    }

    /// <summary>
    /// UI按钮点击事件
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        // Dispatch uses the clicked GameObject's name, so renaming a button in the scene silently
        // disables its case.
        switch (_sender.name)
        {
            case "Button_Back"://返回按钮
                Back();
                break;

            case "Button_Fight"://战斗按钮
                // The battle kind comes from the static FightStage.FightType, which is not set
                // anywhere in this class before the click. A value with no case here sends
                // nothing.
                switch (FightStage.FightType)
                {
                    case EnumFightType.WorldBoss:
                        /// 发起世界BOSS战
                        if (GameSystem.WorldBossInfo == null)
                        {
                            // With no world boss info, the player gets a prompt and no request is
                            // sent.
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,065"));
                            return;
                        }
                        // The request goes out only when the login key is non-empty. The battle id
                        // is sent as an empty string, unlike the maze request.
                        if (GameSystem.WorldBossInfo != null && GameSystem.Self.LoginKey != string.Empty)
                        {
                            WCFManager.SendToServer(this, "Boss_Battle",
                                new object[] { "_loginKey", GameSystem.Self.LoginKey, "_friendId", GameSystem.WorldBossInfo.FightWithId, "_battleId", string.Empty });
                        }
                        break;

                    // The maze battle id is 14 digits of local time (yyyyMMddHHmmss) followed by
                    // Random.Next(1000, 10000), which gives 1000 to 9999 because the upper bound
                    // is exclusive. That makes the id always 18 digits long.
                    case EnumFightType.Maze:
                        /// 发起无尽回廊战
                        string battleID = DateTime.Now.ToString("yyyyMMddHHmmss") + new System.Random().Next(1000, 10000);///<战斗ID生成规则 yyyymmddhhmiss + [0-9][0-9][0-9][0-9]随机数

                        // CurrentNo is a 1-based string index, so "3" selects mapLevels[2];
                        // int.Parse throws if it is not numeric. The helper card id of that
                        // level's maze data is sent as the friend id.
                        string friendID = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo)-1].MazeDate.HelpCardID;
                        if (string.IsNullOrEmpty(friendID))
                        {
                            // A null or empty helper id is replaced by the literal "no" before
                            // sending.
                            friendID = "no";
                        }
                        WCFManager.SendToServer(this, "Map_Maze_Action",
                            new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap, "_friendId", friendID, "_battleId", battleID });
                        break;

                    case EnumFightType.Warpath:
                        /// 发起关卡战
                        WCFManager.SendToServer(this, "Map_NPC_Battle", new object[] {
                            "_loginKey", GameSystem.Self.LoginKey,
                            "_mapId", GameSystem.Self.maps.CurrentMap,
                            "_npcId", GameSystem.Self.mapLevels.CurrentNo,
                            "_npcLevel", GameSystem.Self.SelectedNPCStar,
                            "_friendId", GameSystem.Self.FightFriendId,
                            "_battleId", GameSystem.Self.FightBattleId });
                        break;
                }
                break;

            case "Sprite_OperateWith"://背景切换按钮
                // FightWithType is static, so the chosen tab persists into later instances of this
                // screen. Init then re-requests the list for the new tab.
                FightWithType = EnumFightWithType.OperateWith;
                Init();
                break;

            case "Sprite_FriendWith":
                FightWithType = EnumFightWithType.FriendWith;
                Init();
                break;
        }
    }

    /// <summary>
    /// WCF返回事件
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            /// 获取好友列表
            case "Friend_Helper_List":
                // The same Friend_Helper_List reply is parsed from table 0 for OperateWith and
                // from table 1 for FriendWith.
                if (FightWithType == EnumFightWithType.OperateWith)
                {
                    FightWithVOCollection _friendCollection = new FightWithVOCollection(1);
                    XmlNode _friendNode = _result.GetTable(0);

                    FightWithVO _friendVO = null;
                    foreach (XmlNode _childNode in _friendNode)
                    {
                        // Nodes without attributes are skipped. A node that has attributes must
                        // carry every letter a through m: a missing one gives a null from the
                        // attribute indexer and throws on .Value, and a non-numeric value throws
                        // in Convert.ToInt32.
                        if (_childNode.Attributes.Count > 0)
                        {
                            _friendVO = new FightWithVO();
                            _friendVO.Code = _childNode.Attributes["a"].Value;
                            _friendVO.HeadCode = _childNode.Attributes["b"].Value;
                            _friendVO.NickName = _childNode.Attributes["c"].Value;
                            _friendVO.Level = Convert.ToInt32(_childNode.Attributes["d"].Value);
                            _friendVO.FightNum = Convert.ToInt32(_childNode.Attributes["e"].Value);
                            _friendVO.WinRate = Convert.ToInt32(_childNode.Attributes["f"].Value);
                            _friendVO.RankNumber = Convert.ToInt32(_childNode.Attributes["g"].Value);
                            _friendVO.CardCode = _childNode.Attributes["h"].Value;
                            // The friend flag is true only when attribute "i" is exactly "1".
                            _friendVO.IsFriend = _childNode.Attributes["i"].Value == "1" ? true : false;
                            _friendVO.CardLev = Convert.ToInt32(_childNode.Attributes["j"].Value);
                            _friendVO.CardHp = Convert.ToInt32(_childNode.Attributes["k"].Value);
                            _friendVO.CardAttack = Convert.ToInt32(_childNode.Attributes["l"].Value);
                            _friendVO.HeadFrameCode = _childNode.Attributes["m"].Value;
                            _friendCollection.Add(_friendVO);
                        }
                    }
                    CreateFightWithList(_friendCollection);
                }
                else
                {
                    // Table 1 rows lack the friend flag, so card level, HP, attack and frame code
                    // shift down to "i" through "l".
                    FightWithVOCollection _activeCollection = new FightWithVOCollection(1);
                    XmlNode _activeNode = _result.GetTable(1);

                    FightWithVO _activeVO = null;
                    foreach (XmlNode _childNode in _activeNode)
                    {
                        if (_childNode.Attributes.Count > 0)
                        {
                            _activeVO = new FightWithVO();
                            _activeVO.Code = _childNode.Attributes["a"].Value;
                            _activeVO.HeadCode = _childNode.Attributes["b"].Value;
                            _activeVO.NickName = _childNode.Attributes["c"].Value;
                            _activeVO.Level = Convert.ToInt32(_childNode.Attributes["d"].Value);
                            _activeVO.FightNum = Convert.ToInt32(_childNode.Attributes["e"].Value);
                            _activeVO.WinRate = Convert.ToInt32(_childNode.Attributes["f"].Value);
                            _activeVO.RankNumber = Convert.ToInt32(_childNode.Attributes["g"].Value);
                            _activeVO.CardCode = _childNode.Attributes["h"].Value;
                            // Every entry in the FriendWith list is marked as a friend without
                            // reading any attribute.
                            _activeVO.IsFriend = true;
                            _activeVO.CardLev = Convert.ToInt32(_childNode.Attributes["i"].Value);
                            _activeVO.CardHp = Convert.ToInt32(_childNode.Attributes["j"].Value);
                            _activeVO.CardAttack = Convert.ToInt32(_childNode.Attributes["k"].Value);
                            _activeVO.HeadFrameCode = _childNode.Attributes["l"].Value;
                            _activeCollection.Add(_activeVO);
                        }
                    }
                    CreateFightWithList(_activeCollection);
                }
                break;

            /// 发起世界BOSS战
            case "Boss_Battle":
                // isFriend holds the last value pushed by a list item through CheckFriend, and
                // stays false if no item has reported. Values 0 to 3 are the win flag ("1" means
                // true), the frame gained, the current frame and the next attack time. The
                // player's level and limits are recorded as they stand before the battle.
                GameFightResult _worldBoss_AttackFriendResult = new GameFightResult();
                _worldBoss_AttackFriendResult.IsFriend = isFriend;
                _worldBoss_AttackFriendResult.FriendId = GameSystem.WorldBossInfo.FightWithId;
                _worldBoss_AttackFriendResult.IsWin = _result.GetValue(0) == "1" ? true : false;
                _worldBoss_AttackFriendResult.GetFrame = Convert.ToInt32(_result.GetValue(1));
                _worldBoss_AttackFriendResult.CurrentFrame = Convert.ToInt32(_result.GetValue(2));
                _worldBoss_AttackFriendResult.NextAttacktTime = Convert.ToInt64(_result.GetValue(3));
                _worldBoss_AttackFriendResult.LvBefore = GameSystem.Self.Level;
                _worldBoss_AttackFriendResult.OrderBefore = GameSystem.Self.OrdersLimit;
                _worldBoss_AttackFriendResult.ForceBefore = GameSystem.Self.HeroBlood;
                _worldBoss_AttackFriendResult.CardKLimitBefore = GameSystem.Self.HeroLimit;
                _worldBoss_AttackFriendResult.KitLimitBefore = GameSystem.Self.KitLimit;

                // The prize carries zero gold and zero experience; only the achievement amount is
                // filled, taken from the frame gained.
                SystemGoldPrizeCollection _worldBoss_prize = new SystemGoldPrizeCollection(1);
                _worldBoss_prize.AddGold(0);
                _worldBoss_prize.AddExp(0);
                _worldBoss_prize.AddAchieve(_worldBoss_AttackFriendResult.GetFrame);

                XmlNode _worldBoss_FightNode = _result.GetTable(4);
                // ResultOfFight and GoldPrize are set on the new stage before GameFight loads the
                // battle from table 4.
                FightStage _worldBoss_FightStage = UIManager.Change<FightStage>("FightStage", gameObject, false);
                _worldBoss_FightStage.ResultOfFight = _worldBoss_AttackFriendResult;
                _worldBoss_FightStage.GoldPrize = _worldBoss_prize;
                GameFight.Stage = _worldBoss_FightStage;
                // Logs are cleared before LoadXml so entries from an earlier battle are not
                // replayed, and Status is set only after loading completes.
                GameFight.Logs.Clear();
                Boolean _worldBoss_ = false;
                GameFight.LoadXml(_worldBoss_FightNode, _worldBoss_FightStage, ref _worldBoss_);
                GameFight.Status = 1;
                break;

            /// 发起关卡战
            case "Map_NPC_Battle":
                // FightType is set from the reply side too, so later code sees Warpath even if the
                // static changed meanwhile.
                FightStage.FightType = EnumFightType.Warpath;
                XmlNode _warpath_FightNode = _result.GetTable(0);

                UIManager.CancelPrevBack();
                FightStage _warpath_FightStage = UIManager.Change<FightStage>("FightStage", gameObject, false);
                GameFight.Stage = _warpath_FightStage;
                GameFight.Logs.Clear();

                Boolean _warpath_ = false;
                GameFight.LoadXml(_warpath_FightNode, _warpath_FightStage, ref _warpath_);
                // LoadXml reports through the ref flag; action points drop by 2 only when it comes
                // back true.
                if (_warpath_)
                {
                    GameSystem.Self.ActionPoints -= 2;
                }
                GameFight.Status = 1;
                break;

            /// 发起无尽回廊战
            case "Map_Maze_Action":
                GameSystem.Self.NewData = false;
                // When result value 2 is "1", all helper card fields of the current level's maze
                // data are cleared. The FightFriendId assignment below then stores an empty
                // string.
                if (_result.GetValue(2).Equals("1"))
                {
                    MapLevel _mapLevel = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1];
                    MazeData _mazeData = _mapLevel.MazeDate;
                    _mazeData.HelpCard = string.Empty;
                    _mazeData.HelpCardAT = string.Empty;
                    _mazeData.HelpCardHP = string.Empty;
                    _mazeData.HelpCardID = string.Empty;
                    _mazeData.HelpCardLv = string.Empty;
                }

                // 挑战的卡牌id
                GameSystem.Self.FightFriendId = GameSystem.Self.mapLevels[int.Parse(GameSystem.Self.mapLevels.CurrentNo) - 1].MazeDate.HelpCardID;

                FightStage.FightType = EnumFightType.Maze;
                // The maze battle XML is read from table 10 of the reply, not from table 0 as in
                // the other battles.
                XmlNode _maze_FightNode = _result.GetTable(10);
                FightStage _maze_FightStage = UIManager.Change<FightStage>("FightStage", gameObject, false);
                Boolean _maze_ = false;
                GameFight.Stage = _maze_FightStage;
                GameFight.Logs.Clear();
                GameFight.LoadXml(_maze_FightNode, _maze_FightStage, ref _maze_);
                GameFight.Status = 1;
                break;
        }
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    private void CreateFightWithList(FightWithVOCollection _collection)
    {
        // The scroll is reset and the old rows are removed before new ones are created, so
        // repeated replies do not stack rows.
        DragPanel.ResetPosition();
        UIManager.ClearChildren(Grid_List);

        Label_NoFriend.gameObject.SetActive(false);

        // 如果对战类型是好友对战切当前没有玩家列表，则显示说明文字
        if (FightWithType == EnumFightWithType.FriendWith && _collection.Count == 0)
        {
            // The empty-list text is shown only for the FriendWith tab; an empty OperateWith list
            // just leaves the grid blank.
            Label_NoFriend.gameObject.SetActive(true);
            Label_NoFriend.text = LanguageManager.GetLanguage("300,064");
        }

        /// 实例化列表项
        Int32 _index = 0;
        ListItem_OperateWith _listItemOperateWith = null;
        String sIndex;
        foreach (FightWithVO _vo in _collection)
        {
            // Indexes 0 to 9 get a leading "0", so item 3 is named "ListItem_OperateWith03" and
            // item 12 "ListItem_OperateWith12". The names sort in index order up to 99.
            sIndex = _index < 10 ? "0" : string.Empty;
            _listItemOperateWith = UIManager.InistateGameObject<ListItem_OperateWith>(
                "Component/ListItem_OperateWith",
                "ListItem_OperateWith" + sIndex + _index,
                Grid_List.transform.gameObject,
                Vector3.zero,
                Vector3.one);
            // Each row gets a back-reference to this screen and reports its friend flag through
            // CheckFriend. The Boss_Battle reply later copies that flag into the fight result.
            _listItemOperateWith.Obj_FightWithStage = gameObject;
            _listItemOperateWith.InitUI(_vo);
            _listItemOperateWith.DelegateCheckFriend += CheckFriend;
            _index++;
        }
        InitNewerInfo();
        // During the FriendBattle tutorial the drag panel's scale is zeroed, which stops the list
        // from scrolling.
        if (UI.IsNewer(EnumNewerType.FriendBattle))
        {
            DragPanel.scale = new Vector3(0f, 0f, 0f);
        }
        Grid_List.repositionNow = true;
        // The loading mask is removed only after the grid has been rebuilt.
        GameMask.DestoryMask();
    }

    /// <summary>
    /// 检测该操作对象是否是好友
    /// </summary>
    private void CheckFriend(Boolean _isFriend)
    {
        // Only stores the flag; it is read when the Boss_Battle reply arrives.
        isFriend = _isFriend;
    }
}

/// <summary>
/// 对战项的值对象
/// </summary>
public class FightWithVO : GameItem
{
    /// 头像编号
    public String HeadCode;
    /// 昵称
    public String NickName;
    /// 等级
    public Int32 Level;
    /// 对战次数
    public Int32 FightNum;
    /// 胜率
    public Int32 WinRate;
    /// 排名
    public Int32 RankNumber;
    /// 大奖编号
    public String CardCode;
    /// 是否好友
    public Boolean IsFriend;
    /// 大奖等级
    public Int32 CardLev;
    /// 大奖气血值
    public Int32 CardHp;
    /// 大奖攻击力
    public Int32 CardAttack;
    /// 头像框编号
    public String HeadFrameCode;
}

/// <summary>
/// 对战项的集合
/// </summary>
public class FightWithVOCollection : Collection<FightWithVO>
{
    /// <summary>
    /// Passes its argument unchanged to the base Collection constructor; every caller in this
    /// document passes 1.
    /// </summary>
    public FightWithVOCollection(Int32 _limit)
        : base(_limit)
    { }
}

/// <summary>
/// 世界BOSS玩家排行界面控制类
/// </summary>
public class GameFramRankStage : StageBase
{
    /// <summary>
    /// Text shown when the rank list comes back empty, and only while RankType is MyRank.
    /// </summary>
    public UILabel Label_MyNoRank;
    public UIGrid Grid_List;
    public UISprite Sprite_RankDetails;
    public UIDraggablePanel DragPanel;

    /// 世界BOSS排行切换按钮显示图片
    public UITexture SwitchTexture;
    ///  查看奖励排行榜
    public UITexture WatchTexture;
    /// 查看排行榜类型
    public EnumFrameRankType RankType;

    /// <summary>
    /// Init also runs after each switch-button click, with the RankType that the click has just
    /// flipped.
    /// </summary>
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public override void Init()
    {
        // The base setup runs first, then the textures, then the rank request.
        base.Init();
        InitMainUI();
        GetRankList();
    }

    /// <summary>
    /// 初始化主界面控件
    /// </summary>
    private void InitMainUI()
    {
        // MakePixelPerfect resizes both button textures to their native pixel size, but only when
        // LanguageManager.IsKorea is true.
        if (LanguageManager.IsKorea)
        {
            SwitchTexture.MakePixelPerfect();
            WatchTexture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 获取排行列表
    /// </summary>
    public void GetRankList()
    {
        // 1，表示获取自己所在位置以上的玩家
        // 0，表示从攻击力第一的开始
        Int32 _type = -1;
        // Frame maps to server flag 0 and MyRank to 1. Any other RankType leaves _type at -1 and
        // returns without sending a request.
        if (RankType == EnumFrameRankType.Frame)
        {
            _type = 0;
        }
        else if (RankType == EnumFrameRankType.MyRank)
        {
            _type = 1;
        }
        if (_type == -1)
        {
            return;
        }
        WCFManager.SendToServer(this, "Boss_Rank", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_self", _type });
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public override void Back()
    {
        UIManager.Back();
    }

    /// <summary>
    /// UI按钮响应事件
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Back":///返回按钮
                UIManager.Back();
                break;

            case "Button_Switch":///菜单切换按钮
                // The click flips RankType between Frame and MyRank and swaps the button texture.
                // Init then re-requests the list with the new flag.
                if (RankType == EnumFrameRankType.Frame)
                {
                    RankType = EnumFrameRankType.MyRank;
                    SwitchTexture.mainTexture = Resources.Load("Texture/btn/gongmingce") as Texture;
                }
                else if (RankType == EnumFrameRankType.MyRank)
                {
                    RankType = EnumFrameRankType.Frame;
                    SwitchTexture.mainTexture = Resources.Load("Texture/btn/wodepaiming") as Texture;
                }
                /////是否适应屏幕
                SwitchTexture.MakePixelPerfect();
                Init();
                break;

            case "Button_WatchList"://排行榜
                // Opens GameWatchListStage; RankType is not changed by this button.
                UIManager.Change("GameWatchListStage", gameObject, false);
                break;
        }
    }

    /// <summary>
    /// WCF返回事件
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            /// 获取排行列表
            case "Boss_Rank":
                // Each row in table 0 carries attributes "a" through "g", and all seven must be
                // present.
                XmlNode _frameXml = _result.GetTable(0);
                WorldBossFrameRankVOCollection _frameCollection = new WorldBossFrameRankVOCollection(1);
                WorldBossFrameRankVO _frameVO = null;
                foreach (XmlNode _childNode in _frameXml)
                {
                    // A row object is created for every node, but only nodes with attributes are
                    // added to the collection.
                    _frameVO = new WorldBossFrameRankVO();
                    if (_childNode.Attributes.Count > 0)
                    {
                        _frameVO.PlayerCode = _childNode.Attributes["a"].Value;
                        _frameVO.PlayerNickName = _childNode.Attributes["b"].Value;
                        _frameVO.HeadCode = _childNode.Attributes["c"].Value;
                        _frameVO.PlayerLevel = Convert.ToInt32(_childNode.Attributes["d"].Value);
                        _frameVO.PlayerFrame = Convert.ToInt32(_childNode.Attributes["e"].Value);
                        _frameVO.PlayerRank = Convert.ToInt32(_childNode.Attributes["f"].Value);
                        _frameVO.PlayerHeadFrameCode = _childNode.Attributes["g"].Value;
                        _frameCollection.Add(_frameVO);
                    }
                }
                CreateFrameRankList(_frameCollection);
                break;
        }
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    private void CreateFrameRankList(WorldBossFrameRankVOCollection _frameCollection)
    {
        // The mask is removed and the old rows are cleared before the empty check, so an empty
        // reply still leaves a clean grid.
        GameMask.DestoryMask();
        UIManager.ClearChildren(Grid_List);
        DragPanel.ResetPosition();
        if (_frameCollection.Count == 0)
        {
            /// 根据需要显示文字 
            Label_MyNoRank.text = LanguageManager.GetLanguage("300,070");
            // The no-rank text is set in both cases but shown only for MyRank. When RankType is
            // Frame an empty list shows nothing.
            if (RankType == EnumFrameRankType.MyRank)
            {
                Label_MyNoRank.gameObject.SetActive(true);
            }
            else
            {
                Label_MyNoRank.gameObject.SetActive(false);
            }
            return;
        }

        /// 实例化列表项
        Int32 _index = 0;
        ListItem_FrameRank _listItemRank = null;
        foreach (WorldBossFrameRankVO _vo in _frameCollection)
        {
            // Same zero-padding as the fight list: index 7 gives "ListItem_FrameRank07".
            String _sIndex = _index < 10 ? "0" : string.Empty;
            _listItemRank = UIManager.InistateGameObject<ListItem_FrameRank>(
                "Component/ListItem_FrameRank",
                "ListItem_FrameRank" + _sIndex + _index,
                Grid_List.transform.gameObject,
                Vector3.zero,
                Vector3.one);
            _listItemRank.SetIcon(_vo.HeadCode, _vo.PlayerCode, _vo.PlayerHeadFrameCode);
            // Each label is the localized caption, then ": ", then the value.
            _listItemRank.Label_Name.text = string.Format(LanguageManager.GetLanguage("300,054") + ": {0}", _vo.PlayerNickName);
            _listItemRank.Label_Level.text = string.Format(LanguageManager.GetLanguage("300,018") + ": {0}", _vo.PlayerLevel);
            _listItemRank.Label_Frame.text = string.Format(LanguageManager.GetLanguage("300,055") + ": {0}", _vo.PlayerFrame);
            _listItemRank.Label_Rank.text = string.Format(LanguageManager.GetLanguage("300,056") + ": {0}", _vo.PlayerRank);
            _index++;
        }
        // Asks the grid to re-lay out its new children on its next update.
        Grid_List.repositionNow = true;
    }
}

/// <summary>
/// 梦幻军团BOSS攻击力列表值对象
/// </summary>
public class WorldBossFrameRankVO : CollectionItem
{
    /// 卡牌编号
    public String PlayerCode;
    /// 玩家昵称
    public String PlayerNickName;
    /// 头像编号
    public String HeadCode;
    /// 玩家等级
    public Int32 PlayerLevel;
    /// BOSS攻击力
    public Int32 PlayerFrame;
    /// 玩家排名
    public Int32 PlayerRank;
    /// 头像框编号
    public String PlayerHeadFrameCode;
}

/// <summary>
/// 梦幻军团BOSS攻击力列表数据集合
/// </summary>
public class WorldBossFrameRankVOCollection : Collection<WorldBossFrameRankVO>
{
    /// <summary>
    /// Passes its argument unchanged to the base Collection constructor; the caller here passes 1.
    /// </summary>
    public WorldBossFrameRankVOCollection(Int32 _limit)
        : base(_limit)
    { }
}
