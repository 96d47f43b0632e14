/*
 * Email login screen. Init limits input length, sets the localized placeholder labels and removes
 * the loading mask, and OnClickFunction dispatches button clicks by the sender's GameObject name.
 * A login is validated against the labels, shows the mask and sends Passport_LoginUseEmail; its
 * reply stores the login key and player id, then requests player info, whose reply picks the next
 * stage. Password recovery is gated by CanSendNextCommand, which is cleared when the confirm
 * prompt opens and set again by the result prompt's button or by any server error.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class AccountManagerPanel : StageBase
{
    public UIInput Input_Account;
    public UIInput Input_Password;
    public UILabel Label_Account;
    public UILabel Label_Password;    
    public UnityEngine.GameObject QuickLoginArea;
    public UnityEngine.GameObject RegisterArea;

    /// <summary>
    /// False from opening the recovery confirm prompt until the result prompt is acknowledged or a
    /// server error arrives, so repeated clicks show no second prompt.
    /// </summary>
    public bool CanSendNextCommand = true;

    public UITexture Texture1, Texture2, Texture3;

    public AccountManagerPanel()
    {
    }

    void Start()
    {
        this.Init();
    }
    #region Override Function
    public override void Init()
    {
        base.Init();
        // Only for the Korea language are the three textures resized to their native pixel size.
        if (LanguageManager.IsKorea)
        {
            Texture1.MakePixelPerfect();
            Texture2.MakePixelPerfect();
            Texture3.MakePixelPerfect();
        }

        Input_Account.maxChars = 30;
        Input_Password.maxChars = 14;

        // These placeholder strings are also what the checks compare against to detect a field the
        // user never filled.
        this.Label_Account.text = LanguageManager.GetLanguage("200,099");
        this.Label_Password.text = LanguageManager.GetLanguage("200,107");
        GameMask.DestoryMask();
    }    
    /// <summary>
    /// 查找密码
    /// </summary>
    void FindPassword()
    {
        // Sends the label's text as _email; it is reached only through the sure button of the
        // confirm prompt.
        WCFManager.SendToServer(this, "Passport_GetPassword", "_email", Label_Account.text);
    }
    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_FindPassword":
                // Runs the checks only when no object named Window_SystemPrompt exists, so prompts
                // do not stack.
                if (GameObject.Find("Window_SystemPrompt") == null)
                    CheckBeforeFindPassword();
                break;

            case "Button_NormalLogin":
                if (CheckBeforeLogin())
                {
                    // The mask stays up until the Player_Info reply removes it.
                    GameMask.CreateMask();
                    LoginByEmail();
                }

                break;

            case "Button_Register":
                UIManager.HidePrevAndShowNext(base.gameObject, RegisterArea);
                break;

            case "Button_Back":
                UIManager.HidePrevAndShowNext(base.gameObject, QuickLoginArea);
                break;
        }
    }
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        // Resets the recovery gate whichever method failed, then defers to the base handling.
        this.CanSendNextCommand = true;
        base.HandleErrorFromServer(_method, _errorDetail);
    }    
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            
            case "Player_Info":
                GameMask.DestoryMask();
                if (GameSystem.Self.IsFinishNewer(EnumNewerType.NickName))
                {
                    // The panel's grandparent object is handed to UIManager.Change; a player who
                    // has finished the NickName step goes to MainCityDynamic, and any other player
                    // to StarterStage.
                    UIManager.Change("MainCityDynamic", base.gameObject.transform.parent.parent.gameObject,false);
                }
                else
                {
                    UIManager.Change("StarterStage", base.gameObject.transform.parent.parent.gameObject, false);
                }
                break;
            case "Passport_LoginUseEmail":
                // Reply value 0 is the login key and value 1 is the player id; both are stored in
                // GameSystem.Self and in DataManager.
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                GameSystem.Self.Email = Label_Account.text;

                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                // This request's reply comes back as the Player_Info case above.
                WCFManager.SentToServerPlayInfo(this);
                break;

            case "Passport_GetPassword":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,100"), new DelegateButtonSureClick(SetCanSendNextCommand));
                break;
        }
    }
    private void SetCanSendNextCommand()
    {
        this.CanSendNextCommand = true;
    }
    private bool CheckBeforeFindPassword()
    {
        // The return value is ignored by OnClickFunction; it returns true even when a pending
        // request suppresses the prompt.
        if (Label_Account.text == string.Empty || Label_Account.text == LanguageManager.GetLanguage("200,099"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,101"));

            return false;
        }
        if (!Regex.IsMatch(Label_Account.text, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,102"));
            return false;
        }
        if (this.CanSendNextCommand)
        {
            this.CanSendNextCommand = false;
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,103"), ButtonNum.TwoButton, new DelegateButtonSureClick(FindPassword));
        }
        return true;
    }
    private bool CheckBeforeLogin()
    {
        if (Label_Account.text == string.Empty || Label_Password.text == string.Empty || Label_Account.text == LanguageManager.GetLanguage("200,099") || Label_Password.text == LanguageManager.GetLanguage("200,107"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,104"));
            return false;
        }
        if (!Regex.IsMatch(Label_Account.text, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,102"));
            // Unlike the recovery check, a failed login check clears the offending field.
            Label_Account.text = string.Empty;
            return false;
        }
        // Only ASCII letters and digits are allowed; the empty case was already rejected by the
        // first check.
        if (!Regex.IsMatch(Label_Password.text, @"^[A-Za-z0-9]*$"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,102"));
            Label_Password.text = string.Empty;
            return false;
        }
        // Together with maxChars, this keeps a password at 4 to 14 characters.
        if (Label_Password.text.Length < 4)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,106"));
            Label_Password.text = string.Empty;
            return false;
        }
        return true;
    }
    #endregion
    #region LoginByEmail
    public void LoginByEmail()
    {
        // Arguments go as name/value pairs. The request sends the Input fields' text, while the
        // checks read the labels; _attr is a fixed string for one platform value and empty
        // otherwise, and the device id passes through CommonUntils.ConvertXmlString.
        WCFManager.SendToServer(this, "Passport_LoginUseEmail", "_email", Input_Account.text, "_password", Input_Password.text, "_version", DataManager.GameVersion, "_token", GameSystem.PushUsername, "_platform", DataManager.GamePlatForm, "_attr", DataManager.GamePlatForm=="nhn"?"0,bbb,FUCKYOU,003":string.Empty,
        "_deviceId",CommonUntils.ConvertXmlString( SystemInfo.deviceUniqueIdentifier),
                    "_mac", DataManager.MacAddress,
                    "_idfa", DataManager.IDFA,
                    "_openUdid", DataManager.OpenUDID);
    }

    #endregion

}
