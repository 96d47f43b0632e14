/*
 * Offers three selectable positions plus a return button. Pressing a slot moves a highlight box
 * under it, and releasing hides the box. Clicking raises OnClickEvent with the slot index as a
 * string ("0", "1", "2", or "-1" for return) and then hides the window. A slot whose sprite
 * carries colorGrey is treated as unavailable, and SetDate applies that tint, only to the chief
 * slot and only when given 1.
 */
using UnityEngine;

public class Window_NominateMember : MonoBehaviour
{
    public UICheckbox CheckBox_Chief;
    public UICheckbox CheckBox_ViceChief;
    public UICheckbox CheckBox_Adviser;
    public UICheckbox CheckBox_General;
    public UICheckbox CheckBox_Pawn;
    public UITexture Sprite_Chief;
    public UITexture Sprite_ViceChief;
    public UITexture Sprite_Adviser;
    public UITexture Sprite_General;
    public UITexture Sprite_Pawn;
    public UITexture TextureBox;

    /// <summary>
    /// Marker colour compared by exact equality; a slot sprite tinted with it ignores presses and
    /// clicks.
    /// </summary>
    private Color colorGrey = new Color(0f, 0f, 0f, 1f);

    public event ListItemClick OnClickEvent;
	
    void Start(){}

    /// <summary>
    /// Any value other than 1 changes nothing, so a chief slot greyed earlier stays greyed.
    /// </summary>
    public void SetDate(int _pos)
    {
        if (_pos == 1)
        {
            Sprite_Chief.color = colorGrey;
        }
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "CheckBox_Chief":
                // With no listener the box is not shown and no index is sent, but the window is
                // still hidden below.
                if (OnClickEvent != null)
                {
                    // Returning here skips the HideWindow call at the end, so clicking an
                    // unavailable slot leaves the window open.
                    if (Sprite_Chief.color == colorGrey)
                    {
                        return;
                    }
                    TextureBox.gameObject.SetActive(true);
                    TextureBox.transform.localPosition = new Vector3(-385.8151f,0,-10);
                    OnClickEvent(new string[] { "0" });
                }
                break;

            case "CheckBox_Adviser":
                if (OnClickEvent != null)
                {
                    if (Sprite_Adviser.color == colorGrey)
                    {
                        return;
                    }
                    TextureBox.gameObject.SetActive(true);
                    TextureBox.transform.localPosition = new Vector3(-57.05715f, 0, -10);
                    OnClickEvent(new string[] { "1" });
                }
                break;

            case "CheckBox_Pawn":
                if (OnClickEvent != null)
                {
                    if (Sprite_Pawn.color == colorGrey)
                    {
                        return;
                    }
                    TextureBox.gameObject.SetActive(true);
                    TextureBox.transform.localPosition = new Vector3(263.5498f,0,-10);
                    OnClickEvent(new string[] { "2" });
                }
                break;

            case "ReturnButton":
                if (OnClickEvent != null)
                {
                    OnClickEvent(new string[] { "-1" });
                }
                break;
        }

        // Runs for every name that reaches the end of the switch, including names not listed.
        UIManager.HideWindow("Window_NominateMember");
    }

    void OnPress(GameObject obj)
    {
        switch (obj.name)
        {
            case "CheckBox_Chief":
                if (OnClickEvent != null)
                {
                    if (Sprite_Chief.color == colorGrey)
                    {
                        return;
                    }
                    TextureBox.gameObject.SetActive(true);
                    TextureBox.transform.localPosition = new Vector3(-385.8151f, 0, -10);
                }
                break;

            case "CheckBox_Adviser":
                if (OnClickEvent != null)
                {
                    if (Sprite_Adviser.color == colorGrey)
                    {
                        return;
                    }
                    TextureBox.gameObject.SetActive(true);
                    TextureBox.transform.localPosition = new Vector3(-57.05715f, 0, -10);
                }
                break;

            case "CheckBox_Pawn":
                if (OnClickEvent != null)
                {
                    if (Sprite_Pawn.color == colorGrey)
                    {
                        return;
                    }
                    TextureBox.gameObject.SetActive(true);
                    TextureBox.transform.localPosition = new Vector3(263.5498f, 0, -10);
                }
                break;

            // Unlike the slots, pressing return already raises -1 to the listener, without hiding
            // the window.
            case "ReturnButton":
                if (OnClickEvent != null)
                {
                    OnClickEvent(new string[] { "-1" });
                }
                break;
        }
    }

    /// <summary>
    /// Hides the highlight box for any sender, whichever slot was pressed.
    /// </summary>
    void OnRelease(GameObject obj)
    {
        TextureBox.gameObject.SetActive(false);
    }
}
