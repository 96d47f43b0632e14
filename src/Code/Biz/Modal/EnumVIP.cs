/// <summary>
/// VIP功能编号（GameSystem.DicVipFuncCondition 的键）
/// </summary>
public enum EnumVIP
{
    MarketFree = 2
}
