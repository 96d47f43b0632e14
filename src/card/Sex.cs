/// <summary>
/// 性别
/// </summary>
public enum Sex
{
    female = 0,
    male = 1
}
