/*
 * Shows the player's legion page: legion stats, the player's own stats, an editable legion slogan
 * and buttons leading to other legion screens. Start localizes the buttons, locks the slogan input
 * without permission, adjusts the layout per language and requests "Guild_Group_My". That reply
 * fills every label and records the slogan in LastIntro. If the slogan text was edited when a
 * navigation button is pressed, the new slogan is sent first and the destination is parked in
 * sloganDelegate, which the "Guild_Group_ChangeSlogan" reply then runs. Unchanged text navigates
 * at once. Leaving the legion goes through a confirmation prompt and a "Guild_Group_Exit" request.
 */
using UnityEngine;

public class MyLegionStage : StageBase
{
    public UILabel LegionNameLabel;
    public UILabel LegionMemberNumLabel;
    public UILabel LegionPrestigeLabel;
    public UILabel LegionMasterLabel;
    public UILabel LegionLvLabel;
    public UILabel LegionRankingLabel;
    public UILabel LegionPropertyLabel;
    public UILabel LegionCreateTimeLabel;
    public UILabel LegionIntroLabel;

    public UILabel PlayerNameLabel;
    public UILabel MyPrestigeLabel;
    public UILabel MyPropertyLabel;
    public UILabel MyContributionLabel;
    public UILabel MyLvLabel;
    public UILabel MyRankingLabel;
    public UILabel MyPostLabel;

    public UILabel LegionListButton;
    public UILabel MyLegionButton;
    public UILabel LegionMemberButton;
    public UILabel LegionTecButton;

    public Item_LegionLogo LegionIcon;
    public UITexture PlayerPortrait;

    /// <summary>
    /// The slogan as last received from the server; LegionIntroLabel text that differs from it
    /// means the player edited the slogan.
    /// </summary>
    private string LastIntro;

    delegate void SloganDelegate();
    /// <summary>
    /// Navigation that waits for the slogan save; it is only assigned in the branches that send
    /// "Guild_Group_ChangeSlogan" and runs when that reply arrives.
    /// </summary>
    SloganDelegate sloganDelegate;

