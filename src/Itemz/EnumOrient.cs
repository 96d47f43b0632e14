/// <summary>
/// 军团战玩家所在的一方
/// </summary>
public enum EnumOrient
{
    /// <summary>
    /// Left is 0 and Right is 1, set by declaration order.
    /// </summary>
    Left,
    Right
}
