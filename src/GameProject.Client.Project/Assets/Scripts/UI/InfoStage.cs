/*
 * Shows the player's own profile: name, experience bar, troop and card counts, rank, master,
 * server and win rate, all read from GameSystem.Self. Start loads the background, adjusts layout
 * for one platform and for Korean, then asks WCFManager to send the player-info request. Init
 * fills the labels either at once or when the Player_Info reply reaches OnReceive. Button clicks
 * are routed by object name through OnClickFunction to the change stage, the help stage, back
 * navigation or the nickname window.
 */
using CommonTool.Xml;
using UnityEngine;

/// <summary>
/// 个人信息界面
/// </summary>
public class InfoStage : StageBase
{
    public UILabel Label_Name;
    public UILabel Label_Exp;

    public UILabel Label_HeroForces;
    public UILabel Label_Orders;
    public UILabel Label_GeneralLimit;
    public UILabel Label_KitsLimit;
    public UILabel Label_CurrentInGroup;
    public UILabel Label_AlwaysFighting;

    public UILabel Label_Code;
    public UILabel Label_Lev;
    public UILabel Label_TotalRevenue;
    public UILabel Label_LiegemanNumber;

    public UILabel Label_Master;
    public UILabel Label_Rank;
    public UILabel Label_WinRate;
    public UILabel Label_FightTimes;

    public UILabel Label_LogoLv;

    public UIFilledSprite InnerExpSprite;

    public UILabel Label_Server;

    public GameObject Button_ChangeIcon;

    public UITexture HelpButtonTexture;
    public UITexture Texture_Bg;

    void Start()
    {
        // The background texture loads in a coroutine, so the labels can be filled before the
        // image arrives.
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("bg_info2"), Texture_Bg));

        // The icon-change button is hidden only for this exact platform string; every other
        // platform keeps it.
        if (DataManager.GamePlatForm.Equals("fenrolintv"))
            Button_ChangeIcon.gameObject.SetActive(false);

        if (LanguageManager.IsKorea)
        {
            Label_CurrentInGroup.transform.localPosition = new Vector3(-309.31f, -219.8f, -10f);
            Label_Server.transform.localPosition = new Vector3(-113.9999f, -267.9f, -10f);
            Label_FightTimes.transform.localPosition = new Vector3(-113.9999f, -195.3f, -10f);
        }

        // When SentToServerPlayInfo returns false, Init runs now from the data already held in
        // GameSystem.Self; otherwise Init waits for the Player_Info reply handled in OnReceive.
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            Init();
        }
    }

    /// <summary>
    /// 按钮点击方法
    /// </summary>
    /// <param name="obj"></param>
    void OnClickFunction(GameObject obj)
    {
        // Dispatch keys on the clicked object's name, so renaming a button in the scene leaves its
        // case unreachable.
        switch (obj.name)
        {
            case "ChangeButton":
                UIManager.Change("InfoChangeStage", gameObject, true);
                break;

            case "HelpButton":
                UIManager.Change("HelpStage", gameObject, true);
                break;

            case "ReturnButton":
                UIManager.Back();
                break;

            case "Button_ChangeNickname":
                Window_ChangeNickname Window = UIManager.ShowWindow<Window_ChangeNickname>("Window_ChangeNickName");
                Window.Obj_CurrentStage = gameObject;
                // The callback refreshes only the name label, reading the new value from
                // GameSystem.Self after the window reports a change.
                Window.ChangeNickName += delegate() 
                {
                    Label_Name.text = GameSystem.Self.NickName;
                };
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // Base handling runs first; only a Player_Info reply repopulates the labels here.
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Player_Info":
                Init();
                break;
        }
    }

    void Update()
    {
        UpdateGifFrames();
    }

    public override void Init()
    {
        GameMask.DestoryMask();

        // Click sounds are switched on or off to match the audio option each time Init runs.
        foreach (UIButtonSound uibutton in gameObject.GetComponentsInChildren<UIButtonSound>())
        {
            uibutton.enabled = DataManager.AudioOption;
        }

        // The head icon is created under the stage's first child at a fixed position; every Init
        // call instantiates another one.
        Item_HeadIconFrame headsp = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame","head", gameObject.transform.GetChild(0).gameObject,new Vector3(-130,237,-1),Vector3.one);
        headsp.SetHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode,null);

        Label_Name.text = GameSystem.Self.NickName;
        // A NextLvExp of -1 marks the top level, which is shown as MAX instead of a ratio.
        if (GameSystem.Self.NextLvExp != -1)
        {
            Label_Exp.text = string.Format("{0}/{1}", GameSystem.Self.Exp, GameSystem.Self.NextLvExp);
        }
        else
        {
            Label_Exp.text = "MAX";
        }

        Label_HeroForces.text = GameSystem.Self.HeroBlood.ToString();
        Label_Orders.text = string.Format("{0}/{1}", GameSystem.Self.Orders, GameSystem.Self.OrdersLimit);
        Label_GeneralLimit.text = string.Format("{0}/{1}", GameSystem.Self.HeroCount, GameSystem.Self.HeroLimit);
        Label_KitsLimit.text = string.Format("{0}/{1}", GameSystem.Self.KitCount, GameSystem.Self.KitLimit);
        Label_AlwaysFighting.text = GameSystem.Self.TotalAttack.ToString();
        Label_Code.text = GameSystem.Self.PlayerId;
        // CurrentCardNumber is zero-based, so adding one displays index 0 as 1.
        Label_CurrentInGroup.text = (GameSystem.Self.CurrentCardNumber+1).ToString();
        Label_Lev.text = GameSystem.Self.Level.ToString();
        Label_LogoLv.text = GameSystem.Self.Level.ToString();
        Label_TotalRevenue.text = GameSystem.Self.TotalIncome.ToString();
        Label_LiegemanNumber.text = GameSystem.Self.UnderHands.ToString();
        // An empty leader name, or a rank of zero or below, shows localized placeholder text
        // instead of the value.
        Label_Master.text = GameSystem.Self.Leader.NickName == string.Empty ? LanguageManager.GetLanguage("100,001") : GameSystem.Self.Leader.NickName;
        Label_Rank.text = GameSystem.Self.Rank <= 0 ? LanguageManager.GetLanguage("100,002") : GameSystem.Self.Rank.ToString();
        Label_FightTimes.text = GameSystem.Self.FightCount.ToString();
        // Multiplying by 1.0f forces float division: Exp 150 with NextLvExp 300 gives a fill of
        // 0.5, where integer division would give 0.
        InnerExpSprite.fillAmount = GameSystem.Self.Exp * 1.0f / GameSystem.Self.NextLvExp;
        Label_Server.text = DataManager.LastLoginServerName;
        Label_WinRate.text = GameSystem.Self.WinRate.ToString() + "%";
    }
}
