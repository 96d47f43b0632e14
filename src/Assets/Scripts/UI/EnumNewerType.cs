/// <summary>
/// 新手引导类型：值为 NewerSteps 中的位置（从1起），也是组号/100
/// </summary>
public enum EnumNewerType
{
    FirstBattle = 1,
    NickName = 2,
    /// <summary>
    /// There is no 3, so the values skip it; keep them fixed, since Market's 13 yields
    /// EnumNewerGroupId.Friend 1301.
    /// </summary>
    Kit = 4,
    Strength = 5,
    Nature = 6,
    EliteMap = 7,
    FriendBattle = 8,
    MazeBegin = 9,
    ConfigCard = 10,
    Arena = 11,
    JiangHun = 12,
    Market = 13,
    Arena2 = 14,
    ConfigCard1 = 15,
    ConfigCard2 = 16,
    Fight1 = 17,
    Fight2 = 18
}
