/*
 * Shows the player's own legion. Start requests "Guild_Group_My", and OnReceive fills the labels,
 * the logo and the stored position from the reply. The stored position then drives ResetButton,
 * which for positions above 1 hides the officer buttons and moves the log and quit buttons.
 * OnClickFunction routes taps to other legion stages, to the upgrade and slogan windows, or to a
 * confirmed "Guild_Group_Exit" request, whose reply clears the stored legion id and switches to
 * the apply stage.
 */
using UnityEngine;

/// <summary>
/// 我的军团界面
/// </summary>
public class NewMyLegionStage : StageBase
{
    public UITexture Texture_ButtonSlogan;

    public GameObject ButtonLegionUpgrade;
    public GameObject ButtonApplication;
    public GameObject ButtonLegionLog;
    public GameObject ButtonQuit;
    public GameObject ButtonSlogan;

    public UILabel LabelLegionName;
    public UILabel LabelMemberNum;
    public UILabel LabelLegionMasterName;
    public UILabel LabelPrestige;
    public UILabel LabelLegionLevel;
    public UILabel LabelLegionRank;
    public UILabel LabelLegionProperty;
    public UILabel LabelLegionCreateTime;
    public UILabel LabelSlogan;
    public UILabel LabelButtonMyLegion;
    public UILabel LabelButtonLegionMember;
    public UILabel LabelButtonLegionTech;
    public UILabel LabelButtonBlackmarket;
    /// <summary>
    /// 军团徽标
    /// </summary>
    public Item_LegionLogo LegionLogo;
    /// <summary>
    /// 公告Icon
    /// </summary>
    public UITexture NoticeIcon;

    public UITexture ApplyNotice;

