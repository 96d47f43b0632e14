/*
 * Shows the VIP plan page. On Start, Init places a Titles_Treasure title under Obj_Anchor, marks
 * it as the VIPPlan page and asks the server for Wealth_Card. When that reply arrives, OnReceive
 * turns the title's warning on only when result value 6 is "1", and off for any other value.
 */
using UnityEngine;

/// <summary>
/// VIP计划（贵宾卡）
/// </summary>
public class VIPPlanStage : StageBase
{
    public GameObject Obj_Anchor;//标题父节点

    private Titles_Treasure title;//标题

    void Start()
    {
        this.Init();
    }

    public override void Init()
    {
        title = UIManager.InistateGameObject<Titles_Treasure>(
            "Component/Titles_Treasure", "title", Obj_Anchor,
            new Vector3(0, 271.31f, 0), Vector3.one);
        title.TitleEnum = TreasureTitle.VIPPlan;

        this.GetWealthCardInfo();
    }

    /// <summary>
    /// 向服务器请求贵宾卡信息
    /// </summary>
    public void GetWealthCardInfo()
    {
        WCFManager.SendToServer(this, "Wealth_Card", new object[] { "_loginKey", GameSystem.Self.LoginKey });
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        // The mask is removed for every reply, including methods the switch below ignores.
        GameMask.DestoryMask();

        switch (_method)
        {
            case "Wealth_Card":
                if (title != null)
                {
                    title.SetWaringState(TreasureTitle.VIPPlan, _result.GetValue(6) == "1");
                }
                break;
        }
    }
}
