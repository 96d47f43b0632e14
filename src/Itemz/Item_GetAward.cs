/*
 * Shows one reward: the sprite "IconW_" plus the code, a gold-colored "x count" label, and the
 * icon scaled to 60 units.
 */
using UnityEngine;

public class Item_GetAward : MonoBehaviour {

    public UILabel Label_Content;
    public UISprite Sprite_Icon;
    void Start()
    {

    }

    public void InitUI(string _code, string _nums)
    {

        Sprite_Icon.spriteName = "IconW_" + _code;
        Label_Content.text = "[ffc100]" + " x " + _nums + "[-]";
        Sprite_Icon.transform.localScale = Vector3.one * 60;
    }
}
