/*
 * Shows a searchable, paged list of legions that the player can pick from to apply to, or create a
 * new one. Start asks for page 0 with "Guild_Group"; scrolling down asks for further pages, and
 * each reply is added to the grid by InitItemList. NeedClearList decides whether a reply replaces
 * the grid or appends to it, and attrString holds the search text sent with every page request. A
 * clicked row stores its legion ID, which ApplyForLegion sends after the player confirms.
 */
using UnityEngine;
using CommonTool.Xml;
using CommonTool.WebService;

public class NewLegionApplyForStage : StageBase
{
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public UILabel Label_Search;
    public UILabel Label_Dummy;

    public UITexture Texture_Title;
    public UITexture Texture_ButtonApplyFor;
    public UITexture Texture_ButtonCreateLegion;

    private bool IsInquiry = false;//是否正在查询
    private bool NeedClearList = true;//请求获取列表时，需要清空列表
    private string selectedLegionID;
    /// <summary>
    /// Create-legion window opened from this stage; its OnCreateLegion event switches to
    /// NewMyLegionStage.
    /// </summary>
    private Window_CreateLegion _win;

    /// <summary>
    /// Running row count, used to give each new row an increasing name.
    /// </summary>
    private int listIndex;

    /// <summary>
    /// Search text sent with every page request, so paging keeps the current filter.
    /// </summary>
    private string attrString = string.Empty;
    private void Start()
    {
        Label_Dummy.text = LanguageManager.GetLanguage("300,139");
        if (!LanguageManager.IsCn)
        {
            Texture_ButtonApplyFor.MakePixelPerfect();
            Texture_ButtonCreateLegion.MakePixelPerfect();
            Texture_Title.MakePixelPerfect();
        }
        DraggablePanel.specalType = 2; //DraggablePanel.specalType类型当DraggablePanel的item列表数据不够时，DraggablePanel不会出现滑动效果，1当panel内容的highi大于item的相加的高+padding类型，2不管如何都会出现滑动效果
        // Later pages are asked for with the current filter; NeedClearList is false by then, so
        // their rows are appended.
        DraggablePanel.GetComponent<UIDraggablePanelExtension>().OnPageDown = delegate(int pageIndex)
        {
            WCFManager.SendToServer(this, "Guild_Group", new object[] {
                "_loginKey", GameSystem.Self.LoginKey,
                "_page",pageIndex.ToString(),
				"_attr",attrString
			});
        };
        WCFManager.SendToServer(this, "Guild_Group", new object[] {
            "_loginKey", GameSystem.Self.LoginKey,
            "_page","0",
			"_attr",attrString
		});
    }
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ButtonSearch":
                // A new search must replace the list instead of appending to it.
                NeedClearList = true;
                attrString = Label_Search.text;
                WCFManager.SendToServer(this, "Guild_Group", new object[] {
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_page","0",
					"_attr",attrString
				});
                break;
            case "ButtonApplyFor":
                if (string.IsNullOrEmpty(selectedLegionID))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,210"));
                }
                else
                {
                    // Asks for confirmation first; ApplyForLegion runs only from the confirm
                    // button.
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,152"),
                        ButtonNum.TwoButton,
                        new DelegateButtonSureClick(ApplyForLegion),
                        LanguageManager.GetLanguage("200,012"), LanguageManager.GetLanguage("200,093"), false);
                }
                break;
            case "ButtonCreateLegion":
                _win = UIManager.ShowWindow<Window_CreateLegion>("Window_CreateLegion");
                _win.OnCreateLegion += LegionOnCreate;
                break;
            case "ButtonBack":
                UIManager.Back();
                break;
        }
    }

    private void LegionOnCreate()
    {
        UIManager.Change("NewMyLegionStage", this.gameObject, false);
    }

    private void ApplyForLegion()
    {
        WCFManager.SendToServer(this, "Guild_Group_Apply", new object[] {
            "_loginKey", GameSystem.Self.LoginKey,
            "_groupId", selectedLegionID
        });
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        if (_method == "Guild_Group")
        {
            InitItemList(_result.GetTable(0));
            // A fund of 0 is taken to mean it has not been loaded, so the fund (value 1) and logo
            // list (table 2) are read once and ignored in later replies.
            if (GuildData.GetInstance().LegionCreateFund == 0)
            {
                GuildData.GetInstance().LegionCreateFund = int.Parse(_result.GetValue(1));
                int resultIndex = 0;
                foreach (XmlNode xn in _result.GetTable(2))
                {
                    GuildData.GetInstance().LegionLogo[resultIndex] = xn.Attributes["a"].Value;
                    resultIndex++;
                }
            }
        }
        else if (_method == "Guild_Group_Apply")
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,138"));
        }
    }
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        GameMask.DestoryMask();
        // A failed list request drops the search filter, so the next page request uses an empty
        // filter.
        if (_method == "Guild_Group")
        {
            attrString = string.Empty;
        }
        UIManager.ShowSystemPromptWindow(_errorDetail);
    }

    void InitItemList(XmlNode xn)
    {
        if (NeedClearList)
        {
            // A replacing reply restarts row numbering and empties the grid before adding rows.
            listIndex = 0; ClearList();
            DraggablePanel.ResetPosition();
        }
        foreach (XmlNode item in xn)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Component/ListItem_NewLegionApplyFor"));
            // Rows are named with a three-digit zero-padded index, e.g. index 7 gives "legion007".
            go.name = "legion" + listIndex.ToString().PadLeft(3, '0');
            go.transform.parent = Grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            ListItem_NewLegionApplyFor liData = go.GetComponent<ListItem_NewLegionApplyFor>();
            liData.SetData(item);
            liData.OnClickEvent += ListItemClicked;
            listIndex++;
        }

        Grid.Reposition();
        
        // Reset again after Reposition so a replaced list starts at the top of its new content.
        if (NeedClearList)
            DraggablePanel.ResetPosition();
        NeedClearList = false;
    }
    void ListItemClicked(params string[] param)
    {
        // param[0] is the ID that the row passed to its click event, and ButtonApplyFor sends it.
        selectedLegionID = param[0];
    }
    void ClearList()
    {
        while (Grid.transform.childCount > 0)
        {
            // DestroyObject only takes effect at the end of the frame, so the child is also
            // detached; otherwise childCount would not drop and the loop would never end.
            DestroyObject(Grid.transform.GetChild(0).gameObject);
            Grid.transform.GetChild(0).parent = null;
        }
    }
}
