/*
 * Fills the localized tip labels on a guide shade and advances the guide when Sprite_Mask is
 * clicked.
 */
using UnityEngine;
public class ShadeStage : MonoBehaviour
{
    public UILabel Label_Tips;
    public UILabel Label_Prompt;
    public UILabel Label_JunOrder;
    public UILabel Label_TotalJunOrder;
    public UILabel Label_Effect;

    void Start()
    {
        // Each label is optional, and any left unassigned is skipped, so one script serves shades
        // that carry only some of them.
        if (Label_Tips != null)
        {
            Label_Tips.text = LanguageManager.GetLanguage("300,097");
        }

        if (Label_Prompt != null)
        {
            Label_Prompt.text = LanguageManager.GetLanguage("000,006");
        }

        if (Label_JunOrder != null)
        {
            Label_JunOrder.text = LanguageManager.GetLanguage("100,165");
        }

        if (Label_Effect != null)
        {
            Label_Effect.text = LanguageManager.GetLanguage("100,166");
        }

        if (Label_TotalJunOrder != null)
        {
            Label_TotalJunOrder.text = LanguageManager.GetLanguage("100,167");
        }
    }

    void OnClickFunction(GameObject obj)
    {
        if (obj.name == "Sprite_Mask")
        {
            UIManager.CurrentNewerUI.OnEvent();
        }
    }
}
