/*
 * Shows a paged guild ranking in a draggable grid. It switches between a member ranking and a
 * guild-battle ranking, and each can be shown as a full list or as a view centered on the player.
 * The tab buttons also hold state: whichever of the two is disabled is the list on screen, and
 * IsSelfRank picks the full view (0) or the own-rank view (1). Each switch sets NeedClear,
 * re-inits the panel's paging extension, installs an OnPageDown handler that requests later pages,
 * and asks for page 0. OnReceive passes each reply to InitItemList, and HandleErrorFromServer puts
 * the tabs back when a switch request fails.
 */
#region

using CommonTool.Xml;
using UnityEngine;

#endregion

public class LegionRankingStage : StageBase
{
    #region 公会排行

    public UIImageButton LegionMemberRankingButton;

    public UIImageButton GroupBattleRankingButton;

    public UIImageButton MyRankingButton;

    public UIDraggablePanel DraggablePanel;

    public UIGrid RankGrid;

    /// <summary>
    /// Sent as the _self request argument. The page handlers read it when a page is requested, not
    /// when the handler is created, so changing it also changes every later page request.
    /// </summary>
    private int IsSelfRank = 0; // 0 否，1 是

    /// <summary>
    /// Set by every switch and cleared after the reply or an error. Only the first page after a
    /// switch replaces the list; later pages are appended.
    /// </summary>
    private bool NeedClear = false;

    /// <summary>
    /// Running count of rows in the grid, used to name new rows. It is reset to 0 when the list is
    /// cleared.
    /// </summary>
    private int index = 0;

    #endregion

    /// <summary>
    /// True when the last successful reply was the member ranking. HandleErrorFromServer uses it to
    /// undo a failed tab switch.
    /// </summary>
    private bool LastIsMember = true;

    #region 初始化

