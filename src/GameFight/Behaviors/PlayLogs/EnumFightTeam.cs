/// <summary>
/// 战斗中的一方
/// </summary>
public enum EnumFightTeam
{
    /// <summary>
    /// Attack is 0 and Defence is 1, set by declaration order.
    /// </summary>
    Attack,
    Defence
}
