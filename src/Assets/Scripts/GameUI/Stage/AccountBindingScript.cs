/*
 * Binds an email address and password to the current login through a form. OnClickFunction
 * dispatches each button by the clicked object's name. The confirm path checks the input in a
 * fixed order, then asks for confirmation in a two-button prompt. Only when the user accepts does
 * Sure send the bind request. OnReceive then stores the validated address on GameSystem.Self and
 * switches to the AccountManage stage.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using CommonTool.Xml;

public class AccountBindingScript : StageBase
{
    #region 变量定义
    public UIInput Input_Account;
    public UIInput Input_Password;
    public UIInput Input_ConfirmPassword;
    public UITexture Texture_Title;
    /// <summary>
    /// Filled when Confirm is pressed; OnReceive copies it into GameSystem.Self.Email once the
    /// server replies.
    /// </summary>
    private string account = string.Empty;
    #endregion

    # region Private Methods
    private void Start()
    {
        Init();
    }
    #endregion

    #region Public Methods
    public override void Init()
    {
        base.Init();
        Input_Account.defaultText = LanguageManager.GetLanguage("200,099");
        Input_Password.defaultText = LanguageManager.GetLanguage("200,107");
        // Both password fields use the same placeholder key.
        Input_ConfirmPassword.defaultText = LanguageManager.GetLanguage("200,107");

        GameMask.DestoryMask();

        // The buttons are looked up by name across the scene, so active objects named exactly this
        // way must exist when Init runs.
        GameObject.Find("Button_Confirm").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("000,002");
        GameObject.Find("Button_Rest").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,038");

        if (LanguageManager.IsKorea)
        {
            Texture_Title.MakePixelPerfect();
        }
    }
    public void OnClickFunction(GameObject _sender)
    {
        // A renamed button in the scene no longer matches any case, and its click does nothing.
        switch (_sender.name)
        {
            case "Button_Rest":
                Input_Account.text = string.Empty;
                Input_Password.text = string.Empty;
                Input_ConfirmPassword.text = string.Empty;
                break;
            case "Button_Confirm":
                account = Input_Account.text;
                #region 输入字符串验证
                if (!Regex.IsMatch(account, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$"))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,032"));
                    return;
                }
                if (Input_Password.text == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,033"));
                    return;
                }
                if (!Input_Password.text.Equals(Input_ConfirmPassword.text))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,034"));
                    return;
                }
                // The checks run in order, and the first failure shows its prompt and stops. The
                // allowed length is 4 to 12 inclusive, so 3 or 13 characters are rejected.
                if (Input_Password.text.Length < 4 || Input_Password.text.Length > 12)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,035"));
                    return;
                }
                // Nothing is sent yet; Sure runs only if the user accepts this prompt.
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,036"), ButtonNum.TwoButton, new DelegateButtonSureClick(Sure));
                #endregion
                break;
            case "Button_Return":
                Back();
                break;
        }
    }
    public override void Back()
    {
        // With no email bound yet, leaving first asks for confirmation, and Return goes back only
        // on acceptance.
        if (GameSystem.Self.Email == string.Empty)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,037"), ButtonNum.TwoButton, new DelegateButtonSureClick(Return));
        }
        else
        {
            UIManager.Back();
        }
    }

    private void Return()
    {
        UIManager.Back();
    }

    private void Sure()
    {
        // The input fields are read again at the moment the prompt is accepted.
        WCFManager.SendToServer(this, "Passport_Bind",
            "_loginKey", GameSystem.Self.LoginKey,
            "_email", Input_Account.text,
            "_password", Input_Password.text);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Passport_Bind":
                // Stores the address captured when Confirm was pressed, not a fresh read of the
                // input.
                GameSystem.Self.Email = account;
                UIManager.Change("AccountManage", this.gameObject, false);
                break;
        }
    }
    #endregion
}
