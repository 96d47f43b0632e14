/*
 * A four-option menu: each named button raises its own event when someone has subscribed, and
 * clicking the mask goes back through the base stage. The window does not close itself on a button
 * click, so handlers decide what happens next.
 */
using UnityEngine;

public class Window_SelectSystemFromFour : StageBase
{
    public event DelegateButtonSureClick TopButtonClick;
    public event DelegateButtonSureClick BottomButtonClick;
    public event DelegateButtonSureClick MiddleButtonClick;
    public event DelegateButtonSureClick FourthButtonClick;

    public UILabel Label_Btm;
    public UILabel Label_Top;
    public UILabel Label_Middle;
    public UILabel Label_Four;

    public GameObject Obj1;
    public GameObject Obj2;
    public GameObject Obj3;
    public GameObject Obj4;
    public GameObject Obj5;

    void Start()
    {
        InitNewerInfo();
    }

    /// <summary>
    /// Moves all five objects to the same local x while keeping each one's y and z, lining them up
    /// in one column.
    /// </summary>
    public void ResetPosition(float x)
    {
        Obj1.transform.localPosition = new Vector3(x, Obj1.transform.localPosition.y, Obj1.transform.localPosition.z);
        Obj2.transform.localPosition = new Vector3(x, Obj2.transform.localPosition.y, Obj2.transform.localPosition.z);
        Obj3.transform.localPosition = new Vector3(x, Obj3.transform.localPosition.y, Obj3.transform.localPosition.z);
        Obj4.transform.localPosition = new Vector3(x, Obj4.transform.localPosition.y, Obj4.transform.localPosition.z);
        Obj5.transform.localPosition = new Vector3(x, Obj5.transform.localPosition.y, Obj5.transform.localPosition.z);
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

            case "Button_Middle":
                if (MiddleButtonClick != null)
                {
                    MiddleButtonClick();
                }
                break;

            // Button_Fourth is the only name tied to FourthButtonClick.
            case "Button_Fourth":
                if (FourthButtonClick != null)
                {
                    FourthButtonClick();
                }
                break;

            // The backdrop mask acts as the dismiss area.
            case "Sprite_Mask":
                Back();
                break;
        }
    }

    /// <summary>
    /// Calls the base implementation only.
    /// </summary>
    public override void Back()
    {
        base.Back();
    }

    /// <summary>
    /// Arguments are matched by name, so top goes to Label_Top and so on, with the fourth going to
    /// Label_Four.
    /// </summary>
    public void SetButtonNames(string topButton, string middleButton, string btmButton, string fourthButton)
    {
        Label_Btm.text = btmButton;
        Label_Middle.text = middleButton;
        Label_Top.text = topButton;
        Label_Four.text = fourthButton;
    }
}
