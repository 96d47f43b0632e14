/// <summary>
/// 军团战赛程（几强）
/// </summary>
public enum EnumGroupBattleType
{
    One = 1,
    Two = 2,
    Four = 4,
    Eight = 8
}
