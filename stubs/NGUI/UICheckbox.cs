// Stand-in for NGUI's UICheckbox: a toggle whose isChecked flips on OnClick.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    private bool mChecked;

    public bool isChecked { get { return mChecked; } set { mChecked = value; } }

    void OnClick() { if (enabled) isChecked = !isChecked; }
}