    void Start()
    {
        LegionListButton.text = LanguageManager.GetLanguage("300,134");
        MyLegionButton.text = LanguageManager.GetLanguage("300,135");
        LegionMemberButton.text = LanguageManager.GetLanguage("300,136");
        LegionTecButton.text = LanguageManager.GetLanguage("300,137");
        if (!GameSystem.MainCityRefreshData.CanModifyLegionSlogan)
        {
            // Disables the UIInput on the slogan label's parent, so the slogan cannot be edited
            // from this screen.
            LegionIntroLabel.transform.parent.GetComponent<UIInput>().enabled = false;
        }
        if (!LanguageManager.IsCn)
        {
            GameObject.Find("FontLegionUpgrade").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("FontMemberRequest").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("FontMemberRanking").GetComponent<UITexture>().MakePixelPerfect();
            GameObject.Find("FontLeaveLegion").GetComponent<UITexture>().MakePixelPerfect();
        }
        if (LanguageManager.IsKorea)
        {
            // The Korean layout moves these four labels to x = 92 and keeps their y and z.
            LegionMemberNumLabel.transform.localPosition = new Vector3(92, LegionMemberNumLabel.transform.localPosition.y, LegionMemberNumLabel.transform.localPosition.z);
            LegionPrestigeLabel.transform.localPosition = new Vector3(92, LegionPrestigeLabel.transform.localPosition.y, LegionPrestigeLabel.transform.localPosition.z);
            LegionRankingLabel.transform.localPosition = new Vector3(92, LegionRankingLabel.transform.localPosition.y, LegionRankingLabel.transform.localPosition.z);
            LegionCreateTimeLabel.transform.localPosition = new Vector3(92, LegionCreateTimeLabel.transform.localPosition.y, LegionCreateTimeLabel.transform.localPosition.z);
        }
        WCFManager.SendToServer(this, "Guild_Group_My", "_loginKey", GameSystem.Self.LoginKey);
    }

    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "LegionListButton":
                // If the slogan was edited, it is saved first and the switch happens from the save
                // reply; otherwise the switch is immediate. Every navigation button except upgrade
                // and leave follows this pattern.
                if (this.LastIntro != this.LegionIntroLabel.text)
                {
                    ChangeLegionIntro();
                    sloganDelegate = ChangeToLegionList;
                }
                else
                {
                    ChangeToLegionList();
                }
                break;
            case "LegionMemberButton":
                if (this.LastIntro != this.LegionIntroLabel.text)
                {
                    ChangeLegionIntro();
                    sloganDelegate = ChangeToLegionMember;
                }
                else
                {
                    ChangeToLegionMember();
                }
                break;
            case "LegionTecButton":
                if (this.LastIntro != this.LegionIntroLabel.text)
                {
                    ChangeLegionIntro();
                    sloganDelegate = ChangeToLegionTec;
                }
                else
                {
                    ChangeToLegionTec();
                }
                break;
            case "LegionUpgradeButton":
                // Upgrade only checks its permission flag and opens a window; it does not save an
                // edited slogan.
                if (!GameSystem.MainCityRefreshData.CanUpdateLegion)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));
                    return;
                }
                UIManager.ShowWindow<Window_LegionUpgrade>("Window_LegionUpgrade");
                break;
            case "MemberRequestButton":
                if (this.LastIntro != this.LegionIntroLabel.text)
                {
                    ChangeLegionIntro();
                    sloganDelegate = ChangeToMemberRequest;
                }
                else
                {
                    ChangeToMemberRequest();
                }
                break;
            case "MemberRankingButton":
                if (this.LastIntro != this.LegionIntroLabel.text)
                {
                    ChangeLegionIntro();
                    sloganDelegate = ChangeToMemberRanking;
                }
                else
                {
                    ChangeToMemberRanking();
                }
                break;
            case "LeaveLegionButton":

                // LeaveLegion is passed to the prompt as its callback, so the exit request is sent
                // from the prompt rather than directly.
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,145"), ButtonNum.TwoButton, LeaveLegion, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"), false);
                break;
            case "ReturnButton":
                if (this.LastIntro != this.LegionIntroLabel.text)
                {
                    ChangeLegionIntro();
                    sloganDelegate = UIManager.Back;
                }
                else
                {
                    UIManager.Back();
                }
                break;
            default: break;
        }
    }

    void ChangeToLegionList()
    {
        UIManager.Change("LegionListStage", this.gameObject, false);
    }

    void ChangeToLegionMember()
    {
        UIManager.Change("LegionMemberStage", this.gameObject, false);
    }

    void ChangeToLegionTec()
    {
        UIManager.Change("LegionTechStage", this.gameObject, false);
    }

    void ChangeToMemberRequest()
    {
        // Without recruit permission a prompt is shown instead, even when an edited slogan was
        // already saved on the way here.
        if (!GameSystem.MainCityRefreshData.CanRecruitMembers)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,200"));
            return;
        }

        UIManager.Change("MemberRequestStage", this.gameObject, true);
    }

    void ChangeToMemberRanking()
    {
        UIManager.Change("LegionRankingStage", this.gameObject, true);
    }

    void ChangeLegionIntro()
    {
        WCFManager.SendToServer(this, "Guild_Group_ChangeSlogan",
            "_loginKey", GameSystem.Self.LoginKey,
            "_slogan", LegionIntroLabel.text);
    }

    void LeaveLegion()
    {
        WCFManager.SendToServer(this, "Guild_Group_Exit", "_loginKey", GameSystem.Self.LoginKey);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Guild_Group_My")
        {
            // Reply values by position: 0 goes to LegionIcon, 1 is the name, 2 the master, 3 and 4
            // the member count and limit, 5 the level, 6 prestige, 7 ranking, 8 property, 9
            // creation time and 10 the slogan. Values 11 to 13 are the player's prestige,
            // contribution and post.
            GuildData.GetInstance().LegionName = _result.GetValue(1);
            // Wraps the name in NGUI colour markup; "[-]" ends the colour.
            LegionNameLabel.text = "[ffc100]" + _result.GetValue(1) + "[-]";
            // Shown as count/limit, e.g. values 12 and 30 give "12/30".
            LegionMemberNumLabel.text = _result.GetValue(3) + "/" + _result.GetValue(4);
            LegionMasterLabel.text = _result.GetValue(2);
            LegionPrestigeLabel.text = _result.GetValue(6);
            LegionLvLabel.text = _result.GetValue(5);
            LegionRankingLabel.text = _result.GetValue(7);
            LegionPropertyLabel.text = _result.GetValue(8);
            LegionCreateTimeLabel.text = _result.GetValue(9);
            LegionIntroLabel.text = _result.GetValue(10);

            // Recorded so that later button presses can tell whether the player edited the slogan.
            LastIntro = _result.GetValue(10);

            PlayerNameLabel.text = "[ffc100]" + GameSystem.Self.NickName + "[-]";
            MyPrestigeLabel.text = _result.GetValue(11);
            MyContributionLabel.text = _result.GetValue(12);
            // The post code goes through IntToPost; int.Parse throws if the value is not an
            // integer.
            MyPostLabel.text = IntToPost(int.Parse(_result.GetValue(13)));
            MyPropertyLabel.text = "" + GameSystem.Self.Gold;
            MyLvLabel.text = "" + GameSystem.Self.Level;
            // A rank of zero or less shows a localized text instead of a number.
            MyRankingLabel.text = GameSystem.Self.Rank <= 0 ? LanguageManager.GetLanguage("300,057") : "" + GameSystem.Self.Rank;

            // Value 5, the legion level, is parsed to an integer for the icon as well as shown as
            // text.
            LegionIcon.InitUI(_result.GetValue(0), int.Parse(_result.GetValue(5)));

            AssetBundleUntils.LoadHeadTexture(GameSystem.Self.HeadCode, PlayerPortrait);
            GameMask.DestoryMask();

        }
        else if (_method == "Guild_Group_Exit")
        {
            // Clears the stored legion id and name before prompting; the prompt's callback then
            // opens the legion list.
            GameSystem.MainCityRefreshData.LegionId = string.Empty;
            GuildData.GetInstance().LegionName = string.Empty;
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,195"), ChangeToLegionList);
        }
        else if (_method == "Guild_Group_ChangeSlogan")
        {
            // Runs the navigation that OnClickFunction parked when it sent the edited slogan.
            sloganDelegate();
        }
    }

    void Update()
    {
        UpdateGifFrames();
    }

    /// <summary>
    /// Maps post codes 0 to 4 to localized titles; any other code gives an empty string.
    /// </summary>
    string IntToPost(int postInt)
    {
        switch (postInt)
        {
            case 0: return LanguageManager.GetLanguage("300,162");
            case 1: return LanguageManager.GetLanguage("300,163");
            case 2: return LanguageManager.GetLanguage("300,164");
            case 3: return LanguageManager.GetLanguage("300,165");
            case 4: return LanguageManager.GetLanguage("300,166");
            default: return string.Empty;
        }
    }
}
