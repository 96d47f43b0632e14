/*
 * Drives the login screen: it picks the server to log into, then runs a chain of server calls that
 * ends in a stage change. Init reuses the last saved server if DataManager has one. Otherwise it
 * downloads the XML server list, takes the recommended or only server as current, saves its
 * details into DataManager, and logs in with a stored login key when there is one. Create, key and
 * email logins each store the returned login key and player id and then request player info. The
 * player info reply picks the next stage by whether the nickname step is finished.
 */
using System;
using System.Collections;
using CommonTool.Xml;
using CommonTool.Xml.Api;
using LitJson;
using UnityEngine;

public class QuickLoginPanel : StageBase
{
    public GameObject AccountManager_Area;
    public GameObject SelectServer_Area;
    public GameObject Anchor;
    public UILabel Label_ServerName;
    public UISprite Sprite_Logo;
    public UIImageButton quickLogin;
    public UIImageButton userManager;
    public UIImageButton selectServer;
    public GameObject Item_Server;
    public GameObject FenrolinLoginButton;
    public UIImageButton Button_QuickGame;

    /// <summary>
    /// Set by the first Passport_LoginUseEmail reply, after which later replies of that method are
    /// ignored; nothing here resets it.
    /// </summary>
    private bool IsLogin;
    private int index;

    private ServerItemCollection serverList = new ServerItemCollection(1);

    /// <summary>
    /// Hides the quick login button, moves the two remaining buttons 100 units left, and gives the
    /// account button its id-login sprites for the normal, hover and pressed states.
    /// </summary>
    public override void Init()
    {
        this.quickLogin.gameObject.SetActive(false);
        this.userManager.transform.localPosition = new Vector3(
            this.userManager.transform.localPosition.x-100,
            this.userManager.transform.localPosition.y,
            this.userManager.transform.localPosition.z);
        this.selectServer.transform.localPosition = new Vector3(
            this.selectServer.transform.localPosition.x-100,
            this.selectServer.transform.localPosition.y,
            this.selectServer.transform.localPosition.z);
        this.userManager.GetComponentInChildren<UISprite>().spriteName = "loginByIdNormal";
        this.userManager.normalSprite = "loginByIdNormal";
        this.userManager.hoverSprite = "loginByIdNormal";
        this.userManager.pressedSprite = "loginByIdDown";

        // A non-empty saved address skips the list download. It becomes the current address, the
        // saved name and type fill the server item, and the mask is removed.
        if (DataManager.LastLoginAddresss != string.Empty)
        {
            DataManager.CurrentLoginAddress = DataManager.LastLoginAddresss;
            SetCurrentServerUI(DataManager.LastLoginServerName, DataManager.LastLoginServerType);

			if (UCConfig.initedReturn)
			{
				UCGameSdk.login(false,string.Empty);
			}
            
            GameMask.DestoryMask();
        }
        else
        {
            InitServerList();
        }
    }

    /// <summary>
    /// Also serves as the retry callback of the error prompt, so each retry raises a fresh mask
    /// before a new download.
    /// </summary>
    private void InitServerList()
    {
        GameMask.CreateMask();
        StartCoroutine(GetServerListFromWeb());
    }

