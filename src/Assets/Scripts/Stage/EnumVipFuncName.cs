/// <summary>
/// VIP功能编号（GameSystem.DicVipFuncCondition 的键）
/// </summary>
public enum EnumVipFuncName
{
    FierceSmash = 1
}
