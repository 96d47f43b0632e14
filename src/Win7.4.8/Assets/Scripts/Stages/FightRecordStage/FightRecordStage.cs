/*
 * Shows the current player's battle history and lets the player replay a past battle or add its
 * opponent as a friend. Start fills the static labels and requests the log with the login key;
 * OnReceive answers that request by filling the player header and building one FightRecordList row
 * per returned record. Clicking a row stores it in selectItem, which the replay and add-friend
 * buttons need before they send their own requests. A replay response hands the record to
 * GameFight and switches to FightStage.
 */
using UnityEngine;
using CommonTool.Xml;
using System.Collections.Generic;
using System;

public class FightRecordStage : StageBase
{
    public UILabel Name;
    public UILabel Lv;
    public UILabel WinPercent;
    public UILabel FightCount;
    public UILabel DummyLabel;
    public UITexture Icon;
    public UIGrid grid;
    public UIImageButton FightRecordBtn;
    public UIImageButton AddFriendBtn;
    public UIImageButton SelectBtn;
    /// <summary>
    /// Declared here but not raised or subscribed to in this class.
    /// </summary>
    public event DelegateButtonSureClick OnButtonReturnEvent;
    /// <summary>
    /// Row currently highlighted, or null until a row is clicked; the replay and add-friend buttons
    /// read their ids from its FightRecordList.
    /// </summary>
    public GameObject selectItem;
    /// <summary>
    /// Rebuilt on each Player_BattleLog response, sized to the number of child nodes, and filled in
    /// arrival order.
    /// </summary>
    public GameObject[] list;
    private static Dictionary<string, int> lw;
    private static Dictionary<string, int> lx;


    // Use this for initialization
    void Start()
    {
        GameObject.Find("Name").GetComponent<UILabel>().text = LanguageManager.GetLanguage("300,017");
        GameObject.Find("lv").GetComponent<UILabel>().text = LanguageManager.GetLanguage("300,018");
        GameObject.Find("WinParcent").GetComponent<UILabel>().text = LanguageManager.GetLanguage("300,019");
        GameObject.Find("FightRecord").GetComponent<UILabel>().text = LanguageManager.GetLanguage("300,020");
        GameObject.Find("Title").GetComponent<UILabel>().text = LanguageManager.GetLanguage("300,022");
        DummyLabel.text = LanguageManager.GetLanguage("300,209");
        DummyLabel.gameObject.SetActive(false);

        // The reply comes back through OnReceive under the same method name, which is where the
        // list is built.
        WCFManager.SendToServer(this, "Player_BattleLog", "_loginKey", GameSystem.Self.LoginKey);
        // Outside the Chinese build the button textures are set to their native pixel size.
        if (!LanguageManager.IsCn)
        {
            FightRecordBtn.GetComponentInChildren<UITexture>().MakePixelPerfect();
            AddFriendBtn.GetComponentInChildren<UITexture>().MakePixelPerfect();
            SelectBtn.GetComponentInChildren<UITexture>().MakePixelPerfect();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame so animated frames keep advancing.
        this.UpdateGifFrames();
    }

    //接受网络回调的方法
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {
            case "Player_BattleLog":
                Name.text = GameSystem.Self.NickName;
                Lv.text = GameSystem.Self.Level.ToString();
                WinPercent.text = GameSystem.Self.WinRate.ToString() + "%";
                FightCount.text = GameSystem.Self.FightCount.ToString();
                // The head icon is parented to the first child of this stage at a fixed local
                // position.
                Item_HeadIconFrame headIcon = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame",
                    "head", gameObject.transform.GetChild(0).gameObject, new Vector3(-32, 160, -1), Vector3.one);
                headIcon.SetHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode, null);
                XmlNode parent = _result.GetTable(0);
                list = new GameObject[parent.ChildNodes.Count];

