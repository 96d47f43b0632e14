/*
 * Shows the elite map screen: a scrolling row of map buttons, the current map's picture, and the
 * elite NPCs placed on it. Start builds the buttons, scrolls to
 * GameSystem.Self.maps.CurrentEliteMap, requests the NPC list from the server, and attaches the
 * bottom function area. Choosing a map updates CurrentEliteMap and repeats the scroll and the
 * request. The server reply arrives in OnReceive, which lays out the NPCs using positions from the
 * cached map XML and totals their stars and gains. CurrentEliteMap is a 1-based number string
 * shared by the button names, the texture name and the config index.
 */
using System;
using UnityEngine;

public class EliteMapStage : StageBase
{
    //label
    public UILabel Label_StageBtn;
    public UILabel Label_MapName;
    public UILabel Label_StarNum;
    public UILabel Label_EliteGain;
    //texture
    public UITexture Texture_Map;
    //list
    public GameObject NPCList;
    public UIDraggablePanel MapList;
    public UIGrid Grid;
    //config
    private const string mapConfig = "Config/mapConfig";
    //function
    private BtmFunctionUI functionUI;

    /// <summary>
    /// The NPC request is sent before the mask is removed here, and ShowNpcs opens its own mask,
    /// which OnReceive closes.
    /// </summary>
    private void Start()
    {
        InitNewerInfo();
        Label_StageBtn.text = LanguageManager.GetLanguage("300,266");
        InitMapList();
        ShowCurrentMap();
        ShowNpcs();
        // The bottom area is created only once per stage instance.
        if (functionUI == null)
        {
            functionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", this, new Vector3(0, 2.64f, 0), Vector3.one);
            functionUI.Init();
            functionUI.DestroyStage = this.gameObject.GetComponent<EliteMapStage>();
        }
        GameMask.DestoryMask();
    }

