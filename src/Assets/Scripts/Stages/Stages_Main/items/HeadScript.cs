/*
 * Portrait icon with a rarity border. Because it is an Item_CardBase, click handlers can read its
 * card code.
 */
using UnityEngine;

public class HeadScript : Item_CardBase
{
    

  
    public UISprite Sprite_Icon;
    public UISprite Sprite_Border;
    public UITexture Texture_Icon;

    void Start()
    {
    }

    public void SetHeadIcon(string headIcon)
    {
        base.StartCoroutine(LoadHeadTexture(this.Texture_Icon, headIcon));
    }

    public void SetIconAndBorder(string _code, int _star, EnumHeadType _type)
    {
        if (_type == EnumHeadType.Head)
        {
            AssetBundleUntils.LoadHeadTexture(_code, this.Texture_Icon);
        }
        else if (_type == EnumHeadType.Props)
        {
            this.Texture_Icon.mainTexture = (Texture)Resources.Load("Texture/Icon_Props/Icon_" + _code,typeof(Texture)); 
        }
        // A star level of 0 or less keeps the current border. Props load their icon from
        // Resources, Head uses the asset bundle loader, and any other type leaves the texture
        // alone.
        if (_star > 0)
        {
            this.Sprite_Border.spriteName = AltasManager.GetBorderNameByHeroLevel(_star);
        }
    }

    void Update()
    {
        base.UpdateGifFrames();
    }

}
