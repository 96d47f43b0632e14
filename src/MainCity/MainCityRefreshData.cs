/*
 * Groups values refreshed for the main city: resource counts, Boolean notice flags and integer
 * counters, legion permissions and IDs, and five Slaver records. Every member is a plain field or
 * a pass-through property with no validation or derived logic, so values change only when a caller
 * assigns them. Slaver carries two flags, both false at construction.
 */
using System;

public class MainCityRefreshData
{
    /// <summary>
    /// Starts false; no logic in this class sets it.
    /// </summary>
    private Boolean newData;
    public Boolean NewData
    {
        get { return newData; }
        set { newData = value; }
    }

    private Boolean haveSignIn;
    public Boolean HaveSignIn
    {
        get { return haveSignIn; }
        set { haveSignIn = value; }
    }

    private Boolean havePrize = false;
    public Boolean HavePrize
    {
        get { return havePrize; }
        set { havePrize = value; }
    }
    /// <summary>
    /// Legion permission flags all start false; nothing here derives them from LegionPosition.
    /// </summary>
    public bool CanUpdateLegion = false;
    public bool CanModifyLegionSlogan = false;
    public bool CanRecruitMembers = false;
    public bool CanFireMembers = false;
    public bool CanAppointMembers = false;
    public bool CanLaunchLegionBattle = false;
    public string GuildId = String.Empty;
    public string LegionId = String.Empty;
    /// <summary>
    /// A string here, while Player.LegionPosition is an int; converting between them is left to the
    /// caller.
    /// </summary>
    public string LegionPosition = String.Empty;
    public bool IsGetRefreshDateFromServer = false;
    public bool IsPushMessageOpen = false;

    public bool HasNewBattleReport = false;
    /// <summary>
    /// Has no initializer, so it reads 0 until assigned.
    /// </summary>
    public int NextActionSeconds;

    /// <summary>
    /// Five separate Slaver instances, so each slot is non-null from construction and setting a
    /// flag on one does not affect the others.
    /// </summary>
    public Slaver[] Slavers = new Slaver[] { new Slaver(), new Slaver(), new Slaver(), new Slaver(), new Slaver() };

    private int currentMp;
    public int CurrentMp
    {
        get { return currentMp; }
        set { currentMp = value; }
    }
/// <summary>
/// Unlike the string fields above, this starts null rather than empty.
/// </summary>
private string worldBossName;
public string WorldBossName
{
    get { return worldBossName; }
    set { worldBossName = value; }
}

    private int coin;
    public int Coin
    {
        get { return coin; }
        set { coin = value; }
    }

    /// <summary>
    /// Separate from Player.Jade; this class neither reads nor updates a Player.
    /// </summary>
    private int jade;
    public int Jade
    {
        get { return jade; }
        set { jade = value; }
    }

    private int ticket;
    public int Ticket
    {
        get { return ticket; }
        set { ticket = value; }
    }
    private int friendCoin;
    public int FriendCoin
    {
        get { return friendCoin; }
        set { friendCoin = value; }
    }
    /// <summary>
    /// 体力值
    /// </summary>
    private int action;
    /// <summary>
    /// Kept apart from Player.ActionPoints; nothing here copies one into the other.
    /// </summary>
    public int Action
    {
        get { return action; }
        set { action = value; }
    }

    private int order;
    public int Order
    {
        get { return order; }
        set { order = value; }
    }

    private int callArms;
    public int CallArms
    {
        get { return callArms; }
        set { callArms = value; }
    }

    private int friendRequest;
    public int FriendRequest
    {
        get { return friendRequest; }
        set { friendRequest = value; }
    }

    private Boolean haveActivitinessGet;
    public Boolean HaveActivitinessGet
    {
        get { return haveActivitinessGet; }
        set { haveActivitinessGet = value; }
    }

    private Boolean haveRobbers;
    public Boolean HaveRobbers
    {
        get { return haveRobbers; }
        set { haveRobbers = value; }
    }

    /// <summary>
    /// A count rather than a flag, unlike HaveRobbers and the other Boolean notices.
    /// </summary>
    private int newMessgae;
    public int NewMessgae
    {
        get { return newMessgae; }
        set { newMessgae = value; }
    }

    private Boolean openHeroSoul;
    public Boolean OpenHeroSoul
    {
        get { return openHeroSoul; }
        set { openHeroSoul = value; }
    }

    private Boolean haveSalaryGet;
    public Boolean HaveSalaryGet
    {
        get { return haveSalaryGet; }
        set { haveSalaryGet = value; }
    }

    private Boolean haveAttackRobbers;
    public Boolean HaveAttackRobbers
    {
        get { return haveAttackRobbers; }
        set { haveAttackRobbers = value; }
    }

    private int cluesState;
    public int CluesState
    {
        get { return cluesState; }
        set { cluesState = value; }
    }
    private int newMalis;
    public int NewMalis
    {
        get { return newMalis; }
        set { newMalis = value; }
    }
    private int newCard;
    public int NewCard
    {
        get { return newCard; }
        set { newCard = value; }
    }
    /// <summary>
    /// These notice flags start false and NewItem starts at 0.
    /// </summary>
    public bool IsTreasurePrizeGet = false;
    public int NewItem = 0;
    public bool LegionNotice = false;
    public bool LegionMemberNotice = false;
    public bool DropInNotice = false;
    public bool ApplyNotice = false;
}


/// <summary>
/// 主城用的奴隶信息
/// </summary>
public class Slaver
{
    /// <summary>
    /// Sets both flags to false, the same values the fields would have by default.
    /// </summary>
    public Slaver()
    {
        _hasSlaver = false;
        _hasSlaverCoin = false;
    }

    private bool _hasSlaver;
    public bool HasSlaver
    { 
        get { return _hasSlaver; }
        set { _hasSlaver = value; }
    }

    private bool _hasSlaverCoin;
    public bool HasSlaverCoin 
    {
        get { return _hasSlaverCoin; }
        set { _hasSlaverCoin = value; }
    }
}
