// Stand-in for NGUI's UIDragPanelContents: lets its object drag the UIDraggablePanel above it (nothing is dragged here).
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
