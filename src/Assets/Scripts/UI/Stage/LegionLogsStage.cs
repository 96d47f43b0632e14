/*
 * Shows the legion's log entries as a list that grows page by page. Init asks for page 0 and gives
 * the panel's UIDraggablePanelExtension an OnPageDown handler, which shows a mask and asks for the
 * page it is given. Each Guild_Group_Log reply is turned into LegionLogVO entries from attributes
 * a and b. InitGoodList appends these and removes the mask, and an empty reply marks the extension
 * as empty.
 */
using CommonTool;
using CommonTool.Collections;
using CommonTool.Xml;
using UnityEngine;

public class LegionLogsStage : StageBase
{
    #region variables
    public UIGrid Grid_List;
    public UIDraggablePanel DragPanel;
    /// <summary>
    /// Running count of rows added across all pages, so row names continue from where the previous
    /// page ended.
    /// </summary>
    private int _index = 0;
    #endregion

    void Start()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();
        GetLogsListInfo();
    }

    private void GetLogsListInfo()
    {
        DragPanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex)
        {
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "Guild_Group_Log", "_loginKey", GameSystem.Self.LoginKey, "_page", pageIndex.ToString());
        };
        WCFManager.SendToServer(this, "Guild_Group_Log", "_loginKey", GameSystem.Self.LoginKey, "_page", 0);
    }

    private void CreateTestData()
    {
        LegionLogVO vo = null;

        LegionLogVos vos = new LegionLogVos(1);
        for (int i = 0; i < 10; i++)
        {
            vo = new LegionLogVO();
            vo.LogDate = "2014-02-20,12:12:12";
            vo.LogContent = "XXXX玩家对XXXX科技进行了贡献，贡献XXXXXXXXXXXXXXXXXXXXXXXXXXXX元宝";
            vos.Add(vo);
        }

        InitGoodList(vos);
    }

    /// <summary>
    /// 初始化日志列表
    /// </summary>
    private void InitGoodList(LegionLogVos _vos)
    {
        // count is the size of this batch only, while _index + 1 keeps rising across batches; both
        // go into the row name.
        int count = _vos.Count;
        foreach (LegionLogVO vo in _vos)
        {
            ListItem_LegionLog item = UIManager.InistateGameObject<ListItem_LegionLog>("Component/ListItem_LegionLog",
                CommonUntils.GetListItemNameByListCount("ListItem_LegionLog", _index + 1, count),
                Grid_List.transform.gameObject, Vector3.zero, Vector3.one);
            item.InitUI(vo);

            _index++;
        }
        // repositionNow lays the grid out on its next update rather than at once.
        Grid_List.repositionNow = true;
        GameMask.DestoryMask();

    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Return":
                UIManager.Back();
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Guild_Group_Log":

                XmlNode xn = _result.GetTable(0);
                // An empty page sets IsEmpty on the extension. The rest still runs, so
                // InitGoodList adds no rows but still removes the mask.
                if (xn.ChildNodes.Count == 0)
                {
                    UIDraggablePanelExtension exten = DragPanel.GetComponent<UIDraggablePanelExtension>();
                    exten.IsEmpty = true;
                }

                LegionLogVO vo = null;

                LegionLogVos vos = new LegionLogVos(1);
                foreach (XmlNode node in xn)
                {
                    vo = new LegionLogVO();
                    vo.LogDate = node.Attributes["a"].Value;
                    vo.LogContent = node.Attributes["b"].Value;
                    vos.Add(vo);
                }

                InitGoodList(vos);

                break;
        }
    }
}
