/// <summary>
/// 签到奖励
/// </summary>
public class SignPrizeItem : GameItem
{
    /// <summary>
    /// 第几天
    /// </summary>
    public int Day;
    /// <summary>
    /// 奖励类型
    /// </summary>
    public string Type = string.Empty;
    /// <summary>
    /// 数量
    /// </summary>
    public int Amount;
    /// <summary>
    /// 品质
    /// </summary>
    public int Quality;
    /// <summary>
    /// 是否武魂
    /// </summary>
    public bool IsWuhun;
    /// <summary>
    /// 是否显示VIP标志
    /// </summary>
    public bool IsShowVipLogo;
    /// <summary>
    /// 多倍领取所需的VIP等级
    /// </summary>
    public int VipLevelGet;
}
