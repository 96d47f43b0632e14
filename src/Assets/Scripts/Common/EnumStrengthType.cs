/// <summary>
/// 强化类型
/// </summary>
public enum EnumStrengthType
{
    HeroStrengthType,
    KitStrengthType
}