    void Start()
    {
        LabelButtonMyLegion.text = LanguageManager.GetLanguage("200,126");
        LabelButtonLegionMember.text = LanguageManager.GetLanguage("200,127");
        LabelButtonLegionTech.text = LanguageManager.GetLanguage("200,128");
        LabelButtonBlackmarket.text = LanguageManager.GetLanguage("300,280");
        //军团Tips状态置为提醒刷新
        GameSystem.MainCityRefreshData.LegionNotice = false;
        ApplyNotice.gameObject.SetActive(GameSystem.MainCityRefreshData.ApplyNotice);
        // LegionNotice is cleared on entry. The member-page notices are only read here to light
        // NoticeIcon, which this class never switches off.
        if (GameSystem.MainCityRefreshData.LegionMemberNotice || GameSystem.MainCityRefreshData.DropInNotice)
        {
            NoticeIcon.gameObject.SetActive(true);
        }

        //军团信息
        WCFManager.SendToServer(this, "Guild_Group_My", "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// 点击函数
    /// </summary>
    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            //军团日志
            case "ButtonLegionLog":
                UIManager.Change("LegionLogStage", gameObject, true);
                break;
            //退出军团
            case "ButtonQuitLegion":
                // The exit request is sent only from the confirm callback of the two-button
                // prompt.
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,145"), ButtonNum.TwoButton, () => { WCFManager.SendToServer(this, "Guild_Group_Exit", "_loginKey", GameSystem.Self.LoginKey); }, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"), false);
                break;
            //军团升级
            case "ButtonLegionUpgrade":
                // This permission comes from MainCityRefreshData, not from LegionPosition, so it
                // can differ from the button visibility set by ResetButton.
                if (!GameSystem.MainCityRefreshData.CanUpdateLegion)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));
                }
                else
                {
                    UIManager.ShowWindow<Window_LegionUpgrade>("Window_LegionUpgrade");
                }
                break;
            //军团申请
            case "ButtonApplication":
                UIManager.Change("MemberRequestStage", gameObject);
                break;
            //修改宣言
            case "ButtonSlogan":
                Window_ModifySlogan windowSlogam = UIManager.ShowWindow<Window_ModifySlogan>("Window_ModifySlogan");
                // RefreshSlogan receives the new text in _param[0] and rewrites the label; this
                // class sends nothing to the server for it.
                windowSlogam.OnClickEvent += RefreshSlogan;
                break;
            //军团成员
            case "ButtonLegionMember":
                UIManager.Change("NewLegionMemberStage", gameObject, false);
                break;
            //军团科技
            case "ButtonLegionTech":
                UIManager.Change("LegionTechStage", gameObject, false);
                break;
            //军团黑市
            case "ButtonBlackMarket":
                UIManager.Change("LegionBlaketMarketStage", gameObject, false);
                break;
            //返回
            case "ButtonBack":
                UIManager.Back();
                break;
        }
    }

    private void RefreshSlogan(params string[] _param)
    {
        // This uses the same colored prefix as OnReceive: [fee187] colors the prefix and [-] ends
        // the color.
        LabelSlogan.text = "[fee187]" + LanguageManager.GetLanguage("300,144") + "[-]" + _param[0];
    }

    void OnPressFunction(GameObject _sender)
    {
        if (_sender.name == "ButtonSlogan")
        {
            // The pressed and released states swap between two textures of the slogan button.
            Texture_ButtonSlogan.mainTexture = Resources.Load<Texture>("Texture/btn/xiugaikouhao2");
        }
    }

    void OnReleaseFunction(GameObject _sender)
    {
        if (_sender.name == "ButtonSlogan")
        {
            Texture_ButtonSlogan.mainTexture = Resources.Load<Texture>("Texture/btn/xiugaikouhao1");
        }
    }

    /// <summary>
    /// 接受WCF数据包
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        //军团信息
        if (_method == "Guild_Group_My")
        {
            // The position is taken from value 13 of the reply, and it is stored and ResetButton
            // applied before the labels are filled.
            GameSystem.Self.LegionPosition = int.Parse(_result.GetValue(13));
            ResetButton();

            // Reply indices used here: 1 name, 2 master, 3 member count, 5 level, 6 prestige, 7
            // rank, 8 property, 9 creation time, 10 slogan. Value 0 goes to the logo together with
            // the level.
            GuildData.GetInstance().LegionName = _result.GetValue(1);
            LabelLegionName.text = _result.GetValue(1);
            LabelMemberNum.text = "[fee187]" + LanguageManager.GetLanguage("300,290") + "：[-]" + _result.GetValue(3);
            LabelLegionMasterName.text = "[fee187]" + LanguageManager.GetLanguage("300,142") + "[-]" + _result.GetValue(2);
            LabelPrestige.text = "[fee187]" + LanguageManager.GetLanguage("300,289") + "：[-]" + _result.GetValue(6);
            LabelLegionLevel.text = "[fee187]" + LanguageManager.GetLanguage("300,143") + "[-]" + _result.GetValue(5);
            // A rank of "0" is replaced by a localized text instead of the number.
            LabelLegionRank.text = _result.GetValue(7) != "0" ? _result.GetValue(7) : LanguageManager.GetLanguage("300,288");
            LabelLegionProperty.text = "[fee187]" + LanguageManager.GetLanguage("300,156") + "：[-]" + _result.GetValue(8);
            LabelLegionCreateTime.text = _result.GetValue(9) + "[fee187]" + LanguageManager.GetLanguage("300,295") + "[-]";
            LabelSlogan.text = "[fee187]" + LanguageManager.GetLanguage("300,144") + "[-]" + _result.GetValue(10);

            LegionLogo.InitUI(_result.GetValue(0), int.Parse(_result.GetValue(5)));
        }
        //退出军团
        else if (_method == "Guild_Group_Exit")
        {
            // The id is cleared before the prompt, so it is already empty while the prompt shows;
            // the stage change waits for the prompt's callback.
            GameSystem.MainCityRefreshData.LegionId = string.Empty;

            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,195"), () => { UIManager.Change("NewLegionApplyForStage", gameObject, false); });
        }
    }

    private void ResetButton()
    {
        // Example: position 2 hides upgrade, applications and slogan, and moves log and quit to x
        // 418 at y 250 and 140.
        if (GameSystem.Self.LegionPosition > 1)
        {
            ButtonLegionUpgrade.gameObject.SetActive(false);
            ButtonApplication.gameObject.SetActive(false);
            ButtonSlogan.gameObject.SetActive(false);

            ButtonLegionLog.transform.localPosition = new Vector3(418f, 250f, 0f);
            ButtonQuit.transform.localPosition = new Vector3(418f, 140f, 0f);

            ButtonLegionLog.SetActive(true);
            ButtonQuit.SetActive(true);
        }
        else
        {
            // This branch shows all five buttons but leaves the log and quit positions as they
            // are.
            ButtonLegionUpgrade.gameObject.SetActive(true);
            ButtonApplication.gameObject.SetActive(true);
            ButtonSlogan.gameObject.SetActive(true);
            ButtonLegionLog.SetActive(true);
            ButtonQuit.SetActive(true);
        }
    }
}
