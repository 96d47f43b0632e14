/// <summary>
/// 军团战玩家的动作
/// </summary>
public enum EnumBattleAction
{
    /// <summary>
    /// Normal is 0, the value an unset field holds.
    /// </summary>
    Normal,
    PitchOn,
    PitchHiden,
    Attack,
    ChangeBlood,
    KilledQuit,
    ContinueWinQuit
}
