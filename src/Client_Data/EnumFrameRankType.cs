/// <summary>
/// 世界Boss战功排行显示方式
/// </summary>
public enum EnumFrameRankType
{
    Frame,
    MyRank
}
