/*
 * Collects a battle's outcome from a server reply for the result screens. Each Add method reads
 * values by position from a WCFValue, turns "1" into true, converts numbers with Convert.ToInt32,
 * and records the player's pre-battle level, orders, hero blood and limits from GameSystem.Self.
 * The layouts differ: the warpath and normal replies share indices 0–9, the rank reply moves those
 * fields to 5–13, and each takes LvAfter from its own index. Only the warpath parser also fills
 * friend, hero-soul, round-condition and shard data.
 */
using System;
using System.Collections.Generic;

public class GameFightResult
{
    /// <summary>
    /// 战斗是否胜利
    /// </summary>
    private bool isWin;
    /// <summary>
    /// 战斗帧数
    /// </summary>
    private int getFrame;
    /// <summary>
    /// 当前帧数
    /// </summary>
    private int currentFrame;
    /// <summary>
    /// 下次体力发放时间
    /// </summary>
    private long nextAttacktTime;
    /// <summary>
    /// 战斗后增加的经验
    /// </summary>
    private int getExp;
    /// <summary>
    /// 玩家战斗后现有的经验
    /// </summary>
    private int currentExp;
    /// <summary>
    /// 是否已经升级
    /// </summary>
    private bool lvUp;
    /// <summary>
    /// 在武道会中战斗后，增加的金币
    /// </summary>
    private int getCoin;
    /// <summary>
    /// 战斗后现有的金币
    /// </summary>
    private int currentCoin;
    /// <summary>
    /// 玩家战斗后现有的体力
    /// </summary>
    private int currentOrder;
    /// <summary>
    /// 玩家战斗后现有的兵力
    /// </summary>
    private int currentForces;
    /// <summary>
    /// 玩家武将现有的限将值
    /// </summary>
    private int cardLimit;
    /// <summary>
    /// 玩家武器现有的限武值
    /// </summary>
    private int kitLimit;

    /// <summary>
    /// The friend fields start empty and are filled only by AddWarpathFightResult, which copies
    /// them from GameSystem.Self rather than from the reply.
    /// </summary>
    private string friendId = string.Empty;
    private string friendName = string.Empty;
    private bool isFriend = false;
    /// <summary>
    /// 判断该战斗是否满足了战斗条件（副本类战斗）
    /// </summary>
    private bool isRoundConditionCompleted = false;

    private string heroSoulCode = string.Empty;
    private string heroSoulName = string.Empty;

    /// <summary>
    /// Set from a different reply index by each parser: 28 for warpath, 11 for normal and 15 for
    /// rank.
    /// </summary>
    private int lvAfter;

    /// <summary>
    /// 战斗碎片
    /// </summary>
    public List<HeroShard> HeroShardList = new List<HeroShard>();
    /// <summary>
    /// LvBefore and the other Before fields are snapshots taken from GameSystem.Self when a parser
    /// runs; they are never read from the reply.
    /// </summary>
    public int LvBefore;
    public int LvAfter
    {
        get { return lvAfter; }
        set { lvAfter = value; }
    }
    public int OrderBefore;
    public int ForceBefore;
    public int CardKLimitBefore;
    public int KitLimitBefore;

