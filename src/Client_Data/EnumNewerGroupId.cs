namespace CommonTool.CommonUtil
{
    /// <summary>
    /// 新手引导组号（与 UI.CurrentGroupID 比较）
    /// </summary>
    public static class EnumNewerGroupId
    {
        public const int None = 0;
        public const int Friend = (int)EnumNewerType.Market * 100 + 1;
    }
}
