/*
 * Lists the legion drop-in rewards and lets the player claim them. Start clears the drop-in notice
 * flag, requests the reward list and records the entry time that every list item receives. A
 * successful claim shows a prompt and empties the grid.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class LegionDropInStage : StageBase
{
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    /// <summary>
    /// Captured once in Start and passed to each item, so all rows share one reference time.
    /// </summary>
    private DateTime enterTime;

    void Start()
    {
        DraggablePanel.specalType = 2;
        GameSystem.MainCityRefreshData.DropInNotice = false;
        WCFManager.SendToServer(this,"Guild_Group_Member_GetRewardList",
            "_loginKey", GameSystem.Self.LoginKey);
        enterTime = DateTime.Now;
    }

    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ButtonBack":
                UIManager.Back();
                break;

            case "ButtonGetPrize":
                WCFManager.SendToServer(this, "Guild_Group_Member_GetReward",
                    "_loginKey", GameSystem.Self.LoginKey);
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Guild_Group_Member_GetRewardList")
        {
            InitItemList(_result.GetTable(0));
        }
        else if (_method == "Guild_Group_Member_GetReward")
        {
            UIManager.ShowSystemPromptWindow("领取成功");
            ClearList();
        }
    }

    private void InitItemList(XmlNode xn)
    {
        int index = 0;
        foreach (XmlNode node in xn)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("Component/ListItem_LegionDropIn"));
            // Zero padding keeps name order the same as index order, so member002 comes before
            // member010.
            item.name = "member" + index.ToString().PadLeft(3, '0');
            item.transform.parent = Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            ListItem_LegionDropIn s = item.GetComponent<ListItem_LegionDropIn>();
            s.SetData(node, enterTime);
            index++;
        }
        Grid.Reposition();
    }

    private void ClearList()
    {
        while(Grid.transform.childCount>0)
        {
            Destroy(Grid.transform.GetChild(0).gameObject);
            // Destroy only takes effect at the end of the frame, so the child is detached at once;
            // without this the child count would never drop and the loop would never end.
            Grid.transform.GetChild(0).parent = null;
        }
    }
}
