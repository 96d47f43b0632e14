/*
 * Lets the player edit a guild slogan: OK sends the input text with the login key to the server,
 * and when the reply for that call arrives the listener receives the same text and the window
 * closes, while Cancel closes without sending.
 */
using UnityEngine;

public class Window_ModifySlogan : StageBase
{
    public event ListItemClick OnClickEvent;
    public UITexture Title;
    public UILabel Label_OK;
    public UILabel Label_Cancel;
    public UILabel Label_Dummy;
    public UIInput InputSlogan;

    private void Start()
    {
        Label_Dummy.text = LanguageManager.GetLanguage("300," + 291);
        Label_OK.text = LanguageManager.GetLanguage("000,002");
        Label_Cancel.text = LanguageManager.GetLanguage("200,093");

        // The title art is resized to its texture only outside Chinese language mode.
        if (!LanguageManager.IsCn)
        {
            Title.MakePixelPerfect();
        }
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ButtonOK":
                ChangeSlogan();
                break;

            case "ButtonCancel":
                Destroy(gameObject);
                break;
        }
    }

    private void ChangeSlogan()
    {
        WCFManager.SendToServer(this, "Guild_Group_ChangeSlogan", new object[] {
		"_loginKey",GameSystem.Self.LoginKey,
		"_slogan",InputSlogan.text});
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Guild_Group_ChangeSlogan")
        {
            if (OnClickEvent != null)
            {
                // The listener gets the text still in the input field, not a value read from the
                // reply.
                OnClickEvent(new string[] { InputSlogan.text });
            }
            Destroy(gameObject);
        }
    }
}
