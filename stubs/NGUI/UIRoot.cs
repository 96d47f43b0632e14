// Stand-in for NGUI's UIRoot: the root of the UI, scaled to a manual screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
