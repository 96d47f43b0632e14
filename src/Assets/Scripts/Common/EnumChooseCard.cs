/// <summary>
/// 强化时选卡方式
/// </summary>
public enum EnumChooseCard
{
    SingleCard,
    MultipleCards
}
