// Stand-in for NGUI's UIButtonSound: would play a clip when its object is clicked (no sound here; enabled is its state).
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
}
