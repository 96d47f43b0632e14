// Stand-in for NGUI's BMFont: the bitmap font data of a UIFont (only its size here).
public class BMFont
{
    public int charSize = 16;
}
