/// <summary>
/// 武将小队集合类
/// </summary>
public class HeroGroupCollection : Collection<HeroGroup>
{
    /// <summary>
    /// 是不是来自于服务器，并且没有显示过
    /// </summary>
    private bool newData;

    /// <summary>
    /// 是不是来自于服务器，并且没有显示过
    /// </summary>
    public bool NewData { get { return this.newData; } set { this.newData = value; } }

    public HeroGroupCollection(int _limit) : base(_limit) { }
}
