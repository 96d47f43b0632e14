/*
 * Updates a fight tip's icons by status code. "N" sets Sprite_Pic to the first four characters of
 * the tip's Code, "A" shows Sprite_Active, and "D" sets the picture to Tip_Unavailable and hides
 * Sprite_Active. Unknown codes and unknown tip ids change nothing, but PlayTime is still stamped.
 */
using System;

public class TipsChangeStatus : PlayBase
{
    public readonly string Id;
    public readonly string Status;
    public TipsChangeStatus(string _id,string _status)
    {
        Id = _id;
        Status = _status;
    }

    public override void Play()
    {
        PlayTime = DateTime.Now;
        FightTip _tip = GameFight.GetFightTip(Id);
        if (_tip != null)
        {
            // Passing true includes inactive children, so a hidden Sprite_Active can be found and
            // shown.
            UISprite[] UISprites = _tip.Ui.GetComponentsInChildren<UISprite>(true);
            switch (Status)
            {
                case "N":
                    foreach (UISprite UISpriteItem in UISprites)
                    {
                        if (UISpriteItem.name == "Sprite_Pic")
                        {
                            // Substring throws if Code has fewer than four characters.
                            UISpriteItem.spriteName = _tip.Code.Substring(0, 4);
                        }
                    }
                    break;
                case "A":
                    foreach (UISprite UISpriteItem in UISprites)
                    {
                        if (UISpriteItem.name == "Sprite_Active")
                        {
                            UISpriteItem.gameObject.SetActive(true);
                        }
                    }
                    break;
                case "D":
                    foreach (UISprite UISpriteItem in UISprites)
                    {
                        if (UISpriteItem.name == "Sprite_Pic")
                        {
                            UISpriteItem.spriteName = "Tip_Unavailable";
                        }
                        if (UISpriteItem.name == "Sprite_Active")
                        {
                            UISpriteItem.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
    }
}
