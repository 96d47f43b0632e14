/*
 * Shows a hero soul icon, using the given code directly as the sprite name.
 */
using UnityEngine;

public class HeroSoul : StageBase
{
    public UISprite Sprite_Icon;

    void Start()
    {

    }

    public void InitUI(string _code)
    {
        this.Sprite_Icon.spriteName = _code;
    }

}
