/*
 * Builds the map-selection screen: one button per map, the current map's background, stats and NPC
 * level markers, plus tutorial and NPC-chat handling. Init either asks the server for "Map_List"
 * or reuses the cached GameSystem map data. Both paths reach showMapBtn, which then either
 * requests "Map_NPC_List" or rebuilds NPCs from cached mapLevels. Each NPC path ends by creating
 * the bottom menu, advancing tutorial steps, setting _isInit and removing the mask raised in
 * Start. The NeedUpdateFlg on mapLevels decides which path runs, and GameSystem holds the shared
 * maps, levels and lazily loaded XML configs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonTool.Xml;

public class MapStage : StageBase {

    public UILabel Label_GetStarNumber;
    public UILabel Label_GetMapCoin;
    public UILabel Label_EliteBtn;
    public UISprite Sprite_EliteBtn;
    public BoxCollider Collider_EliteBtn;
    public UILabel Label_mapName;
    public UITexture mapBg;
    public UITexture mapEvent;
    public UIGrid grid;
    public GameObject NPCList;
    public UIDraggablePanel DraggablePanel;
    public GameObject Anchor;
    public GameObject ShowElitBtnNewer;
    /// <summary>
    /// 底部菜单功能栏
    /// </summary>
    private BtmFunctionUI _functionUI;
    /// <summary>
    /// 地图配置文件
    /// </summary>
    static string npcConfig = string.Format("Config/{0}/mapNpcChat", LanguageManager.LanguageDirName);
    /// <summary>
    /// Resource path of the per-map NPC layout XML. It is parsed at most once into the shared
    /// GameSystem.MapConfig and reused by both NPC-building paths.
    /// </summary>
    static string mapConfig = "Config/mapConfig";


    /// <summary>
    /// Stays false until NPCs and the bottom menu are built. Until then the back button is ignored.
    /// </summary>
    private bool _isInit = false;

    /// <summary>
    /// 首次进入
    /// </summary>
    private bool _isFirstEnter = true;

    /// <summary>
    /// The mask raised here is removed only at the end of an NPC-building path or in a catch block,
    /// so a failed request leaves it up.
    /// </summary>
    void Start() {
        GameMask.CreateMask();
        Init();
    }

    /// <summary>
    /// When false, the collider is disabled so the elite button cannot be clicked, and the sprite
    /// is tinted.
    /// </summary>
    void SetBtnStoreState(bool _canRest)
    {
        Sprite_EliteBtn.color = _canRest ? new Color(255, 255, 255) : new Color(0, 255, 255);
        Collider_EliteBtn.enabled = _canRest;
    }

    public override void Init() {
        base.Init();
        Label_GetStarNumber.text = LanguageManager.GetLanguage("200,061");
        Label_GetMapCoin.text = LanguageManager.GetLanguage("200,062");
        Label_EliteBtn.text = LanguageManager.GetLanguage("300,265");

        // A set flag means cached data may be stale, so the map list is fetched and showMapBtn
        // runs from OnReceive. Otherwise the cache is shown directly.
        if (GameSystem.Self.mapLevels.NeedUpdateFlg)
        {
            WCFManager.SendToServer(this, "Map_List", "_loginKey", GameSystem.Self.LoginKey);
        }
        else { 
            showMapBtn();
            // Set only after showMapBtn so that call still sees false and uses cached NPCs. The
            // next entry to this stage will fetch fresh data.
            GameSystem.Self.mapLevels.NeedUpdateFlg = true;
        }
    }

    public override void Back() {
        UIManager.Back();
    }

    void OnClickFunction(GameObject _sender) {
        switch (_sender.name) {
            case "Image Button_Back":   //返回
                // Blocks leaving while the server replies are still pending, because _isInit is
                // set only after NPCs are built.
                if (!_isInit) {
                    return;
                }
                UIManager.Back();
                break;
            case "Item_Round":  //战斗
                UIManager.Change("FightReadyStage", this.gameObject, true);
                break;
            case "EliteBtn":    //精英副本
                UIManager.Change("EliteMapStage", this.gameObject, false);
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result) {
        switch (_method) {
            case "Map_List": //获取地图列表
                try {
                    // Table 0 holds one row per map, with single-letter attribute keys. Existing
                    // Map objects are updated in place and unknown codes are appended.
                    foreach (XmlNode _xn in _result.GetTable(0)) {
                        // Looks up by code string and gets null for an unknown code, which
                        // triggers the add below.
                        Map _map = GameSystem.Self.maps[_xn.Attributes["a"].Value];
                        if (_map == null) {
                            _map = new Map();
                            GameSystem.Self.maps.Add(_map);
                        }
                        _map.Code = _xn.Attributes["a"].Value;//map-id
                        _map.Name = _xn.Attributes["b"].Value;//map image
                        _map.IsOpen = _xn.Attributes["c"].Value.Equals("1") ? true : false;//开启关闭
                        _map.HaveRandomEvent = _xn.Attributes["d"].Value.Equals("1") ? true : false;//是否随机
                        _map.Complete = _xn.Attributes["e"].Value;//地图可得星星
                        _map.CompleteLimit = _xn.Attributes["f"].Value;//地图可获取最大星星
                        _map.Profit = _xn.Attributes["g"].Value;//地图通关可得金币数
                        _map.EliteMapIsEnable = _xn.Attributes["j"].Value.Equals("1") ? true : false;
                        _map.MapName = _xn.Attributes["k"].Value;
                    }
                    // Value 1 of the reply is a separate scalar, not a table row.
                    GameSystem.Self.maps.CurrentEliteMap = _result.GetValue(1);
                    showMapBtn();
                }
                catch (System.Exception err) {
                    GameMask.DestoryMask();
                    Debug.Log(err);
                }
                break;
            case "Map_NPC_List": //地图NPC列表
                try {
                    // Children are destroyed from last to first so removal never shifts an index
                    // the loop still needs.
                    for (int j = NPCList.transform.childCount - 1; j >= 0; --j) {
                        Destroy(NPCList.transform.GetChild(j).gameObject);
                    }
                    // Loaded once per run and shared with showNpcList. Later calls reuse the
                    // parsed document.
                    if (GameSystem.MapConfig == null) {
                        TextAsset xmlFile = (TextAsset)Resources.Load(mapConfig, typeof(TextAsset));
                        GameSystem.MapConfig = new XmlDocument();
                        GameSystem.MapConfig.LoadXml(xmlFile.text);
                    }
                    XmlNode mapItems = new XmlDocument();
                    // CurrentMap is a 1-based code string, so map "3" selects the third child of
                    // the root. A non-numeric or out-of-range code throws and is caught below.
                    mapItems = GameSystem.MapConfig.FirstChild.ChildNodes[int.Parse(GameSystem.Self.maps.CurrentMap) - 1];
                    // The level cache is rebuilt from this reply only. The levels of any
                    // previously shown map are discarded.
                    GameSystem.Self.mapLevels.RemoveAll();
                    foreach (XmlNode _xn in _result.GetTable(0)) {

                        string levelcode = _xn.Attributes["a"].Value;
                        MapLevel _mapLevel = new MapLevel();
                        _mapLevel.Code = _xn.Attributes["a"].Value;
                        _mapLevel.LevelNumber = GameSystem.Self.maps.CurrentMap + "-" + _xn.Attributes["a"].Value;
                        _mapLevel.Name = _xn.Attributes["b"].Value;
                        _mapLevel.IsOpen = _xn.Attributes["c"].Value.Equals("1") ? true : false;
                        _mapLevel.IsEvent = _xn.Attributes["d"].Value.Equals("1") ? true : false;
                        _mapLevel.ActionForce = _xn.Attributes["e"].Value;
                        _mapLevel.Complete = _xn.Attributes["f"].Value;
                        _mapLevel.EasyCondition = _xn.Attributes["g"].Value;
                        _mapLevel.EasyReward = _xn.Attributes["h"].Value;
                        _mapLevel.NomarlCondition = _xn.Attributes["i"].Value;
                        _mapLevel.NomarlReward = _xn.Attributes["j"].Value;
                        _mapLevel.HardCondition = _xn.Attributes["k"].Value;
                        _mapLevel.HardReward = _xn.Attributes["l"].Value;
                        _mapLevel.LevelType = _xn.Attributes["m"].Value;
                        // Each level is stored at code minus 1. Level "1" goes to slot 0, so codes
                        // must be 1-based and within the collection's range.
                        GameSystem.Self.mapLevels[int.Parse(_mapLevel.Code) - 1] = _mapLevel;

                        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Component/Map_Npc"));
                        go.transform.parent = NPCList.transform;
                        go.name = "npc" + _mapLevel.Code;
                        // Converts config pixel coordinates, measured from the top-left of the
                        // 960x640 map, to center-origin local coordinates with y flipped. For
                        // example, config x=100 and y=200 give x = 100 - 480 + 79.5 = -300.5 and y
                        // = 320 - 200 - 47.5 = 72.5.
                        float x = int.Parse(mapItems.ChildNodes[int.Parse(_mapLevel.Code) - 1].Attributes["x"].Value) - 480 + 79.5f;
                        float y = 320 - int.Parse(mapItems.ChildNodes[int.Parse(_mapLevel.Code) - 1].Attributes["y"].Value) - 47.5f;
                        go.transform.localPosition = new Vector3(x, y , 0);
                        go.transform.localScale = new Vector3(1, 1, 1);

                        NpcProperties _np = go.GetComponent<NpcProperties>();
                        _np.setProperties(_mapLevel.IsOpen,_mapLevel.LevelNumber, _mapLevel.Name, _mapLevel.Complete, _mapLevel.LevelType,_mapLevel.IsEvent);

                    }
                    // The menu is created only once per stage instance. Later map switches reuse
                    // it.
                    if (_functionUI == null) {
                        _functionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", Anchor, new Vector3(0, 2.64f, 0), Vector3.one);
                        _functionUI.Init();
                        _functionUI.DestroyStage = this.gameObject.GetComponent<MapStage>();
                    }

                    HelpNewer();
                    InitNewerInfo();
                    // Init is marked complete only after tutorial handling, then the mask is
                    // dropped.
                    _isInit = true;
                    GameMask.DestoryMask();
                }
                catch (System.Exception err) {
                    GameMask.DestoryMask();
                    Debug.Log(err);
                }
                break;
        }
    }


    /// <summary>
    /// 显示NPC列表
    /// </summary>
    void showNpcList() {

        for (int j = NPCList.transform.childCount - 1; j >= 0; --j) {
            Destroy(NPCList.transform.GetChild(j).gameObject);
        }
        if (GameSystem.MapConfig == null) {
            TextAsset xmlFile = (TextAsset)Resources.Load(mapConfig, typeof(TextAsset));
            GameSystem.MapConfig = new XmlDocument();
            GameSystem.MapConfig.LoadXml(xmlFile.text);
        }
        XmlNode mapItems = new XmlDocument();
        mapItems = GameSystem.MapConfig.FirstChild.ChildNodes[int.Parse(GameSystem.Self.maps.CurrentMap) - 1];
        // Same layout as the server path, but driven by the cached levels, so no request is made.
        foreach (MapLevel _ml in GameSystem.Self.mapLevels) {

            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Component/Map_Npc"));
            go.transform.parent = NPCList.transform;
            go.name = "npc" + _ml.Code;
            float x = int.Parse(mapItems.ChildNodes[int.Parse(_ml.Code) - 1].Attributes["x"].Value) - 480 + 79.5f;
            float y = 320 - int.Parse(mapItems.ChildNodes[int.Parse(_ml.Code) - 1].Attributes["y"].Value) - 47.5f;
            go.transform.localPosition = new Vector3(x, y, 0);
            go.transform.localScale = new Vector3(1, 1, 1);

            NpcProperties _np = go.GetComponent<NpcProperties>();
            _np.setProperties(_ml.IsOpen, _ml.LevelNumber, _ml.Name, _ml.Complete, _ml.LevelType,_ml.IsEvent);
        }
    }


    /// <summary>
    /// 显示地图按钮
    /// </summary>
    void showMapBtn()
    {
        Debug.Log("showMapBtn=======");
        // Old buttons are destroyed first so repeated calls do not stack duplicates.
        for (int j = grid.transform.childCount - 1; j >= 0; --j) {
            Destroy(grid.transform.GetChild(j).gameObject);
        }
        // The loop index, not the map code, sets the x position. Null slots are skipped but still
        // leave a 175-unit gap.
        for (int i = 0; i < GameSystem.Self.maps.Length; i++) {
            if (GameSystem.Self.maps[i] == null) {
                continue;
            }
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Component/MapButton"));
            go.transform.parent = grid.transform;
            go.transform.localPosition = new Vector3(20 + 175 * i, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
            Map map = GameSystem.Self.maps[i];
            // Naming the button by its map code lets SelectMap find it later with FindChild(code).
            go.name = map.Code;
            go.GetComponentInChildren<UILabel>().text = map.MapName;
            SelectMap _mapSelect = go.transform.GetComponent<SelectMap>();
            // Status 2 means current, 1 means open and 0 means locked. The current map wins even
            // when IsOpen is false.
            if (GameSystem.Self.maps.CurrentMap.Equals(map.Code)) {
                go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnC-2"; //显示蓝色
                _mapSelect.status = 2;
            }
            else if (map.IsOpen) {
                go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnC-1"; //显示橙色
                _mapSelect.status = 1;
            }
            else {
                go.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnC-3"; //锁的时候显示黑色
                go.transform.FindChild("Locked").gameObject.SetActive(true);  //地图已锁的状态
                _mapSelect.status = 0;
            }
            if (map.HaveRandomEvent) {
                go.transform.FindChild("Event").gameObject.SetActive(true);
            }
        }
        showCurrentMap(GameSystem.Self.maps.CurrentMap);

        // Fresh data was just fetched, so NPCs come from the server reply and init finishes in
        // OnReceive. In the cached case, init finishes right here.
        if (GameSystem.Self.mapLevels.NeedUpdateFlg)
        {
            WCFManager.SendToServer(this, "Map_NPC_List", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap);
        }
        else {
            showNpcList();
            if (_functionUI == null)
            {
                _functionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", Anchor, new Vector3(0, 2.64f, 0), Vector3.one);
                _functionUI.Init();
            }

            HelpNewer();
            InitNewerInfo();
            _isInit = true;
            GameMask.DestoryMask();
        }
        // The elite button state follows the first map's flag, whichever map is selected.
        SetBtnStoreState(GameSystem.Self.maps[0].EliteMapIsEnable);
    }
    /// <summary>
    /// 帮助新手进入对应的步数
    /// </summary>
    private void HelpNewer()
    {
        // Tracks whether NewerSteps changed and must be sent to the server.
        bool _isSending = false;
        if (UI.IsNewer(EnumNewerType.FriendBattle)||
            UI.IsNewer(EnumNewerType.ConfigCard)||
            UI.IsNewer(EnumNewerType.ConfigCard1)||
            UI.IsNewer(EnumNewerType.ConfigCard2)||           
            UI.IsNewer(EnumNewerType.FirstBattle)||UI.IsNewer(EnumNewerType.Fight1)||UI.IsNewer(EnumNewerType.Fight2)
            ||UI.IsNewer(EnumNewerType.Market))
        {
            // Leaving map 1 while an early tutorial is still pending marks those tutorial steps as
            // done.
            if (GameSystem.Self.maps.CurrentMap != "1")
            {
                int i = 8;
                // NewerSteps is a string of step flags with 1-based positions. Setting i=8
                // replaces character index 7 with "1". Each step needs a string of at least i
                // characters, or Substring throws.
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 13;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 15;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 16;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 1;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 17;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 18;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                i = 10;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);


                _isSending = true;
            }
        }

        // Once the player owns at least one kit group, the kit tutorial step (position 4) is
        // marked done.
        if (!GameSystem.Self.IsFinishNewer(EnumNewerType.Kit))
        {
            if (GameSystem.Self.CurrentKitGroup != null && GameSystem.Self.CurrentKitGroup.Groups.Count > 0) {
                int i = 4;
                GameSystem.Self.NewerSteps = GameSystem.Self.NewerSteps.Substring(0, i - 1) + "1" + GameSystem.Self.NewerSteps.Substring(i);
                _isSending = true;
            }
        }

        // The update goes to the Root component on the main camera rather than this stage, so the
        // reply is handled there. The group ID is also reset.
        if (_isSending)
        {
           WCFManager.SendToServer(Camera.main.GetComponent<Root>(), "Novice_Step", "_loginKey", GameSystem.Self.LoginKey, "_step", GameSystem.Self.NewerSteps);
           UI.CurrentGroupID = 0;
        }
    }

    /// <summary>
    /// 显示当前地图信息
    /// </summary>
    void showCurrentMap(string _code) {
        // The string indexer is used, so _code must match a loaded map's Code.
        Map map = GameSystem.Self.maps[_code];
        Label_mapName.text = map.Name;
        Label_GetStarNumber.text = LanguageManager.GetLanguage("200,061")+" " + map.Complete + "/" + map.CompleteLimit;
        Label_GetMapCoin.text = LanguageManager.GetLanguage("200,062")+" " + map.Profit;
        // The elite hint shows only while the elite tutorial is unfinished and this map has an
        // elite stage.
        if (!GameSystem.Self.IsFinishNewer(EnumNewerType.EliteMap))
        {
            ShowElitBtnNewer.SetActive(map.EliteMapIsEnable);
        }
        else
        {
            ShowElitBtnNewer.SetActive(false);
        }
        // The texture loads asynchronously by a zero-padded name, so code "3" requests "map03".
        // The sizing below is applied immediately.
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath("map" + _code.ToString().PadLeft(2,'0')), mapBg));
        mapBg.transform.localPosition = new Vector3(0, 0, 2f);
        mapBg.transform.localScale = new Vector3(960, 640, 1);
        checkNpcChat();
        // The button strip is scrolled only on the first display, so later map switches keep the
        // user's scroll position.
        if (_isFirstEnter) {
            _isFirstEnter = false;
            // Keeps the current button in view by scrolling one 175-unit button step per map past
            // the fifth. For code 8, l = 3, which gives x = -378 - 525 = -903 and a clip center of
            // 903. Codes 1 to 5 give l = 0.
            int l = Mathf.Max(System.Convert.ToInt32(_code) - 5, 0);
            DraggablePanel.transform.localPosition = new Vector3(-378 - 175 * l, 283, -1);
            DraggablePanel.GetComponent<UIPanel>().clipRange = new Vector4(378 + 175 * l, 0, 880, 70);
        }
    }

    public void SelectMap(string name) {
        if (!name.Equals(GameSystem.Self.maps.CurrentMap)) {
            // The previously current button drops back to open (orange). The new one turns blue
            // before its NPCs arrive.
            Transform back = grid.transform.FindChild(GameSystem.Self.maps.CurrentMap);
            back.GetComponent<SelectMap>().status = 1;
            back.FindChild("Background").GetComponent<UISprite>().spriteName = "btnC-1";
            grid.transform.FindChild(name).transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnC-2";
            GameSystem.Self.maps.CurrentMap = name;
            // NPCs for the new map are rebuilt when the "Map_NPC_List" reply reaches OnReceive,
            // after the labels and background below are already updated.
            WCFManager.SendToServer(this, "Map_NPC_List", "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentMap);
            showCurrentMap(GameSystem.Self.maps.CurrentMap);
            SetBtnStoreState(GameSystem.Self.maps[0].EliteMapIsEnable);
        }
    }

    /// <summary>
    /// 检测当前地图有没有未显示过的NPC对话内容
    /// </summary>
    bool checkNpcChat() {
        // Here the map is taken by position (code minus 1), not by code. The chat shows only while
        // the map has no earned progress ("0") and its chat has not been seen.
        if (!GameSystem.Self.maps[int.Parse(GameSystem.Self.maps.CurrentMap) - 1].Complete.Equals("0")) {
            return false;
        }
        if (GameSystem.Self.MapNPCChatFlg[int.Parse(GameSystem.Self.maps.CurrentMap) - 1]) {
            return false;
        }

        try {
            Debug.Log("GameSystem.MapNpcChatDocument == null" + (GameSystem.MapNpcChatDocument == null));
            // The chat XML comes from a language-specific path and is parsed at most once per run.
            if (GameSystem.MapNpcChatDocument == null) {
                TextAsset xmlFile = (TextAsset)Resources.Load(npcConfig, typeof(TextAsset));//配置文档
                GameSystem.MapNpcChatDocument = new XmlDocument();
                GameSystem.MapNpcChatDocument.LoadXml(xmlFile.text); // xml文档
            }
            XmlNode mapItems = new XmlDocument();
            mapItems = GameSystem.MapNpcChatDocument.FirstChild.ChildNodes[int.Parse(GameSystem.Self.maps.CurrentMap) - 1];
            // Only the first child of the map's node is used as the dialogue sequence. Any parse
            // or lookup error ends in the catch and returns false.
            if (mapItems.ChildNodes[0] == null) {
                return false;
            }
            XmlNode senItems = new XmlDocument();
            senItems = mapItems.ChildNodes[0];
            Queue<string[]> chatData = new Queue<string[]>();
            // Each line becomes [code, name, Dialogue] and is queued in document order for
            // playback.
            foreach (XmlNode _xn in senItems) {
                string[] s = new string[3];
                s[0] = _xn.Attributes["code"].Value;
                s[1] = _xn.Attributes["name"].Value;
                s[2] = _xn.Attributes["Dialogue"].Value;
                chatData.Enqueue(s);
            }
            // setSeeFlg runs on the window's click, so the chat is marked seen only after
            // interaction, not when it is shown.
            NpcChat _nc = UIManager.ShowWindow<NpcChat>("NpcChatWindow");
            _nc.chatData = chatData;
            _nc.onClick += setSeeFlg;

            return true;
        } catch {
            return false;
        }
    }

    /// <summary>
    /// 设置NPC对话已读状态
    /// </summary>
    void setSeeFlg() {
        // Marks the current map's chat as seen, so checkNpcChat skips it on later visits.
        GameSystem.Self.MapNPCChatFlg[int.Parse(GameSystem.Self.maps.CurrentMap) - 1] = true;
    }


}
