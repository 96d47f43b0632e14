// Stand-in for NGUI's UIInput: the text field that the host's "type NAME TEXT" fills in.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string text = "";
    /// <summary>The most characters the player may type (0: any).</summary>
    public int maxChars = 0;
    /// <summary>What the field shows while empty.</summary>
    public string defaultText = "";
}
