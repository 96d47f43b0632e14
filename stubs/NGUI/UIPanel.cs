// Stand-in for NGUI's UIPanel: groups widgets under a clip rectangle and an alpha (plain state here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    /// <summary>The clip rectangle: center x, y, then width, height.</summary>
    public Vector4 clipRange { get; set; }

    public float alpha { get; set; } = 1f;
}
