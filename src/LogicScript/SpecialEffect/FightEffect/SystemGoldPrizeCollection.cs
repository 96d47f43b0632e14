/// <summary>
/// 获得的资源奖励
/// </summary>
public class SystemGoldPrizeCollection : Collection<GoldPrize>
{
    public SystemGoldPrizeCollection(int _limit) : base(_limit) { }

    /// <summary>
    /// 金币
    /// </summary>
    public void AddGold(int _amount)
    {
        Add("20000001", _amount);
    }

    /// <summary>
    /// 友情币
    /// </summary>
    public void AddFriendShipMoney(int _amount)
    {
        Add("20000004", _amount);
    }

    /// <summary>
    /// 声望
    /// </summary>
    public void AddScore(int _amount)
    {
        Add("20000020", _amount);
    }

    /// <summary>
    /// 战功
    /// </summary>
    public void AddAchieve(int _amount)
    {
        Add("20000021", _amount);
    }

    /// <summary>
    /// 经验
    /// </summary>
    public void AddExp(int _amount)
    {
        Add("30000001", _amount);
    }

    /// <summary>
    /// 按资源代码添加
    /// </summary>
    public void Add(string _code, int _amount)
    {
        GoldPrize prize = new GoldPrize();
        prize.Code = _code;
        prize.Amount = _amount;
        Add(prize);
    }
}
