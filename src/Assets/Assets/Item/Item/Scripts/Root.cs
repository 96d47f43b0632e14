/*
 * Drives the game's startup scene. Start initialises the UC SDK, asks a push endpoint for a host
 * and port, schedules three repeating timers, picks the UI reference height from the screen's
 * aspect ratio and starts a chain of server downloads. The chain runs in a fixed order, and each
 * coroutine starts the next step only on success; on failure it shows a prompt whose retry
 * re-enters the same step. The order is: asset version, then the optional language table, NPC chat
 * XML, map config XML and finally the resource list, which either shows a download prompt or loads
 * audio. Update polls the shared GameSystem.AssetFilesVersion dictionary to start atlas and
 * texture loads once their keys appear, reads socket packets about every tenth of a second, and
 * opens the login stage once nine audio clips are counted. Socket and server callbacks fill the
 * chat list and set the synced server clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommonTool.Xml;

/// <summary>
/// Derives from StageBase and passes itself to WCFManager.SendToServer and
/// SocketClient.ReceivePackage. The method names it sends, such as Server_TimSync and
/// Player_Recharge_Check, are the cases handled in OnReceive, and socket packets are handled in
/// OnReceivedCommand.
/// </summary>
public class Root : StageBase
{
    public bool CanLoadAnimation = true;
    /// <summary>
    /// Each CanLoadMainCityAltas flag starts true and is cleared by LoadAtlas when that atlas's
    /// download coroutine starts. Update runs every frame, so the flag is what keeps it from
    /// starting the same download again on later frames.
    /// </summary>
    public bool CanLoadMainCityAltas1 = true;
    public bool CanLoadMainCityAltas2 = true;
    public bool CanLoadMainCityAltas3 = true;
    public bool CanLoadMainCityAltas4 = true;
	public AudioSource BgMusic;
    /// <summary>
    /// Its manualHeight is set once in Start from the aspect ratio.
    /// </summary>
    public UIRoot UIRoot;
    /// <summary>
    /// Seconds built up since the last socket read. Update reads when the value passes 0.1 and
    /// resets it to zero only after Recieve returns without throwing.
    /// </summary>
    private float mSynchronous = 0f;
    /// <summary>
    /// Time of the last accepted Escape press. Starting at DateTime.MinValue lets the first press
    /// pass the one-second gap check.
    /// </summary>
    private DateTime androidEscapeResponseTime = DateTime.MinValue;
    private float loadingWindowShowTime = 0;//加载窗口显示的时间
    /// <summary>
    /// Integer version from the version request. CreateAssetDataList compares it with
    /// DataManager.AssetDownLoadVersion to decide whether a download is needed, and passes it to
    /// AssetLoadStage.
    /// </summary>
    private int assetsVersion;
    /// <summary>
    /// These three flags work like the atlas flags: each one lets a batch of texture loads in
    /// Update start only once.
    /// </summary>
    private bool canLoadMainTexture = true;
    private bool canLoadNewerTexture = true;
    private bool canLoadBg = true;

    void Start()
    {
        // The SDK is set up first. The push request runs as its own coroutine, separate from the
        // asset download chain that starts at the end of this method.
        UCInit();
        StartCoroutine(RequestPushService());

        // UpdateServerTime and UpdateActionTime tick every second, starting after one second.
        // SocketConnectSend first runs after ten seconds and then every 120 seconds to send on an
        // open socket or reconnect a closed one.
        InvokeRepeating("UpdateServerTime", 1f, 1f);
        InvokeRepeating("SocketConnectSend", 10f, 120f);
        InvokeRepeating("UpdateActionTime", 1f, 1f);
        // Stops the device screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // For example, 1024x768 gives 1.33, which is below 1.5 and gets a reference height of 720.
        // 1280x720 gives 1.78 and gets 640.
        float ratio = ((float)Screen.width) / ((float)Screen.height);
        if (ratio < (3f / 2f))
        {
            UIRoot.manualHeight = 720;
        }
        else
        {
            UIRoot.manualHeight = 640;
        }
        // Creates the loading background under the scene object named Camera, pushed back to z
        // 500. Later code looks up RootLoadingStage by name and uses it as the parent for the
        // download prompt and the login stage.
        UIManager.InistateGameObject("Component/Item_LoadingBg", "Item_LoadingBg", GameObject.Find("Camera"), new Vector3(0, 0, 500), Vector3.one);
        UIManager.Change("GameBgStage");
        UIManager.Change("RootLoadingStage");

        // Starts the download chain. Each later step is started only from the success branch of
        // the step before it.
        RequestServerAsset();
    }

	//每秒钟减少主界面操作次数
    void UpdateActionTime()
    {
        // Counts down once per second while the refresh data exists. The >= 0 test lets the value
        // go from 0 to -1 and then stop, so -1 is where it rests.
        if (GameSystem.MainCityRefreshData != null && GameSystem.MainCityRefreshData.NextActionSeconds >= 0)
        {
            GameSystem.MainCityRefreshData.NextActionSeconds--;
        }
    }

    void Update()
    {
        // LoadAtlas does nothing until the atlas code shows up in AssetFilesVersion, which
        // CreateAssetDataList fills. On the frames before the resource list arrives, these four
        // calls only build the path strings.
        LoadAtlas(AltasManager.MainCityAtlas1, "MainCity_Atlas1", ref CanLoadMainCityAltas1, AssetServerAddressManager.Instance.GetMainCityPath("MainCity_Atlas1"));
        LoadAtlas(AltasManager.MainCityAtlas2, "MainCity_Atlas2", ref CanLoadMainCityAltas2, AssetServerAddressManager.Instance.GetMainCityPath("MainCity_Atlas2"));
        LoadAtlas(AltasManager.MainCityAtlas3, "MainCity_Atlas3", ref CanLoadMainCityAltas3, AssetServerAddressManager.Instance.GetMainCityPath("MainCity_Atlas3"));
        LoadAtlas(AltasManager.MainCityAtlas4, "MainCity_Atlas4", ref CanLoadMainCityAltas4, AssetServerAddressManager.Instance.GetMainCityPath("MainCity_Atlas4"));

        // Both halves must be listed before either load starts. The flag is cleared before the
        // coroutines start, so the next frame does not start them a second time.
        if (canLoadMainTexture && GameSystem.AssetFilesVersion.ContainsKey("maincityall_left") && GameSystem.AssetFilesVersion.ContainsKey("maincityall_right"))
        {
            canLoadMainTexture = false;
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath("maincityall_left"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath("maincityall_right"), null));
        }

        // Waits for all eight names. CreateAssetDataList adds each one with version 1 if it is
        // missing, so this batch starts on the first frame after that method runs, whether or not
        // the download stage is shown.
        if (canLoadNewerTexture && GameSystem.AssetFilesVersion.ContainsKey("citytX") 
            && GameSystem.AssetFilesVersion.ContainsKey("cityX") 
            && GameSystem.AssetFilesVersion.ContainsKey("diao") 
            && GameSystem.AssetFilesVersion.ContainsKey("diao1") 
            && GameSystem.AssetFilesVersion.ContainsKey("guan") 
            && GameSystem.AssetFilesVersion.ContainsKey("jieyi") 
            && GameSystem.AssetFilesVersion.ContainsKey("liubei") 
            && GameSystem.AssetFilesVersion.ContainsKey("lv"))
        {
            canLoadNewerTexture = false;
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("citytX"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("cityX"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("diao"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("diao1"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("guan"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("jieyi"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("liubei"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetNewerAssetsPath("lv"), null));
        }

        // Same pattern for the seven stage backgrounds, which CreateAssetDataList also adds when
        // they are missing.
        if (canLoadBg && GameSystem.AssetFilesVersion.ContainsKey("Bg_baisheng")
            && GameSystem.AssetFilesVersion.ContainsKey("bg_character")
            && GameSystem.AssetFilesVersion.ContainsKey("bg_info2")
            && GameSystem.AssetFilesVersion.ContainsKey("bg_info3")
            && GameSystem.AssetFilesVersion.ContainsKey("notice_bg")
            && GameSystem.AssetFilesVersion.ContainsKey("sysconfig")
            && GameSystem.AssetFilesVersion.ContainsKey("unioninfo"))
        {
            canLoadBg = false;
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("Bg_baisheng"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("bg_character"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("bg_info2"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("bg_info3"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("notice_bg"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("sysconfig"), null));
            StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetStageBgPath("unioninfo"), null));
        }

        // Runs every frame because GetKeyDown reports a press only on the frame it happens.
        CheckAndroidEscapeClick();

        // Reading is throttled by time. At 60 frames per second, about 0.0167 s is added each
        // frame, so the value passes 0.1 on roughly the seventh frame.
        mSynchronous += Time.deltaTime;
        if (mSynchronous > 0.1f)   //距离上次接受包的时候已经超过接受时间间隔，需要重读包
        {
            // While disconnected the value keeps growing, so the first frame after a connection
            // reads at once.
            if (SocketClient.Connected)
            {
                try
                {
                    SocketClient.Recieve();
                    // The timer is reset only after Recieve returns. If Recieve or ReceivePackage
                    // throws, the catch only logs the message. When Recieve itself throws, the
                    // next frame tries again because the value is still above 0.1.
                    mSynchronous = 0;
                    //根据解析出来的包进行相应的处理
                    SocketClient.ReceivePackage(this);
                }
                catch (Exception ex)
                {
                    Debug.Log(ex.Message);
                }
            }
        }

        // Checked every frame. It acts once nine clips are counted and neither the download stage
        // nor the login stage exists.
        EnterLoginStageAfterAudioLoaded();
    }

    /// <summary>
    /// Starts an atlas download only when the atlas is still null, its code is in AssetFilesVersion
    /// and the caller's flag is true. The flag is passed by ref, so clearing it here updates the
    /// field itself. That stops later frames from starting a second download while the first is
    /// still running and the atlas is still null.
    /// </summary>
    private void LoadAtlas(UIAtlas _atlas, string _code, ref bool _canLoad, string _path)
    {
        if (_atlas == null && GameSystem.AssetFilesVersion.ContainsKey(_code))
        {
            if (_canLoad)
            {
                _canLoad = false;
                StartCoroutine(AltasManager.DownloadAtlas(_path, _code));
            }
        }
    }

    public void GetOpenUDID(string _openUDID)
    {
        DataManager.OpenUDID = _openUDID;
    }

    public void SetDeviceToken(string _token)
    {
        // The token is stored in GameSystem.PushUsername.
        GameSystem.PushUsername = _token;
    }

    /// <summary>
    /// UC SDK初始化
    /// </summary>
    void UCInit()
    {
        UCGameSdk.setLogLevel(UCConfig.logLevel);
        UCGameSdk.setOrientation(UCConfig.orientation);
        UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
        // Log level, orientation and the login UI switch are set before initSDK, and initSDK
        // receives the log level again. Every value comes from UCConfig.
        UCGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);       
    }

    /// <summary>
    /// 连接推送服务器
    /// </summary>
    /// <returns></returns>
    private IEnumerator RequestPushService()
    {
        // The endpoint's reply is split on ':' and the first two parts go to the Android
        // activity's ConnectPushService method, so the text is read as host:port.
        WWW _www = new WWW(DataManager.PushAPI);
        yield return _www;
        if (_www.error != null)
        {
            Debug.Log(_www.error);
            // A failure is only logged. The asset download chain does not wait on this coroutine
            // or use its result.
            yield return false;
        }
        else
        {
            string _hostandport = System.Text.UTF8Encoding.UTF8.GetString(_www.bytes);
            string[] hostport = _hostandport.Split(':');

            // Gets the current activity through Unity's Android bridge. The using blocks dispose
            // both Java references after the call returns.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ConnectPushService", hostport[0], hostport[1]);
                }
            }
            yield return true;
        }
    }

    /// <summary>
    /// Shows the mask and starts the version request. It is also the retry callback of the failure
    /// prompt in RequestServerAssetVersion, so a retry brings back the mask that the failure path
    /// removed.
    /// </summary>
    private void RequestServerAsset()
    {
        GameMask.CreateMask();
        StartCoroutine(RequestServerAssetVersion());
    }

    private IEnumerator RequestServerAssetVersion()
    {
        // Keeps the text before the first '=' and appends '=version'. For example,
        // host/page?op=login becomes host/page?op=version.
        string _assetServerAddress = DataManager.ServerAddress.Split('=')[0] + "=version";
        WWW _www = new WWW(_assetServerAddress);
        yield return _www;
        if (!string.IsNullOrEmpty(_www.error))
        {
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, RequestServerAsset, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            // The reply is comma-separated: field 0 is parsed as the integer asset version and
            // field 1 is the asset server base. For example, '12,host/res/' gives version 12, and
            // the resource list address becomes host/res/AssetXml_ plus the platform plus .xml. No
            // separator is added when names are joined to the base.
            string[] _context = _www.text.Split(',');
            int _version = int.Parse(_context[0]);
            string _assetServerIp = _context[1];
            AssetServerAddressManager.Instance.CurrentAssetIP = _assetServerIp;
            AssetServerAddressManager.Instance.ResourcesServerXmlAddress = _assetServerIp + "AssetXml_" + DataManager.GamePlatForm + ".xml";
            AssetServerAddressManager.Instance.CurrentAssetAddress = _assetServerIp + "AndroidAssets";
            assetsVersion = _version;
            // The language table is fetched only when LanguageManager says language comes from the
            // server. Otherwise the chain goes straight to the NPC chat step.
            if (LanguageManager.IsLanguageFromServer)
            {
                languageAddress = _assetServerIp + "Language/" + LanguageManager.LanguageDirName + "/Language_" + DataManager.GamePlatForm + ".xml";
                GetLanguageData();
            }
            else
            {
                GetNpcChat();
            }
        }
    }

    /// <summary>
    /// Set in RequestServerAssetVersion and kept as a field so that GetLanguageData, which takes no
    /// arguments and serves as the retry callback, can reuse it.
    /// </summary>
    private string languageAddress = string.Empty;

    /// <summary>
    /// Retry target for the language step; it recreates the mask before restarting the request.
    /// </summary>
    private void GetLanguageData()
    {
        GameMask.CreateMask();
        StartCoroutine(GetLanguageDataFromServer(languageAddress));
    }

    private IEnumerator GetLanguageDataFromServer(string _address)
    {
        Debug.Log(_address);
        WWW _www = new WWW(_address);
        yield return _www;
        if (!string.IsNullOrEmpty(_www.error))
        {
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, GetLanguageData, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            string _data = System.Text.UTF8Encoding.UTF8.GetString(_www.bytes);
            XmlDocument _document = new XmlDocument();
            _document.LoadXml(_data);
            // Walks the children of the first node, using each child's code attribute as the key
            // and its inner text as the value. A code already in DicLanguage keeps its first text,
            // so later duplicates, and entries already added before a retry, are skipped instead
            // of making Add throw.
            XmlNode _table = _document.FirstChild;
            foreach (XmlNode xn in _table)
            {
                if (!LanguageManager.DicLanguage.ContainsKey(xn.Attributes["code"].Value))
                {
                    LanguageManager.DicLanguage.Add(xn.Attributes["code"].Value, xn.InnerText);
                }
            }
            // The chain moves on only after the table is filled, so the retry prompts in later
            // steps can look up their button text in it.
            GetNpcChat();
        }
    }

    /// <summary>
    /// Retry target for the NPC chat step, with the same mask handling as the other steps.
    /// </summary>
    private void GetNpcChat()
    {
        GameMask.CreateMask();
        StartCoroutine(GetNpcChatFromServer());
    }

    private IEnumerator GetNpcChatFromServer()
    {
        WWW _www = new WWW(AssetServerAddressManager.Instance.CurrentAssetIP + "MapConfig/mapNpcChat.xml");
        yield return _www;
        Debug.Log("GetNpcChatFromServer==========================================");
        if (!string.IsNullOrEmpty(_www.error))
        {
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, GetNpcChat, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            string _data = System.Text.UTF8Encoding.UTF8.GetString(_www.bytes);
            // A new document replaces whatever GameSystem.MapNpcChatDocument held, so a repeated
            // run does not mix in old data.
            GameSystem.MapNpcChatDocument = new XmlDocument();
            GameSystem.MapNpcChatDocument.LoadXml(_data);
            GetMapConfig();
        }
    }

    /// <summary>
    /// Retry target for the map config step.
    /// </summary>
    private void GetMapConfig()
    {
        GameMask.CreateMask();
        StartCoroutine(GetMapConfigFromServer());
    }

    private IEnumerator GetMapConfigFromServer()
    {
        WWW _www = new WWW(AssetServerAddressManager.Instance.CurrentAssetIP + "MapConfig/mapConfig.xml");
        yield return _www;
        Debug.Log("GetMapConfigFromServer=============================================");
        if (!string.IsNullOrEmpty(_www.error))
        {
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, GetMapConfig, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            string _data = System.Text.UTF8Encoding.UTF8.GetString(_www.bytes);
            // Stored in GameSystem.MapConfig. The resource list is requested only after this parse
            // succeeds.
            GameSystem.MapConfig = new XmlDocument();
            GameSystem.MapConfig.LoadXml(_data);
            GetAssets();
        }
    }

    /// <summary>
    /// Retry target for the resource list step, the last network step of the chain.
    /// </summary>
    private void GetAssets()
    {
        GameMask.CreateMask();
        StartCoroutine(GetAssetsFromResourceServer());
    }

    private IEnumerator GetAssetsFromResourceServer()
    {
        Debug.Log("GetAssetsFromResourceServer Step1  " + AssetServerAddressManager.Instance.ResourcesServerXmlAddress);
        WWW _www = new WWW(AssetServerAddressManager.Instance.ResourcesServerXmlAddress);
        yield return _www;
        Debug.Log("GetAssetsFromResourceServer Step2");
        if (!string.IsNullOrEmpty(_www.error))
        {
            GameMask.DestoryMask();
            UIManager.ShowSystemPromptWindow(CommonUntils.GetWWWErrorDes(_www.error), ButtonNum.OneButton, GetAssets, LanguageManager.GetLanguage("000,000"), string.Empty, false);
        }
        else
        {
            string _data = System.Text.UTF8Encoding.UTF8.GetString(_www.bytes);
            // The text is wrapped in a WWWValue, and CreateAssetDataList reads the document
            // through its Xml property.
            WWWValue result = new WWWValue(true, _data);
            CreateAssetDataList(result);
        }
    }

    private void CreateAssetDataList(WWWValue _result)
    {
        // Each child of the first node describes one asset through its name, version, path and
        // type attributes, plus the optional serverveison, size and sizeofnew attributes.
        XmlNode X = _result.Xml.FirstChild;
        AssetDownLoadItem _info = null;

        List<AssetDownLoadItem> _items = new List<AssetDownLoadItem>();
        string _totalSize = string.Empty;
        string _tempTotalSize = string.Empty;
        foreach (XmlNode xn in X)
        {
            // A missing attribute becomes an empty string, and a missing serverveison counts as 1.
            string _name = xn.Attributes["name"] != null ? xn.Attributes["name"].Value : string.Empty;
            string _version = xn.Attributes["version"] != null ? xn.Attributes["version"].Value : string.Empty;
            string _path = xn.Attributes["path"] != null ? xn.Attributes["path"].Value : string.Empty;
            string _type = xn.Attributes["type"] != null ? xn.Attributes["type"].Value : string.Empty;
            int _serverveison = xn.Attributes["serverveison"] != null ? int.Parse(xn.Attributes["serverveison"].Value) : 1;

            // _sizeNull is true when the node carries size or sizeofnew. Such a node is never
            // recorded in AssetFilesVersion and never queued; it only supplies the size text.
            bool _sizeNull = xn.Attributes["size"] != null || xn.Attributes["sizeofnew"] != null;

            // The first node with a given name sets the recorded version. Later nodes with the
            // same name neither overwrite it nor make Add throw.
            if (!_sizeNull && !GameSystem.AssetFilesVersion.ContainsKey(_name))
            {
                GameSystem.AssetFilesVersion.Add(_name, _version);    //用户当前资源文件版本
            }

            //比本地下载过大资源版本大和比服务器版本小
            bool _newerVersion = false;
            // A node can be marked newer only when the local download version is below the
            // server's. Otherwise _newerVersion stays false for every node and nothing from the
            // list is queued.
            if (DataManager.AssetDownLoadVersion < assetsVersion)
            {
                // With a local version of -1, every node counts as newer, and the size text comes
                // from the size attribute converted from bytes to megabytes at two decimals. For
                // example, 3670016 / 1048576 = 3.5 gives 3.5M. Each node with a size attribute
                // overwrites the text, so the last one wins.
                if (DataManager.AssetDownLoadVersion == -1)
                {
                    _newerVersion = true;
                    if (xn.Attributes["size"] != null)
                        _totalSize = Math.Round((long.Parse(xn.Attributes["size"].Value) / 1048576.0f), 2) + "M";
                }
                else
                {
                    // Otherwise only nodes whose serverveison is at least the server version count
                    // as newer. With server version 12, a node marked 12 is queued and one marked
                    // 11 is not. The size text comes from sizeofnew, again with the last node
                    // winning.
                    if (_serverveison >= assetsVersion)
                    {
                        _newerVersion = true;
                    }

                    if (xn.Attributes["sizeofnew"] != null)
                        _tempTotalSize = Math.Round((long.Parse(xn.Attributes["sizeofnew"].Value) / 1048576.0f), 2) + "M";
                }
            }

            // A node is queued only if it is newer, has no size or sizeofnew attribute, and its
            // type is not LargeCard.
            if (!_type.Equals("LargeCard") && !_sizeNull && _newerVersion)
            {
                _info = new AssetDownLoadItem();
                _info.Name = _name;
                _info.Version = _version;
                _info.Path = _path;
                _info.Type = _type;
                _items.Add(_info);
            }
        }

		// 为了兼容添加大地图和国战
        if (!GameSystem.AssetFilesVersion.ContainsKey("map14"))
        {
            // Each fallback name is queued only if it is still missing after the server list was
            // read, and is recorded with version 1 in the block below. The queue checks must run
            // before the matching Add calls; in the other order every check would be false and
            // nothing would be queued.
            _items.Add(new AssetDownLoadItem("map14", "1", AssetServerAddressManager.Instance.GetBigTexturePath("map14"), "BigTexture"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("map15"))
        {
            _items.Add(new AssetDownLoadItem("map15", "1", AssetServerAddressManager.Instance.GetBigTexturePath("map15"), "BigTexture"));
        }

        if (!GameSystem.AssetFilesVersion.ContainsKey("map14"))
        {
            GameSystem.AssetFilesVersion.Add("map14", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("map15"))
        {
            GameSystem.AssetFilesVersion.Add("map15", "1");
        }

        // 为了兼容,添加新的国战科技图标
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013000"))
        {
            // The icon codes are used as asset names as they stand, and their paths come from
            // GetLegionTechIconAssetsPath.
            _items.Add(new AssetDownLoadItem("43013000", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013000"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013001"))
        {
            _items.Add(new AssetDownLoadItem("43013001", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013001"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013003"))
        {
            _items.Add(new AssetDownLoadItem("43013003", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013003"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013006"))
        {
            _items.Add(new AssetDownLoadItem("43013006", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013006"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013010"))
        {
            _items.Add(new AssetDownLoadItem("43013010", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013010"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013013"))
        {
            _items.Add(new AssetDownLoadItem("43013013", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013013"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013014"))
        {
            _items.Add(new AssetDownLoadItem("43013014", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013014"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013015"))
        {
            _items.Add(new AssetDownLoadItem("43013015", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013015"), "LegionTechIcon"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013016"))
        {
            _items.Add(new AssetDownLoadItem("43013016", "1", AssetServerAddressManager.Instance.GetLegionTechIconAssetsPath("43013016"), "LegionTechIcon"));
        }

        // Recording starts only after all nine icon checks above have queued their items.
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013000"))
        {
            GameSystem.AssetFilesVersion.Add("43013000", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013001"))
        {
            GameSystem.AssetFilesVersion.Add("43013001", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013003"))
        {
            GameSystem.AssetFilesVersion.Add("43013003", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013006"))
        {
            GameSystem.AssetFilesVersion.Add("43013006", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013010"))
        {
            GameSystem.AssetFilesVersion.Add("43013010", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013013"))
        {
            GameSystem.AssetFilesVersion.Add("43013013", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013014"))
        {
            GameSystem.AssetFilesVersion.Add("43013014", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013015"))
        {
            GameSystem.AssetFilesVersion.Add("43013015", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("43013016"))
        {
            GameSystem.AssetFilesVersion.Add("43013016", "1");
        }

        // 为了兼容,添加新的主城和背景图片
        if (!GameSystem.AssetFilesVersion.ContainsKey("MainCity_Atlas4"))
        {
            // MainCity_Atlas4 is recorded but not queued. Recording it is what lets Update's
            // LoadAtlas call for the fourth atlas start its own download.
            GameSystem.AssetFilesVersion.Add("MainCity_Atlas4", "1");
        }

        // These eight names are the ones Update waits for before loading the newer textures, so
        // recording them below also starts those loads on the next frame.
        if (!GameSystem.AssetFilesVersion.ContainsKey("citytX"))
        {
            _items.Add(new AssetDownLoadItem("citytX", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("citytX"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("cityX"))
        {
            _items.Add(new AssetDownLoadItem("cityX", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("cityX"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("diao"))
        {
            _items.Add(new AssetDownLoadItem("diao", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("diao"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("diao1"))
        {
            _items.Add(new AssetDownLoadItem("diao1", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("diao1"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("guan"))
        {
            _items.Add(new AssetDownLoadItem("guan", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("guan"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("jieyi"))
        {
            _items.Add(new AssetDownLoadItem("jieyi", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("jieyi"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("liubei"))
        {
            _items.Add(new AssetDownLoadItem("liubei", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("liubei"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("lv"))
        {
            _items.Add(new AssetDownLoadItem("lv", "1", AssetServerAddressManager.Instance.GetNewerAssetsPath("lv"), "newer"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("citytX"))
        {
            GameSystem.AssetFilesVersion.Add("citytX", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("cityX"))
        {
            GameSystem.AssetFilesVersion.Add("cityX", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("diao"))
        {
            GameSystem.AssetFilesVersion.Add("diao", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("diao1"))
        {
            GameSystem.AssetFilesVersion.Add("diao1", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("guan"))
        {
            GameSystem.AssetFilesVersion.Add("guan", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("jieyi"))
        {
            GameSystem.AssetFilesVersion.Add("jieyi", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("liubei"))
        {
            GameSystem.AssetFilesVersion.Add("liubei", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("lv"))
        {
            GameSystem.AssetFilesVersion.Add("lv", "1");
        }


        // The seven stage backgrounds that Update waits for follow the same queue-then-record
        // order.
        if (!GameSystem.AssetFilesVersion.ContainsKey("Bg_baisheng"))
        {
            _items.Add(new AssetDownLoadItem("Bg_baisheng", "1", AssetServerAddressManager.Instance.GetStageBgPath("Bg_baisheng"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("bg_character"))
        {
            _items.Add(new AssetDownLoadItem("bg_character", "1", AssetServerAddressManager.Instance.GetStageBgPath("bg_character"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("bg_info2"))
        {
            _items.Add(new AssetDownLoadItem("bg_info2", "1", AssetServerAddressManager.Instance.GetStageBgPath("bg_info2"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("bg_info3"))
        {
            _items.Add(new AssetDownLoadItem("bg_info3", "1", AssetServerAddressManager.Instance.GetStageBgPath("bg_info3"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("notice_bg"))
        {
            _items.Add(new AssetDownLoadItem("notice_bg", "1", AssetServerAddressManager.Instance.GetStageBgPath("notice_bg"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("sysconfig"))
        {
            _items.Add(new AssetDownLoadItem("sysconfig", "1", AssetServerAddressManager.Instance.GetStageBgPath("sysconfig"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("unioninfo"))
        {
            _items.Add(new AssetDownLoadItem("unioninfo", "1", AssetServerAddressManager.Instance.GetStageBgPath("unioninfo"), "bg"));
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("Bg_baisheng"))
        {
            GameSystem.AssetFilesVersion.Add("Bg_baisheng", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("bg_character"))
        {
            GameSystem.AssetFilesVersion.Add("bg_character", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("bg_info2"))
        {
            GameSystem.AssetFilesVersion.Add("bg_info2", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("bg_info3"))
        {
            GameSystem.AssetFilesVersion.Add("bg_info3", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("notice_bg"))
        {
            GameSystem.AssetFilesVersion.Add("notice_bg", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("sysconfig"))
        {
            GameSystem.AssetFilesVersion.Add("sysconfig", "1");
        }
        if (!GameSystem.AssetFilesVersion.ContainsKey("unioninfo"))
        {
            GameSystem.AssetFilesVersion.Add("unioninfo", "1");
        }
        

        // Uses the same comparison as the loop. When the server is ahead, the prompt shows
        // _totalSize if the local version is -1 and _tempTotalSize otherwise.
        if (DataManager.AssetDownLoadVersion < assetsVersion)
        {
            GameMask.DestoryMask();
            DownLoadPromptStage _script = UIManager.Change<DownLoadPromptStage>("DownloadPromptStage", GameObject.Find("RootLoadingStage"), false);
            _script.InitUI(DataManager.AssetDownLoadVersion == -1 ? _totalSize : _tempTotalSize);
            // The download stage opens only when the confirm button is pressed. It receives the
            // queued items and the server version, and its parent is the prompt's own object.
            _script.DelegateButtonSureClickEvent += delegate
            {
                AssetLoadStage _stage = UIManager.Change<AssetLoadStage>("AssetLoadStage", _script.gameObject, false);
                _stage.AssetCollection = _items;
                _stage.ServerAsset = assetsVersion;
            };
        }
        else
        {
            // No download is needed, so the audio loads right away. The login stage then follows
            // from Update once nine clips are counted.
            LoadAudioClip();
        }
    }

    /// <summary>
    /// Starts nine audio loads in parallel and passes this object to each. The count of nine must
    /// match the LoadMusicNum check in EnterLoginStageAfterAudioLoaded, or the login stage never
    /// opens.
    /// </summary>
    public void LoadAudioClip()
    {
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000001"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000002"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000003"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000004"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000005"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000006"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("05000007"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000001"), this));
        StartCoroutine(GameAssestsLoad.LoadAudio(AssetServerAddressManager.Instance.GetAudioPath("06000002"), this));
    }

    /// <summary>
    /// Checks the android escape click.
    /// </summary>
    private void CheckAndroidEscapeClick()
    {
        //当前层级为0 且当前处于游戏，点击退出键进行退出，由于服务器发包问题，一秒内不能连续发送两次
        if (UI.CurrentGroupID == 0 && Input.GetKeyDown(KeyCode.Escape))
        {
            // The gap is measured from the last accepted press. Presses at 0.0 s and 0.6 s give
            // one exitSDK call; a third press at 1.2 s gives another, because 1.2 s have passed
            // since the accepted one.
            if (DateTime.Now.Subtract(androidEscapeResponseTime).TotalSeconds > 1)
            {
                androidEscapeResponseTime = DateTime.Now;
                UCGameSdk.exitSDK();
            }
        }
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    private void BackToLoginStage()
    {
        UIManager.BackToLoginStage();
    }

    //播放器监测到音频全部加载进来之后，大厅界面监控文件的加载情况
    //并且登陆已经收到返回数据的情况下，则进入大厅界面
    private void EnterLoginStageAfterAudioLoaded()
    {
        // LoadMusicNum is reset to 0 before the change so the check fails on later frames, which
        // stops the login stage from being created again. The name lookups keep it from opening
        // while AssetLoadStage exists or after LoginStage already exists.
        if (SoundPlayManager.Instance.LoadMusicNum == 9 
            && GameObject.Find("AssetLoadStage") == null
            && GameObject.Find("LoginStage")==null)
        {//当加载的音频数=9且游戏下载资源与大厅等资源加载完成
            SoundPlayManager.Instance.LoadMusicNum = 0;
            UIManager.Change("LoginStage", GameObject.Find("RootLoadingStage"), false);
        }
    }

    /// <summary>
    /// SocketClient is used through its type rather than an instance, so the connection is closed
    /// here when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (SocketClient.Connected)
        {
            SocketClient.Close();
        }
    }

    //更新服务器时间
    private void UpdateServerTime()
    {
        // A value of 0 means the clock is not synced yet. The request is sent once, guarded by
        // GetTimeFromServer, and only after a login key and login address exist. After the reply
        // sets the value, each one-second tick adds 1000, so the value counts milliseconds; for
        // example, 1000 becomes 6000 after five ticks.
        if (GameSystem.Server_TimSync == 0)
        {
            if (!GameSystem.GetTimeFromServer && !string.IsNullOrEmpty(GameSystem.Self.LoginKey) && !string.IsNullOrEmpty(DataManager.CurrentLoginAddress))
            {
                GameSystem.GetTimeFromServer = true;
                WCFManager.SendToServer(this, "Server_TimSync");
            }
        }
        else
        {
            GameSystem.Server_TimSync += 1000;
        }
    }

    //定时给客户端发送东西
    private void SocketConnectSend()
    {
        // Nothing is sent and no reconnect is tried while an object named GameBuyCardMediaStage
        // exists.
        if (GameObject.Find("GameBuyCardMediaStage") != null)
        {
            return;
        }

        Debug.Log("SocketConnectSend");
        // Needs a player id, a nonzero socket port and refresh data already fetched from the
        // server. An open socket then gets command 100/3, and a closed one is reconnected.
        if (!string.IsNullOrEmpty(GameSystem.Self.PlayerId) && GameSystem.SocketServerPort != 0 && GameSystem.MainCityRefreshData.IsGetRefreshDateFromServer)
        {
            if (SocketClient.Connected)
            {
                Debug.Log("SocketClient.Connected");
                SocketClient.SendCommand(100, 3);
            }
            else
            {
                Debug.Log("ConnectServer");
                ConnectServer();
            }
        }
    }

    /// <summary>
    /// 开启消息服务
    /// </summary>
    public static void ConnectServer()
    {
        // Static, so it can be called without an instance. On a successful connect it sends
        // command 100/0 with the player id, nickname and legion id; 100/0 is also the packet code
        // that OnReceivedCommand parses into a list of chat entries.
        bool _connected = SocketClient.Connect(GameSystem.SocketServerAddress, GameSystem.SocketServerPort);
        if (_connected)
        {
            SocketClient.SendCommand(100, 0, GameSystem.Self.PlayerId, GameSystem.Self.NickName, GameSystem.MainCityRefreshData.LegionId);
        }
    }

    /// <summary>
    /// Removes the mask first whatever the ticket is. A null or empty ticket sends nothing;
    /// otherwise the recharge check reply comes back under Player_Recharge_Check in OnReceive.
    /// </summary>
    public void ReturnIOSSucc(string ticket)
    {
        GameMask.DestoryMask();
        if (!string.IsNullOrEmpty(ticket))
        {
            WCFManager.SendToServer(this, "Player_Recharge_Check", "_loginKey", GameSystem.Self.LoginKey, "_ticket", ticket, "_orderId", "ios");
        }
    }

    /// <summary>
    /// WCF回调
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_result"></param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        // The base handler runs first for every reply.
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Server_TimSync":
                // Stores the server time. From then on UpdateServerTime advances it locally
                // instead of asking again.
                GameSystem.Server_TimSync = Convert.ToInt64(_result.GetValue(0));
                break;
            case "Player_Recharge_Check":
                // Each of the two stages is refreshed only if an object with its name exists in
                // the scene. If neither is open, the reply changes nothing here.
                GameObject _parentGameObject = null;
                _parentGameObject = GameObject.Find("VIPPlanStage");
                if (_parentGameObject != null)
                {
                    _parentGameObject.GetComponent<VIPPlanStage>().GetWealthCardInfo();
                }
                _parentGameObject = GameObject.Find("GameRechargeStage");
                if (_parentGameObject != null)
                {
                    GameSystem.Self.NewData = false;
                    _parentGameObject.GetComponent<GameRechargeStage>().RefreshUI();
                }
                break;
            default: 
                break;
        }
    }

    /// <summary>
    /// 通信回调
    /// </summary>
    /// <param name="_package"></param>
    /// <returns></returns>
    public override bool OnReceivedCommand(SocketClientPackage _package)
    {
        // Command 200/1: when field 0 is false and field 1 is Target.OffLine, a prompt is shown
        // and the newest entry whose Receive is false is removed. The search runs from the end and
        // stops after one removal.
        if (_package.Command1 == 200 && _package.Command2 == 1)
        {
            if (!Convert.ToBoolean(_package.Fields[0]) && _package.Fields[1].ToString() == "Target.OffLine")
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,094"));
                int _count = ChatInfoManager.ChatList.Count - 1;
                for (int i = _count; i >= 0; i--)
                {
                    if (!ChatInfoManager.ChatList[i].Receive)
                    {
                        ChatInfoManager.ChatList.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        else if (_package.Command1 == 200 && _package.Command2 == 2)
        {
            // Command 200/2 carries one chat line. Field 0 is the content, field 1 the type code,
            // field 2 the nickname and field 3 the player id; codes 0 to 3 map to world, private,
            // legion and system.
            ChatInfo info = new ChatInfo();
            if (_package.Fields[1].ToString() == "0")
            {
                info.ChatType = EnumChatType.ChatWorld;
            }
            else if (_package.Fields[1].ToString() == "1")
            {
                info.ChatType = EnumChatType.ChatPrivate;
            }
            else if (_package.Fields[1].ToString() == "2")
            {
                info.ChatType = EnumChatType.ChatLegion;
            }
            else if (_package.Fields[1].ToString() == "3")
            {
                info.ChatType = EnumChatType.ChatSystem;
            }
            info.ChatContents = _package.Fields[0].ToString();
            info.NickName = _package.Fields[2].ToString();
            info.PlayID = _package.Fields[3].ToString();
            ChatInfoManager.Add(info);
        }
        else if (_package.Command1 == 100 && _package.Command2 == 0)
        {
            // Command 100/0: field 2 is decompressed and loaded with LoadQwString. The second
            // child of the root has one node per chat entry: a is the type code as in 200/2, b the
            // nickname, c the player id and d the content.
            XmlDocument _document = new XmlDocument();
            string _data = _package.Fields[2].ToString();
            _data = CommunicationValueBase.UTF8StringDeCompress(_data);
            _document.LoadQwString(_data);
            foreach (XmlNode item in _document.FirstChild.ChildNodes[1])
            {
                ChatInfo _info = new ChatInfo();
                if (item.Attributes["a"].Value == "0")
                {
                    _info.ChatType = EnumChatType.ChatWorld;
                }
                else if (item.Attributes["a"].Value == "1")
                {
                    _info.ChatType = EnumChatType.ChatPrivate;
                }
                else if (item.Attributes["a"].Value == "2")
                {
                    _info.ChatType = EnumChatType.ChatLegion;
                }
                else if (item.Attributes["a"].Value == "3")
                {
                    _info.ChatType = EnumChatType.ChatSystem;
                }
                _info.ChatContents = item.Attributes["d"].Value;
                _info.NickName = item.Attributes["b"].Value;
                _info.PlayID = item.Attributes["c"].Value;
                ChatInfoManager.Add(_info);
            }
        }
        // Every packet, handled above or not, is also passed to the base class, and its result is
        // returned.
        return base.OnReceivedCommand(_package);
    }
}
