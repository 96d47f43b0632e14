/*
 * Sets three labels from language lookups when the window starts. When ButtonSure is clicked, it
 * hides itself under its own GameObject name. InitStage is public, so callers can also run it
 * again to refresh the text.
 */
using UnityEngine;

public class Window_GuessNote : MonoBehaviour {
    public UILabel LabelNote;
    public UILabel LabelTitle;
    public UILabel LabelSure;

    void Start() {
        InitStage();
    }

    public void InitStage() {
        LabelNote.text = LanguageManager.GetLanguage("aaaaaa");
        LabelTitle.text = LanguageManager.GetLanguage("aaaaaa");
        LabelSure.text = LanguageManager.GetLanguage("aaaaaa");
    }

    public void OnClickFunction(GameObject obj) {
        switch (obj.name) {
            case "ButtonSure":
                UIManager.HideWindow(gameObject.name);
                break;
        }
    }
}
