/*
 * Holds the player's client-side state: currencies, stamina, experience, orders, win and loss
 * counts, VIP level, tutorial progress, and collections of friends, captures, heroes, kits,
 * groups, maps and map levels. Most members are plain fields or pass-through properties;
 * FightCount and WinRate are instead derived from WinCount and LoseCount and ignore writes.
 * SetInfo overwrites the scalar fields, including inherited PlayerBase ones, from one server
 * result by fixed index. The VIP-change flag it sets depends on the VipLevel left by the previous
 * call. IsFinishNewer reads tutorial progress from GameSystem.Self rather than from this object.
 */
using System;
using UnityEngine;
using CommonTool.Xml;


/// <summary>
/// 玩家信息
/// </summary>
public class Player : PlayerBase
{
    /// <summary>
    /// Backing field for LoginKey; SetInfo does not touch it.
    /// </summary>
    private string loginKey;

    /// <summary>
    /// 队长
    /// </summary>
    public PlayerBase Leader;

    #region 门可罗雀
    /// <summary>
    /// 军令所属战胜场数
    /// </summary>
    public int MarchingOrders;

    /// <summary>
    /// 破军印所属战胜场数
    /// </summary>
    public int BrokenArrayStamps;

    /// <summary>
    /// 请将来所属战胜场数
    /// </summary>
    public int RaidToOrders;

    /// <summary>
    /// 招军令所属战胜场数
    /// </summary>
    public int CallToOrders;

    /// <summary>
    /// 拜公印所属战胜场数
    /// </summary>
    public int WorshipStamps;

    /// <summary>
    /// 生死牌所属战胜场数
    /// </summary>
    public int LifeanddeathOrders;
    #endregion

    #region 龙魂守护所需属性
    /// <summary>
    /// Set by SetInfo, true only when result index 57 is exactly "1".
    /// </summary>
    public bool HaveFirstRechargeAward;//首冲返钻石领取
    #endregion
    #region VIP相关参数
    /// <summary>
    /// Recomputed on every SetInfo call: true when the VIP level received differs from the one
    /// stored before the call, whether higher or lower.
    /// </summary>
    public bool IsOpenNextVipLevel;
    /// <summary>
    /// Must still hold the previous level when SetInfo compares against it, so it is overwritten
    /// only after IsOpenNextVipLevel is computed; it starts at 0.
    /// </summary>
    public int VipLevel;
    #endregion

    #region 请将来功能所需属性

    /// <summary>
    /// 好友编号，好友聊天时使用
    /// </summary>
    public string SelectChatPlayerID = String.Empty;

    /// <summary>
    /// 好友名称，好友聊天时使用
    /// </summary>
    public string SelectChatPlayerName = String.Empty;
    #endregion

    /// <summary>
    /// 迷宫运势
    /// </summary>
    private int mazeLuckForces = -1;

    /// <summary>
    /// 好友列表
    /// </summary>
    public PlayerBaseCollection Friends = new PlayerBaseCollection(1);

    /// <summary>
    /// 俘虏列表
    /// </summary>
    public PlayerBaseCollection Captures = new PlayerBaseCollection(1);

    /// <summary>
    /// 拥有的武将列表
    /// </summary>
    public PlayerHeroCollection Heros = new PlayerHeroCollection(5);

    /// <summary>
    /// 武将卡牌数量
    /// </summary>
    public int heroSoul = 0;

    /// <summary>
    /// 是否拥有的武将碎片达到上限
    /// </summary>
    public bool IsBackpackMaxShard = false;

    /// <summary>
    /// 是否拥有的道具卡达到上限
    /// </summary>
    public bool IsBackpackMaxItem = false;

    /// <summary>
    /// 拥有的技能列表
    /// </summary>
    public KitCollection Kits = new KitCollection(5);

    /// <summary>
    /// 拥有的出阵列表
    /// </summary>
    public HeroGroupCollection HeroGroups = new HeroGroupCollection(1);

    /// <summary>
    /// 拥有的道术团队列表
    /// </summary>
    public KitGroupCollection KitGroups = new KitGroupCollection(1);