                int i = 0;
                // Each record node carries single-letter attributes: a battle id, b mode, c and k
                // head icon, d name, e level, f win rate, g fight count, h time, i player id, j
                // result.
                foreach (XmlNode node in parent)
                {
                    GameObject gameObjects = (GameObject)Instantiate(Resources.Load("Component/FightRecordList"));
                    gameObjects.name = "FightRecordList" + i.ToString();
                    gameObjects.transform.parent = grid.transform;
                    gameObjects.transform.localScale = Vector3.one;

                    FightRecordList m_FightRecordList = gameObjects.GetComponent<FightRecordList>();
                    m_FightRecordList.battleId = node.Attributes["a"].Value;
                    // The mode can come either as display text or as a numeric code; both forms of
                    // each mode map to the same icon, and anything unmatched falls back to the
                    // third icon.
                    if (node.Attributes["b"].Value.Equals("雄霸一方") || node.Attributes["b"].Value.Equals("50200012"))
                    {
                        m_FightRecordList.FightMethod.mainTexture = Resources.Load("Texture/icon/xiongbayifang") as Texture;
                        m_FightRecordList.FightMethod.mainTexture.name = "xiongbayifang";
                    }
                    else if (node.Attributes["b"].Value.Equals("唯我独尊") || node.Attributes["b"].Value.Equals("50200011"))
                    {
                        m_FightRecordList.FightMethod.mainTexture = Resources.Load("Texture/icon/weiwoduzun") as Texture;
                        m_FightRecordList.FightMethod.mainTexture.name = "weiwoduzun";
                    }
                    else
                    {
                        m_FightRecordList.FightMethod.mainTexture = Resources.Load("Texture/icon/jianghunzhengduo") as Texture;
                        m_FightRecordList.FightMethod.mainTexture.name = "jianghunzhengduo";
                    }

                    // In the Chinese build these captions are left as they are in the row prefab.
                    if (!LanguageManager.IsCn)
                    {
                        m_FightRecordList.DataText.text = LanguageManager.GetLanguage("300,027");
                        m_FightRecordList.TimeText.text = LanguageManager.GetLanguage("300,028");
                        m_FightRecordList.NickNote.text = LanguageManager.GetLanguage("300,017");
                        m_FightRecordList.LvText.text = LanguageManager.GetLanguage("300,018");
                        m_FightRecordList.WinText.text = LanguageManager.GetLanguage("300,019");
                        m_FightRecordList.FightNumText.text = LanguageManager.GetLanguage("300,020");
                    }
                    m_FightRecordList.SetHeadIcon(node.Attributes["c"].Value, node.Attributes["k"].Value);
                    m_FightRecordList.Name.text = node.Attributes["d"].Value;
                    m_FightRecordList.Lv.text = node.Attributes["e"].Value;
                    m_FightRecordList.WinPercent.text = node.Attributes["f"].Value + "%";
                    m_FightRecordList.FightCount.text = node.Attributes["g"].Value;
                    // Attribute h is milliseconds since 1970, converted by ConvertIntDateTime and
                    // split into date and time strings.
                    DateTime time = ConvertIntDateTime(double.Parse(node.Attributes["h"].Value));
                    m_FightRecordList.Date.text = string.Format("{0:yyyy/MM/dd}", time);
                    m_FightRecordList.Time.text = string.Format("{0:HH:mm}", time);
                    m_FightRecordList.userId = node.Attributes["i"].Value;
                    // Only the exact string "1" counts as a win; any other value shows the loss
                    // icon.
                    if (node.Attributes["j"].Value.Equals("1"))
                    {
                        m_FightRecordList.FightResult.mainTexture = Resources.Load("Texture/icon/sheng") as Texture;
                    }
                    else
                    {
                        m_FightRecordList.FightResult.mainTexture = Resources.Load("Texture/icon/bai") as Texture;
                    }
                    m_FightRecordList.OnSelectClickEvent+=this.FightRecord_OnSelectClickEvent;
                    m_FightRecordList.OnIconClickEvent+=this.FightRecord_OnIconClickEvent;
                    list[i] = gameObjects;
                    i++;
                }
                // Asks the grid to lay out the newly added rows.
                grid.repositionNow = true;
                GameMask.DestoryMask();
                break;
            case "Player_BattleLog_Review":
				// A replay response switches to FightStage in record mode and loads the battle.
				GameSystem.Self.NewData = false;
                FightStage.FightType = EnumFightType.Record;
                XmlNode record = _result.GetTable(0);
                // Cleared before LoadXml so entries from an earlier fight do not mix with the
                // replayed one.
                GameFight.Logs.Clear(); 

