/*
 * Two-button prompt that sets localized button labels on Start and passes Btn_Sure and Btn_Return
 * clicks to ConfirmClick and CancelClick. It never closes itself and leaves that to those
 * callbacks.
 */
using UnityEngine;

public class Window_SystemProtocolPrompt : MonoBehaviour {

    public UILabel ConfirmLabel;
    public UILabel CancelLabel;

    /// <summary>
    /// Either callback may stay null, in which case the matching click does nothing.
    /// </summary>
    public DelegateButtonSureClick ConfirmClick;
    public DelegateButtonSureClick CancelClick;

	void Start () {
        ConfirmLabel.text = LanguageManager.GetLanguage("000,008");
        CancelLabel.text  = LanguageManager.GetLanguage("200,093");
	}

    /// <summary>
    /// 消息处理函数
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            //确定
            case "Btn_Sure":
                if (ConfirmClick != null)
                    ConfirmClick();
                break;
            //返回
            case "Btn_Return":
                if (CancelClick != null)
                    CancelClick();
                break;
        }
    }


}
