/*
 * Friend list screen with a search mode. Start fills the static texts and textures, shows the
 * currency label and requests Friend_My; that reply fills the grid with one UnionHeroItem per row
 * and preselects the first. A search sends Friend_Info and sets IsFindPage, which turns the delete
 * button into an add button and shows only the found player. Friend_Add or Back leaves that mode,
 * clears the grid and reloads the list. _selectedPlayerID and _selectedPlayerNick hold the row
 * that note, delete and add act on; row clicks, AddItem for row 0 and RemoveSelected set them.
 */
using System;
using CommonTool;
using CommonTool.Xml;
using UnityEngine;
using Debug = CommonTool.LogSystem;
using CommonTool.LangShared;

public class UnionListStage : StageBase
{
    #region 脚本编辑器
    public UIGrid Grid;
    public GameObject NoteButton;
    public GameObject DelUnionButton;
    public UILabel GoldLabelEdit;
    public UILabel UnionNumLabel;
    public UILabel NoUnionLabel;
    public UIInput Input;
    public UITexture TitleTexture;
    public UITexture DelUnion;
    public UITexture NoteUnion;
    public UILabel InputLabel;
    #endregion

    private string _selectedPlayerID;           //选中的玩家ID
    private string _selectedPlayerNick;
    private bool _isFindStage = false;
    /// <summary>
    /// True when the last loaded friend list had rows; the IsFindPage setter uses it to decide
    /// whether the note and delete buttons show.
    /// </summary>
    private bool _delButton = false;
    public bool IsFindPage
    {
        get { return _isFindStage; }
        set
        {
            _isFindStage = value;
            // In find mode the delete button always shows, relabelled as add, while the note
            // button keeps its friend-list state. Leaving find mode restores the delete label and
            // lets both buttons follow _delButton.
            if (_isFindStage)
            {
                DelUnion.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "add");
                DelUnion.MakePixelPerfect();
                DelUnionButton.SetActive(true);
                NoteButton.SetActive(_delButton);
            }
            else
            {
                DelUnion.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "delunion");
                DelUnion.MakePixelPerfect();
                DelUnionButton.SetActive(_delButton);
                NoteButton.SetActive(_delButton);
            }
        }
    }

    void Start()
    {
        //初始化字词
        InputLabel.text = LanguageManager.GetLanguage("100,004");
        NoUnionLabel.text = LanguageManager.GetLanguage("100,010");
        //初始化按钮文理
        Texture t1 = TextureManager.GetTexture(EnumTextureType.TitleWord, "unionlist");
        TitleTexture.mainTexture = t1;
        Texture t2 = TextureManager.GetTexture(EnumTextureType.BtnWord, "delunion");
        DelUnion.mainTexture = t2;
        Texture t3 = TextureManager.GetTexture(EnumTextureType.BtnWord, "chat");
        NoteUnion.mainTexture = t3;
        // Pixel-perfect resizing is applied only for Korean; other languages keep the textures at
        // their layout size.
        if (LanguageManager.IsKorea)
        {
            NoteUnion.MakePixelPerfect();
            DelUnion.MakePixelPerfect();
            TitleTexture.MakePixelPerfect();
        }
        //请求玩家信息
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitGoldLabelEdit();
        }
        //请求好友列表
        ReqFriendList();
        GameMask.DestoryMask();
    }

    private void ReqFriendList()
    {
        WCFManager.SendToServer(this, "Friend_My", "_loginKey", GameSystem.Self.LoginKey);
    }
    
    /// <summary>
    /// 初始化货币界面
    /// </summary>
    private void InitGoldLabelEdit()
    {
        // The label shows the player's FriendShip value after the localized caption.
        GoldLabelEdit.text = LanguageManager.GetLanguage("000,001") + ": " + GameSystem.Self.FriendShip;
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "FindBgButton":
                // An empty search box shows a prompt and sends nothing.
                if (string.IsNullOrEmpty(Input.text))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,008"));
                    return;
                }

                WCFManager.SendToServer(this, "Friend_Info",
                    "_playerId", Input.text);
                break;
            case "NoteButton":
                if (!string.IsNullOrEmpty(_selectedPlayerID))
                {
                    Win_UnionNote win = UIManager.ShowWindow<Win_UnionNote>("Win_UnionNote");
                    if (win != null)
                        win.SetInfo(_selectedPlayerID, _selectedPlayerNick);
                }
                break;
            case "DelUnionButton":
                if (!string.IsNullOrEmpty(_selectedPlayerID))
                {
                    // In find mode this button adds the found player at once. In list mode it
                    // first asks for confirmation, and DeleteUnion sends the removal only when the
                    // prompt's callback runs.
                    if (IsFindPage)
                    {
                        WCFManager.SendToServer(this, "Friend_Add",
                            "_loginKey", GameSystem.Self.LoginKey,
                            "_playerId", _selectedPlayerID,
                            "_battleHelped", "0");
                        return;
                    }
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,006"), ButtonNum.TwoButton, DeleteUnion);
                }
                break;
            case "UnionListButton":
                UIManager.Change("UnionListStage", gameObject, true);
                break;
            case "ReturnButton":
                Back();
                break;
        }
    }

    public override void Back()
    {
        // In find mode, Back only returns to the friend list and reloads it; a second Back leaves
        // the screen.
        if (IsFindPage)
        {
            IsFindPage = false;
            ResetGrid();
            ReqFriendList();
        }
        else
            UIManager.Back();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
  
        switch (_method)
        {
            case "Player_Info":     //刷新玩家信息
                InitGoldLabelEdit();
                break;
            case "Friend_My":
                // Values 0 and 1 are shown as "caption: v0/v1", and table 2 holds the friend rows.
                UnionNumLabel.text = string.Format("{0}: {1}/{2}", LanguageManager.GetLanguage("100,005"), _result.GetValue(0), _result.GetValue(1));
                XmlNode _table = _result.GetTable(2);
                LoadItemList(_table);
                break;
            case "Friend_Remove":
                RemoveSelected();
                break;
            case "Friend_Info":
                IsFindPage = true;
                ResetGrid();
                // The search text serves both as the player ID and as the number shown on the row.
                // The other fields come from reply values 1, 9, 0, 6, 7 and 10, and value 6 must
                // parse as an integer.
                AddItem(0, Input.text, _result.GetValue(1), _result.GetValue(9), _result.GetValue(0), Input.text, Convert.ToInt32(_result.GetValue(6)), _result.GetValue(7), _result.GetValue(10));
                // The scroll panel is taken from the grid's parent; resetting its position brings
                // the single result into view.
                UIDraggablePanel dp = Grid.transform.parent.GetComponent<UIDraggablePanel>();
                dp.ResetPosition();
                Grid.Reposition();
                break;
            case "Friend_Add":
                Input.text = string.Empty;
                IsFindPage = false;
                ResetGrid();
                ReqFriendList();
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,007"));
                break;
        }
    }

    private void ResetGrid()
    {
        // Children are destroyed from the last index down, so the indices still to visit stay
        // valid even if a destroy detaches a child at once.
        for (int i = Grid.transform.childCount - 1; i >= 0; --i)
        {
            NGUITools.Destroy(Grid.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Removes the first selected row and moves the selection to the first other row of the same
    /// array. For rows A, B, C with B selected, B is destroyed and A becomes selected; with A
    /// selected, B does. If the removed row was the only one, both selection fields stay empty.
    /// Returns whether a row was removed.
    /// </summary>
    private bool RemoveSelected()
    {
        bool isDel = false;
        if (!string.IsNullOrEmpty(_selectedPlayerID))
        {
            UnionHeroItem[] itemlist = Grid.gameObject.GetComponentsInChildren<UnionHeroItem>();
            int i = -1;
            int j = 0;
            foreach (UnionHeroItem info in itemlist)
            {
                if (info.IsSelected)
                {
                    i = j;
                    NGUITools.Destroy(info.gameObject);
                    isDel = true;
                    _selectedPlayerID = string.Empty;
                    _selectedPlayerNick = string.Empty;
                    break;
                }
                ++j;
            }
            if (isDel)
            {
                j = 0;
                foreach (UnionHeroItem info in itemlist)
                {
                    if (j != i)
                    {
                        _selectedPlayerID = info.PlayerId;
                        _selectedPlayerNick = info.PlayerName;
                        info.IsSelected = true;
                        break;
                    }
                    ++j;
                }
                Grid.Reposition();
            }
        }
        return isDel;
    }

    private void DeleteUnion()
    {
        if (!string.IsNullOrEmpty(_selectedPlayerID))
        {
            WCFManager.SendToServer(this, "Friend_Remove", "_loginKey", GameSystem.Self.LoginKey,
                                    "_playerId", _selectedPlayerID);
        }
    }

    /// <summary>
    /// 刷新item列表
    /// </summary>
    /// <param name="_table"></param>
    private void LoadItemList(XmlNode _table)
    {
        // Rows are appended without clearing the grid; callers that reload call ResetGrid first.
        if (_table.ChildNodes.Count > 0)
        {
            _delButton = true;
            NoteButton.SetActive(true);
            DelUnionButton.SetActive(true);
            NoUnionLabel.gameObject.SetActive(false);
            int i = 0;
            foreach (XmlNode node in _table)
            {
                // Attribute a serves as both player ID and shown number, k as the frame code; g
                // must parse as an integer.
                AddItem(i++, node.Attributes["a"].Value, node.Attributes["b"].Value, node.Attributes["c"].Value, node.Attributes["d"].Value,
                    node.Attributes["a"].Value, Convert.ToInt32(node.Attributes["g"].Value), node.Attributes["f"].Value, node.Attributes["k"].Value);
            }
            Grid.Reposition();
        }
        else
        {
            _delButton = false;
            NoteButton.SetActive(false);
            DelUnionButton.SetActive(false);
            NoUnionLabel.gameObject.SetActive(true);
        }
    }

    private void AddItem(int index, string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win, string frameCode)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
        // Indices 0 to 9 are padded to two digits, e.g. 5 gives "icon05" and 12 gives "icon12".
        obj.name = "icon" + (index <= 9 ? "0" + index : index.ToString());
        obj.transform.parent = Grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        UnionHeroItem info = obj.GetComponent<UnionHeroItem>();
        if (info != null)
        {
            info.OnSelectClickEvent += info_OnSelectClickEvent;
            info.OnIconClickEvent += info_OnIconClickEvent;
            // Row 0 becomes selected and sets the selected player, so every reload or search
            // starts with the first row chosen.
            if (index == 0)
            {
                _selectedPlayerID = playerID;
                _selectedPlayerNick = name;
                info.IsSelected = true;
            }
            // The win value is shown with a percent sign appended.
            info.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win + "%", frameCode);
        }
        // Rows from index 11 on have their first child object hidden.
        if (index > 10)
        {
            obj.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// paras holds the row's player ID first and its name second.
    /// </summary>
    void info_OnSelectClickEvent(params string[] paras)
    {
        _selectedPlayerID = paras[0];
        _selectedPlayerNick = paras[1];
    }

    void info_OnIconClickEvent(params string[] paras)
    {
        // Opens the player info screen for the clicked row, setting PlayerID only when the change
        // returns the new stage.
        UnionInfoStage u = UIManager.Change<UnionInfoStage>("UnionInfoStage", gameObject, true);
        if (u != null)
            u.PlayerID = paras[0];
    }
}
