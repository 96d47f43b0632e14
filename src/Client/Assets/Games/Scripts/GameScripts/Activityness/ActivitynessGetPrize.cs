/// <summary>
/// Amounts granted by one activeness prize claim, gold and friend coins, both starting at zero.
/// </summary>
public class ActivitynessGetPrize
{
    /// <summary>
    /// 金币
    /// </summary>
    int gold = 0;

    /// <summary>
    /// 交友币
    /// </summary>
    int friendCoin = 0;
    /// <summary>
    /// 金币
    /// </summary>
    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    /// <summary>
    /// 交友币
    /// </summary>
    public int FriendCoin
    {
        get { return friendCoin; }
        set { friendCoin = value; }
    }
}
