/*
 * Shows one unlock description in gold-colored markup.
 */
using UnityEngine;

public class Item_LevUnlock : StageBase
{

    public UILabel Label_Des;

    // Use this for initialization
    void Start()
    {

    }

    public void InitUI(string _des)
    {
        this.Label_Des.text = "[ffc100]" + _des + "[-]";
    }


}