    /// <summary>
    /// 当前的出阵队伍
    /// </summary>
    public HeroGroup CurrentHeroGroup;

    /// <summary>
    /// 当前的道术团队
    /// </summary>
    public KitGroup CurrentKitGroup;

    /// <summary>
    /// 全部的地图信息
    /// </summary>
    public MapCollection maps = new MapCollection(15);

    /// <summary>
    /// 全部关卡信息
    /// </summary>
    public MapLevelCollection mapLevels = new MapLevelCollection(10);
    /// <summary>
    /// 王城NPC聊天标识
    /// </summary>
    public bool[] MapNPCChatFlg = new bool[218];

    #region 客服召唤帮助
    /// <summary>
    /// 后台下发的对话消息
    /// </summary>
    private string _frameCode = string.Empty;
    /// <summary>
    /// Plain public string, empty by default, and not filled by SetInfo.
    /// </summary>
    public string npcChat = string.Empty;
    #endregion

    /// <summary>
    /// 进入招将界面时需要的两个属性
    /// str1:招将界面专属属性，给招将专用
    /// str2:每日限时属性 需要和gameSystem中的不一样，所以在此重新定义
    /// </summary>
    public string NewHeros = string.Empty;
    public string NewTips = string.Empty;

    /// <summary>
    /// Backing fields for FightFriendId and FightBattleId; the public fields FightFriendName and
    /// EnermyPlayerId beside them have no property wrapper.
    /// </summary>
    private string fightFriendId = String.Empty;
    public String FightFriendName = String.Empty;
    public String EnermyPlayerId = String.Empty;
    private String fightBattleId = string.Empty;



    /// <summary>
    /// Starts true and is exposed through IsFirstEnterGame; nothing in this class resets it.
    /// </summary>
    private bool isFirstEnterGame = true;//判断是否是刚登陆进入游戏，用于刚开始播放背景音乐

    /// <summary>
    /// 关于更新同意协议的数据
    /// </summary>
    private bool _isFirstPublicNotice = true;

    public string LoginKey
    {
        get { return loginKey; }
        set { loginKey = value; }
    }

    #region Framework属性 暂时保留

    #region 静态数据合并

    /// <summary>
    /// Orders is filled from result index 44 and OrdersLimit from index 12; this class does not
    /// clamp one to the other.
    /// </summary>
    private int orders = 0;
    /// <summary>
    /// 军令
    /// </summary>
    public int Orders
    {
        get { return orders; }
        set { orders = value; }
    }

    private int ordersLimit = 0;
    /// <summary>
    /// 军令上限
    /// </summary>
    public int OrdersLimit
    {
        get { return ordersLimit; }
        set { ordersLimit = value; }
    }

    private int exp = 0;
    /// <summary>
    /// 战队经验
    /// </summary>
    public int Exp
    {
        get { return exp; }
        set { exp = value; }
    }


    private int nextLvExp = 0;
    /// <summary>
    /// 下一等级战队经验
    /// </summary>
    public int NextLvExp
    {
        get { return nextLvExp; }
        set { nextLvExp = value; }
    }
    /// <summary>
    /// 拥有武将数量
    /// <para> 只是拥有的,不包含虚拟的</para>
    /// </summary>
    private int heroCount = 0;
    /// <summary>
    /// Filled from result index 45; HeroLimit comes from index 42 and is not enforced here.
    /// </summary>
    public int HeroCount
    {
        get { return heroCount; }
        set { heroCount = value; }
    }

    /// <summary>
    /// 拥有武将上限
    /// </summary>
    private int heroLimit = 0;
    public int HeroLimit
    {
        get { return heroLimit; }
        set { heroLimit = value; }
    }
    /// <summary>
    /// 拥有道术数量
    /// <para> 只是拥有的,不包含虚拟的</para>
    /// </summary>
    private int kitCount = 0;
    public int KitCount
    {
        get { return kitCount; }
        set { kitCount = value; }
    }

    /// <summary>
    /// 拥有道术上限
    /// </summary>
    private int kitLimit = 0;
    public int KitLimit
    {
        get { return kitLimit; }
        set { kitLimit = value; }
    }

