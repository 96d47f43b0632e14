// Stand-in for NGUI's UITexture: a widget that shows one texture (mainTexture) with a shader.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;
}
