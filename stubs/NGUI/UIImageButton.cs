// Stand-in for NGUI's UIImageButton: a button that takes clicks while its collider is enabled (isEnabled), with its sprite names.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    public bool isEnabled
    {
        get { Collider c = collider; return c && c.enabled; }
        set { Collider c = collider; if (c) c.enabled = value; }
    }
}
