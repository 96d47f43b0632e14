// Stand-in for NGUI's UIInput: the text field that the host's "type NAME TEXT" fills in; as NGUI's, it shows
// its text on the UILabel that it holds.
using System.Linq;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    private string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            UILabel label = GetComponentsInChildren<UILabel>(true).FirstOrDefault();
            if (label != null) label.text = mText;
        }
    }
    /// <summary>The most characters the player may type (0: any).</summary>
    public int maxChars = 0;
    /// <summary>What the field shows while empty.</summary>
    public string defaultText = "";
}
