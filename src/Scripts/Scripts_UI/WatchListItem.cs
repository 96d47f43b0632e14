/// <summary>
/// 世界Boss排名奖励
/// </summary>
public class WatchListItem : CollectionItem
{
    /// <summary>
    /// 起始名次
    /// </summary>
    public int BeginNum;
    /// <summary>
    /// 结束名次
    /// </summary>
    public int EndNum;
    /// <summary>
    /// 奖励类型
    /// </summary>
    public string PrizeType = string.Empty;
    /// <summary>
    /// 奖励内容
    /// </summary>
    public string PrizeContent = string.Empty;
    /// <summary>
    /// 奖励内容名称
    /// </summary>
    public string PrizeContentName = string.Empty;
}
