/*
 * Tab that lists pending friend requests and lets the player accept or reject the selected one.
 * Start sets up the labels, textures and badge, makes sure player info is loaded and requests page
 * "0". It also gives the panel's paging extension a callback that requests each later page.
 * _playerID holds the current selection: AddItem and item clicks set it, and Agree and Del send it
 * to the server. When an accept or remove reply arrives, RemoveSelected destroys the selected item
 * and moves the selection to another one, and the request badge goes down by one but never below
 * zero.
 */
using UnityEngine;
using CommonTool.Xml;

public class TencentUnionStage : StageBase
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

    public UIImageButton ButtonOne;

    public UIImageButton ButtonTwo;

    public UILabel ButtonOneLabel;

    public UILabel ButtonTwoLabel;

    public GameObject FriendNum;

    public UILabel Label_FriendNum;

    string _playerID;

    // Use this for initialization
    void Start()
    {
        NoUnionLabel.text = LanguageManager.GetLanguage("100,003");
        // ButtonTwo is disabled to mark this tab as the current one.
        ButtonTwo.isEnabled = false;
        ButtonOneLabel.text = LanguageManager.GetLanguage("100,171");
        ButtonTwoLabel.text = LanguageManager.GetLanguage("100,172");

        AgreeTexture.mainTexture= TextureManager.GetTexture(EnumTextureType.BtnWord, "agree");
        DelTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "del");
        UnionListTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "unionlist");
        CommonUntils.SetBtnTips(GameSystem.MainCityRefreshData.FriendRequest, FriendNum, Label_FriendNum);

        // For Korean, the word textures are resized to their native pixel size.
        if (LanguageManager.IsKorea)
        {
            AgreeTexture.MakePixelPerfect();
            DelTexture.MakePixelPerfect();
            UnionListTexture.MakePixelPerfect();
        }

        // If SentToServerPlayInfo returns false, the label is filled now; otherwise the
        // Player_Info reply fills it in OnReceive.
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitGoldLabelEdit();
        }

        UIDraggablePanelExtension pagle = DraggablePanel.GetComponent<UIDraggablePanelExtension>();
        // The extension calls this with the next page number after a drag, and the mask stays up
        // until the reply arrives.
        pagle.OnPageDown = new PageDown((pageIndex) =>
            {
                GameMask.CreateMask();
                WCFManager.SendToServer(this, "Friend_WaitApprove",
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_page", pageIndex);
            });

        WCFManager.SendToServer(this, "Friend_WaitApprove",
            "_loginKey", GameSystem.Self.LoginKey,
            "_page", "0");
    }

    private void InitGoldLabelEdit()
    {
        // Shows the friendship points as a localized caption, " : ", then the number.
        GoldLabelEdit.text = LanguageManager.GetLanguage("000,001") + " : " + GameSystem.Self.FriendShip.ToString();
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "AgreeButton":
                // With no selection, the click does nothing and no request is sent.
                if (!string.IsNullOrEmpty(_playerID))
                {
                    WCFManager.SendToServer(this, "Friend_Accept",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_playerId", _playerID);
                }
                break;
            case "DelButton":
                if (!string.IsNullOrEmpty(_playerID))
                {
                    WCFManager.SendToServer(this, "Friend_WaitApprove_Remove",
                        "_loginKey", GameSystem.Self.LoginKey,
                        "_playerId", _playerID);
                }
                break;
            case "ButtonOne":
                UIManager.Change("TencentFriendStage", this.gameObject, false);
                break;
            case "UnionListButton":
                UIManager.Change("UnionListStage", this.gameObject, true);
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

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Player_Info":
                InitGoldLabelEdit();
                break;
            case "Friend_WaitApprove":
                // Only the third table of the reply is used for the item list.
                XmlNode table = _result.GetTable(2);
                LoadItemList(table);
                break;
            case "Friend_Accept":
                // The local list is updated only after the server confirms; the badge count goes
                // down only if an item was actually removed.
                bool isSuccess = RemoveSelected();
                GameSystem.Self.NewData = false;
                GameSystem.MainCityRefreshData.NewData = false;
                if (isSuccess)
                {
                    GameSystem.MainCityRefreshData.FriendRequest -= 1;
                    if (GameSystem.MainCityRefreshData.FriendRequest < 0)
                    {
                        GameSystem.MainCityRefreshData.FriendRequest = 0;
                    }
                    CommonUntils.SetBtnTips(GameSystem.MainCityRefreshData.FriendRequest, FriendNum, Label_FriendNum);
                }
                // After an accept, player info is requested again so the friendship points label
                // is refreshed through the Player_Info case.
                WCFManager.SendToServer(this, "Player_Info", "_loginKey", GameSystem.Self.LoginKey);
                break;
            case "Friend_WaitApprove_Remove":
                bool isSuccess2 = RemoveSelected();
                GameSystem.Self.NewData = false;
                GameSystem.MainCityRefreshData.NewData = false;
                if (isSuccess2)
                {
                    GameSystem.MainCityRefreshData.FriendRequest -= 1;
                    if (GameSystem.MainCityRefreshData.FriendRequest < 0)
                    {
                        GameSystem.MainCityRefreshData.FriendRequest = 0;
                    }
                    CommonUntils.SetBtnTips(GameSystem.MainCityRefreshData.FriendRequest, FriendNum, Label_FriendNum);
                }
                break;
        }
    }

    /// <summary>
    /// Destroys the selected UnionHeroItem and selects another item, and returns whether anything
    /// was removed. The item array is taken before the destroy, so the second pass skips the
    /// destroyed item by index. For example, with items A, B and C and B selected, _id is 1 and A
    /// becomes selected. If A was selected, _id is 0 and B becomes selected. If only one item
    /// existed, _playerID stays empty and the Agree and Del buttons are hidden.
    /// </summary>
    private bool RemoveSelected()
    {
        bool success = false;
        if (!string.IsNullOrEmpty(_playerID))
        {
            UnionHeroItem[] _itemGrid = Grid.gameObject.GetComponentsInChildren<UnionHeroItem>();
            int _id = -1;
            int _index = 0;
            foreach (UnionHeroItem item in _itemGrid)
            {
                if (item.IsSelected)
                {
                    _id = _index;
                    NGUITools.Destroy(item.gameObject);
                    success = true;
                    _playerID = string.Empty;
                    break;
                }
                _index++;
            }
            if (success)
            {
                _index = 0;
                foreach (UnionHeroItem item in _itemGrid)
                {
                    if (_index != _id)
                    {
                        _playerID = item.PlayerId;
                        item.IsSelected = true;
                        break;
                    }
                    _index++;
                }
                if (string.IsNullOrEmpty(_playerID))
                {
                    AgreeButton.gameObject.SetActive(false);
                    DelButton.gameObject.SetActive(false);
                }
                Grid.Reposition();
            }
        }
        return success;
    }

    private void LoadItemList(XmlNode table)
    {
        GameMask.DestoryMask();
    }

    private void AddItem(int index, string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win,string frameCode)
    {
        GameObject prefab = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
        // Names are padded to two digits so they sort in order, for example 3 gives "icon03" and
        // 12 gives "icon12".
        prefab.name = "icon" + (index <= 9 ? "0" + index.ToString() : index.ToString());
        prefab.transform.parent = Grid.transform;
        prefab.transform.localScale = Vector3.one;
        prefab.transform.localPosition = Vector3.zero;
        UnionHeroItem itemInfo = prefab.GetComponent<UnionHeroItem>();
        if (itemInfo != null)
        {
            // The first item is selected by default so Agree and Del have a target right away.
            if (index == 0)
            {
                _playerID = playerID;
                itemInfo.IsSelected = true;
            }
            itemInfo.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win, frameCode);
            itemInfo.OnSelectClickEvent += new ListItemClick(info_OnSelectClickEvent);
            itemInfo.OnIconClickEvent += new ListItemClick(info_OnIconClickEvent);
        }
        // For indexes above 10 the first child is hidden; the paging extension requests another
        // page only when the last item's first child is active.
        if (index > 10)
        {
            prefab.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void info_OnSelectClickEvent(params string[] paras)
    {
        // The first parameter becomes the player ID that Agree and Del send.
        _playerID = paras[0];
    }

    private void info_OnIconClickEvent(params string[] paras)
    {
        UnionInfoStage stage = UIManager.Change<UnionInfoStage>("UnionInfoStage", this.gameObject, true);
        if (stage != null)
        {
            // Setting PlayerID sends the Friend_Info request on the new stage.
            stage.PlayerID = paras[0];
        }
    }
}
