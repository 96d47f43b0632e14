/// <summary>
/// 武将线索信息
/// </summary>
public class TrailData
{
    /// <summary>
    /// Signature of the handler that TrailController installs for clue battle results.
    /// </summary>
    public delegate void BattleResultHandler(int _result);

    /// <summary>
    /// 线索所在的地图
    /// </summary>
    public string MapIndex = string.Empty;
    /// <summary>
    /// An empty CardCode makes TrailController show the alert or nothing, instead of a clue window.
    /// </summary>
    public string CardCode = string.Empty;
    public string CardName = string.Empty;
    public string CardNickName = string.Empty;
    public string CardDescription = string.Empty;
    /// <summary>
    /// 当前进度
    /// </summary>
    public string CurrentProgress = string.Empty;
    public string TrailDescription = string.Empty;
    /// <summary>
    /// Reward types and amounts stay as server text; nothing in these classes parses them.
    /// </summary>
    public string RewardType1 = string.Empty;
    public string RewardAmount1 = string.Empty;
    public string RewardType2 = string.Empty;
    public string RewardAmount2 = string.Empty;
    /// <summary>
    /// 线索战斗结束（1 胜利，-1 失败）
    /// </summary>
    public BattleResultHandler battleResultHandler;
}
