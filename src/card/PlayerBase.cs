/*
 * Holds the fields common to any player entry: rank, head code, nickname, level, player ID, fight
 * count, win rate, troop count, leader number, hero blood, power, sex and legion ID. Values live
 * in backing fields, except Email, which goes straight to Unity PlayerPrefs under the key "Email".
 * It is therefore shared by all instances and kept across sessions. PlayerBaseCollection is a
 * typed collection with no members of its own beyond the constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家基本异辅助数据
/// </summary>
public class PlayerBase : CollectionItem
{
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    public string LegionId = String.Empty;
    /// <summary>
    /// 排名
    /// </summary>
    private int rank;
    public int Rank
    {
        get { return rank; }
        set { rank = value; }
    }

    /// <summary>
    /// 头像
    /// </summary>
    private string headCode;
    public string HeadCode
    {
        get { return headCode; }
        set { headCode = value; }
    }

    /// <summary>
    /// 昵称
    /// </summary>
    private string nickName;
    public string NickName
    {
        get { return nickName; }
        set { nickName = value; }
    }

    /// <summary>
    /// 好友等级
    /// </summary>
    private int level;
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    /// <summary>
    /// 战队名称,邮箱账号
    /// 暂时借用下的...
    /// </summary>
    public string Email
    {
        // Returns an empty string when no value has been stored under the key.
        get { return PlayerPrefs.GetString("Email", string.Empty); }
        // Writes to Unity PlayerPrefs, not to a field, so setting it on one instance changes it
        // for every instance.
        set { PlayerPrefs.SetString("Email", value); }
    }

    /// <summary>
    /// 召唤师Id
    /// </summary>
    private string playerId;
    public string PlayerId
    {
        get { return playerId; }
        set { playerId = value; }
    }

    /// <summary>
    /// 战斗场次
    /// </summary>
    private int fightCount;
    /// <summary>
    /// Virtual so that Player can compute it from its win and loss counts instead of this stored
    /// value.
    /// </summary>
    public virtual int FightCount
    {
        get { return fightCount; }
        set { fightCount = value; }
    }

    /// <summary>
    /// 胜率
    /// </summary>
    private float winRate;
    public virtual float WinRate
    {
        get
        {
            return winRate;
        }
        set
        {
            winRate = value;
        }
    }

    /// <summary>
    /// 部队数量(兵力)
    /// </summary>
    private int underHands;
    public int UnderHands
    {
        get { return underHands; }
        set { underHands = value; }
    }

    /// <summary>
    /// 队长编号
    /// </summary>
    private string leaderNumber;
    public string LeaderNumber
    {
        get { return leaderNumber; }
        set { leaderNumber = value; }
    }

    /// <summary>
    /// 武将堕落次数
    /// </summary>
    private int heroBlood;
    public int HeroBlood
    {
        get { return heroBlood; }
        set { heroBlood = value; }
    }

    /// <summary>
    /// 战斗指数
    /// </summary>
    private int power;
    public int Power
    {
        get { return power; }
        set { power = value; }
    }
    /// <summary>
    /// 性别
    /// </summary>
    private Sex _sex;
    public Sex Sex
    {
        get { return _sex; }
        set { _sex = value; }
    }
}


public class PlayerBaseCollection : Collection<PlayerBase>
{
    public PlayerBaseCollection(int _limit) : base(_limit) { }
}
