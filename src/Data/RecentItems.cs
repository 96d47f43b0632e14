using System;

/// <summary>
/// 首冲奖励
/// </summary>
public class FirstRecharge : GameItem
{
    /// <summary>
    /// 价格
    /// </summary>
    private double price;
    public double Price
    {
        get { return price; }
        set { price = value; }
    }

    /// <summary>
    /// 描述
    /// </summary>
    private string des;
    public string Des
    {
        get { return des; }
        set { des = value; }
    }

    /// <summary>
    /// 是否推荐
    /// </summary>
    private Boolean isRecommend;
    public Boolean IsRecommend
    {
        get { return isRecommend; }
        set { isRecommend = value; }
    }

    /// <summary>
    /// 是否显示
    /// </summary>
    private Boolean isShow;
    public Boolean IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }

    /// <summary>
    /// 巧克力数量
    /// </summary>
    private int chocolate;
    public int Chocolate
    {
        get { return chocolate; }
        set { chocolate = value; }
    }
}
