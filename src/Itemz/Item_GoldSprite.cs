/*
 * Points the sprite at "Icon_" plus the code in its current atlas.
 */
using UnityEngine;

public class Item_GoldSprite : StageBase {

    public UISprite Sprite_Icon;
    public void InitUI(string _code)
    {
        this.Sprite_Icon.spriteName = "Icon_"+_code;
    }
}
