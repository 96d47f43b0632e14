// Stand-in for NGUI's UICamera: the camera that sends touches (the host delivers clicks by SendMessage).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public bool useTouch = true;
}
