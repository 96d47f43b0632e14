namespace CommonTool
{
    /// <summary>
    /// 日志系统（using Debug = CommonTool.LogSystem 的目标；调用方未使用其成员）
    /// </summary>
    public static class LogSystem
    {
    }
}
