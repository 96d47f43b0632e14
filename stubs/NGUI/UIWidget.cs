// Stand-in for NGUI's UIWidget: the base of everything drawn, holding color (alpha), depth and pivot.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth = 0;

    public float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>Sizes the widget to its art (no art here: nothing changes).</summary>
    public virtual void MakePixelPerfect() { }
}
