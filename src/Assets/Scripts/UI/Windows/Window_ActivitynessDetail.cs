/*
 * Static information window. Start fills the title, prompt and five content labels from
 * LanguageManager keys, and OnClickFunction hides the window through UIManager.
 */
using UnityEngine;

public class Window_ActivitynessDetail : StageBase
{


    public UILabel Label_Title;
    public UILabel Label_Prompt;
    public UILabel Label_Content1;
    public UILabel Label_Content2;
    public UILabel Label_Content3;
    public UILabel Label_Content4;
    public UILabel Label_Content5;
    // Use this for initialization
    void Start()
    {
        // All seven labels must be assigned, since none of them is null-checked.
        Label_Title.text = LanguageManager.GetLanguage("300,071");

        Label_Prompt.text = LanguageManager.GetLanguage("300,096");
        Label_Content1.text = LanguageManager.GetLanguage("300,072");
        Label_Content2.text = LanguageManager.GetLanguage("300,073");
        Label_Content3.text = LanguageManager.GetLanguage("300,074");
        Label_Content4.text = LanguageManager.GetLanguage("300,075");
        Label_Content5.text = LanguageManager.GetLanguage("300,076");
    }

    private void OnClickFunction()
    {
        // Passes a fixed window name rather than gameObject.name.
        UIManager.HideWindow("Window_ActivinessDetail");
    }

    public override void Back()
    {
        base.Back();
    }
}
