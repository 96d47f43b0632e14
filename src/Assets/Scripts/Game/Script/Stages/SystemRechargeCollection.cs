/// <summary>
/// 充值列表
/// </summary>
public class SystemRechargeCollection : Collection<FirstRecharge>
{
    /// <summary>
    /// Passes the limit straight to the Collection base and adds no state.
    /// </summary>
    public SystemRechargeCollection(int _limit) : base(_limit) { }
}
