/*
 * Generic prompt window configured through its public fields before Start. Init fills the content
 * and button texts, picks left or centre alignment from the content length, and hides the return
 * button for OneButton. Clicks on the sure or return button raise the matching event and then hide
 * the window.
 */
using UnityEngine;

/// <summary>
/// Parameterless callback type, used here and by the worship and trial windows for button events.
/// </summary>
public delegate void DelegateButtonSureClick();

public class Windows_SystemPrompt : StageBase {
    public event DelegateButtonSureClick DelegateButtonSureClickEvent;
    public event DelegateButtonSureClick DelegateButtonCancelClickEvent;

    public UnityEngine.GameObject Button_Return;
    public UnityEngine.GameObject Button_Sure;

    public UILabel Label_Sure;
    public UILabel Label_Return;
    public UILabel Label_Content;

    public string Content = string.Empty;
    public string Txt_LabelSure = string.Empty;
    public string Txt_LabelReturn = string.Empty;
    /// <summary>
    /// Length above which content is left-aligned; bracket colour markup raises it so tags do not
    /// count as text.
    /// </summary>
    private int charLength = 13;
    public ButtonNum ButtonType;

    void Start()
    {
        InitNewerInfo();
        this.Init();
    }

    private void Init()
    {
        //*************check the language
        this.Label_Sure.text = LanguageManager.GetLanguage("200,012");
        this.Label_Return.text = LanguageManager.GetLanguage("200,093");
        this.Label_Content.text = Content;
        // With both brackets the limit becomes 21, and 24 if a dash is also present: "[FF0000]Not
        // enough gold[-]" is 26 long, so it is left-aligned, while 20 plain characters already
        // exceed 13.
        if (Content.IndexOf('[') != -1 && Content.IndexOf(']') != -1)
        {
            charLength += 8;
        }
        if (Content.IndexOf('[') != -1 && Content.IndexOf(']') != -1 && Content.IndexOf('-') != -1)
        {
            charLength += 3;
        }
        if (Content.Length > charLength)
        {
            Label_Content.pivot = UIWidget.Pivot.Left;
        }
        else
        {
            Label_Content.pivot = UIWidget.Pivot.Center;
        }
        // Custom button texts replace the localized defaults only when non-empty.
        if (this.Txt_LabelSure != string.Empty)
        {
            Label_Sure.text = this.Txt_LabelSure;
        }
        if (this.Txt_LabelReturn != string.Empty)
        {
            Label_Return.text = this.Txt_LabelReturn;
        }
        if (ButtonType == ButtonNum.OneButton)
        {
            Button_Return.gameObject.SetActive(false);
            Button_Sure.transform.localPosition = new Vector3(7.8f, -75.0f, 0.0f);
        }
    }

    #region ==============================事件监听
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Btn_Sure":
                if (DelegateButtonSureClickEvent != null)
                {
                    DelegateButtonSureClickEvent();
                }
                UIManager.HideWindow(this.gameObject);
                break;
            case "Btn_Return":
                // Before the cancel callback, an AccountManagerPanel in the scene is told it may
                // send its next command.
                GameObject account = GameObject.Find("AccountManager_Area");
                if (account != null)
                {
                    account.GetComponent<AccountManagerPanel>().CanSendNextCommand = true;
                }
                if (DelegateButtonCancelClickEvent != null)
                {
                    DelegateButtonCancelClickEvent();
                }
                UIManager.HideWindow(this.gameObject);
                break;
            // Clicks on the mask are swallowed, so the prompt can only be closed with its buttons.
            case "Sprite_Mask":
                break;
        }
    }

    #endregion
}
