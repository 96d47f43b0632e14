/*
 * Shows a paged, scrollable list of legions and the buttons for legion actions. Start asks the
 * server for page 0. Each Guild_Group reply passes through OnReceive to InitItemList, which
 * appends rows, and then to ClearForCondition, which trims the grid back to about two pages.
 * OnFinished is hooked to the panel's drag-finished event and asks for the next or previous page
 * once the view is scrolled past a threshold. isNextPage tells the reply handlers which way that
 * request went. A search replaces the list and unhooks paging, and clicking a row stores its id
 * for the apply request.
 */
using CommonTool;
using CommonTool.Collections;
using CommonTool.Xml;
using CommonTool.Json;
using UnityEngine;

public class LegionListStage : StageBase
{
    #region variables

    public UILabel LegionListLabel;
    public UILabel MyLegionLabel;
    public UILabel LegionMemberLabel;
    public UILabel LegionTecLabel;
    public UILabel DummyLabel;
    public UILabel SearchLabel;

    public UIImageButton MyLegionButton;
    public UIImageButton LegionMemberButton;
    public UIImageButton LegionTecButton;
    public UIImageButton ApplyForLegionButton;
    public UIImageButton LegionRankButton;
    public UIImageButton CreateGuildButton;
    public UIGrid LegionGrid;
    public UIDraggablePanel DraggablePanel;

    /// <summary>
    /// Index of the last page in the window of loaded rows. A next-page request asks for
    /// currentPage + 1, and a previous-page request asks for currentPage - 2, the page before the
    /// earlier of the two pages kept.
    /// </summary>
    private int currentPage = 0;
    /// <summary>
    /// Set by a search, and no code here sets it back to false, so once a search has run every
    /// later Guild_Group reply goes through the search branch of InitItemList.
    /// </summary>
    private bool IsInquiry = false;

    private int listIndex = 0;
    private int listSelectedIndex = -1;
    #endregion

    void Start()
    {
        LegionListLabel.text = LanguageManager.GetLanguage("300,134");
        MyLegionLabel.text = LanguageManager.GetLanguage("300,135");
        LegionMemberLabel.text = LanguageManager.GetLanguage("300,136");
        LegionTecLabel.text = LanguageManager.GetLanguage("300,137");
        DummyLabel.text = LanguageManager.GetLanguage("300,139");
        // Outside the Cn language the three button textures are resized to their pixel-perfect
        // size; with Cn they keep the size they were given.
        if (!LanguageManager.IsCn)
        {
            ApplyForLegionButton.GetComponentInChildren<UITexture>().MakePixelPerfect();
            LegionRankButton.GetComponentInChildren<UITexture>().MakePixelPerfect();
            CreateGuildButton.GetComponentInChildren<UITexture>().MakePixelPerfect();
        }
        refreshButton();
        // First request, for page 0 with an empty _attr. Its reply arrives while isNextPage is
        // still -1, so InitItemList does not move currentPage and ClearForCondition removes
        // nothing.
        WCFManager.SendToServer(this, "Guild_Group", "_loginKey", GameSystem.Self.LoginKey,
            "_page", currentPage, "_attr", string.Empty);
    }

