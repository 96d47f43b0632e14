/*
 * Server picker. Init clears the previous choice, downloads the XML server list, and builds a
 * fixed top row for the current and recommended servers plus a grid of selectable entries. The
 * Select fields carry the chosen server, and Btn_Sure copies them into DataManager's last-login
 * fields and the QuickLoginPanel display before returning to it. Login takes a JSON payload,
 * stores its profile and clan fields, and sends one Passport_LoginUseEmail request at a time. Its
 * reply stores the login key and player id and switches to MainCityDynamic.
 */
using LitJson;
using System;
using System.Collections;
using CommonTool.Xml;
using CommonTool.Xml.Api;
using UnityEngine;
using Random = UnityEngine.Random;

public class SelectServerPanel : StageBase
{
    public UIGrid Grid_ServerList;
    /// <summary>
    /// Btn_Sure reads these fields, and an empty SelectServerAddress means nothing was chosen.
    /// ResetData clears them all.
    /// </summary>
    public string SelectServerAddress = string.Empty;
    public string SelectServerCode;
    public string SelectServerName;
    public int SelectServerType;
    public string SelectPPkey = string.Empty;
    public string SelectUMenKey = string.Empty;
    public GameObject QuickLogin;
    public GameObject Btn_Return;
    public GameObject Btn_Sure;
    public string FenrolinString = string.Empty;

    /// <summary>
    /// Replaced by ResetData on each Init, so reopening the panel does not append to rows from an
    /// earlier download.
    /// </summary>
    private ServerItemCollection serverList = new ServerItemCollection(1);

    // Use this for initialization
    void Start()
    {
		
    }

    public override void Init()
    {
        base.Init();
        this.ResetData();
        this.InitServerList();
    }

    #region Private

    private void InitServerList()
    {
        GameMask.CreateMask();
        this.StartCoroutine(GetServerListFromWeb());
    }

    /// <summary>
    /// Parses rows the same way as the login panel, nine child nodes by position, but only collects
    /// them and then builds the UI. A failed download shows a prompt whose button retries.
    /// </summary>
    private IEnumerator GetServerListFromWeb()
    {
        var _serverListAddress = DataManager.ServerAddress;
        if (_serverListAddress == string.Empty)
        {
            yield return false;
        }
        WWW _www = new WWW(_serverListAddress);

        yield return _www;

        GameMask.DestoryMask();

        if (_www.error != null)
        {
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, InitServerList, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            var _result = new WWWValue(true, System.Text.Encoding.UTF8.GetString(_www.bytes));
            XmlNode _tableServer = _result.Xml.FirstChild;
            Debug.Log(System.Text.Encoding.UTF8.GetString(_www.bytes));

            ServerItem _serverItem = null;
            //deal data
            foreach (XmlNode _item in _tableServer)
            {
                _serverItem = new ServerItem();
                _serverItem.Code = _item.ChildNodes[0].InnerText;
                _serverItem.Host = _item.ChildNodes[1].InnerText;
                _serverItem.Name = _item.ChildNodes[2].InnerText;
                _serverItem.Port = _item.ChildNodes[3].InnerText;
                _serverItem.Type = Convert.ToInt32(_item.ChildNodes[4].InnerText);
                _serverItem.Rank = Convert.ToInt32(_item.ChildNodes[5].InnerText);
                _serverItem.IsRecommend = _item.ChildNodes[6].InnerText == "1" ? true : false;
                _serverItem.PpKey = _item.ChildNodes[7].InnerText;
                _serverItem.UmenKey = _item.ChildNodes[8].InnerText;
                serverList.Add(_serverItem);
            }
            serverList.NewData = true;
            InitUI();
        }
    }

    //Logic Code
    private void InitUI()
    {
        GameMask.DestoryMask();
        this.InitTopUI();
        this.InitBottomUI();
    }

    private void InitTopUI()
    {
        // Hides the top items from a previous build before new ones are added.
        UIManager.HideWindow("Item_ServerCurrent");
        UIManager.HideWindow("Item_Recommend");

        foreach (ServerItem _item in serverList)
        {
            // A recommended or only server adds the current-server item. Once a login address is
            // set, that item shows the saved last-login server instead of this row.
            if (_item.IsRecommend || serverList.Count == 1)
            {
                if (DataManager.CurrentLoginAddress == string.Empty)
                {
                    this.AddTopItem("Item_ServerCurrent", new Vector3(-254.44f, 178.8f, -1f), _item.Name, _item.Type, true);
                }
                else
                {
                    this.AddTopItem("Item_ServerCurrent", new Vector3(-254.44f, 178.8f, -1f), 
                        DataManager.LastLoginServerName, DataManager.LastLoginServerType, true);
                }
            }
            // Recommended servers also appear on the right side of the top row.
            if (_item.IsRecommend)
            {
                this.AddTopItem("Item_Recommend", new Vector3(123.4f, 178.8f, -1), _item.Name, _item.Type, false);
            }

        }
    }

    /// <summary>
    /// Top items have their BoxCollider disabled, so they only display. The current one wraps its
    /// name in an NGUI colour tag.
    /// </summary>
    private void AddTopItem(string _objName, Vector3 _position, string _serverItemName, int _serverItemType, bool _isCurrentServer)
    {
        Item_Server _currentServer = UIManager.InistateGameObject<Item_Server>("Component/Item_Server", _objName,
                                                                               this.gameObject, _position,
                                                                               Vector3.one);
        _currentServer.gameObject.GetComponent<BoxCollider>().enabled = false;
        _currentServer.Label_Name.text = _isCurrentServer ? "[ff9a00]" + _serverItemName + "[-]" : _serverItemName;
        _currentServer.Sprite_Logo.spriteName = AltasManager.GetServerBigSpriteNameByType(_serverItemType);
    }