                FightStage gameStage = UIManager.Change<FightStage>("FightStage", this.gameObject, true);

                bool gameEnd = false;
                // The stage is assigned before loading because LoadXml receives it and may use
                // GameFight.Stage.
                GameFight.Stage = gameStage;
                GameFight.LoadXml(record, gameStage, ref gameEnd);
                // Set only after the record has finished loading.
                GameFight.Status = 1;
                break;
            case "Friend_Add":
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,021"));
                break;
        }
    }
    /// <summary>
    /// Adds d milliseconds to 1970-01-01 after converting it to the local time zone; for example, d
    /// = 3,600,000 gives one hour after that local epoch.
    /// </summary>
    public static DateTime ConvertIntDateTime(double d)
    {
        DateTime time = DateTime.MinValue;
        time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(d);
        return time;
    }

    //按钮点击方法，按钮响应方法在此方法中添加
    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "ReturnButton":
                //直接使用返回功能
                UIManager.Back();
                break;

            case "Button_FightRecord":
                // Replay and add-friend both need a selected row; without one a prompt is shown
                // and nothing is sent.
                if (selectItem != null)
                {
                    WCFManager.SendToServer(this, "Player_BattleLog_Review", "_loginKey", GameSystem.Self.LoginKey, "_battleId", selectItem.GetComponent<FightRecordList>().battleId);
                }
                else
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,208"));
                }
                break;


            case "Button_AddFriend":
                if (selectItem != null)
                {
                    // The opponent's id comes from attribute i of the selected record, and
                    // "_battleHelped" is always sent as "0".
                    WCFManager.SendToServer(this, "Friend_Add", "_loginKey", GameSystem.Self.LoginKey, "_playerId", selectItem.GetComponent<FightRecordList>().userId, "_battleHelped", "0");
                }
                else
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,208"));
                }
                break;
            case "Button_Select":
                UIManager.ShowWindow("SelectFightRecordList");
                break;
        }
    }

    //返回功能
    public override void Back()
    {
        UIManager.Back();
    }
    /// <summary>
    /// The previous row is reset before the new one is highlighted, so at most one row shows the
    /// selected sprite. Clicking the same row again resets it and then highlights it again, so it
    /// stays selected.
    /// </summary>
    void FightRecord_OnSelectClickEvent(GameObject obj)
    {
        if (selectItem != null)
        {
            selectItem.GetComponent<FightRecordList>().Bg.spriteName = "select_normal";
        }
        obj.GetComponent<FightRecordList>().Bg.spriteName = "select_select";
        selectItem = obj;
    }
    /// <summary>
    /// paras[0] is taken as the player id to show; the info window is placed at z -300 and hidden
    /// again when its return event fires.
    /// </summary>
    void FightRecord_OnIconClickEvent(params string[] paras)
    {
        UnionInfoStage unionInfo = UIManager.ShowWindow<UnionInfoStage>("UnionInfoStage", this.gameObject, "Stages/");
        unionInfo.gameObject.transform.localPosition = new Vector3(0, 0, -300);
        unionInfo.PlayerID = paras[0];
        unionInfo.ButtonReturnEvent += delegate()
        {
            UIManager.HideWindow("UnionInfoStage", this.gameObject);
        };
    }
    /// <summary>
    /// Reactivates this stage and hides the info window, though nothing shown here subscribes it to
    /// an event.
    /// </summary>
    void FightRecord_ButtonReturnEvent()
    {
        gameObject.SetActive(true);
        UIManager.HideWindow("UnionInfoStage");
    }
}
