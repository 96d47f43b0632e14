/*
 * Screen of pending friend requests, loaded page by page. Start requests page 0 of
 * Friend_WaitApprove and hooks the scroll panel's page-down callback to request later pages under
 * a loading mask; each reply appends rows and selects the first row of that page. Accepting or
 * rejecting sends a request for _playerID, and the reply removes the selected row, selects another
 * and clears the new-data flags. An accept refused with "Friend.Full" opens the VIP prompt instead
 * of the usual error handling.
 */
using System;
using CommonTool;
using CommonTool.Xml;
using CommonTool.LangShared;
using UnityEngine;
using Debug = CommonTool.LogSystem;

public class UnionStage : StageBase
{
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public GameObject AgreeButton;
    public GameObject DelButton;
    public UILabel GoldLabelEdit;
    public UILabel NoUnionLabel;
    public UITexture AgreeTexture;
    public UITexture DelTexture;
    public UITexture UnionListTexture;
    public UITexture TitleTexture;
    /// <summary>
    /// Player ID of the selected request; the accept and reject buttons act on it. It is empty when
    /// nothing is selected.
    /// </summary>
    private string _playerID;

    void Start()
    {
        //初始化字词
        NoUnionLabel.text = LanguageManager.GetLanguage("100,003");
        //初始化按钮文理
        Texture tag = TextureManager.GetTexture(EnumTextureType.BtnWord, "agree");
        AgreeTexture.mainTexture = tag;
        Texture tdl = TextureManager.GetTexture(EnumTextureType.BtnWord, "del");
        DelTexture.mainTexture = tdl;
        Texture t2ul = TextureManager.GetTexture(EnumTextureType.BtnWord, "unionlist");
        UnionListTexture.mainTexture = t2ul;
        Texture tTitleul = TextureManager.GetTexture(EnumTextureType.TitleWord, "unionapply");
        TitleTexture.mainTexture =tTitleul ;
        // Pixel-perfect resizing is applied only for Korean.
        if (LanguageManager.IsKorea)
        {
            AgreeTexture.MakePixelPerfect();
            DelTexture.MakePixelPerfect();
            UnionListTexture.MakePixelPerfect();
            TitleTexture.MakePixelPerfect();
        }
        //请求玩家信息
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitGoldLabelEdit();
        }
        #region
        UIDraggablePanelExtension uie = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
        // The panel extension calls this with the next page index. The mask created here is
        // removed in LoadItemList when the page arrives.
        uie.OnPageDown = pagerIndex =>
        {
            GameMask.CreateMask();
            WCFManager.SendToServer(this, "Friend_WaitApprove", "_loginKey", GameSystem.Self.LoginKey,
                                    "_page", pagerIndex);
        };
        #endregion
        // The first page is requested with the string "0"; later pages use the index the extension
        // passes.
        WCFManager.SendToServer(this, "Friend_WaitApprove", "_loginKey", GameSystem.Self.LoginKey, "_page", "0");
    }

    /// <summary>
    /// 初始化货币界面
    /// </summary>
    private void InitGoldLabelEdit()
    {
        GoldLabelEdit.text = LanguageManager.GetLanguage("000,001") + " : " + GameSystem.Self.FriendShip;
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "AgreeButton":
                if (!string.IsNullOrEmpty(_playerID))
                {
                    WCFManager.SendToServer(this, "Friend_Accept", "_loginKey", GameSystem.Self.LoginKey, "_playerId", _playerID);
                }
                break;
            case "DelButton":
                if (!string.IsNullOrEmpty(_playerID))
                {
                    WCFManager.SendToServer(this, "Friend_WaitApprove_Remove", "_loginKey", GameSystem.Self.LoginKey, "_playerId", _playerID);
                }
                break;
            case "UnionListButton":
                UIManager.Change("UnionListStage", gameObject, true);
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        if (_method.Equals("Friend_Accept"))
        {
            // Only this error on Friend_Accept opens the VIP prompt, after the mask is removed.
            // Any other error, and any error from another method, goes to the base handler.
            if (_errorDetail.Equals("Friend.Full"))
            {
                GameMask.DestoryMask();
                Window_VIPPrompt win = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                win.Obj_CurrentStage = gameObject;
                win.GetPromoptInfo(VIPPromoptEnum.AgreeFriendRequest);
            }
            else
                base.HandleErrorFromServer(_method, _errorDetail);
        }
        else
            base.HandleErrorFromServer(_method, _errorDetail);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Player_Info":     //刷新玩家信息
                InitGoldLabelEdit();
                break;
            case "Friend_WaitApprove":
                XmlNode _table = _result.GetTable(2);
                LoadItemList(_table);
                break;
            case "Friend_Accept":
                RemoveSelected();
                // After a request is answered, both the player's and the main city's new-data
                // flags are cleared.
                GameSystem.Self.NewData = false;
                GameSystem.MainCityRefreshData.NewData = false;
                // Player_Info is requested again so that its reply refreshes the currency label.
                WCFManager.SendToServer(this, "Player_Info", "_loginKey", GameSystem.Self.LoginKey);
                break;
            case "Friend_WaitApprove_Remove":
                RemoveSelected();
                GameSystem.Self.NewData = false;
                GameSystem.MainCityRefreshData.NewData = false;
                break;
        }
    }

    /// <summary>
    /// Works like the friend list's selection logic: the first selected row is destroyed and the
    /// first other row of the array becomes selected. For example, with rows A and B and A
    /// selected, B takes over. When no row is left to select, _playerID stays empty and both action
    /// buttons are hidden. Returns whether a row was removed.
    /// </summary>
    private bool RemoveSelected()
    {
        bool isDel = false;
        if (!string.IsNullOrEmpty(_playerID))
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
                    _playerID = string.Empty;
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
                        _playerID = info.PlayerId;
                        info.IsSelected = true;
                        break;
                    }
                    ++j;
                }
                if (string.IsNullOrEmpty(_playerID))
                {
                    AgreeButton.gameObject.SetActive(false);
                    DelButton.gameObject.SetActive(false);
                }
                Grid.Reposition();
            }
        }
        return isDel;
    }

    private void LoadItemList(XmlNode _table)
    {
        // The mask from a page request is removed whether or not the page has rows.
        GameMask.DestoryMask();
        if (_table.ChildNodes.Count > 0)
        {
            AgreeButton.gameObject.SetActive(true);
            DelButton.gameObject.SetActive(true);
            NoUnionLabel.gameObject.SetActive(false);
            int i = 0;
            // i restarts at 0 for every reply, so the first row of each loaded page takes the
            // selection, and row names repeat across pages.
            foreach (XmlNode node in _table)
            {
                // Attribute a is passed as both player ID and shown number, and i as the frame
                // code; g must parse as an integer.
                AddItem(i, node.Attributes["a"].Value, node.Attributes["b"].Value, node.Attributes["c"].Value,
                    node.Attributes["d"].Value, node.Attributes["a"].Value, Convert.ToInt32(node.Attributes["g"].Value), node.Attributes["f"].Value, node.Attributes["i"].Value);
                ++i;
            }
            Grid.Reposition();
        }
        else
        {
            // An empty reply sets IsEmpty on the panel extension; the buttons and the empty label
            // keep their current state.
            DraggablePanel.GetComponent<UIDraggablePanelExtension>().IsEmpty = true;
        }
    }

    private void AddItem(int index, string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win, string frameCode)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
        // The index is padded to two digits below 10: 3 gives "icon03", 11 gives "icon11".
        obj.name = "icon" + (index <= 9 ? "0" + index : index.ToString());
        obj.transform.parent = Grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
        UnionHeroItem info = obj.GetComponent<UnionHeroItem>();
        if (info != null)
        {
            // Row 0 sets _playerID, so a page that has rows always has a selection once it is
            // loaded.
            if (index == 0)
            {
                _playerID = playerID;
                info.IsSelected = true;
            }
            // The win value is passed unchanged, without a percent sign.
            info.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win, frameCode);
            info.OnSelectClickEvent += info_OnSelectClickEvent;
            info.OnIconClickEvent += info_OnIconClickEvent;
        }
        // Rows from index 11 on hide their first child.
        if (index > 10)
        {
            obj.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void info_OnSelectClickEvent(params string[] paras)
    {
        // paras[0] is the clicked row's player ID.
        _playerID = paras[0];
    }

    void info_OnIconClickEvent(params string[] paras)
    {
        // Opens the player info screen and sets its PlayerID when the new stage is returned.
        UnionInfoStage u = UIManager.Change<UnionInfoStage>("UnionInfoStage", gameObject, true);
        if(u!=null)
            u.PlayerID = paras[0];
    }
}