    /// <summary>
    /// Fetches the list from DataManager.ServerAddress and removes the mask once the request
    /// finishes, whether or not it failed.
    /// </summary>
    private IEnumerator GetServerListFromWeb()
    {
        var _serverListAddress = DataManager.ServerAddress;
        WWW _www = null;
        try
        {
            _www = new WWW(_serverListAddress);
        }
        catch (System.Exception ex)
        {
            Debug.Log("GetServerListFromWeb"+ex.Message);
        }



        yield return _www;

        GameMask.DestoryMask();

        if (_www.error != null)
        {
            // The prompt's single button calls InitServerList to retry.
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, InitServerList, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            var _result = new WWWValue(true, System.Text.Encoding.UTF8.GetString(_www.bytes));
            // Each child of the first XML node is one server, and its first nine child nodes are
            // read by position: code, host, name, port, type, rank, recommend flag, PpKey and
            // UmenKey. Type and rank go through Convert.ToInt32, which throws on non-numeric text.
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
                // Only the exact text 1 marks a server as recommended.
                _serverItem.IsRecommend = _item.ChildNodes[6].InnerText == "1" ? true : false;
                _serverItem.PpKey = _item.ChildNodes[7].InnerText;
                _serverItem.UmenKey = _item.ChildNodes[8].InnerText;
                if (_serverItem.IsRecommend || _tableServer.ChildNodes.Count==1)
                {
                    Debug.Log(_serverItem.Name+"   "+_serverItem.IsRecommend);
                    string _currentServerAddress = "http://" + _serverItem.Host + ":" + _serverItem.Port + "/Client";
                    DataManager.CurrentLoginAddress = _currentServerAddress;


                    DataManager.LastLoginServerCode = _serverItem.Code;
                    DataManager.LastLoginServerName = _serverItem.Name;
                    DataManager.LastLoginServerType = _serverItem.Type;
                    DataManager.LastLoginAddresss = _currentServerAddress;
                    DataManager.LastLoginPPkey = _serverItem.PpKey;
                    DataManager.LastLoginUmenKey = _serverItem.UmenKey;

                    SetCurrentServerUI(_serverItem.Name, _serverItem.Type);
                }
                serverList.Add(_serverItem);
            }
            
            serverList.NewData = true;
        }

