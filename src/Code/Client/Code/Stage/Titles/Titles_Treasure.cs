/*
 * Runs the tab bar of the treasure pages. Init highlights the tab for TitleEnum, hides the tabs
 * that are not offered, and asks the server for the VIP card and action point states. OnReceive
 * turns those replies into warning markers through SetWaringState. Button clicks switch to another
 * stage under parentObj or go back, and clicks on the current tab do nothing.
 */
using UnityEngine;

public class Titles_Treasure : StageBase
{
    public UIDraggablePanel Panel;
    public UIGrid Grid;
    public UITexture Bg_FirstRecharge;          // 首冲按钮背景图
    public UITexture Bg_ContinuousSign;         // 连续签到
    public UITexture Bg_VIPPlan;                // vip计划
    public UITexture Bg_GrowthPlan;             // 组队作战
    public UITexture Bg_ActionRestore;          // 行动点
    public UITexture Bg_GeneralColors;          // 武将雨
    public GameObject Obj_FirstRecharge;        // 首冲
    public GameObject Obj_ContinuousSign;       // 连续签到
    public GameObject Obj_VIPPlan;              // vip计划
    public GameObject Obj_GrowthPlan;           // 组队作战
    public GameObject Obj_ActionRestore;        // 行动点
    public GameObject Obj_GeneralColors;        // 武将雨
    public UITexture Texture_W1;                // 首冲感叹号
    public UITexture Texture_W2;                // 连续签到感叹号
    public UITexture Texture_W3;                // vip计划感叹号
    public UITexture Texture_W4;                // 组队作战感叹号
    public UITexture Texture_W5;                // 行动点恢复感叹号
    public UITexture Texture_W6;                // 武将雨感叹号

    /// <summary>
    /// Grandparent of this bar; it is set in Init and used as the host when changing stages.
    /// </summary>
    private GameObject parentObj;

    /// <summary>
    /// The current page: its tab gets the "_2" texture and its button ignores clicks.
    /// </summary>
    public TreasureTitle TitleEnum;             // 枚举值 当前界面
    // Use this for initialization
    void Start()
    {
        Init();
    }

