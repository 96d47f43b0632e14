// Stand-in for NGUI's UISprite: the atlas and the name of the sprite it shows, and how much of it is filled.
using UnityEngine;

public class UISprite : UIWidget
{
    private UIAtlas mAtlas;
    private float mFillAmount = 1f;

    public string spriteName = "";

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    /// <summary>Fraction (0..1) of a filled sprite that is drawn.</summary>
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

    /// <summary>The sprite's border in the atlas (no art here: none).</summary>
    public Vector4 border { get { return Vector4.zero; } }
}
