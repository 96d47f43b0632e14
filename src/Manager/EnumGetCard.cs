/// <summary>
/// 获取卡牌信息的方式
/// </summary>
public enum EnumGetCard
{
    AddAllCard,
    InsertPartCard
}