    public override void Init()
    {
        parentObj = gameObject.transform.parent.parent.gameObject;

        // The selected tab uses the "_2" image and the others use "_1". The first recharge,
        // sign-in, growth and general tabs share the shouchong pair, so with TitleEnum VIPPlan the
        // VIP tab gets guibin_2 and every other tab gets its "_1" image.
        Bg_FirstRecharge.mainTexture     = (TitleEnum == TreasureTitle.FirstRecharge)     ? (Resources.Load("Texture/icon/shouchong_2", typeof(Texture)) as Texture) : (Resources.Load("Texture/icon/shouchong_1", typeof(Texture)) as Texture);
        Bg_ContinuousSign.mainTexture    = (TitleEnum == TreasureTitle.ContinuousSign)    ? (Resources.Load("Texture/icon/shouchong_2", typeof(Texture)) as Texture) : (Resources.Load("Texture/icon/shouchong_1", typeof(Texture)) as Texture);
        Bg_VIPPlan.mainTexture           = (TitleEnum == TreasureTitle.VIPPlan)           ? (Resources.Load("Texture/icon/guibin_2", typeof(Texture))    as Texture) : (Resources.Load("Texture/icon/guibin_1", typeof(Texture))    as Texture);
        Bg_GrowthPlan.mainTexture        = (TitleEnum == TreasureTitle.GrowthPlan)        ? (Resources.Load("Texture/icon/shouchong_2", typeof(Texture)) as Texture) : (Resources.Load("Texture/icon/shouchong_1", typeof(Texture)) as Texture);
        Bg_ActionRestore.mainTexture     = (TitleEnum == TreasureTitle.ActionRestore)     ? (Resources.Load("Texture/icon/xingdonglihuifu_2", typeof(Texture)) as Texture) : (Resources.Load("Texture/icon/xingdonglihuifu_1", typeof(Texture)) as Texture);
        Bg_GeneralColors.mainTexture     = (TitleEnum == TreasureTitle.GeneralColors)     ? (Resources.Load("Texture/icon/shouchong_2", typeof(Texture)) as Texture) : (Resources.Load("Texture/icon/shouchong_1", typeof(Texture)) as Texture);


        // First recharge shows only while the player has that award, and three tabs are always
        // hidden. VIP and action restore keep their existing active state, and repositionNow makes
        // the grid lay out the visible tabs again.
        Obj_FirstRecharge.SetActive(GameSystem.Self.HaveFirstRechargeAward);
        Obj_ContinuousSign.SetActive(false);
        Obj_GrowthPlan.SetActive(false);
        Obj_GeneralColors.SetActive(false);
        Grid.repositionNow = true;

        // Each request names its method, and OnReceive matches the replies by that name.
        WCFManager.SendToServer(this, "Wealth_Card", new object[] { "_loginKey", GameSystem.Self.LoginKey });
        WCFManager.SendToServer(this, "Wealth_MPRestore", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_isReceive", 0 });
    }

    /// <summary>
    /// 设置红点提示
    /// </summary>
    /// <param name="_titleEnum"></param>
    /// <param name="_isShow"></param>
    public void SetWaringState(TreasureTitle _titleEnum, bool _isShow)
    {
        // Maps each tab to its warning texture; values not listed change nothing.
        switch (_titleEnum)
        {
            case TreasureTitle.FirstRecharge:   Texture_W1.gameObject.SetActive(_isShow); break;
            case TreasureTitle.ContinuousSign:  Texture_W2.gameObject.SetActive(_isShow); break;
            case TreasureTitle.VIPPlan:         Texture_W3.gameObject.SetActive(_isShow); break;
            case TreasureTitle.GrowthPlan:      Texture_W4.gameObject.SetActive(_isShow); break;
            case TreasureTitle.ActionRestore:   Texture_W5.gameObject.SetActive(_isShow); break;
            case TreasureTitle.GeneralColors:   Texture_W6.gameObject.SetActive(_isShow); break;
        }
    }

    /// <summary>
    /// Dispatch is by button object name, and names that are not listed are ignored.
    /// </summary>
    private void OnClickFucntion(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Btn_Close":
                UIManager.Back();
                break;

            case "Button_01_FirstRecharge":     // 首冲
                if (TitleEnum == TreasureTitle.FirstRecharge)
                {
                    return;
                }
                // The stage is swapped in under parentObj, the same host this bar found in Init.
                UIManager.Change("FirstChargeRewardStage", parentObj, false);
                break;

            case "Button_02_ContinuousSign":    // 连续签到
                // The sign-in, growth and general tabs stop after the current-tab check and open
                // nothing.
                if (TitleEnum == TreasureTitle.ContinuousSign)
                {
                    return;
                }
                break;

            case "Button_03_VIPPlan":              // vip计划
                if (TitleEnum == TreasureTitle.VIPPlan)
                {
                    return;
                }
                UIManager.Change("VIPPlanStage", parentObj, false);
                break;

            case "Button_04_GrowthPlan":           // 组队作战
                if (TitleEnum == TreasureTitle.GrowthPlan)
                {
                    return;
                }
                break;

            case "Button_05_ActionRestore":        // 行动点恢复
                if (TitleEnum == TreasureTitle.ActionRestore)
                {
                    return;
                }
                UIManager.Change("ActionRestoreStage", parentObj, false);
                break;

            case "Button_06_GeneralColors":        // 武将雨
                if (TitleEnum == TreasureTitle.GeneralColors)
                {
                    return;
                }
                break;
        }
    }

    /// <summary>
    /// 服务器返回信息接口
    /// </summary>
    /// <param name="_method">返回方法名</param>
    /// <param name="_result">返回数据集</param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        // Replies from any other method fall through and change nothing.
        switch (_method)
        {
            case "Wealth_Card":         // 贵宾卡领奖
                {
                    // The VIP marker shows only when field 6 of the reply is exactly "1"; any
                    // other string, including "0", hides it.
                    bool _state = (_result.GetValue(6) == "1") ? true : false;
                    SetWaringState(TreasureTitle.VIPPlan, _state);
                }
                break;

            case "Wealth_MPRestore":    // 行动点恢复
                {
                    // Action restore applies the same "1" test to field 1.
                    bool _state = (_result.GetValue(1) == "1") ? true : false;
                    SetWaringState(TreasureTitle.ActionRestore, _state);
                }
                break;
        }
    }

}
