// Stand-in for NGUI's UIFont: the bitmap font of a UILabel (no art here).
using UnityEngine;

public class UIFont : MonoBehaviour
{
    private BMFont mFont = new BMFont();

    public BMFont bmFont { get { return mFont; } }
    public int dynamicFontSize = 16;
    public Font dynamicFont = new Font();
    public FontStyle dynamicFontStyle = FontStyle.Normal;
}
