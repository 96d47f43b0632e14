// Stand-in for NGUI's UILabel: holds the text that the host's "show" prints.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public UIFont font = new UIFont();
}
