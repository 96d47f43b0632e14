/*
 * Shows the current guide note, centered when its text contains "$" and left-aligned otherwise,
 * with every "$" removed. A click on Sprite_Bg advances the guide through OnEvent.
 */
using UnityEngine;
public class NoteWindowStage : MonoBehaviour
{
    public UILabel Label_Note;

    void Start()
    {
        NewerWindowUI ui = (NewerWindowUI)UIManager.CurrentNewerUI.CurrentNewerUIInfo;
        bool IsCenter = ui.ShowContent.IndexOf("$") == -1 ? false : true;
        Label_Note.text = ui.ShowContent.Replace("$", string.Empty);
        Label_Note.pivot = UIWidget.Pivot.Left;
        if (IsCenter)
        {
            Label_Note.pivot = UIWidget.Pivot.Center;
        }
        else
        {
            Label_Note.pivot = UIWidget.Pivot.Left;
        }
    }

    void OnClickFunction(GameObject obj)
    {
        if (obj.name == "Sprite_Bg")
        {
            UIManager.CurrentNewerUI.OnEvent();
        }
    }

}
