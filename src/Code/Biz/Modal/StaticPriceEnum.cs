/// <summary>
/// Player_Attr_Price / Player_Attr_Buy 的 _type
/// </summary>
public enum StaticPriceEnum
{
    ShardMarket_Refresh = 5
}
