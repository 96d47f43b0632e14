/*
 * Sends a titled message to the server after checking the field lengths. While a send is pending,
 * further sends are blocked. canSendNext turns false after sending and turns true again on either
 * the success reply in OnReceive or the error handler, so at most one request is outstanding.
 */
using UnityEngine;

public class AppealScript : StageBase
{

    #region 变量定义
    public UIInput UIInput_Title;
    public UIInput UIInput_Content;
    public UITexture TitleTexture;

    private bool canSendNext = true;
    #endregion

    #region Private Methods
    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        GameMask.DestoryMask();
        if (LanguageManager.IsKorea)
        {
            TitleTexture.MakePixelPerfect();
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 发送留言
    /// </summary>
    public void Button_OnClickSend()
    {
        // The checks run in order: both fields filled, title at most 30 characters, content 20 to
        // 500 characters. For example, content of 19 characters is rejected and 500 is accepted.
        if (UIInput_Title.text == string.Empty || UIInput_Content.text == string.Empty)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,002"));
            return;
        }
        if (UIInput_Title.text.Length > 30)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,003"));
            return;
        }
        if (UIInput_Content.text.Length < 20)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,004"));
            return;
        }
        if (UIInput_Content.text.Length > 500)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,005"));
            return;
        }
        // The pending check runs after validation, so prompts still appear while a send is
        // outstanding.
        if (!canSendNext)
        {
            return;
        }
        WCFManager.SendToServer(this, "Mail_Demands",
            "_loginKey", GameSystem.Self.LoginKey,
            "_title", UIInput_Title.text,
            "_content", UIInput_Content.text);
        canSendNext = false;
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void Button_OnClickReturn()
    {
        UIManager.Back();
    }

    public override void Back()
    {
        UIManager.Back();
    }
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        base.HandleErrorFromServer(_method, _errorDetail);
        // Re-enabling sending after a server error lets the user retry.
        canSendNext = true;
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Mail_Demands":
                // The fields are cleared only on a successful reply.
                UIInput_Title.text = string.Empty;
                UIInput_Content.text = string.Empty;
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,006"));
                canSendNext = true;
                break;
        }
    }
    #endregion
}
