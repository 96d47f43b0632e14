/// <summary>
/// 关卡集合类。
/// </summary>
public class CheckPointCollection : Collection<CheckPoint>
{
    /// <summary>
    /// _limit is passed unchanged to the base Collection constructor.
    /// </summary>
    public CheckPointCollection(int _limit) : base(_limit) { }
}
