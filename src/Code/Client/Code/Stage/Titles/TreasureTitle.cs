/// <summary>
/// 宝库标题页
/// </summary>
public enum TreasureTitle
{
    FirstRecharge,
    ContinuousSign,
    /// <summary>
    /// VIPPlanStage shows this title page and sets its warning state.
    /// </summary>
    VIPPlan,
    GrowthPlan,
    ActionRestore,
    GeneralColors
}
