/*
 * Lets the player claim a restore through the server call Wealth_MPRestore. On start it adds a
 * title widget, fills the labels, disables the claim button and asks the server for the current
 * state. The same request is sent with _isReceive 0 to query and with 1 to claim. Every reply goes
 * through OnReceive, which reports any remaining count and turns the button back on only when the
 * server says a claim is possible.
 */
using CommonTool;
using UnityEngine;

/// <summary>
/// ActionRestoreStage
/// </summary>
public class ActionRestoreStage : StageBase
{
    public UIImageButton Btn_Restore;//领取按钮
    public UISprite Sprite_BtnRestore;//领取按钮文字
    public GameObject Obj_Anchor;//标题父节点
    public UILabel Label_OneTime;//准备时间文字
    public UILabel Label_TwoTime;//完全恢复文字
    public UILabel Label_Tips;//温馨提示

    private Titles_Treasure title;//标题

    void Start()
    {
        this.Init();
    }

    #region 初始函数

    public override void Init()
    {
        // The title must exist before InitUI runs, because SetBtnStoreState skips the title
        // warning while title is still null.
        this.AddTitleComponent();//添加标题
        this.InitUI();//初始化文字
    }

    /// <summary>
    /// 添加标题
    /// </summary>
    private void AddTitleComponent()
    {
        title = UIManager.InistateGameObject<Titles_Treasure>(
            "Component/Titles_Treasure", "title", Obj_Anchor,
            new Vector3(0, 271.31f, 0), Vector3.one);

        title.TitleEnum = TreasureTitle.ActionRestore;
    }

    private void InitUI()
    {
        Label_OneTime.text = LanguageManager.GetLanguage("200,237");
        Label_TwoTime.text = LanguageManager.GetLanguage("200,238");
        Label_Tips.text = LanguageManager.GetLanguage("200,239");

        this.SetBtnStoreState(false);

        //向服务器请求, 获取是否可领取状态
        WCFManager.SendToServer(this, "Wealth_MPRestore", new object[]{
                "_loginKey", GameSystem.Self.LoginKey,
                "_isReceive", 0});
    }


    #endregion

    #region 监听函数

    private void OnClickFuntion(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Rest":
                WCFManager.SendToServer(this, "Wealth_MPRestore", new object[]{
                                                            "_loginKey", GameSystem.Self.LoginKey,
                                                            "_isReceive", 1});
                // Disables the button right after the claim is sent so repeated taps cannot send
                // it again; the reply decides whether it comes back on.
                this.SetBtnStoreState(false);
                break;
        }
    }

    /// <summary>
    /// 领取按钮状态
    /// </summary>
    /// <param name="_canRest">ture为可领取, false不可领取</param>
    private void SetBtnStoreState(bool _canRest)
    {
        // This guard lets the method run before AddTitleComponent has set the title.
        if (title != null)
        {
            title.SetWaringState(TreasureTitle.ActionRestore, _canRest);
        }
        Sprite_BtnRestore.color = _canRest ? new Color(255, 255, 255) : new Color(0, 255, 255);
        // Turning off the collider is what stops taps; the tint only changes the look.
        Btn_Restore.gameObject.GetComponent<BoxCollider>().enabled = _canRest;
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        GameMask.DestoryMask();

        switch (_method)
        {
            case "Wealth_MPRestore":
                // Reply value 0 is parsed as the remaining count (int.Parse throws on non-numeric
                // text), and value 1 equals "1" when a claim is allowed. A count of 0 shows no
                // prompt, while a count of 2 fills the "200,244" text with 2.
                int restNumber = int.Parse(_result.GetValue(0));
                bool canReceive = _result.GetValue(1) == "1" ? true : false;

                if (restNumber > 0)             //取得剩余次数
                {
                    UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("200,244"),
                                                                restNumber));
                }
                this.SetBtnStoreState(canReceive);
                break;

        }
    }

    #endregion
}
