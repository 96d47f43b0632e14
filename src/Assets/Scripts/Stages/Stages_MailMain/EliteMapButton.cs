/*
 * Shows one elite map tab with normal, pressed and disabled looks. SetEnable and SetPressed set
 * the background sprite and the enable flag, and a click reports the tab's index through
 * ButtonOnClick.
 */
using UnityEngine;
public class EliteMapButton : StageBase
{
    public UILabel Label_Name;
    public UISprite Sprite_Background;
    public UITexture Texture_Lock;

    private bool CurrentEnable = true;

    public delegate void SwitchMapDelegate(int _index);
    public SwitchMapDelegate ButtonOnClick;

    void Start()
    {

    }

    public void SetEnable(bool _status)
    {
        Sprite_Background.spriteName = _status ? "MapButtonNormal" : "MapButtonDisabled";
        CurrentEnable = _status;
        Texture_Lock.gameObject.SetActive(!_status);
    }

    public void SetPressed(bool _state)
    {
        SetEnable(true);
        Sprite_Background.spriteName = _state ? "MapButtonPressed" : "MapButtonNormal";
    }

    private void OnClickFunction(GameObject obj)
    {
        if (!CurrentEnable) return;
        // Only a tab that looks normal reacts, so a pressed tab ignores repeat clicks. The index
        // comes from the object name, e.g. "mapBtn3" gives 3.
        if (Sprite_Background.spriteName == "MapButtonNormal")
        {
            Sprite_Background.spriteName = "MapButtonPressed";
            if (null != ButtonOnClick)
            {
                ButtonOnClick(int.Parse(base.name.Replace("mapBtn", string.Empty)));
            }
        }
    }
}
