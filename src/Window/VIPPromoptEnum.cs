/// <summary>
/// VIP_Prompt_Info 的 _type
/// </summary>
public enum VIPPromoptEnum
{
    /// <summary>
    /// Values start at 0 with no explicit numbers, so member order fixes each _type.
    /// </summary>
    BuyAction,
    BuyArenaTimesUpper,
    BuySlaveryTimesUpper,
    ResetEliteRound,
    OpenSmash,
    RefreshShardMarket,
    ResetMiGong,
    AddWorshipTimes,
    AddVisitNumber,
    AgreeFriendRequest
}
