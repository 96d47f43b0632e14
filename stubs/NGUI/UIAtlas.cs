// Stand-in for NGUI's UIAtlas: the sprite sheet that UISprites name their sprites in (no art here: a blank material).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    private Material mMaterial = new Material((Shader)null);

    public Material spriteMaterial { get { return mMaterial; } set { mMaterial = value; } }
}
