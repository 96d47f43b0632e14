/// <summary>
/// 头像类型
/// </summary>
public enum EnumHeadType
{
    Head,
    Props
}
