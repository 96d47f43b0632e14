/// <summary>
/// 打开武将线索的入口
/// </summary>
public enum EnterPoint
{
    /// <summary>
    /// MainCity is 0 and FightReady is 1, fixed by declaration order.
    /// </summary>
    MainCity,
    FightReady
}
