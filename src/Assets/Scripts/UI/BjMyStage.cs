/*
 * Shows the paged fans ranking of type 1. InitUI requests page 0 and sets the panel's page handler
 * to request later pages. Each BJ_Fans_Rank reply is read into BjPlayerVo entries, and those are
 * appended to the grid as BjPlayerItem rows. The loading mask raised for a page is removed once
 * its rows are built.
 */
using CommonTool.Xml;
using UnityEngine;

public class BjMyStage : StageBase
{
	#region inspector

    public UIGrid Grid_My;
    public UIDraggablePanel DragPanel;

	#endregion

	#region function

    /// <summary>
    /// Running row count across all pages, passed to the row-name helper as _index + 1.
    /// </summary>
    int _index = 0;
    public void InitUI(BjPlayerCollection _collection)
    {
        Init();
        // Each new page raises the mask and requests type 1 for that page.
        DragPanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (int pageIndex) =>
        {
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "BJ_Fans_Rank", new object[]{
                "_loginKey", GameSystem.Self.LoginKey,"_type",1,"_page",pageIndex.ToString()
            });
        };

        //暂时默认
        WCFManager.SendToServer(this, "BJ_Fans_Rank", new object[]{
                "_loginKey", GameSystem.Self.LoginKey, "_type",1, "_page",0
            });
    }

    private void CreateBjPlayerList(BjPlayerCollection _rankCollection)
    { 
        int itemCount = _rankCollection.Count;
        foreach (BjPlayerVo item in _rankCollection)
        {
            // The row name comes from the helper, given the row's position and this page's entry
            // count.
            BjPlayerItem cacheItem = UIManager.InistateGameObject<BjPlayerItem>("Component/BjPlayerItem",
                CommonUntils.GetListItemNameByListCount("BjPlayerItem", _index + 1, itemCount), Grid_My.transform.gameObject, Vector3.zero, Vector3.one);
            // This stage passes true here; the player stage passes false.
            cacheItem.InitUI(item, true);
            _index++;
        }
        Grid_My.repositionNow = true;
        GameMask.DestoryMask();
    }

    private void ClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Back":
                UIManager.Back();
                break;
        }
    }

	#endregion

    #region override function

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "BJ_Fans_Rank":
                XmlNode rankNode = _result.GetTable(0);
                // An empty page sets IsEmpty on the panel extension.
                if (rankNode.ChildNodes.Count == 0)
                {
                    var handle = DragPanel.GetComponent<UIDraggablePanelExtension>();
                    handle.IsEmpty = true;
                }
                BjPlayerCollection rankCollection = new BjPlayerCollection(1);
                BjPlayerVo rankVo;
                foreach (XmlNode tmpNode in rankNode)
                {
                    rankVo = new BjPlayerVo();
                    // Attributes a to f fill the entry; a must be an integer for int.Parse.
                    rankVo.RankNumber = int.Parse(tmpNode.Attributes["a"].Value);
                    rankVo.CardCode = tmpNode.Attributes["b"].Value;
                    rankVo.PlayerId = tmpNode.Attributes["c"].Value;
                    rankVo.BjName = tmpNode.Attributes["d"].Value;
                    rankVo.Lev = tmpNode.Attributes["e"].Value;
                    rankVo.TotalPower = tmpNode.Attributes["f"].Value;
                    rankCollection.Add(rankVo);
                }
                CreateBjPlayerList(rankCollection);
                break;
        }
    }

    #endregion
}
