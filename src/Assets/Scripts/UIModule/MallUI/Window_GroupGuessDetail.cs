/*
 * Fills a guess detail panel's two labels from language keys on Start. When Btn_Sure is clicked,
 * it hides itself under its own GameObject name.
 */
using UnityEngine;

public class Window_GroupGuessDetail : MonoBehaviour {
    void Start() {
        InitLanguage();
    }

    public UILabel Label_Detail;

    public UILabel Label_Confirm;

    void InitLanguage() {
        Label_Confirm.text = LanguageManager.GetLanguage("200,012");
        Label_Detail.text = LanguageManager.GetLanguage("100,123");
    }

    public void OnClickFunction(GameObject obj) {
        switch (obj.name) {
            case "Btn_Sure":
                UIManager.HideWindow(gameObject.name);
                break;
        }
    }
}
