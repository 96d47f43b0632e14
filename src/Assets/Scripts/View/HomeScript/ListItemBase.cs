/*
 * Highlights this list item. Every object tagged "ListBg" is first reset to "select_normal", then
 * Sprite_OutBg gets "select_select", so this item wins even if its own background carries the tag.
 */
using UnityEngine;

public class ListItemBase : MonoBehaviourBase
{
    protected GameObject[] bgArry;
    public UISprite Sprite_OutBg;

    public virtual void Button_OnClick_Item()     
    {
        bgArry = GameObject.FindGameObjectsWithTag("ListBg");

        foreach (GameObject bg in bgArry)
        {
            UISprite bgSprite = (UISprite)(bg.GetComponent("UISprite"));
            bgSprite.spriteName = "select_normal";
        }

        Sprite_OutBg.spriteName = "select_select";  
    }
}
