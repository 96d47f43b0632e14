/*
 * Runs the system menu. Start sets up the UI, raises a loading mask and asks for the passport
 * status, whose reply sets GameSystem.Self.Email. Button_OnClickFunction routes each button, by
 * the clicked object's name, to another stage through UIManager.Change; a few cases are handled in
 * place instead. For the Map_NPC_Robber_List reply, the rows in table 1 decide between a prompt
 * and a stage change. OnReceive removes the mask for every reply.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class MenuSystemScript : StageBase
{
    #region 变量定义
    public GameObject Mail_Num;
    public UILabel Label_Num;
    public UITexture zhanghao, wujiangtujian, jinnangtujian, chengjiu, xitonggengxin, duizhanjilu, xitongshezhi, bangzhu,
        tongjiling, shenshu, TitleTexture;

    public GameObject webview;
    #endregion

    private void Start()
    {
        InitUI();
        // InitUI has just removed any mask, so this new one stays up until OnReceive runs.
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Passport_Status", "_loginKey", GameSystem.Self.LoginKey);
        webview.gameObject.SetActive(false);
    }

    private void InitUI()
    {
        GameMask.DestoryMask();
        InitNewerInfo();

        // The new-mail count is passed to CommonUntils.SetBtnTips together with the badge object
        // and its label.
        CommonUntils.SetBtnTips(GameSystem.MainCityRefreshData.NewMalis, Mail_Num, Label_Num);

        // Pixel-perfect resizing applies only when the language is not Chinese.
        if (!LanguageManager.IsCn)
        {
            zhanghao.MakePixelPerfect();
            wujiangtujian.MakePixelPerfect();
            jinnangtujian.MakePixelPerfect();
            chengjiu.MakePixelPerfect();
            xitonggengxin.MakePixelPerfect();
            duizhanjilu.MakePixelPerfect();
            xitongshezhi.MakePixelPerfect();
            bangzhu.MakePixelPerfect();
            tongjiling.MakePixelPerfect();
            shenshu.MakePixelPerfect();
            TitleTexture.MakePixelPerfect();
        }
    }

    public void Button_OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_zhanghao":
                UIManager.Change("AccountManage_XiaoMi", this.gameObject, true);
                break;

            case "Button_wujiangtujian":
                UIManager.Change("SmallHeadListStage", this.gameObject, true);
                break;

            case "Button_bangzhu":
                UIManager.Change("HelpStage", this.gameObject, true);
                break;

            case "Button_jinnangtujian":
                UIManager.Change("KitListStage", this.gameObject, true);
                break;

            case "Button_shenshu":
                UIManager.Change("MailStage", this.gameObject, true);
                break;

            case "Button_chengjiu":
                UIManager.Change("AchievementListStage", this.gameObject, true);
                break;

            case "Button_xitonggengxin":
                UIManager.Change("SystemUpdateStage", this.gameObject, true);
                break;

            case "Button_xitongshezhi":
                UIManager.Change("SystemOptionStage", this.gameObject, true);
                break;

            case "Button_Return":
                UIManager.Back();
                break;

            case "Button_tongjiling":
                // This button does not change stage directly; OnReceive picks the outcome from the
                // reply.
                WCFManager.SendToServer(this, "Map_NPC_Robber_List", "_loginKey", GameSystem.Self.LoginKey);
                break;

            case "Button_duizhanjilu":
                UIManager.Change("FightRecordStage", this.gameObject, true);
                break;

            case "Button_webview":
                break;

            case "Button_gonggao":
                GameObject ui = UIManager.ShowWindow("Window_SystemPublicPrompt");
                // The prompt window is placed at z -250.
                ui.transform.localPosition = new Vector3(0, 0, -250);
                break;
        }
    }

    /// <summary>
    /// Back
    /// </summary>
    public override void Back()
    {
        UIManager.Back();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // The mask is removed for any reply, including methods this switch does not handle.
        GameMask.DestoryMask();

        if (_method == "Map_NPC_Robber_List")
        {
            // Table 1, not table 0, is checked. With no rows the player gets a prompt and stays on
            // this stage.
            if (_result.GetTable(1).ChildNodes.Count <= 0)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,008"));
            }
            else
            {
                UIManager.Change("GameRebelsExploreStage", this.gameObject, true);
            }
        }
        else if (_method == "Passport_Status")
        {
            // The first value of the reply becomes the email that the account stages check.
            GameSystem.Self.Email = _result.GetValue(0);
        }
    }

    public void Button_LogoutOnClick()
    {
        // Unlike the account stage's logout, this does not clear DataManager.LoginKey or the
        // stored email.
        UIManager.Change("LoginStage", this.gameObject, false);
        UIManager.Clear();
    }
}
