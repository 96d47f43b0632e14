namespace Kernel.GameFight
{
    /// <summary>
    /// Player_Attr_Price / Player_Attr_Buy 的 _type
    /// </summary>
    public enum Player_Attr_Type
    {
        CallToOrders = 2
    }
}
