/// <summary>
/// 战斗结果（即 GameFightResult）
/// </summary>
public class FightResult : GameFightResult
{
}
