/*
 * Registration form for an email account. The register button validates the form, raises a mask
 * and sends Passport_Regist. A plain reply leads to an email login with the same credentials,
 * whose reply requests player info, and the player info reply swaps the whole stage. A reply whose
 * third value is 1 instead shows a two-button prompt whose callback sends the registration again.
 */
using System;
using CommonTool.Xml;
using CommonTool.Xml.Api;
using LitJson;
using UnityEngine;

public class RegisterPanel : StageBase
{
    public UIInput Input_Account;
    public UIInput Input_Password;
    public UIInput Input_ConfirmPassword;
    public UILabel Label_Account;
    public UILabel Label_Password;
    public UILabel Label_ConfirmPassword;
    public GameObject AccountManager;

	// Use this for initialization
	void Start () {
        Init();
	}

    /// <summary>
    /// Caps the account at 30 characters and each password at 14. It also sets the labels to the
    /// language texts that CheckBeforeRegister treats as unfilled.
    /// </summary>
    public override void Init()
    {
        base.Init();
        this.Input_Account.maxChars = 30;
        this.Input_Password.maxChars = 14;
        this.Input_ConfirmPassword.maxChars = 14;

        Label_Account.text = LanguageManager.GetLanguage("200,099");
        Label_Password.text = LanguageManager.GetLanguage("200,107");
        // Both password labels get the same text. The confirm label is not part of the unfilled
        // check and only has to equal the password label.
        Label_ConfirmPassword.text = LanguageManager.GetLanguage("200,107");
        GameMask.DestoryMask();
    }

    #region Event

    /// <summary>
    /// Register runs only when every check passes. Button_Back returns to the account manager
    /// without sending anything.
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Register":
                if(this.CheckBeforeRegister())
                {
                    GameMask.CreateMask();
                    this.Register();
                }
                break;
            case "Button_Back":
                UIManager.HidePrevAndShowNext(this.gameObject, this.AccountManager);
                break;
        }
    }

    #region Logic

    /// <summary>
    /// The checks read the label texts, while Register sends the UIInput values. Each failure shows
    /// its own prompt, clears the failing label and stops, so later checks rely on the earlier ones
    /// having passed.
    /// </summary>
    private bool CheckBeforeRegister()
    {
        if (this.Label_Account.text == string.Empty || this.Label_Password.text == string.Empty ||
            this.Label_Account.text == LanguageManager.GetLanguage("200,099") || this.Label_Password.text == LanguageManager.GetLanguage("200,107"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,104"));
            return false;
        }

        if (!System.Text.RegularExpressions.Regex.IsMatch(this.Label_Account.text, @"^\s*([A-Za-z0-9_-]+(\.\w+)*@([\w-]+\.)+\w{2,10})\s*$"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,108"));
            this.Label_Account.text = string.Empty;
            return false;
        }

        // Letters and digits only; the empty text would match here but was already rejected above.
        if (!System.Text.RegularExpressions.Regex.IsMatch(this.Label_Password.text, @"^[A-Za-z0-9]*$"))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,105"));
            this.Label_Password.text = string.Empty;
            return false;
        }

        // For example, abc fails with 3 characters and abcd passes.
        if (this.Label_Password.text.Length < 4)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,106"));
            this.Label_Password.text = string.Empty;
            return false;
        }

        if (!string.Equals(this.Label_Password.text, this.Label_ConfirmPassword.text))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,109"));
            this.Label_Password.text = string.Empty;
            this.Label_ConfirmPassword.text = string.Empty;
            return false;
        }
        return true;
    }

    #endregion
    #region WebRequest

    /// <summary>
    /// Sends name and value pairs in which mac, device, os, udid and name are empty. The stored
    /// login key and DataManager.DisableOld go along with the email, the password, and the device
    /// identifier as _token.
    /// </summary>
    private void Register()
    {
        WCFManager.SendToServer(this, "Passport_Regist",
                               new object[]
			                       {
				                       "_loginKey", DataManager.LoginKey, "_mac", string.Empty, "_device", string.Empty,
				                       "_os", string.Empty, "_udid", string.Empty, "_name", string.Empty, "_version",
				                       DataManager.GameVersion, "_disableOld", DataManager.DisableOld, "_platform",
				                       DataManager.GamePlatForm, "_email", this.Input_Account.text, "_password",
				                       this.Input_Password.text, "_token", CommonUntils.ConvertXmlString(UnityEngine.SystemInfo.deviceUniqueIdentifier),
			                       });
    }


    private void LoginByEmail()
    {
        WCFManager.SendToServer(this, "Passport_LoginUseEmail",
                               new object[]
			                       {
				                       "_email", this.Input_Account.text, "_password", this.Input_Password.text, "_version",
				                       DataManager.GameVersion, "_token", GameSystem.PushUsername, "_platform",
				                       DataManager.GamePlatForm, "_attr", string.Empty,
                                           "_deviceId", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_mac",DataManager.MacAddress,"_idfa",DataManager.IDFA,"_openUdid",DataManager.OpenUDID
			                       });
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Passport_Regist":
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                // The email is taken from the account label, not from the input.
                GameSystem.Self.Email = this.Label_Account.text;
                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                DataManager.DisableOld = _result.GetValue(2) == "1" ? true : false;
                // The prompt's confirm button calls Register again with the current inputs.
                if (DataManager.DisableOld)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,098"), ButtonNum.TwoButton, this.Register);
                }
                else
                {
                    this.LoginByEmail();
                }
                break;
            case "Passport_LoginUseEmail":
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                GameSystem.Self.Email = this.Label_Account.text;
                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                DataManager.DisableOld = _result.GetValue(2) == "1" ? true : false;
                // A fresh mask covers the player info request.
                GameMask.CreateMask();
                WCFManager.SentToServerPlayInfo(this);
                break;
            case "Player_Info":
                // Same stage choice as the login panel: MainCityDynamic once the nickname step is
                // done, otherwise StarterStage.
                if (GameSystem.Self.IsFinishNewer(EnumNewerType.NickName))
                {
                    UIManager.Change("MainCityDynamic", this.gameObject.transform.parent.parent.gameObject, false);
                }
                else
                {
                    UIManager.Change("StarterStage", this.gameObject.transform.parent.parent.gameObject, false);
                }
                break;
        }
    }

    #endregion
    #endregion
}
