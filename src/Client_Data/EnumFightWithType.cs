/// <summary>
/// 助战列表类型
/// </summary>
public enum EnumFightWithType
{
    OperateWith,
    FriendWith
}
