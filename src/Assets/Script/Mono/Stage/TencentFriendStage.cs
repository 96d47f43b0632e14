/*
 * Friend tab of a two-tab friends screen. ButtonOne is disabled to mark this tab as the current
 * one. ButtonTwo switches to TencentUnionStage, and the pending-request badge shows the count
 * cached in the main-city data.
 */
using UnityEngine;
using CommonTool.Xml;

public class TencentFriendStage : StageBase
{
    public UIDraggablePanel DraggablePanel;

    public UIGrid Grid;

    public UIImageButton ButtonOne;

    public UIImageButton ButtonTwo;

    public UILabel ButtonOneLabel;

    public UILabel ButtonTwoLabel;

    public GameObject FriendNum;

    public UILabel Label_FriendNum;


    int index = 0;

	void Start ()
    {
        ButtonOne.isEnabled = false;
        ButtonOneLabel.text= LanguageManager.GetLanguage("100,171");
        ButtonTwoLabel.text = LanguageManager.GetLanguage("100,172");

        CommonUntils.SetBtnTips(GameSystem.MainCityRefreshData.FriendRequest, FriendNum, Label_FriendNum);

        // No server request is made here, so the mask is removed right away.
        GameMask.DestoryMask();
    }

    public void OnClickFunction(GameObject obj)
    {
        // Only ButtonTwo and ReturnButton have actions; the other names are matched and ignored.
        switch (obj.name)
        {
            case "ButtonTwo":
                UIManager.Change("TencentUnionStage", this.gameObject, false);
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            case "Button_Ask":
                break;
            case "Button_Chanllege":

                break;
            case "Button_Bray":

                break;
            case "Button_Invite":

                break;
            case "Button_Gift":

                break;
        }
    }
}
