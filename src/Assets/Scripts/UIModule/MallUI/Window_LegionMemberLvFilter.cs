/*
 * Level filter popup. Each band button raises OnClickEvent with an index string, from "0" for
 * AllButton to "5" for 60Button, and ReturnButton raises it with an empty string.
 */
using UnityEngine;

public class Window_LegionMemberLvFilter : MonoBehaviour {
    public event ListItemClick OnClickEvent;

    void Start() {
    }

    void OnClickFunction(GameObject obj) {
        switch (obj.name) {
            case "AllButton":
                if (OnClickEvent != null)
                    OnClickEvent("0");
                break;
            case "15to29Button":
                if (OnClickEvent != null)
                    OnClickEvent("1");
                break;
            case "30to39Button":
                if (OnClickEvent != null)
                    OnClickEvent("2");
                break;
            case "40to49Button":
                if (OnClickEvent != null)
                    OnClickEvent("3");
                break;
            case "50to59Button":
                if (OnClickEvent != null)
                    OnClickEvent("4");
                break;
            case "60Button":
                if (OnClickEvent != null)
                    OnClickEvent("5");
                break;
            case "ReturnButton":
                if (OnClickEvent != null)
                    OnClickEvent(string.Empty);
                break;
        }
        // Runs after the switch, so the window hides on every click, including names no case
        // matches.
        UIManager.HideWindow(typeof(Window_LegionMemberLvFilter).Name);
    }
}
