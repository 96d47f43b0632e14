/*
 * Shows one mail and tells the server when it is read or deleted. Each server reply is handled in
 * OnReceive.
 */
#region

using UnityEngine;

#endregion

public class MailContentStage : StageBase
{
    public UILabel Label_Title;

    public UILabel Label_Content;

    private string mailId = string.Empty;

    private void Start()
    {
    }

    public void InitUI(MailVo _vo)
    {
        GameMask.DestoryMask();

        mailId = _vo.Id;
        Label_Title.text = _vo.Title;
        Label_Content.text = _vo.Content;


        // Only an unread mail with an id is reported. The Mail_Read reply then lowers the new-mail
        // count by one.
        if (!string.IsNullOrEmpty(mailId) && !_vo.IsRead)
        {
            WCFManager.SendToServer(this, "Mail_Read", "_loginKey", GameSystem.Self.LoginKey, "_mailId",
                mailId);
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Delete":
                // Deletion waits for the two-button prompt, and DeleteMail runs only from that
                // prompt.
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,007"), ButtonNum.TwoButton,
                    DeleteMail);
                break;
            case "Button_Return":
                UIManager.Back();
                break;
        }
    }

    private void DeleteMail()
    {
        if (!string.IsNullOrEmpty(mailId))
        {
            WCFManager.SendToServer(this, "Mail_Del", "_loginKey", GameSystem.Self.LoginKey,
                "_mailId", mailId);
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Mail_Read":
                GameSystem.MainCityRefreshData.NewMalis -= 1;
                break;
            case "Mail_Del":
                // The screen closes only once the server confirms the delete.
                UIManager.Back();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }
}