    /// <summary>
    /// 铜钱数
    /// </summary>
    private int gold = 0;
    /// <summary>
    /// Gold and Money come from result indices 3 and 4, while Jade is never set by SetInfo and
    /// keeps whatever was last assigned.
    /// </summary>
    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    /// <summary>
    /// 元宝数
    /// </summary>
    private int money = 0;
    public int Money
    {
        get { return money; }
        set { money = value; }
    }

    /// <summary>
    /// 友好度
    /// </summary>
    private int friendShip = 0;
    public int FriendShip
    {
        get { return friendShip; }
        set { friendShip = value; }
    }

    /// <summary>
    /// 钻石数量
    /// </summary>
    private int jade = 0;
    public int Jade
    {
        get { return jade; }
        set { jade = value; }
    }

    /// <summary>
    /// 体力值
    /// </summary>
    private int actionPoints = 0;
    public int ActionPoints
    {
        get { return actionPoints; }
        set { actionPoints = value; }
    }

    /// <summary>
    /// 体力值上限
    /// </summary>
    private int actionPointsLimit = 0;
    public int ActionPointsLimit
    {
        get { return actionPointsLimit; }
        set { actionPointsLimit = value; }
    }

    /// <summary>
    /// 总收入
    /// </summary>
    private int totalIncome = 0;
    public int TotalIncome
    {
        get { return totalIncome; }
        set { totalIncome = value; }
    }

    /// <summary>
    /// 总攻击力
    /// </summary>
    private int totalAttack = 0;
    public int TotalAttack
    {
        get { return totalAttack; }
        set { totalAttack = value; }
    }

    #endregion

    /// <summary>
    /// 卡组中静态英雄数量
    /// </summary>
    private int currentCardNumber = 0;
    /// <summary>
    /// Not filled by SetInfo; it stays 0 until assigned.
    /// </summary>
    public int CurrentCardNumber
    {
        get { return currentCardNumber; }
        set { currentCardNumber = value; }
    }
    /// <summary>
    /// 王城：玩家选中的NPC星级
    /// </summary>
    private string selectedNPCStar;
    public string SelectedNPCStar
    {
        get { return selectedNPCStar; }
        set { selectedNPCStar = value; }
    }
    /// <summary>
    /// 与我对战的好友ID
    /// </summary>
    public String FightFriendId
    {
        get { return fightFriendId; }
        set { fightFriendId = value; }
    }
    /// <summary>
    /// 排名竞技场挑战对象ID
    /// </summary>
    public String FightBattleId
    {
        get { return fightBattleId; }
        set { fightBattleId = value; }
    }

    /// <summary>
    /// 挑战次数
    /// </summary>
    public override int FightCount
    {
        // Always the sum of WinCount and LoseCount; 7 wins and 3 losses read as 10.
        get { return winCount + loseCount; }
        // Writes are discarded; the count only changes through WinCount and LoseCount.
        set { }
    }

    /// <summary>
    /// 胜率
    /// </summary>
    public override float WinRate
    {
        get
        {
            // Avoids dividing by zero when no fights are recorded by returning 0.
            if (winCount + loseCount > 0)
            {
                // Percentage truncated to a whole number: 2 wins and 1 loss give 200 / 3 = 66.67,
                // cast to 66 and returned as 66f.
                return (int)((winCount * 100f) / (winCount + loseCount));
            }
            return 0;
        }
        // Writes are discarded, as for FightCount.
        set
        {
        }
    }

    /// <summary>
    /// 胜场数
    /// </summary>
    private int winCount = 0;
    public int WinCount
    {
        get { return winCount; }
        set { winCount = value; }
    }

    /// <summary>
    /// 输场数
    /// </summary>
    private int loseCount = 0;
    /// <summary>
    /// Together with WinCount this drives FightCount and WinRate; SetInfo fills it from result
    /// index 23.
    /// </summary>
    public int LoseCount
    {
        get { return loseCount; }
        set { loseCount = value; }
    }

