/*
 * Confirmation prompt with sure, return and money buttons; each button hides the window and then
 * raises its own event. The content and button texts come from static fields set before the window
 * is shown. Init reads them once on Start and falls back to localized defaults when they are
 * empty. Nothing here resets them, so a value carries over to later showings until it is set
 * again.
 */
using UnityEngine;

public class Window_SystemMoneyPrompt : StageBase {

    /// <summary>
    /// Read only by Init, so it must be set before this window's Start runs.
    /// </summary>
    public static string Content = string.Empty;

    public static string Txt_LabelSure = string.Empty;

    public static string Txt_LabelReturn = string.Empty;

    public GameObject Button_Return;

    public GameObject Button_Sure;

    public UILabel Label_Sure;

    public UILabel Label_Return;

    public UILabel Label_Recharge;

    public UILabel Label_Content;

    /// <summary>
    /// When false, clicks on Sprite_Mask do nothing; when true they hide the window without raising
    /// any event.
    /// </summary>
    public static bool HideWhenClickMask = false;

    //确定回调事件
    public event DelegateButtonSureClick DelegateButtonSureClickEvent;

    //Money按钮回调事件
    public event DelegateButtonSureClick DelegateButtonMoneyClickEvent;

    //返回按钮回调事件
    public event DelegateButtonSureClick DelgateButtonReturnClickEvent;

    void Start () {
        Init();
	}

    private void Init()
    {
        // The label offsets are reset to fixed values each time the window starts.
        Label_Sure.gameObject.transform.localPosition = new Vector3(1.81f, -0.57f, -0.02f);
        Label_Return.gameObject.transform.localPosition = new Vector3(1f, -1.1f, -0.02f);
        Label_Recharge.gameObject.transform.localPosition = new Vector3(-1.1f, -1.251831f, -0.02f);

        Label_Content.text = Content;

        if(Txt_LabelSure != string.Empty)
        {
            Label_Sure.text = Txt_LabelSure;
        }
        else
        {
            Label_Sure.text = LanguageManager.GetLanguage("200,012");
        }

        if (Txt_LabelReturn != string.Empty)
        {
            Label_Return.text = Txt_LabelReturn;
        }
        else
        {
            Label_Return.text = LanguageManager.GetLanguage("200,013");
        }

        Label_Recharge.text = LanguageManager.GetLanguage("200,014");
    }

    /// <summary>
    /// Acts like the return button: it hides the window, then raises DelgateButtonReturnClickEvent
    /// if anything is subscribed.
    /// </summary>
    public override void Back()
    {
        UIManager.HideWindow("Window_SystemMoneyPrompt");

        if (DelgateButtonReturnClickEvent != null)
        {
            DelgateButtonReturnClickEvent();
        }
    }

    /// <summary>
    /// 消息处理函数
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        // Each case hides the window before raising its event; the money case raises only
        // DelegateButtonMoneyClickEvent, not the sure event.
        switch (_sender.name)
        {
            //确定
            case "Button_Sure":
                UIManager.HideWindow("Window_SystemMoneyPrompt");

                if (DelegateButtonSureClickEvent != null)
                {
                    DelegateButtonSureClickEvent();
                }
                break;
            //返回
            case "Button_Return":
                UIManager.HideWindow("Window_SystemMoneyPrompt");

                if (DelgateButtonReturnClickEvent != null)
                {
                    DelgateButtonReturnClickEvent();
                }
                break;

            //确定+Money
            case "Button_SureMoney":
                UIManager.HideWindow("Window_SystemMoneyPrompt");

                if (DelegateButtonMoneyClickEvent != null)
                {
                    DelegateButtonMoneyClickEvent();
                }

                break;
            case "Sprite_Mask":
                if (HideWhenClickMask)
                {
                    UIManager.HideWindow("Window_SystemMoneyPrompt");
                }
                break;
        }
    }

}
