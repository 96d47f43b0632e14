/*
 * Shared base for the detailed card views. SetInfo runs RequestAfterInit either at once or after
 * sending Card_Info, when that reply reaches OnReceive. Subclasses fill their views there and call
 * InitCardInfoClick to raise InitCardInfo.
 */
using UnityEngine;

/// <summary>
/// 基础详细信息 整卡， 卡将， 卡佐， 卡族， 卡符
/// </summary>
public class BigCardBase : StageBase {

    protected PlayerCard _tmpCard;

    public event DelegateButtonSureClick InitCardInfo;

    protected virtual void RequestAfterInit() { }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_Info":
                this.RequestAfterInit();
                break;
        }
    }

    public virtual void SetInfo(PlayerCard pl)
    {
        // A Round of 0 counts as not loaded, and the card is requested again.
        if (pl.HeroTemplate == null || pl.HeroTemplate.Round == 0)
        {
            WCFManager.SendToServer(this, "Card_Info", "_loginKey", GameSystem.Self.LoginKey, "_cards", pl.Code);
        }
        else
        {
            this.RequestAfterInit();
        }
    }

    public void InitCardInfoClick()
    {
        if (InitCardInfo != null)
        {
            InitCardInfo();
        }
    }
}
