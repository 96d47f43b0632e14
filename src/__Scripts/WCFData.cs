/// <summary>
/// 服务端返回数据中各项的位置（WCFValue.GetValue / GetTable 的索引）
/// </summary>
public class WCFData
{
    /// <summary>
    /// Player_Refresh
    /// </summary>
    public enum EnumPlayerRefresh
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so each value is that item's
        /// position in the Player_Refresh result: HaveSignIn is 0, Coin 4, NextActionSeconds 32 and
        /// HaveLegionApply 39. Inserting, removing or reordering a member shifts every later index
        /// and misreads the data.
        /// </summary>
        HaveSignIn,
        HaveActivityAttend,
        Mp,
        WorldBossName,
        Coin,
        Jade,
        Ticket,
        FriendCoin,
        Action,
        Order,
        CallArms,
        FriendRequest,
        HaveActivityToGet,
        HaveRoberToStruggle,
        HaveMainMail,
        DayHeroInspireAble,
        SalarySendAble,
        HaveRandomBadGuy,
        CheckFinished,
        HaveNewBadGuy,
        HaveNewHeroAndKit,
        GuildId,
        LegionId,
        LegionPosition,
        CanUpdateLegion,
        CanModifyLegionSlogan,
        CanRecruitMembers,
        CanFireMembers,
        CanAppointMembers,
        CanLaunchLegionBattle,
        IsPushMessageOpen,
        HasNewBattleReport,
        NextActionSeconds,
        Slavers,
        HasTreasurePrizeGet,
        HaveNewItem,
        LegionNotice,
        HaveNewLegionMemBer,
        HaveLeaverMember,
        HaveLegionApply
    }

    /// <summary>
    /// Card_My_Group
    /// </summary>
    public enum CardMyGroup
    {
        /// <summary>
        /// CurrentNumber is index 0 and Groups index 1 of the Card_My_Group result.
        /// </summary>
        CurrentNumber,
        Groups
    }

    /// <summary>
    /// Card_Info
    /// </summary>
    public enum CardInfo
    {
        /// <summary>
        /// Cards is the only item, at index 0.
        /// </summary>
        Cards
    }

    /// <summary>
    /// Map_List
    /// </summary>
    public enum EnumMapList
    {
        Maps
    }

    /// <summary>
    /// Map_NPC_List
    /// </summary>
    public enum EnumMapNPcList
    {
        MapNPCs
    }
}
