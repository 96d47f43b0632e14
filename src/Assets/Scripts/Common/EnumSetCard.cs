/// <summary>
/// 配置阵型的卡牌类型
/// </summary>
public enum EnumSetCard
{
    HeroSet,
    KitSet
}
