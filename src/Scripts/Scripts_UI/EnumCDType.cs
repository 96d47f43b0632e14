/// <summary>
/// 冷却时间类型（Player_ClearCD 的 _cdType）
/// </summary>
public enum EnumCDType
{
    WorldBoss = 3
}
