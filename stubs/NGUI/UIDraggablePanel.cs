// Stand-in for NGUI's UIDraggablePanel: a scrollable panel (plain state: nothing is dragged here).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();

    /// <summary>The axes along which it scrolls.</summary>
    public Vector3 scale = Vector3.one;
    public OnDragFinished onDragFinished;
    /// <summary>The project's addition: 2 lets it scroll however few items it holds.</summary>
    public int specalType;
    /// <summary>The project's addition.</summary>
    public bool IsSetVisiableArea;

    /// <summary>Back to the start of the content: nothing is scrolled here.</summary>
    public void ResetPosition() { }
}