        // Reached after either branch, so a stored login key starts LoginByLoginKey even when the
        // list request failed.
        if (!string.IsNullOrEmpty(DataManager.LoginKey))
        {
            LoginByLoginKey();
        }
        else
        {
            GameMask.DestoryMask();
        }
    }

    /// <summary>
    /// Shows the current server item with the given name and the large logo AltasManager returns
    /// for the type. MakePixelPerfect resizes the sprite to the new image.
    /// </summary>
    public void SetCurrentServerUI(string _serverName, int _type)
    {
        this.Item_Server.SetActive(true);
        Label_ServerName.text = _serverName;
        Sprite_Logo.spriteName = AltasManager.GetServerBigSpriteNameByType(_type);
        Sprite_Logo.MakePixelPerfect();
    }

    #region Event

    /// <summary>
    /// Dispatches on the name of the clicked GameObject, so renaming a button in the scene
    /// disconnects it from its action.
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_QuickGame":
                CreateNewUser();
                break;
            // Both account buttons start the UCGameSdk login only when UCConfig.initedReturn is
            // true; otherwise the click does nothing.
            case "Button_FenrolinAccoutLogin":
            case "Button_AccoutLogin":
                if(UCConfig.initedReturn)
				{
					UCGameSdk.login(false,string.Empty);
				}
                
			    break;
            case "Button_SelectServer":
                ShowSelectServerPanel();
                break;
        }
    }

    /// <summary>
    /// Init on the select panel resets its choice and downloads the list again every time it opens.
    /// </summary>
    public void ShowSelectServerPanel()
    {
        UIManager.HidePrevAndShowNext(this.gameObject, this.SelectServer_Area);
        this.SelectServer_Area.GetComponent<SelectServerPanel>().Init();
    }

    #region WebRequest

    /// <summary>
    /// Does nothing when a login key is already stored. OnReceive handles the Passport_Create
    /// result.
    /// </summary>
    private void CreateNewUser()
    {
        if (string.IsNullOrEmpty(DataManager.LoginKey))
        {
            GameMask.CreateMask();
            WCFManager.SendToServerCreateUser(this);
        }
    }


    private void LoginByLoginKey()
    {
        if (!string.IsNullOrEmpty(DataManager.LoginKey))
        {
            GameMask.CreateMask();
            // Arguments are a flat array of alternating parameter names and values.
            WCFManager.SendToServer(this, "Passport_LoginUseKey",
                                  new object[]
			                          {
				                          "_loginKey", DataManager.LoginKey, "_version", DataManager.GameVersion, 
                                          "_token", GameSystem.PushUsername, "_deviceId", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_platform", DataManager.GamePlatForm,
                                          "_mac",DataManager.MacAddress,"_idfa",DataManager.IDFA,"_openUdid",DataManager.OpenUDID
			                          });
        }
    }

    /// <summary>
    /// Confirm callback of the two-button prompt in OnReceive. It sends the create request again
    /// without the key check of CreateNewUser.
    /// </summary>
    private void CreateWithDisableOld()
    {
        WCFManager.SendToServerCreateUser(this);
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Passport_Create":
                // Result index 0 is the login key, 1 the player id, and 2 a flag that is true only
                // when its text is 1. Both GameSystem.Self and DataManager keep copies.
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                DataManager.DisableOld = _result.GetValue(2) == "1" ? true : false;


                // With the flag set, the mask is removed and the flow stops at a two-button
                // prompt, so no player info is requested for this reply.
                if (DataManager.DisableOld)
                {
                    GameMask.DestoryMask();
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,098"), ButtonNum.TwoButton, CreateWithDisableOld);
                    return;
                }

                WCFManager.SentToServerPlayInfo(this); 
                //注册成功，获取玩家的信息，包括游戏进度等，然后进行下一步处理
                break;

            case "Passport_LoginUseKey":
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                WCFManager.SentToServerPlayInfo(this); 
                break;
            case "Player_Info":
                GameMask.DestoryMask();
                // Players who finished the nickname step go to MainCityDynamic, others to
                // StarterStage. The grandparent of this panel is the object passed to
                // UIManager.Change.
                if (GameSystem.Self.IsFinishNewer(EnumNewerType.NickName))
                {
                    UIManager.Change("MainCityDynamic", gameObject.transform.parent.parent.gameObject, false);
                }
                else
                {
                    UIManager.Change("StarterStage", gameObject.transform.parent.parent.gameObject, false);
                }
                break;
            case "Passport_LoginUseEmail":
                if (IsLogin)
                {
                    return;
                }
                IsLogin = true;
                GameSystem.Self.LoginKey = _result.GetValue(0);
                GameSystem.Self.PlayerId = _result.GetValue(1);
                DataManager.LoginKey = _result.GetValue(0);
                DataManager.PlayerID = _result.GetValue(1);
                WCFManager.SentToServerPlayInfo(this); 
                break;
        }
    }

    /// <summary>
    /// Sends the user name as _email, with an empty password and _attr and the push user name as
    /// _token.
    /// </summary>
    public void LoginByEmail(string username)
    {
        WCFManager.SendToServer(this, "Passport_LoginUseEmail",
                              new object[]
			                      {
				                      "_email", username, "_password", string.Empty, "_version",
				                      DataManager.GameVersion, "_token", GameSystem.PushUsername, "_platform",
				                      DataManager.GamePlatForm, "_attr", string.Empty,
                                          "_deviceId", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_mac",DataManager.MacAddress,"_idfa",DataManager.IDFA,"_openUdid",DataManager.OpenUDID
			                      });
    }

    /// <summary>
    /// Returns without a request when sid is null or empty. Otherwise it sends sid in _attr, with
    /// empty email and password and the device identifier as _token.
    /// </summary>
    public void LoginByEmailForUC(string sid)
    {
        if (string.IsNullOrEmpty(sid))
        {
            return;
        }
        WCFManager.SendToServer(this, "Passport_LoginUseEmail",
                              new object[]
			                      {
				                      "_email", string.Empty, "_password", string.Empty, "_version",
				                      DataManager.GameVersion, "_token", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_platform",
				                      DataManager.GamePlatForm, "_attr", sid,
                                          "_deviceId", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_mac",DataManager.MacAddress,"_idfa",DataManager.IDFA,
                                          "_openUdid",DataManager.OpenUDID
			                      });
    }

    public string TencentJson = string.Empty;
    /// <summary>
    /// Same request as LoginByEmailForUC, but it carries the given JSON string in _attr and has no
    /// empty-input check.
    /// </summary>
    public void LoginByEmailForTencent(string json)
    {
        WCFManager.SendToServer(this, "Passport_LoginUseEmail",
                              new object[]
			                      {
				                      "_email", string.Empty, "_password", string.Empty, "_version",
				                      DataManager.GameVersion, "_token", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_platform",
				                      DataManager.GamePlatForm, "_attr", json,
                                          "_deviceId", CommonUntils.ConvertXmlString(SystemInfo.deviceUniqueIdentifier), "_mac",DataManager.MacAddress,"_idfa",DataManager.IDFA,
                                          "_openUdid",DataManager.OpenUDID
			                      });
    }


    #endregion
    #endregion

}
