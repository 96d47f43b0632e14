/*
 * Picks the loading background: the default one when entering the main city, otherwise the welcome
 * image.
 */
using UnityEngine;

public class Item_LoadingBg : StageBase {

    public UITexture Texture_Bg;
	// Use this for initialization
	void Start () {
	
	}
    public void Init(bool _isEnterMainCity)
    {

        this.Texture_Bg.mainTexture = _isEnterMainCity ? Resources.Load("Texture/Public_Bg/BG_Default", typeof(Texture)) as Texture : Resources.Load("Texture/bg/welcome", typeof(Texture)) as Texture;
    }
}