    /// <summary>
    /// 军团职位编号
    /// </summary>
    private int legionPosition;
    public int LegionPosition
    {
        get { return legionPosition; }
        set { legionPosition = value; }
    }

    /// <summary>
    /// 是否已经好友
    /// </summary>
    private bool isFriend;
    public bool IsFriend
    {
        get { return isFriend; }
        set { isFriend = value; }
    }

    /// <summary>
    /// 玩家数据更新标示
    /// </summary>
    private bool _newData = false;
    /// <summary>
    /// Plain flag with no logic here; SetInfo does not change it.
    /// </summary>
    public bool NewData
    {
        get { return _newData; }
        set { _newData = value; }
    }


    /// <summary>
    ///需求单4353 
    /// </summary>
    private bool _newer = false;
    public bool Newer
    {
        get { return _newer; }
        set { _newer = value; }
    }

    /// <summary>
    /// 是否第一次登陆,为了体验首冲特效用的
    /// </summary>
    private bool firstLogin = false;
    public bool FirstLogin
    {
        get { return firstLogin; }
        set { firstLogin = value; }
    }

    /// <summary>
    /// 是否开启 兑换码功能
    /// </summary>
    private bool openConversionCode = false;
    public bool OpenConversionCode
    {
        get { return openConversionCode; }
        set { openConversionCode = value; }
    }
    #endregion;
    /// <summary>
    /// 新手相关
    /// </summary>
    private string _newerSteps = string.Empty;
    public string NewerSteps
    {
        get { return _newerSteps; }
        set { _newerSteps = value; }
    }

    public Boolean IsFirstEnterGame
    {
        get { return isFirstEnterGame; }
        set { isFirstEnterGame = value; }
    }

    /// <summary>
    /// Reads -1 until assigned, so an unset value can be told apart from 0.
    /// </summary>
    public int MazeLuckForces
    {
        get { return mazeLuckForces; }
        set { mazeLuckForces = value; }
    }

    /// <summary>
    /// 播放动画必须要有的参数=.=
    /// </summary>
    public string FrameCode
    {
        // Set by SetInfo from result index 60.
        get { return _frameCode; }
        set { _frameCode = value; }
    }

    public bool IsFirstPublicNotice
    {
        get { return _isFirstPublicNotice; }
        set { _isFirstPublicNotice = value; }
    }
    /// <summary>
    /// Set by SetInfo from result index 59; empty until then.
    /// </summary>
    public string CurrentVipFunctionDes=String.Empty;

    #region 对数据的操作

