/*
 * Shows a friend-invite prompt whose confirm and cancel buttons only raise ButtonClick and
 * ButtonReturnClick for the caller to handle. Any server reply, whether an error or a Friend_Add
 * success, hides the Window_FriendRequest window and shows a prompt. Closing that prompt returns
 * to the previous screen.
 */
using UnityEngine;

public class Window_FriendInvite : StageBase,IUIEvent {

    public UILabel Label_GetFriendCoin;
    public UILabel Label_CurrentFriendCoin;
    public UILabel Label_InviteFriend;
    public UILabel Label_Confirm;
    public UILabel Label_Cancel;

    public event DelegateButtonSureClick ButtonClick;
    public event DelegateButtonSureClick ButtonReturnClick;

    void Start()
    {
        // With Korean text, the invite and confirm labels move, and both button labels are set
        // from language keys.
        if (LanguageManager.IsKorea)
        {
            Label_InviteFriend.transform.localPosition = new Vector3(-120f, 16.59f, -1f);
            Label_Confirm.text = LanguageManager.GetLanguage("200,012");
            Label_Cancel.text = LanguageManager.GetLanguage("200,093");
            Label_Confirm.transform.localPosition = new Vector3(-0.28f, -2.15f);
        }
    }

	void OnClickFunction (GameObject _sender)
	{
		switch (_sender.name)
		{
            case "Button_Sure":
                {
                    if (ButtonClick != null)
                    {
                        ButtonClick();
                    }
                }
                break;
            case "Button_Cancel":
                {
                    if (ButtonReturnClick != null)
                    {
                        ButtonReturnClick();
                    }
                }
                break;
		}
	}

    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        // Shows the server's error detail as it is; closing the prompt goes back a screen.
        UIManager.HideWindow("Window_FriendRequest");
        UIManager.ShowSystemPromptWindow(_errorDetail, BackFromFight);
    }

	public override void OnReceive (string _method, WCFValue _result)
	{
        UIManager.HideWindow("Window_FriendRequest");
        switch (_method)
        {
            case "Friend_Add":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,114"), BackFromFight);
                break;
        }
	}

    private void BackFromFight()
    {
        UIManager.Back();
    }
}
