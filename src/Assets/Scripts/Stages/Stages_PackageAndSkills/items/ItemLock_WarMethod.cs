/*
 * Holds one content label for the inspector to wire; it has no behaviour of its own.
 */
using UnityEngine;

public class ItemLock_WarMethod : MonoBehaviour
{
    public UILabel Label_Content;
    void Start()
    {

    }

}
