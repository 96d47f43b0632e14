/*
 * Lists pending join requests for the player's legion and lets the player approve or reject either
 * the selected request or all listed ones. Start asks the server for page 0 and hooks the panel's
 * page-down callback to fetch later pages. Each "Guild_Group_Applied" reply appends rows through
 * InitItemList. Clicking a row stores its player id and row index, and the approve and reject
 * buttons send that id, or every row's id from GetAllID, to the server. IsSingle is set when a
 * request is sent and tells OnReceive whether to remove only the selected row or clear the whole
 * grid.
 */
using UnityEngine;
using CommonTool.Xml;

public class MemberRequestStage : StageBase
{
    public UIDraggablePanel DraggablePanel;
    public UIGrid MemberGrid;

    /// <summary>
    /// The clicked row's index as text; OnReceive parses it to find the row to remove.
    /// </summary>
    string selectedIndex = string.Empty;
    string selectedPlayerId = string.Empty;

    /// <summary>
    /// Set when an approve or reject request is sent; true means only the selected row is removed
    /// when the reply arrives.
    /// </summary>
    bool IsSingle;

    /// <summary>
    /// Keeps counting across every loaded page, so row names stay unique when later pages are
    /// appended.
    /// </summary>
    int index = 0;

    void Start()
    {
        //主界面申请数据刷新
        GameSystem.MainCityRefreshData.ApplyNotice = false;

        DraggablePanel.specalType = 2;
        // Each page-down fetches the page the panel reports; the mask is removed when the reply
        // reaches InitItemList.
        DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex)
        {
            GameMask.CreateMask();
            WCFManager.SendToServer(this,
                        "Guild_Group_Applied",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_page", pageIndex.ToString());
        };
        WCFManager.SendToServer(this,
                       "Guild_Group_Applied",
                       "_loginKey", GameSystem.Self.LoginKey,
                       "_page", "0");
        GameObject.Find("Title").GetComponent<UITexture>().MakePixelPerfect();

    }



    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            // "_type" 0 acts on the single selected passport and 1 on the comma list from
            // GetAllID; nothing is sent when no row is selected or the grid is empty.
            case "AgreeButton":
                if (selectedPlayerId != string.Empty)
                {
                    IsSingle = true;
                    WCFManager.SendToServer(this,
                        "Guild_Group_Approve",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_type", "0",
                        "_passport", selectedPlayerId);
                }
                break;
            case "AgreeAllButton":
                if (MemberGrid.transform.childCount > 0)
                {
                    IsSingle = false;
                    WCFManager.SendToServer(this,
                        "Guild_Group_Approve",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_type", "1",
                        "_passport", GetAllID());
                }
                break;
            case "DelButton":
                if (selectedPlayerId != string.Empty)
                {
                    IsSingle = true;
                    WCFManager.SendToServer(this,
                        "Guild_Group_RemoveApporve",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_type", "0",
                        "_passport", selectedPlayerId);
                }
                break;
            case "DelAllButton":
                if (MemberGrid.transform.childCount > 0)
                {
                    IsSingle = false;
                    WCFManager.SendToServer(this,
                        "Guild_Group_RemoveApporve",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_type", "1",
                        "_passport", GetAllID());
                }
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            default: break;
        }
    }

    /// <summary>
    /// 更新UI信息
    /// </summary>
    /// <param name="xn"></param>
    void InitItemList(XmlNode xn)
    {
        GameMask.DestoryMask();
        foreach (XmlNode xn1 in xn)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Component/MemberRequestItem"));
            // Rows are named "player" plus a two-digit index, e.g. index 7 gives "player07" and 12
            // gives "player12"; ClearList rebuilds the same name to find a row.
            go.name = ("player" + index.ToString().PadLeft(2, '0'));
            go.transform.parent = MemberGrid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            MemberRequestItem item = go.GetComponent<MemberRequestItem>();
            item.SetData(xn1.Attributes["c"].Value, xn1.Attributes["d"].Value, xn1.Attributes["e"].Value,
                xn1.Attributes["f"].Value, xn1.Attributes["a"].Value, xn1.Attributes["b"].Value, xn1.Attributes["g"].Value);
            item.OnClickEvent += new ListItemClick(ListItemClicked);
            index++;
        }
        MemberGrid.Reposition();
    }

    /// <summary>
    /// param[0] is the player id and param[1] the row index, both from the item's click event.
    /// </summary>
    void ListItemClicked(params string[] param)
    {
        selectedPlayerId = param[0];
        selectedIndex = param[1];
    }

    /// <summary>
    /// Joins every row's PlayerId with commas and no trailing comma, e.g. three rows give "A,B,C";
    /// returns an empty string when the grid has no rows.
    /// </summary>
    string GetAllID()
    {
        string str = string.Empty;
        int amount = MemberGrid.transform.childCount;
        for (int i = 0; i < amount; i++)
        {
            MemberRequestItem _MemberRequestItem = MemberGrid.transform.GetChild(i).GetComponent<MemberRequestItem>();
            str += _MemberRequestItem.PlayerId;
            if (i < amount - 1)
                str += ",";
        }
        return str;
    }

    /// <summary>
    /// An index of -1 or less clears every row; otherwise only the row named from that index is
    /// removed.
    /// </summary>
    void ClearList(int index)
    {
        if (index > -1)
        {
            // Builds the same name as InitItemList's PadLeft form: 5 becomes "player05", 10 stays
            // "player10".
            GameObject selectedObject = GameObject.Find("player" + (index <= 9 ? "0" + index.ToString() : index.ToString()));
            Destroy(selectedObject);
            // Destroy only takes effect at the end of the frame, so the row is detached now to
            // keep Reposition from laying it out.
            selectedObject.transform.parent = null;
            MemberGrid.Reposition();
        }
        else
        {
            while (MemberGrid.transform.childCount > 0)
            {
                Destroy(MemberGrid.transform.GetChild(0).gameObject);
                // Detaching the first child lowers childCount at once; because Destroy is
                // deferred, without this the loop would keep finding the same child.
                MemberGrid.transform.GetChild(0).parent = null;
            }
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Guild_Group_Applied")
        {
            // An empty table marks the panel as empty; the table is still passed on so
            // InitItemList removes the mask.
            if (_result.GetTable(2).ChildNodes.Count==0)
            {
                DraggablePanel.GetComponent<UIDraggablePanelExtension>().IsEmpty = true;
            }
            InitItemList(_result.GetTable(2));
        }
        else if (_method == "Guild_Group_Approve")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,160"));
            if (IsSingle)
            {
                ClearList(int.Parse(selectedIndex));
            }
            else
            {
                ClearList(-1);
            }
            selectedPlayerId = string.Empty;
            selectedIndex = string.Empty;
        }
        else if (_method == "Guild_Group_RemoveApporve")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,161"));
            if (IsSingle)
            {
                ClearList(int.Parse(selectedIndex));
            }
            else
            {
                ClearList(-1);
            }
            selectedPlayerId = string.Empty;
            selectedIndex = string.Empty;
        }
    }
}