    /// <summary>
    /// 设置玩家基本数据
    /// </summary>
    /// <param name="_result">用户数据</param>
    public void SetInfo(WCFValue _result)
    {
        // Reads the server result by fixed position, so the index order here must match the
        // sender's field layout; indices 5, 15, 16, 18, 21, 24 to 37 and 41 are not read. Numeric
        // fields use Convert.ToInt32, which turns null into 0 and throws FormatException on
        // non-numeric text. When it throws, the fields assigned before the failing one are already
        // updated.
        NickName = _result.GetValue(0);
        Level = Convert.ToInt32(_result.GetValue(1));
        HeadCode = _result.GetValue(2);
        Gold = Convert.ToInt32(_result.GetValue(3));
        Money = Convert.ToInt32(_result.GetValue(4));
        FriendShip = Convert.ToInt32(_result.GetValue(6));
        ActionPoints = Convert.ToInt32(_result.GetValue(7));
        ActionPointsLimit = Convert.ToInt32(_result.GetValue(8));
        Exp = Convert.ToInt32(_result.GetValue(9));
        NextLvExp = Convert.ToInt32(_result.GetValue(10));
        HeroBlood = Convert.ToInt32(_result.GetValue(11));
        OrdersLimit = Convert.ToInt32(_result.GetValue(12));
        TotalIncome = Convert.ToInt32(_result.GetValue(13));
        // KitCount is assigned again from index 46 later in this method, so that later value is
        // the one that remains.
        KitCount = Convert.ToInt32(_result.GetValue(14));
        TotalAttack = Convert.ToInt32(_result.GetValue(17));
        // Creates the leader record on first use; later calls reuse the same instance and replace
        // only its nickname.
        if (Leader == null)
        {
            Leader = new PlayerBase();
        }
        // Leader's nickname mirrors index 19, and an empty value is stored as empty.
        if (_result.GetValue(19) != string.Empty)
        {
            Leader.NickName = _result.GetValue(19);
        }
        else
        {
            Leader.NickName = string.Empty;
        }
        UnderHands = Convert.ToInt32(_result.GetValue(20));
        WinCount = Convert.ToInt32(_result.GetValue(22));
        LoseCount = Convert.ToInt32(_result.GetValue(23));
        NewerSteps = _result.GetValue(38);

        // Only the exact lowercase text "female" selects female; anything else, including null or
        // "Female", becomes male.
        if (_result.GetValue(39) == "female")
        {
            Sex = global::Sex.female;
        }
        else
        {
            Sex = global::Sex.male;
        }
        // Rank, like NickName, Level, HeadCode, HeroBlood, UnderHands and Sex, is an inherited
        // PlayerBase member filled here.
        Rank = Convert.ToInt32(_result.GetValue(40));

        HeroLimit = Convert.ToInt32(_result.GetValue(42));
        KitLimit = Convert.ToInt32(_result.GetValue(43));
        Orders = Convert.ToInt32(_result.GetValue(44));
        HeroCount = Convert.ToInt32(_result.GetValue(45));
        KitCount = Convert.ToInt32(_result.GetValue(46));
        // Each flag here is true only for the exact text "1"; "0", "true" or null all give false.
        FirstLogin = _result.GetValue(47) == "1" ? true : false;
        OpenConversionCode = _result.GetValue(48) == "1" ? true : false;
        IsBackpackMaxShard = _result.GetValue(49) == "1" ? true : false;//是否达到武将碎片上限
        IsBackpackMaxItem = _result.GetValue(50) == "1" ? true : false;//是否达到道具卡背包上限

        MarchingOrders = Convert.ToInt32(_result.GetValue(51));
        BrokenArrayStamps = Convert.ToInt32(_result.GetValue(52));
        RaidToOrders = Convert.ToInt32(_result.GetValue(53));
        CallToOrders = Convert.ToInt32(_result.GetValue(54));
        WorshipStamps = Convert.ToInt32(_result.GetValue(55));
        LifeanddeathOrders = Convert.ToInt32(_result.GetValue(56));

        HaveFirstRechargeAward = _result.GetValue(57) == "1" ? true : false;

        // Compares against the old VipLevel before it is overwritten: with 2 stored, receiving 3
        // gives true and receiving 2 gives false. Int32.Parse throws on null, unlike the Convert
        // calls above.
        IsOpenNextVipLevel = VipLevel == Int32.Parse(_result.GetValue(58)) ? false : true;
        VipLevel = Int32.Parse(_result.GetValue(58));
        CurrentVipFunctionDes = _result.GetValue(59);
        FrameCode = _result.GetValue(60);
    }

    /// <summary>
    /// 是否完成了某个新手步骤
    /// </summary>
    /// <param name="newerType"></param>
    /// <returns></returns>
    public Boolean IsFinishNewer(EnumNewerType newerType)
    {
        // Treats the enum value as a 1-based position in the progress string. With NewerSteps
        // "110", value 2 checks index 1 and returns true, value 3 returns false, and value 4 is
        // past the end and returns false.
        int _type = (int)newerType;
        // Reads progress from GameSystem.Self, not from this player's own NewerSteps, so it
        // reports false while GameSystem.Self is null.
        if (GameSystem.Self == null)
            return false;
        // Null or empty progress counts as no step finished.
        if (string.IsNullOrEmpty(GameSystem.Self.NewerSteps))
            return false;
        if (_type > GameSystem.Self.NewerSteps.Length)
        {
            return false;
        }

        // Only the character '1' counts as finished; any other character means not finished.
        return (GameSystem.Self.NewerSteps[_type - 1] == '1');
    }

    #endregion
}
