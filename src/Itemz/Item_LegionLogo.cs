/*
 * Shows a legion emblem texture by icon code, with an upgrade marker on even levels.
 */
using UnityEngine;

public class Item_LegionLogo : StageBase {

    public UITexture Texture_Logo;
    public UITexture Texture_Update;
	// Use this for initialization
	void Start () {
	
	}
    public void InitUI(string _iconCode, int _level)
    {

        this.Texture_Logo.mainTexture = Resources.Load("Texture/JunhuiLogo/" + _iconCode) as Texture;
        // Level 4 shows the marker and level 3 hides it.
        this.Texture_Update.gameObject.SetActive(_level % 2 == 0);
    }
}
