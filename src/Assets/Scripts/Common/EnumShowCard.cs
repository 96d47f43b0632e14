/// <summary>
/// 是否显示已上阵的卡牌
/// </summary>
public enum EnumShowCard
{
    All,
    Editing,
    NotEditing
}
