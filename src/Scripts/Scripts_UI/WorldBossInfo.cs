/// <summary>
/// 世界Boss信息
/// </summary>
public class WorldBossInfo
{
    public string BossCode;
    public string HeadCode;
    public string BossName;
    /// <summary>
    /// 距离刷新的秒数
    /// </summary>
    public long RefreshTime;
    /// <summary>
    /// Hit points are plain ints with no range check, so CurrentHp is not held at or below TotalHp.
    /// </summary>
    public int TotalHp;
    public int CurrentHp;
    /// <summary>
    /// 本人战功
    /// </summary>
    public int MyFrame;
    /// <summary>
    /// 距离下次攻击的秒数
    /// </summary>
    public long NextAttackTime;
    public int MyRank;
    /// <summary>
    /// 助战者Id
    /// </summary>
    public string FightWithId = string.Empty;

    /// <summary>
    /// Takes every field except FightWithId, in declaration order; FightWithId stays empty until it
    /// is set directly.
    /// </summary>
    public WorldBossInfo(string _bossCode, string _headCode, string _bossName, long _refreshTime, int _totalHp, int _currentHp, int _myFrame, long _nextAttackTime, int _myRank)
    {
        BossCode = _bossCode;
        HeadCode = _headCode;
        BossName = _bossName;
        RefreshTime = _refreshTime;
        TotalHp = _totalHp;
        CurrentHp = _currentHp;
        MyFrame = _myFrame;
        NextAttackTime = _nextAttackTime;
        MyRank = _myRank;
    }
}