    private void InitMapList()
    {
        for (int i = 0; i < GameSystem.Self.maps.Count; i++)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("Component/EliteMapButton"));
            item.transform.parent = MapList.transform;
            item.name = "mapBtn" + (i + 1).ToString().PadLeft(2, '0');
            // Buttons are named from 1 and spaced 175 apart: i = 0 gives "mapBtn01" at x 3, and i
            // = 1 gives "mapBtn02" at x 178.
            item.transform.localPosition = new Vector3(3 + 175 * i, -1, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            EliteMapButton script = item.GetComponent<EliteMapButton>();
            script.ButtonOnClick += SwitchMap;
            Map newMap = GameSystem.Self.maps[i];
            item.GetComponentInChildren<UILabel>().text = newMap.MapName;
            // The current map is shown pressed; every other map is enabled or disabled by its
            // EliteMapIsEnable flag.
            if (GameSystem.Self.maps.CurrentEliteMap.Equals(newMap.Code))
            {
                script.SetPressed(true);
            }
            else
            {
                if (newMap.EliteMapIsEnable)
                {
                    script.SetEnable(true);
                }
                else
                {
                    script.SetEnable(false);
                }
            }
        }
    }

    private void SwitchMap(int _index)
    {
        // The old button is found from CurrentEliteMap before that value is replaced, so both
        // lookups rely on map numbers matching the 1-based button names.
        EliteMapButton lastBtn = GameObject.Find("mapBtn" + GameSystem.Self.maps.CurrentEliteMap.PadLeft(2, '0')).GetComponent<EliteMapButton>();
        lastBtn.SetPressed(false);
        EliteMapButton newBtn = GameObject.Find("mapBtn" + _index.ToString().PadLeft(2, '0')).GetComponent<EliteMapButton>();
        newBtn.SetPressed(true);
        GameSystem.Self.maps.CurrentEliteMap = _index.ToString();
        ShowCurrentMap();
        ShowNpcs();
    }

    /// <summary>
    /// 清空Npc list
    /// </summary>
    private void ClearNPCList()
    {
        // Destroy only takes effect at the end of the frame, so the child is also detached; that
        // lowers childCount and lets the loop end.
        while (NPCList.transform.childCount > 0)
        {
            Destroy(NPCList.transform.GetChild(0).gameObject);
            NPCList.transform.GetChild(0).parent = null;
        }
    }

    private void ShowCurrentMap()
    {
        int index = int.Parse(GameSystem.Self.maps.CurrentEliteMap);
        // Scrolls so the chosen map is leftmost, clamped so the row never scrolls past map Count -
        // 4. With 10 maps, index 3 gives x -360.5088 - 350 and clip centre 710. Index 8 falls to
        // the else branch and uses Count - 5 = 5, the same position as index 6.
        if (index <= GameSystem.Self.maps.Count - 4)
        {
            MapList.transform.localPosition = new Vector3(-360.5088f - (index - 1) * 175, MapList.transform.localPosition.y, MapList.transform.localPosition.z);
            Vector4 vector = MapList.gameObject.GetComponent<UIPanel>().clipRange;
            MapList.gameObject.GetComponent<UIPanel>().clipRange = new Vector4((360 + 175 * (index - 1)), vector.y, vector.z, vector.w);
        }
        else
        {
            MapList.transform.localPosition = new Vector3(-360.5088f - (GameSystem.Self.maps.Count - 5) * 175, MapList.transform.localPosition.y, MapList.transform.localPosition.z);
            Vector4 vector = MapList.gameObject.GetComponent<UIPanel>().clipRange;
            MapList.gameObject.GetComponent<UIPanel>().clipRange = new Vector4((360 + 175 * (GameSystem.Self.maps.Count - 5)), vector.y, vector.z, vector.w);
        }
        // The picture is fetched as "map" plus the two-digit map number, for example "map03", in a
        // coroutine, so it appears after this method returns.
        StartCoroutine(GameAssestsLoad.LoadTexture(AssetServerAddressManager.Instance.GetBigTexturePath("map" + GameSystem.Self.maps.CurrentEliteMap.PadLeft(2, '0')), Texture_Map));
        Texture_Map.transform.localPosition = new Vector3(0f, 0, 2);
        Texture_Map.transform.localScale = new Vector3(960, 640, 1);
    }

    /// <summary>
    /// 显示精英NPC
    /// </summary>
    private void ShowNpcs()
    {
        GameMask.CreateMask();
        // Only the map id and login key are sent; the reply is handled under the same method name
        // in OnReceive.
        WCFManager.SendToServer(this, "Map_NPCElite_List", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap });
    }

    private void ClickNpc()
    {
        UIManager.Change("EliteMissionStage", this.gameObject, true);
    }

    /// <summary>
    /// 切换页面的响应
    /// </summary>
    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "StageBtn":
                UIManager.Change("MapStage", gameObject, false);
                break;
            case "ReturnBtn":
                UIManager.Back();
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            case "Map_NPCElite_List":
                GameMask.DestoryMask();
                ClearNPCList();
                Label_MapName.text = GameSystem.Self.maps[GameSystem.Self.maps.CurrentEliteMap].Name;
                // The map XML is parsed from Resources on first use and then kept in
                // GameSystem.MapConfig for later screens.
                if (GameSystem.MapConfig == null)
                {
                    TextAsset binAsset = (TextAsset)Resources.Load(mapConfig, typeof(TextAsset));
                    GameSystem.MapConfig = new CommonTool.Xml.XmlDocument();
                    GameSystem.MapConfig.LoadXml(binAsset.text);
                }
                CommonTool.Xml.XmlNode mapConfigNode = new CommonTool.Xml.XmlDocument();
                // Each child of the root's first node describes one map in order, so map 1 is
                // child 0.
                mapConfigNode = GameSystem.MapConfig.FirstChild.ChildNodes[int.Parse(GameSystem.Self.maps.CurrentEliteMap) - 1];
                int index = 0;
                int starNum = 0;
                int gainsk = 0; 
                // Rows are matched to config positions by order: row n uses the n-th child of the
                // map node, so the reply must not have more rows than the map has children.
                foreach (CommonTool.Xml.XmlNode _temp in _result.GetTable(0))
                {
                    GameObject item = (GameObject)Instantiate(Resources.Load("Component/EliteNpc"));
                    item.transform.parent = NPCList.transform;
                    item.name = "elite" + index;
                    // Config coordinates are converted to the centred 960 by 640 view, with a
                    // half-size offset for the NPC. Example: x 100, y 200 gives -300.5 and 72.5.
                    float _x = int.Parse(mapConfigNode.ChildNodes[index].Attributes["x"].Value) - 480 + 79.5f;
                    float _y = 320 - int.Parse(mapConfigNode.ChildNodes[index].Attributes["y"].Value) - 47.5f;
                    item.transform.localPosition = new Vector3(_x, _y, 0);
                    item.transform.localScale = new Vector3(1, 1, 1);
                    EliteNpc npcBtn = item.GetComponent<EliteNpc>();
                    npcBtn.SetData(new string[] { _temp.Attributes["a"].Value, _temp.Attributes["b"].Value, _temp.Attributes["c"].Value });
                    npcBtn.NpcOnClick += ClickNpc;
                    // An attribute c of "1" marks a starred NPC; only these add their d value to
                    // the gain total.
                    if (_temp.Attributes["c"].Value == "1")
                    {
                        gainsk += int.Parse(_temp.Attributes["d"].Value);
                        starNum++;
                    }
                    index++;
                }
                // The denominator is the number of NPC positions in the config, not the number of
                // rows received.
                Label_StarNum.text = starNum + "/" + mapConfigNode.ChildNodes.Count;
                Label_EliteGain.text = LanguageManager.GetLanguage("300,267") + gainsk;
                break;
        }
    }
}
