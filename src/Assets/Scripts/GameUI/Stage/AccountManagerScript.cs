/*
 * Shows the player's email, level and win rate, and lets them change the password or log out.
 * CurrentInfo records which of two views is showing. Button_EditOnClick switches to the edit form,
 * and Back either returns to the summary or leaves the stage. Button_ConfirmOnClick validates the
 * three password fields before sending a set-password request, and OnReceive shows a prompt and
 * moves to the menu stage on success. Logout clears the stored login key and email before
 * switching to the login stage.
 */
using CommonTool.Xml;
using UnityEngine;

public class AccountManagerScript : StageBase
{
    #region 变量定义
    public UILabel Label_Email;
    public UILabel Label_Level;
    public UILabel Label_Win;
    public GameObject PlayerInfo;
    public GameObject EditInfo;
    public GameObject Button_Edit;
    public GameObject Button_Logout;
    public GameObject Button_LogoutByFenrolin;
    public GameObject Button_SetClan;
    /// <summary>
    /// Back's switch handles only 1 and 2, so any other value makes Back do nothing.
    /// </summary>
    public int CurrentInfo = 1; // 1 为摘要页面 2 为编辑页面
    public UIInput Input_OldPassword;
    public UIInput Input_NewPassword;
    public UIInput Input_ConfirmPassword;
    #endregion

    #region Private Methods
    /// <summary>
    /// Start
    /// </summary>
    private void Start()
    {
        Label_Email.text = GameSystem.Self.Email;
        Label_Level.text = GameSystem.Self.Level.ToString();
        // The rate is shown as given with a percent sign added, e.g. 57 becomes "57%".
        Label_Win.text = GameSystem.Self.WinRate.ToString() + "%";

        // Pixel-perfect resizing applies only when the language is not Chinese.
        if (!LanguageManager.IsCn)
        {
            // 编辑按钮
            Button_Edit.GetComponentInChildren<UITexture>().MakePixelPerfect();
            Button_Logout.GetComponentInChildren<UITexture>().MakePixelPerfect();
        }

        GameMask.DestoryMask();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// 编辑
    /// </summary>
    public void Button_EditOnClick()
    {
        PlayerInfo.SetActive(false);
        EditInfo.SetActive(true);
        Button_Edit.SetActive(false);
        Button_Logout.SetActive(false);
        CurrentInfo = 2;

        // The button labels are set each time the edit view opens.
        GameObject.Find("Button_Confirm").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("000,002");
        GameObject.Find("Button_Rest").GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,038");
    }

    /// <summary>
    /// 返回按钮按下
    /// </summary>
    public void Button_ReturnOnClick()
    {
        Back();
    }

    /// <summary>
    /// Back
    /// </summary>
    public override void Back()
    {
        // In the edit view, Back restores the summary view and buttons instead of leaving the
        // stage.
        switch (CurrentInfo)
        {
            case 1:
                UIManager.Back();
                break;
            case 2:
                PlayerInfo.SetActive(true);
                EditInfo.SetActive(false);
                Button_Edit.SetActive(true);
                Button_Logout.SetActive(true);
                CurrentInfo = 1;
                break;
        }
    }

    /// <summary>
    /// 重置按钮按下
    /// </summary>
    public void Button_RestOnClick()
    {
        Input_OldPassword.text = string.Empty;
        Input_NewPassword.text = string.Empty;
        Input_ConfirmPassword.text = string.Empty;
    }

    /// <summary>
    /// 确认按钮按下
    /// </summary>
    public void Button_ConfirmOnClick()
    {
        // A password change needs a bound email, because the email is sent to identify the
        // account.
        if (string.IsNullOrEmpty(GameSystem.Self.Email))
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,039"));
            return;
        }

        // The checks run in order: all three fields filled, new and confirm equal, then length.
        // Each failure shows its own prompt.
        if (Input_OldPassword.text == string.Empty || Input_NewPassword.text == string.Empty || Input_ConfirmPassword.text == string.Empty)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,040"));
            return;
        }

        if (Input_NewPassword.text != Input_ConfirmPassword.text)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,041"));
            return;
        }

        string oldPassword = Input_OldPassword.text;
        string newPassword = Input_NewPassword.text;

        // The new password must be 4 to 14 characters inclusive; the old password has no length
        // check.
        if (newPassword.Length < 4 || newPassword.Length > 14)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,035"));
            return;
        }

        WCFManager.SendToServer(this, "Passport_SetPassword", "_email", GameSystem.Self.Email, "_oldPassword", oldPassword, "_newPassword", newPassword);
    }

    /// <summary>
    /// 退出当前账号
    /// </summary>
    public void Button_LogoutOnClick()
    {
        // The key and email are cleared first, then the stage changes, and Clear runs after the
        // change.
        DataManager.LoginKey = string.Empty;
        GameSystem.Self.Email = string.Empty;

        UIManager.Change("LoginStage", this.gameObject, false);
        UIManager.Clear();
    }


    public void Button_SetClanOnClick()
    {
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Passport_GetPassword":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,042"));
                break;
            case "Passport_SetPassword":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,211"));
                // After a successful change the stage switches to the menu stage, not the previous
                // one.
                UIManager.Change("MenuSystemStage", this.gameObject, false);
                break;
        }
    }
    #endregion
}
