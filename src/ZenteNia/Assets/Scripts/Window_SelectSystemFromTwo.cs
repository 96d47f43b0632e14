/*
 * A two-option menu: Button_Top and Button_Btm raise their events when subscribed, and the mask
 * goes back through the base stage. The window stays open after a button click.
 */
using UnityEngine;

public class Window_SelectSystemFromTwo : StageBase
{
    public event DelegateButtonSureClick TopButtonClick;
    public event DelegateButtonSureClick BottomButtonClick;

    public UILabel Label_Btm;
    public UILabel Label_Top;

    public GameObject Obj1;
    public GameObject Obj2;
    public GameObject Obj3;

    void Start()
    {
        InitNewerInfo();
    }

    /// <summary>
    /// Aligns the three objects on one local x, keeping y and z unchanged.
    /// </summary>
    public void ResetPosition(float x)
    {
        Obj1.transform.localPosition = new Vector3(x, Obj1.transform.localPosition.y, Obj1.transform.localPosition.z);
        Obj2.transform.localPosition = new Vector3(x, Obj2.transform.localPosition.y, Obj2.transform.localPosition.z);
        Obj3.transform.localPosition = new Vector3(x, Obj3.transform.localPosition.y, Obj3.transform.localPosition.z);
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "Button_Btm":
                if (BottomButtonClick != null)
                {
                    BottomButtonClick();
                }
                break;

            case "Button_Top":
                if (TopButtonClick != null)
                {
                    TopButtonClick();
                }
                break;

            // The backdrop mask is the dismiss area.
            case "Sprite_Mask":
                Back();
                break;
        }
    }

    /// <summary>
    /// Forwards to the base implementation only.
    /// </summary>
    public override void Back()
    {
        base.Back();
    }

    /// <summary>
    /// The top text comes first and the bottom text second.
    /// </summary>
    public void SetButtonNames(string topButton, string btmButton)
    {
        Label_Btm.text = btmButton;
        Label_Top.text = topButton;
    }
}
