/// <summary>
/// 战斗中卡牌所在的位置
/// </summary>
public enum EnumCardStatus
{
    /// <summary>
    /// Bag is 0 through Dead is 3; reordering renumbers them.
    /// </summary>
    Bag,
    Waiting,
    Table,
    Dead
}
