/*
 * Sets GameFight.Status to 0, then shows the stage's NewerClick overlay for one of three click
 * types and records the type in NewerClickType. "autofight" and "endfight" put the overlay at
 * (417, 120, -30). "endround" puts it at (418, -120, -30) and changes ButtonOverBGSprite instead
 * of OverSprite. Play never sets PlayTime, so PlayStatus stays 0 for this step.
 */
using UnityEngine;



public class NewerClick : PlayBase
{
    public readonly string ClickType;
    public NewerClick(string _type)
    {
        ClickType = _type;
    }

    public override void Play()
    {
        GameFight.Status = 0;
        
        // Any other type leaves the overlay untouched, but Status has already been set to 0.
        switch (ClickType)
        {
            case "autofight":
                {
                    GameFight.Stage.OverSprite.spriteName = "btnB-1";
                    GameFight.Stage.NewerClickType = "autofight";
                    GameFight.Stage.NewerClick.transform.localPosition = new Vector3(417.0f, 120.0f, -30.0f);
                    GameFight.Stage.NewerClick.SetActive(true);
                }
                break;
            case "endfight":
                {
                    GameFight.Stage.NewerClickType = "endfight";
                    // Only "endfight" swaps the button word texture.
                    GameFight.Stage.Texture_W_jieshuzhandou.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "overbattle");
                    GameFight.Stage.OverSprite.spriteName = "btnB-1";
                    GameFight.Stage.NewerClick.transform.localPosition = new Vector3(417.0f, 120.0f, -30.0f);
                    GameFight.Stage.NewerClick.SetActive(true);
                }
                break;
            case "endround":
                {
                    GameFight.Stage.NewerClickType = "endround";
                    GameFight.Stage.ButtonOverBGSprite.spriteName = "btnB-1";
                    GameFight.Stage.NewerClick.transform.localPosition = new Vector3(418.0f, -120.0f, -30.0f);
                    GameFight.Stage.NewerClick.SetActive(true);
                }
                break;
        }
    }
}
