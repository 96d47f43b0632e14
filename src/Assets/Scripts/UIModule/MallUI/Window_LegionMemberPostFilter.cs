/*
 * Post filter popup. Start sets six labels from language keys. Each button raises OnClickEvent
 * with a post index: "-1" for all and "0" through "4" from chief to pawn, while ReturnButton sends
 * an empty string. Whatever was clicked, the window then hides itself by its type name.
 */
using UnityEngine;

public class Window_LegionMemberPostFilter : MonoBehaviour {
    public UILabel ChiefLabel;
    public UILabel ViceChiefLabel;
    public UILabel AdviserLabel;
    public UILabel GeneralLabel;
    public UILabel PawnLabel;
    public UILabel AllLabel;

    public event ListItemClick OnClickEvent;

    void Start() {
        ChiefLabel.text = LanguageManager.GetLanguage("300,162");
        ViceChiefLabel.text = LanguageManager.GetLanguage("300,163");
        AdviserLabel.text = LanguageManager.GetLanguage("300,164");
        GeneralLabel.text = LanguageManager.GetLanguage("300,165");
        PawnLabel.text = LanguageManager.GetLanguage("300,166");
        AllLabel.text = LanguageManager.GetLanguage("100,042");
    }

    void OnClickFunction(GameObject obj) {
        switch (obj.name) {
            // AllButton sends "-1", which keeps "0" free for ChiefButton.
            case "AllButton":
                if (OnClickEvent != null)
                    OnClickEvent("-1");
                break;
			case "ChiefButton":
				if (OnClickEvent != null)
					OnClickEvent("0");
				break;
			case "ViceChiefButton":
				if (OnClickEvent != null)
					OnClickEvent("1");
				break;
			case "AdviserButton":
				if (OnClickEvent != null)
					OnClickEvent("2");
				break;
			case "GeneralButton":
				if (OnClickEvent != null)
					OnClickEvent("3");
				break;
			case "PawnButton":
				if (OnClickEvent != null)
					OnClickEvent("4");
				break;
            case "ReturnButton":
				if (OnClickEvent != null)
					OnClickEvent(string.Empty);
                break;
        }
        // Runs after the switch, so the window hides even when no case matched.
        UIManager.HideWindow(typeof(Window_LegionMemberPostFilter).Name);
    }
}
