/// <summary>
/// 战斗碎片
/// </summary>
public class HeroShard : GameItem
{
    /// <summary>
    /// Num stays text as read from attribute c; StarLev defaults to 0 unless parsed.
    /// </summary>
    public string Num;
    public int StarLev = 0;
    public bool IsWuhun = false;
}
