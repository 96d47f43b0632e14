/*
 * Holds one legion log entry's date and text, plus a collection type of them that passes its limit
 * to its base.
 */
using CommonTool.Collections;


public class LegionLogVO : GameItem
{
    #region Properties
    /// <summary>
    /// 日志日期
    /// </summary>
    public string LogDate = string.Empty;
    /// <summary>
    ///  日志内容
    /// </summary>
    public string LogContent = string.Empty;
    #endregion
}

public class LegionLogVos : Collection<LegionLogVO>
{
    public LegionLogVos(int _limit)
        : base(_limit)
    {
    }
}
