/// <summary>
/// Item_VipShow 所在的界面
/// </summary>
public enum EnterStageTypeOfItemVipShow
{
    VIP,
    RechargeStage
}
