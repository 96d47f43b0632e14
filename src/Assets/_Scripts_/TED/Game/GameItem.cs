public class GameItem : CollectionItem
{
    /// <summary>
    /// 代码
    /// </summary>
    public string Code;
    /// <summary>
    /// 名称
    /// </summary>
    public string Name;

    /// <summary>
    /// Protected, so only subclasses such as CheckPoint, GoldPrize or HeroShard can be created.
    /// </summary>
    protected GameItem() { }
}