    private void InitBottomUI()
    {
        // Old entries are cleared first. Names are zero-padded below 10, so key 3 gives
        // Item_Server03 and key 12 gives Item_Server12.
        UIManager.ClearChildren(Grid_ServerList);
        int _key = 0;
        foreach (ServerItem _item in serverList)
        {
            Item_Server _itemServer = UIManager.InistateGameObject<Item_Server>("Component/Item_Server", "Item_Server" + (_key < 10 ? "0" : string.Empty) + _key, Grid_ServerList,
                                                                               new Vector3(0f, 0f, -5f), Vector3.one);
            _itemServer.ServerCode = _item.Code;
            _itemServer.ServerName = _item.Name;
            _itemServer.ServerType = _item.Type;
            _itemServer.ServerAddress = "http://" + _item.Host + ":" + _item.Port + "/Client";
            _itemServer.UMenKey = _item.UmenKey;
            _itemServer.PPKey = _item.PpKey;
            _itemServer.Label_Name.text = _item.Name;
            _itemServer.Sprite_Logo.spriteName = AltasManager.GetServerBigSpriteNameByType(_item.Type);
            _itemServer.selectServerPanel = this;
            _key++;
        }

        //gridserverlist 刷一下中心点
        Grid_ServerList.repositionNow = true;

    }

    /// <summary>
    /// Init calls this before each download.
    /// </summary>
    public void ResetData()
    {
        SelectServerCode = string.Empty;
        SelectServerName = string.Empty;
        SelectServerType = 0;
        SelectServerAddress = string.Empty;
        SelectPPkey = string.Empty;
        SelectUMenKey = string.Empty;
        serverList = new ServerItemCollection(1);
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Btn_Return":
                UIManager.HidePrevAndShowNext(this.gameObject, this.QuickLogin);
                break;
            case "Btn_Sure":
                if (SelectServerAddress != string.Empty)
                {
                    // Choosing a different server clears the stored login key, so QuickLoginPanel
                    // will not log in with a key from the previous server.
                    if (DataManager.LastLoginAddresss != SelectServerAddress)
                    {
                        DataManager.LoginKey = string.Empty;
                    }
                    DataManager.CurrentLoginAddress = SelectServerAddress;

                    DataManager.LastLoginServerCode = SelectServerCode;
                    DataManager.LastLoginServerName = SelectServerName;
                    DataManager.LastLoginServerType = SelectServerType;
                    DataManager.LastLoginAddresss = SelectServerAddress;
                    DataManager.LastLoginPPkey = SelectPPkey;
                    DataManager.LastLoginUmenKey = SelectUMenKey;
                    // Updates the login panel's server item before switching back to it.
                    this.QuickLogin.GetComponent<QuickLoginPanel>().SetCurrentServerUI(DataManager.LastLoginServerName,DataManager.LastLoginServerType);

                    UIManager.HidePrevAndShowNext(this.gameObject, this.QuickLogin);


                }
                else
                {
                    // Without a selection the button just returns, leaving DataManager unchanged.
                    UIManager.HidePrevAndShowNext(this.gameObject, this.QuickLogin);
                }
                break;
        }
    }

    /// <summary>
    /// Blocks new Login requests from the moment one is sent until its Passport_LoginUseEmail reply
    /// arrives.
    /// </summary>
    private bool _canbutton = true;
    public void Login(string _args)
    {
        // Parses the payload with LitJson. USER_ID, CLAN_MASTER_YN and NICKNAME are read directly,
        // while the clan and profile fields become empty strings where the indexer returns null.
        JsonData json = JsonMapper.ToObject(_args);

        string username = json["USER_ID"].ToString();
        // The leader flag is 1 for y or Y, otherwise 0.
        int _isLeader = json["CLAN_MASTER_YN"].ToString().ToLower() == "y" ? 1 : 0;
        string nickname = json["NICKNAME"].ToString();
        string _bjName = json["CLAN_NAME"] == null ? string.Empty : json["CLAN_NAME"].ToString();
        string _clanId = json["CLAN_ID"] == null ? string.Empty : json["CLAN_ID"].ToString();

        // These values are stored even when a request is already pending and the send below is
        // skipped.
        GuildData.GetInstance().IsBJ = _isLeader;
        GuildData.GetInstance().BJGuildName = _bjName;

        FenrolinScript.PROFILE_URL = json["PROFILE_URL"] == null ? string.Empty : json["PROFILE_URL"].ToString();
        FenrolinScript.CLAN_PROFILE_URL = json["CLAN_PROFILE_URL"] == null ? string.Empty : json["CLAN_PROFILE_URL"].ToString();
        FenrolinScript.ClanId = _clanId;

        GameSystem.Self.Email = username;

        if (!_canbutton)
            return;
        
        // The user id goes in as both _email and _password, and the raw JSON string as _attr.
        WCFManager.SendToServer(this, "Passport_LoginUseEmail",
                              new object[]
			                      {
				                      "_email", username, "_password", username, "_version",
				                      DataManager.GameVersion, "_token", GameSystem.PushUsername, "_platform",
				                      DataManager.GamePlatForm, "_attr", _args,
                                          "_deviceId", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_mac",DataManager.MacAddress,"_idfa",DataManager.IDFA,"_openUdid",DataManager.OpenUDID
			                      });
        _canbutton = false;
        
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Passport_LoginUseEmail":
                _canbutton = true;
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                // No player info request happens here. The stage is swapped straight to
                // MainCityDynamic, replacing the object named LoginStage.
                UIManager.Change("MainCityDynamic", GameObject.Find("LoginStage"), false);
                break;
        }
    }

    #endregion
}