    /// <summary>
    /// 混乱之巅3v3挑战好友
    /// </summary>
    public string FriendId
    {
        get { return this.friendId; }
        set { this.friendId = value; }
    }
    /// <summary>
    /// 混乱之巅3v3挑战好友
    /// </summary>
    public string FriendName
    {
        get { return this.friendName; }
        set { this.friendName = value; }
    }
    public bool IsWin { get { return this.isWin; } set { this.isWin = value; } }
    public int GetFrame { get { return this.getFrame; } set { this.getFrame = value; } }
    public int CurrentFrame { get { return this.currentFrame; } set { this.currentFrame = value; } }
    public long NextAttacktTime { get { return this.nextAttacktTime; } set { this.nextAttacktTime = value; } }
    public int GetExp { get { return this.getExp; } set { this.getExp = value; } }
    public int CurrentExp { get { return this.currentExp; } set { this.currentExp = value; } }
    public bool LvUp { get { return this.lvUp; } set { this.lvUp = value; } }
    public int GetCoin { get { return this.getCoin; } set { this.getCoin = value; } }
    public int CurrentCoin { get { return this.currentCoin; } set { this.currentCoin = value; } }
    public int CurrentOrder { get { return this.currentOrder; } set { this.currentOrder = value; } }
    public int CurrentForces { get { return this.currentForces; } set { this.currentForces = value; } }
    public int CardLimit { get { return this.cardLimit; } set { this.cardLimit = value; } }
    public int KitLimit { get { return this.kitLimit; } set { this.kitLimit = value; } }
    public string HeroSoulCode { get { return this.heroSoulCode; } set { this.heroSoulCode = value; } }
    public string HeroSoulName { get { return this.heroSoulName; } set { this.heroSoulName = value; } }
    public bool IsFriend { get { return this.isFriend; } set { this.isFriend = value; } }

    public bool IsRoundConditionCompleted { get { return this.isRoundConditionCompleted; } set { this.isRoundConditionCompleted = value; } }

    public void AddWarpathFightResult(WCFValue _result)
    {
        // Only the exact string "1" gives true; "0", any other text or null gives false.
        this.IsWin = _result.GetValue(0) == "1" ? true : false;
        // Convert.ToInt32 returns 0 for a null string, and throws FormatException on text that is
        // not a number and OverflowException outside the int range.
        this.GetExp = Convert.ToInt32(_result.GetValue(1));
        this.CurrentExp = Convert.ToInt32(_result.GetValue(2));
        this.LvUp = _result.GetValue(3) == "1" ? true : false;
        this.GetCoin = Convert.ToInt32(_result.GetValue(4));
        this.CurrentCoin = Convert.ToInt32(_result.GetValue(5));
        this.CurrentOrder = Convert.ToInt32(_result.GetValue(6));
        this.CurrentForces = Convert.ToInt32(_result.GetValue(7));
        this.CardLimit = Convert.ToInt32(_result.GetValue(8));
        this.KitLimit = Convert.ToInt32(_result.GetValue(9));
        // The indices jump from 9 to 16 here, so a change in the warpath reply layout must be
        // matched index by index.
        this.IsRoundConditionCompleted = _result.GetValue(16) == "1" ? true : false;
        this.HeroSoulCode = _result.GetValue(17);
        this.heroSoulName = _result.GetValue(18);

        this.friendId = GameSystem.Self.FightFriendId;
        this.friendName = GameSystem.Self.FightFriendName;
        this.IsFriend = GameSystem.Self.IsFriend;
        this.LvAfter = Convert.ToInt32(_result.GetValue(28));

        //记录玩家战斗前的状态
        this.LvBefore = GameSystem.Self.Level;
        // These values hold the pre-battle state only if this runs before GameSystem.Self is
        // updated with the battle's results.
        this.OrderBefore = GameSystem.Self.OrdersLimit;
        this.ForceBefore = GameSystem.Self.HeroBlood;
        this.CardKLimitBefore = GameSystem.Self.HeroLimit;
        this.KitLimitBefore = GameSystem.Self.KitLimit;

        // Cleared first so that a reused instance lists only this battle's shards.
        HeroShardList.Clear();
        // Table 26 holds one child node per shard, with its fields stored in attributes a to e.
        CommonTool.Xml.XmlNode _heroShardNodes = _result.GetTable(26);
        foreach (CommonTool.Xml.XmlNode node in _heroShardNodes)
        {
            HeroShard item = new HeroShard();
            item.Code = node.Attributes["a"].Value;
            item.Name = node.Attributes["b"].Value;
            item.Num = node.Attributes["c"].Value;
            // int.Parse throws if attribute d is not an integer, which stops parsing of the
            // remaining shards.
            item.StarLev = int.Parse(node.Attributes["d"].Value);
            item.IsWuhun = node.Attributes["e"].Value == "1" ? true : false;
            HeroShardList.Add(item);
        }
    }

