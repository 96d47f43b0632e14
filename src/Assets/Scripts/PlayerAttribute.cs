/// <summary>
/// Player_Attr_Price / Player_Attr_Buy 的 _type（竞技场）
/// </summary>
public enum PlayerAttribute
{
    ArenaTime = 1,
}
