// Stand-in for NGUI's UIAnchor: keeps its object at a side of the screen (plain state here).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
