/// <summary>
/// GameFight.Status 的取值（战斗结束）
/// </summary>
public static class EnumFightStatus
{
    /// <summary>
    /// An int constant rather than an enum, so it compares directly with the int Status.
    /// </summary>
    public const int None = -1;
}