    /// <summary>
    /// Fills fixed sample values. It appends two identical shards without clearing the list, so
    /// each call adds two more, and their StarLev and IsWuhun stay at 0 and false.
    /// </summary>
    public void CreateTestData()
    {
        this.HeroSoulCode = "20010002";
        this.HeroSoulName = "20010002";
        for (int i = 0; i < 2; i++)
        {
            HeroShard item = new HeroShard();
            item.Code = "22000015";
            item.Name = "22000015";
            item.Num = "10";
            HeroShardList.Add(item);
        }
    }

    /// <summary>
    /// Reads the same indices 0–9 as the warpath parser, with LvAfter at 11. It leaves the friend,
    /// hero-soul, round-condition and shard fields untouched, so a reused instance keeps its
    /// earlier values there.
    /// </summary>
    public void AddNormalFightResult(WCFValue _result)
    {
        this.IsWin = _result.GetValue(0) == "1" ? true : false;
        this.GetExp = Convert.ToInt32(_result.GetValue(1));
        this.CurrentExp = Convert.ToInt32(_result.GetValue(2));
        this.LvUp = _result.GetValue(3) == "1" ? true : false;
        this.GetCoin = Convert.ToInt32(_result.GetValue(4));
        this.CurrentCoin = Convert.ToInt32(_result.GetValue(5));
        this.CurrentOrder = Convert.ToInt32(_result.GetValue(6));
        this.CurrentForces = Convert.ToInt32(_result.GetValue(7));
        this.CardLimit = Convert.ToInt32(_result.GetValue(8));
        this.KitLimit = Convert.ToInt32(_result.GetValue(9));
        this.LvAfter = Convert.ToInt32(_result.GetValue(11));

        //记录玩家战斗前的状态
        this.LvBefore = GameSystem.Self.Level;
        this.OrderBefore = GameSystem.Self.OrdersLimit;
        this.ForceBefore = GameSystem.Self.HeroBlood;
        this.CardKLimitBefore = GameSystem.Self.HeroLimit;
        this.KitLimitBefore = GameSystem.Self.KitLimit;
    }
    /// <summary>
    /// 修改混乱之巅3v3战斗结束数据
    /// </summary>
    public void AddRankBattleResult(WCFValue _result)
    {
        // In the rank layout the win flag stays at 0, but experience through KitLimit move to 5–13
        // and LvAfter to 15; indices 1–4 and 14 are not read.
        this.IsWin = _result.GetValue(0) == "1" ? true : false;
        this.GetExp = Convert.ToInt32(_result.GetValue(5));
        this.CurrentExp = Convert.ToInt32(_result.GetValue(6));
        this.LvUp = _result.GetValue(7) == "1" ? true : false;
        this.GetCoin = Convert.ToInt32(_result.GetValue(8));
        this.CurrentCoin = Convert.ToInt32(_result.GetValue(9));
        this.CurrentOrder = Convert.ToInt32(_result.GetValue(10));
        this.CurrentForces = Convert.ToInt32(_result.GetValue(11));
        this.CardLimit = Convert.ToInt32(_result.GetValue(12));
        this.KitLimit = Convert.ToInt32(_result.GetValue(13));
        this.LvAfter = Convert.ToInt32(_result.GetValue(15));

        //记录玩家战斗前的状态
        this.LvBefore = GameSystem.Self.Level;
        this.OrderBefore = GameSystem.Self.OrdersLimit;
        this.ForceBefore = GameSystem.Self.HeroBlood;
        this.CardKLimitBefore = GameSystem.Self.HeroLimit;
        this.KitLimitBefore = GameSystem.Self.KitLimit;
    }
}
