namespace Assets.Scripts.Common.UI
{
    /// <summary>
    /// 排行榜类型
    /// </summary>
    public enum BJRankType
    {
        /// <summary>
        /// Members number from 0 in declaration order, so reordering changes stored values.
        /// </summary>
        TotalFight,
        Fans
    }
}
