/*
 * Shows the current fight-window note, centered if its text contains "$", which is removed. Until
 * Sprite_Bg is clicked, Update forces GameFight.Status to the guide's status on each frame. The
 * click sets it to 1 and advances the guide.
 */
using UnityEngine;
public class NoteFightWindowStage : MonoBehaviour
{
    public UILabel Label_Note;
    private bool IsClick = false;
    private int _status = 0;
    void Start()
    {
        NewerFightWindowUI ui = (NewerFightWindowUI)UIManager.CurrentNewerUI.CurrentNewerUIInfo;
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

        GameFight.Status = ui.Status;
        _status = ui.Status;
    }

    void Update()
    {
        if (!IsClick)
        {
            GameFight.Status = _status;
        }
    }

    void OnClickFunction(GameObject obj)
    {
        if (obj.name == "Sprite_Bg")
        {
            IsClick = true;
            GameFight.Status = 1;
            UIManager.CurrentNewerUI.OnEvent();
        }
    }
}
