/// <summary>
/// 世界Boss排名奖励列表
/// </summary>
public class WatchListCollection : Collection<WatchListItem>
{
    /// <summary>
    /// Passes the limit to the Collection base and adds no members.
    /// </summary>
    public WatchListCollection(int _limit) : base(_limit) { }
}
