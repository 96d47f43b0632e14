/*
 * Small content window. InitUI sets the button text and the passed content, and Btn_Sure hides the
 * window through UIManager.
 */
using UnityEngine;

/// <summary>
/// 送花界面详细
/// </summary>
public class Window_Detail : StageBase
{
    #region    ------------------------------成员变量------------------------------

    public UILabel Label_Content;
    public UILabel Label_Btn;

    #endregion

    #region    ------------------------------成员方法------------------------------
    /// <summary>
    /// 界面初始化
    /// </summary>
    /// <param name="_content"></param>
    public void InitUI(string _content)
    {
        Label_Btn.text = LanguageManager.GetLanguage("000,002");
        Label_Content.text = _content;
    }
    #endregion

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Btn_Sure":
                // Hides by this instance's own object name. Other click names are ignored.
                UIManager.HideWindow(gameObject.name);
                break;
        }
    }
}