    /// <summary>
    /// An empty LegionId means the player has no legion, so the three legion pages are disabled and
    /// the apply and create buttons are shown; otherwise the reverse holds. It is also the
    /// create-window callback, so the buttons change once a legion is created.
    /// </summary>
    public void refreshButton()
    {
        if (GameSystem.MainCityRefreshData.LegionId == string.Empty)
        {
            MyLegionButton.isEnabled = LegionMemberButton.isEnabled = LegionTecButton.isEnabled = false;
            ApplyForLegionButton.gameObject.SetActive(true);
            CreateGuildButton.gameObject.SetActive(true);
        }
        else
        {
            MyLegionButton.isEnabled = LegionMemberButton.isEnabled = LegionTecButton.isEnabled = true;
            ApplyForLegionButton.gameObject.SetActive(false);
            CreateGuildButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs when a drag ends. The bottom threshold grows by 1500 per page: with currentPage 0 the
    /// next page is asked for once clipRange.y drops below -736, and with currentPage 1 once it
    /// drops below -2236. Scrolling back above -295 asks for the previous page only when
    /// currentPage &gt; 1. The panel stays disabled until OnReceive enables it again, so no further
    /// drag can start another request meanwhile.
    /// </summary>
    void OnFinished()
    {
        UIPanel panel = DraggablePanel.GetComponent<UIPanel>();
        if (panel.clipRange.y < -(736 + currentPage * 1500))
        {
            // Next Page
            isNextPage = 1;
            WCFManager.SendToServer(this, "Guild_Group", "_loginKey", GameSystem.Self.LoginKey,
                "_page", currentPage + 1, "_attr", string.Empty);
            DraggablePanel.enabled = false;
        }
        else if (panel.clipRange.y > -295f && currentPage > 1)
        {
            // Previous Page
            isNextPage = 0;
            WCFManager.SendToServer(this, "Guild_Group", "_loginKey", GameSystem.Self.LoginKey,
                "_page", currentPage - 2, "_attr", string.Empty);
            DraggablePanel.enabled = false;
        }
    }

    /// <summary>
    /// When isHead is true this removes the first ten rows; when false it removes rows from the end
    /// until twenty remain.
    /// </summary>
    private void ClearPage(bool isHead)
    {
        if (isHead)
        {
            // clear head component
            for (int i = 0; i < 10; i++)
            {
                // Destroy only takes effect at the end of the frame, so the row is also detached
                // at once; otherwise GetChild(0) would return the same row on the next pass.
                Destroy(LegionGrid.transform.GetChild(0).gameObject);
                LegionGrid.transform.GetChild(0).parent = null;
            }
            UIPanel tempPanel = DraggablePanel.GetComponent<UIPanel>();
            // The clip range is raised by 1310 while the panel moves down by 1310. The clip window
            // keeps its place, and the rows left after the removal are offset by that amount.
            tempPanel.clipRange = new Vector4(tempPanel.clipRange.x, tempPanel.clipRange.y + 1310f,
                tempPanel.clipRange.z, tempPanel.clipRange.w);
            DraggablePanel.transform.localPosition = new Vector3(DraggablePanel.transform.localPosition.x, DraggablePanel.transform.localPosition.y - 1310f,
                DraggablePanel.transform.localPosition.z);
        }
        else
        {
            // clear tail component
            while (LegionGrid.transform.childCount > 20)
            {
                // Detaching matters here too: the deferred Destroy alone would not lower
                // childCount, and the loop would not end.
                Destroy(LegionGrid.transform.GetChild(LegionGrid.transform.childCount - 1).gameObject);
                LegionGrid.transform.GetChild(LegionGrid.transform.childCount - 1).parent = null;
            }
            UIPanel tempPanel = DraggablePanel.GetComponent<UIPanel>();
            // Mirror of the head case: the clip range moves down by 1310 and the panel moves up by
            // 1310.
            tempPanel.clipRange = new Vector4(tempPanel.clipRange.x, tempPanel.clipRange.y - 1310f,
                tempPanel.clipRange.z, tempPanel.clipRange.w);
            DraggablePanel.transform.localPosition = new Vector3(DraggablePanel.transform.localPosition.x, DraggablePanel.transform.localPosition.y + 1310f,
                DraggablePanel.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Dispatches on the name of the clicked object; names that match no case are ignored.
    /// </summary>
    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "MyLegionButton":
                UIManager.Change("MyLegionStage", this.gameObject);
                break;
            case "LegionMemberButton":
                UIManager.Change("LegionMemberStage", this.gameObject);
                break;
            case "LegionTecButton":
                UIManager.Change("LegionTechStage", this.gameObject);
                break;
            case "ApplyForLegionButton":
                // selectedLegionID is set only by clicking a row, so with no row clicked a prompt
                // is shown instead of the confirm dialog.
                if (selectedLegionID == string.Empty)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,210"));
                    return;
                }

                if (selectedLegionID == GameSystem.MainCityRefreshData.LegionId)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,185"));
                    return;
                }
                // Two-button confirm dialog; ApplyForLegion is its callback and sends the apply
                // request for the selected id.
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,152"), ButtonNum.TwoButton, ApplyForLegion, LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"));
                break;
            case "LegionRankButton":
                UIManager.Change("GuildLegionRankStage", this.gameObject, true);
                break;
            case "CreateGuildButton":
                Window_CreateLegion window_Create = UIManager.ShowWindow<Window_CreateLegion>("Window_CreateLegion");
                // refreshButton is called back when the window reports a new legion, which
                // switches the buttons to the member state.
                window_Create.OnCreateLegion += new Window_CreateLegion.CreateLegionDelegate(refreshButton);
                break;
            case "SearchButton":
                // An empty search box does nothing. Otherwise isNextPage goes to -1 so
                // ClearForCondition trims nothing, and page 0 is requested with the search text as
                // _attr.
                if(SearchLabel.text != string.Empty)
                {
                    IsInquiry = true;
                    isNextPage = -1;
                    WCFManager.SendToServer(this, "Guild_Group", "_loginKey", GameSystem.Self.LoginKey,
                        "_page", "0", "_attr", SearchLabel.text);
                }
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            default:
                break;
        }
    }

    private string selectedLegionID = string.Empty;
    private void ApplyForLegion()
    {
        WCFManager.SendToServer(this, "Guild_Group_Apply", "_loginKey", GameSystem.Self.LoginKey, "_groupId", selectedLegionID);
    }

    /// <summary>
    /// -1 marks the first load and searches; in that state neither InitItemList nor
    /// ClearForCondition changes currentPage or removes rows.
    /// </summary>
    private int isNextPage = -1; // next page = 1, previous page = 0

    /// <summary>
    /// Builds one row per child node of the reply table and passes attributes a to g to
    /// LegionListItem.SetData.
    /// </summary>
    private void InitItemList(XmlNode xn)
    {
        GameMask.DestoryMask();
        if (!IsInquiry)
        {
            if (isNextPage == 0)
            {
                // For a previous page, currentPage first drops by 2 so the row names start at the
                // requested page, and then rises by 1 further down. For example, from 3 it becomes
                // 1, the names start at player10, and it ends at 2.
                currentPage -= 2;
            }
            else if (isNextPage == 1)
            {
                currentPage++;
            }
            
            // Naming assumes ten rows per page, so page 2 gives player20, player21 and so on.
            int index = currentPage * 10; 
            foreach (XmlNode xn_2 in xn)
            {
                GameObject item_c = Instantiate(Resources.Load("Component/LegionListItem")) as GameObject;
                // Indexes below 10 are zero-padded, so 7 gives player07 while 12 gives player12.
                item_c.name = "player" + (index <= 9 ? "0" + index.ToString() : index.ToString());
                item_c.transform.parent = LegionGrid.transform;
                item_c.transform.localScale = Vector3.one;
                item_c.transform.localPosition = Vector3.zero;
                LegionListItem item = item_c.GetComponent<LegionListItem>();
                item.SetData(xn_2.Attributes["a"].Value, xn_2.Attributes["b"].Value, xn_2.Attributes["c"].Value 
                    , xn_2.Attributes["d"].Value, xn_2.Attributes["e"].Value, xn_2.Attributes["f"].Value, xn_2.Attributes["g"].Value);
                item.OnClickEvent += ListItemClicked;
                index++;
            }
            LegionGrid.Reposition();

            // The handler is added only while none is set, so repeated replies do not subscribe
            // OnFinished more than once.
            if (DraggablePanel.onDragFinished == null)
            {
                DraggablePanel.onDragFinished += OnFinished;
            }

            if (isNextPage == 0)
            {
                
                currentPage++;
            }
        }
        else
        {
            // Search results replace the whole list, and their names restart at player00.
            ClearList();

            int index = 0;
            foreach (XmlNode xn_2 in xn)
            {
                GameObject item_c = Instantiate(Resources.Load("Component/LegionListItem")) as GameObject;
                item_c.name = "player" + (index <= 9 ? "0" + index.ToString() : index.ToString());
                item_c.transform.parent = LegionGrid.transform;
                item_c.transform.localScale = Vector3.one;
                item_c.transform.localPosition = Vector3.zero;
                LegionListItem item = item_c.GetComponent<LegionListItem>();
                item.SetData(xn_2.Attributes["a"].Value, xn_2.Attributes["b"].Value, xn_2.Attributes["c"].Value
                    , xn_2.Attributes["d"].Value, xn_2.Attributes["e"].Value, xn_2.Attributes["f"].Value, xn_2.Attributes["g"].Value);
                item.OnClickEvent += ListItemClicked;
                index++;
            }
            LegionGrid.Reposition();
            // Clearing the handler stops OnFinished from paging while search results are shown.
            DraggablePanel.onDragFinished = null;
        }
    }

    private void ListItemClicked(params string[] param)
    {
        // param[0] is taken as the clicked row's legion id and becomes the target of the next
        // apply request.
        selectedLegionID = param[0];
    }

    /// <summary>
    /// Runs the same destroy-and-detach loop as ClearPage until the grid is empty.
    /// </summary>
    private void ClearList()
    {
        while(LegionGrid.transform.childCount > 0)
        {
            Destroy(LegionGrid.transform.GetChild(0).gameObject);
            LegionGrid.transform.GetChild(0).parent = null;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Guild_Group":
                // Rows are added first, then ClearForCondition trims the far end according to
                // isNextPage, and only after that is dragging enabled again.
                InitItemList(_result.GetTable(0));
                ClearForCondition();
                DraggablePanel.enabled = true;
                // The create fund from value 1 and the logos from table 2 are stored in GuildData
                // only while the fund is still 0. The logos go into LegionLogo in the order of the
                // table.
                if (GuildData.GetInstance().LegionCreateFund == 0)
                {
                    GuildData.GetInstance().LegionCreateFund = int.Parse(_result.GetValue(1));
                    int logoIndex = 0;
                    foreach (XmlNode logoNode in _result.GetTable(2))
                    {
                        GuildData.GetInstance().LegionLogo[logoIndex] = logoNode.Attributes["a"].Value;
                        logoIndex++;
                    }
                }
                break;
            case "Guild_Group_Apply":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,138"));
                break;
        }
    }

    /// <summary>
    /// After a next page, the first ten rows are removed only when currentPage &gt; 1, that is from
    /// the third loaded page on; with pages 0 to 2 loaded, page 0 goes. The grid is repositioned
    /// afterwards to close the gap. After a previous page, the grid is repositioned first and then
    /// rows past twenty are removed from the end.
    /// </summary>
    private void ClearForCondition()
    {
        if (isNextPage == 1)
        {
            if (currentPage > 1)
            {
                ClearPage(true);
            }
            LegionGrid.Reposition();
        }
        else if (isNextPage == 0)
        {
            LegionGrid.Reposition();
            ClearPage(false);
        }
    }
}
