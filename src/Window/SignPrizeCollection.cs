/// <summary>
/// 签到奖励列表
/// </summary>
public class SignPrizeCollection : Collection<SignPrizeItem>
{
    /// <summary>
    /// 当前签到天数
    /// </summary>
    public int CurrentDay;

    public SignPrizeCollection(int _limit) : base(_limit) { }
}
