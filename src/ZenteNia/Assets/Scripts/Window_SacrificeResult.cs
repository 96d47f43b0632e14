/*
 * Shows the gold and soul gained from a sacrifice. Close only destroys the window after
 * OnScaleFinished has run, so taps during the scale-in are ignored.
 */
using UnityEngine;

public class Window_SacrificeResult : StageBase
{
    public UITexture Texture_Title;
    public UILabel Label_SoulGet;
    public UILabel Label_GoldGet;
    public UILabel Label_ClickToContinue;
    public UILabel Label_Prompt;

    private bool IsFinished = false;


    private void Start()
    {
        Texture_Title.MakePixelPerfect();
        Label_ClickToContinue.text = LanguageManager.GetLanguage("300,096");
        Label_Prompt.text = LanguageManager.GetLanguage("300," + 217);
    }

    /// <summary>
    /// Both values are shown exactly as given, with no formatting.
    /// </summary>
    public void setData(string gold, string soul)
    {
        Label_GoldGet.text = gold;
        Label_SoulGet.text = soul;
    }

    private void OnScaleFinished()
    {
        IsFinished = true;
    }

    private void Close()
    {
        if (IsFinished)
        {
            Destroy(gameObject);
        }
    }
}