    private void Start()
    {
        DraggablePanel.specalType = 2;

        // Later pages are requested through this handler, while page 0 is requested directly just
        // below. The mask created here is removed when InitItemList handles the reply.
        DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey, "_self",
                IsSelfRank + string.Empty, "_page", pageIndex.ToString());
        });

        WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey, "_self",
            IsSelfRank + string.Empty, "_page", "0");

        // Disabling the member button marks the member ranking as the open tab, which the
        // MyRankingButton and ReturnButton cases read back.
        LegionMemberRankingButton.isEnabled = false;

        LegionMemberRankingButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,132");

        GroupBattleRankingButton.GetComponentInChildren<UILabel>().text = LanguageManager.GetLanguage("300,133");
    }

    #endregion

    #region 点击事件

    private void OnClickFunction(GameObject obj)
    {
        // Every list switch follows the same order: set NeedClear and IsSelfRank, update the tab
        // buttons, Init the paging extension, replace OnPageDown, then request page 0 of the new
        // list.
        switch (obj.name)
        {
            case "LegionMemberRankingButton":
                NeedClear = true;
                IsSelfRank = 0;
                LegionMemberRankingButton.isEnabled = false;
                GroupBattleRankingButton.isEnabled = true;

                DraggablePanel.GetComponent<UIDraggablePanelExtension>().Init();

                DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                    GameMask.CreateMask();
                    WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey,
                       "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
                });

                // The literal 0 here matches IsSelfRank, which was just set to 0.
                WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey, "_self",
                    "0", "_page", "0");
                break;

            case "GroupBattleRankingButton":
                NeedClear = true;
                IsSelfRank = 0;
                GroupBattleRankingButton.isEnabled = false;
                LegionMemberRankingButton.isEnabled = true;

                DraggablePanel.GetComponent<UIDraggablePanelExtension>().Init();

                DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                GameMask.CreateMask();
                WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey", GameSystem.Self.LoginKey,
                       "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
                    });

                WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey", GameSystem.Self.LoginKey, "_self",
                    "0", "_page", "0");
                break;

            case "MyRankingButton":
                NeedClear = true;
                // An enabled member button means the battle tab is open, so the player's own
                // battle rank is requested. Otherwise the player's own member rank is requested.
                if (LegionMemberRankingButton.isEnabled)
                {
                    IsSelfRank = 1;

                    DraggablePanel.GetComponent<UIDraggablePanelExtension>().Init();

                    DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                        GameMask.CreateMask();
                        WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey", GameSystem.Self.LoginKey,
                           "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
                    });

                    WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey", GameSystem.Self.LoginKey,
                        "_self", IsSelfRank + string.Empty, "_page", "0");
                }
                else
                {
                    IsSelfRank = 1;

                    DraggablePanel.GetComponent<UIDraggablePanelExtension>().Init();

                    DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                        GameMask.CreateMask();
                        WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey,
                           "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
                    });

                    WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey,
                        "_self", IsSelfRank + string.Empty, "_page", "0");
                }
                break;

            case "ReturnButton":
                // In the own-rank view, Return goes back to the full list of the open tab instead
                // of leaving the stage.
                if (IsSelfRank == 1)
                {
                    NeedClear = true;
                    IsSelfRank = 0;
                    if (LegionMemberRankingButton.isEnabled)
                    {
                        DraggablePanel.GetComponent<UIDraggablePanelExtension>().Init();

                        DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                            GameMask.CreateMask();
                            WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey",
                                GameSystem.Self.LoginKey, "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
                        });

                        WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey", GameSystem.Self.LoginKey,
                            "_self", IsSelfRank + string.Empty, "_page", "0");
                    }
                    else
                    {
                        DraggablePanel.GetComponent<UIDraggablePanelExtension>().Init();

                        DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                            GameMask.CreateMask();
                            WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey",
                                GameSystem.Self.LoginKey, "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
                        });

                        WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey,
                            "_self", IsSelfRank + string.Empty, "_page", "0");
                    }
                }
                else
                {
                    UIManager.Back();
                }
                break;
        }
    }

    #endregion

    #region 填充列表

    /// <summary>
    /// Handles one page of rows: each XML child node becomes a LegionRankingItem placed under
    /// RankGrid. It removes the loading mask first. When NeedClear is set, it empties the grid and
    /// restarts numbering so the page replaces the old list.
    /// </summary>
    private void InitItemList(XmlNode xn)
    {
        GameMask.DestoryMask();
        if (NeedClear)
        {
            index = 0;
            ClearList();
            DraggablePanel.ResetPosition();
        }

        foreach (XmlNode node in xn)
        {
            var listItem =
                (GameObject)Instantiate(Resources.Load("Component/LegionRankingItem"));
            // Indices up to 9 get a leading zero, so index 3 gives player03 and index 12 gives
            // player12. This makes the names of the first hundred rows sort the same way as text
            // and as numbers.
            listItem.name = "player" + ((index <= 9) ? "0" + index : index.ToString());
            listItem.transform.parent = RankGrid.transform;
            listItem.transform.localScale = Vector3.one;
            listItem.transform.localPosition = Vector3.zero;
            var item = listItem.GetComponent<LegionRankingItem>();
            // Attribute values are passed in the order d, f, g, e, b, c, which is the order
            // SetData receives them in. Change this order only together with that method.
            item.SetData(new[]
                {
                    node.Attributes["d"].Value, node.Attributes["f"].Value, node.Attributes["g"].Value,
                    node.Attributes["e"].Value, node.Attributes["b"].Value, node.Attributes["c"].Value
                });
            index++;
        }

        RankGrid.Reposition();

        // Resetting again after Reposition lets the panel measure the new content of a first page.
        // Appended pages keep the current scroll position.
        if (NeedClear)
        {
            DraggablePanel.ResetPosition();
        }
    }

    /// <summary>
    /// Destroy takes effect only at the end of the frame, so each child is also detached at once.
    /// Without that, childCount would not fall and the loop would never end.
    /// </summary>
    private void ClearList()
    {
        while (RankGrid.transform.childCount > 0)
        {
            Destroy(RankGrid.transform.GetChild(0).gameObject);
            RankGrid.transform.GetChild(0).parent = null;
        }
    }

    #endregion

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            // 公会成员排行榜
            case "Guild_Group_Member_Rank":
                LastIsMember = true;

                // An empty table marks the paging extension as empty. The grid is still filled,
                // with nothing, and NeedClear is still reset, so an empty first page clears the
                // old list.
                if (_result.GetTable(0).ChildNodes.Count == 0)
                {
                    DraggablePanel.GetComponent<UIDraggablePanelExtension>().IsEmpty = true;
                }

                // The own-rank button is hidden while the own-rank view is on screen.
                if (IsSelfRank == 1)
                {
                    MyRankingButton.gameObject.SetActive(false);
                }
                else
                {
                    MyRankingButton.gameObject.SetActive(true);
                }

                InitItemList(_result.GetTable(0));

                NeedClear = false;
                break;

            // 公会战排行榜
            case "Guild_Group_Battle_Rank":
                LastIsMember = false;

                if (_result.GetTable(0).ChildNodes.Count == 0)
                {
                    DraggablePanel.GetComponent<UIDraggablePanelExtension>().IsEmpty = true;
                }

                if (IsSelfRank == 1)
                {
                    MyRankingButton.gameObject.SetActive(false);
                }
                else
                {
                    MyRankingButton.gameObject.SetActive(true);
                }

                InitItemList(_result.GetTable(0));

                NeedClear = false;
                break;
        }
    }

    /// <summary>
    /// A switch to one tab can fail while the other tab's list is still showing. In that case this
    /// puts the buttons and the OnPageDown handler back to the tab on screen. NeedClear is cleared
    /// so the next page is appended to that list.
    /// </summary>
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        NeedClear = false;

        if (_method == "Guild_Group_Battle_Rank" && LastIsMember)
        {
            LegionMemberRankingButton.isEnabled = false;
            GroupBattleRankingButton.isEnabled = true;

            DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                GameMask.CreateMask();
                WCFManager.SendToServer(this, "Guild_Group_Member_Rank", "_loginKey", GameSystem.Self.LoginKey,
                    "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
            });
        }
        else if (_method == "Guild_Group_Member_Rank" && !LastIsMember)
        {
            LegionMemberRankingButton.isEnabled = true;
            GroupBattleRankingButton.isEnabled = false;

            DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = (pageIndex => {
                GameMask.CreateMask();
                WCFManager.SendToServer(this, "Guild_Group_Battle_Rank", "_loginKey", GameSystem.Self.LoginKey,
                    "_self", IsSelfRank + string.Empty, "_page", pageIndex.ToString());
            });
        }

        base.HandleErrorFromServer(_method, _errorDetail);
    }
}
