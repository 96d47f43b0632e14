/*
 * Shows a list of update notes and the text of a selected note. Start requests the list. The reply
 * builds one ListItem_Info per row, named by the row's "a" value and labelled with its "b" value.
 * Clicking an item swaps to the detail panel and requests that item's text using its name as the
 * id. Back returns from the detail panel to the list before it leaves the stage.
 */
using System;
using UnityEngine;
using CommonTool.Xml;

public class SystemUpdateScript : StageBase
{
    public GameObject ListPanel;

    public GameObject DetailPanel;

    public UIGrid Grid;

    /// <summary>
    /// Show the change log 的 Label
    /// </summary>
    public UILabel UILabel_Text;

    public UITexture TitleImage;

    private bool showDetail;

    void Start()
    {
        // The reply is handled in OnReceive under "Server_Update_List".
        WCFManager.SendToServer(this, "Server_Update_List", "_loginKey", GameSystem.Self.LoginKey);
        if (!LanguageManager.IsCn)
        {
            TitleImage.MakePixelPerfect();
            // For languages other than Chinese, the title is also moved 30 units to the right
            // after it is resized.
            TitleImage.transform.localPosition = new Vector3(TitleImage.transform.localPosition.x + 30, TitleImage.transform.localPosition.y, TitleImage.transform.localPosition.z);
        }
    }

    public void Button_Click()
    {
        Back();
    }

    public override void Back()
    {
        if (showDetail)
        {
            ListPanel.SetActive(true);
            DetailPanel.SetActive(false);
            showDetail = false;
        }
        else
        {
            UIManager.Back();
        }
    }

    public void ListItem_OnClick(GameObject _sender)
    {
        ListPanel.SetActive(false);
        DetailPanel.SetActive(true);
        // The item's GameObject name holds the row's "a" value, so it serves as the _id of the
        // requested note.
        WCFManager.SendToServer(this, "Server_Update_Info", "_loginKey", GameSystem.Self.LoginKey, "_id", _sender.name);
        showDetail = true;
        DetailPanel.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Server_Update_List":
                foreach (XmlNode item in _result.GetTable(0))
                {
                    GameObject prefab = (GameObject)Instantiate(Resources.Load("Component/ListItem_Info"));
                    prefab.transform.parent = Grid.transform;
                    prefab.name = item.Attributes["a"].Value;
                    prefab.transform.localScale = Vector3.one;
                    prefab.transform.localPosition = Vector3.zero;
                    UILabel label = prefab.GetComponentInChildren<UILabel>();
                    label.text = item.Attributes["b"].Value;
                    UIButtonMessage messageObj = prefab.GetComponentInChildren<UIButtonMessage>();
                    // Clicks go to the GameObject three levels above the Grid, which must be the
                    // object that holds ListItem_OnClick.
                    messageObj.target = Grid.transform.parent.parent.parent.gameObject;
                }
                Grid.Reposition();
                GameMask.DestoryMask();
                break;
            case "Server_Update_Info":
                // HTML line breaks in the server text become newlines for the label.
                UILabel_Text.text = _result.GetValue(0).Replace("<br>", "\n");
                DetailPanel.GetComponent<UIDraggablePanel>().ResetPosition();
                break;
        }
    }
}
