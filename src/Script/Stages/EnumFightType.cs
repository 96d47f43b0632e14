/// <summary>
/// 战斗类型
/// </summary>
public enum EnumFightType
{
    Warpath,
    Maze,
    EventBattle,
    RebelBattle,
    /// <summary>
    /// TrailController sets this before switching to FightStage for clue battles.
    /// </summary>
    Trail,
    Elite,
    Arena,
    Slave,
    Resist,
    Snatch,
    WorldBoss,
    Record
}
