/// <summary>
/// Player_Attr_Price 的 _type
/// </summary>
public enum PlayerAttrPriceType
{
    ResetEliteRound = 12
}
