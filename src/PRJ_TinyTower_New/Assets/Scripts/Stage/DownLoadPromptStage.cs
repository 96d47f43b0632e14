/*
 * Download prompt that shows a size in its message: Sure hands the choice to
 * DelegateButtonSureClickEvent subscribers, while Return quits the application.
 */
using UnityEngine;


public class DownLoadPromptStage : StageBase
{
    public UILabel Label_Sure;
    public UILabel Label_Return;
    public UILabel Label_Content;
    public event DelegateButtonSureClick DelegateButtonSureClickEvent;
    public event DelegateButtonSureClick DelegateButtonCancelClickEvent;
   
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// _size is inserted as {0} into the language format string; call this before the prompt is
    /// shown.
    /// </summary>
    public void InitUI(string _size)
    {
        Label_Content.text = string.Format(LanguageManager.GetLanguage("200,214"),_size);
        Label_Sure.text = LanguageManager.GetLanguage("200,012");
        Label_Return.text = LanguageManager.GetLanguage("200,215");
    }

    private void OnClickFunction(GameObject _sender)
    {

        switch (_sender.name)
        {
            case "Btn_Sure":
                if (DelegateButtonSureClickEvent != null)
                {
                    DelegateButtonSureClickEvent();
                }
                break;
            case "Btn_Return":
                // Quits outright without raising anything to subscribers first.
                Application.Quit();
                break;
        }
    }
	
}
