/*
 * Shows the player's master and the list of slaves, with a cooldown timer, and lets the player
 * free a slave, revolt, or pay to clear the cooldown. Start requests Enslave_Info, and the reply
 * builds the master item at Anchor and one row per slave in SlaveGrid. Button clicks in
 * OnClickFunction send server requests, and OnReceive handles each reply by method name. Clearing
 * the cooldown takes two round trips: a price request, then a confirmed clear request. A revolt
 * reply loads the returned battle log into FightStage.
 */
using System;
using UnityEngine;
using CommonTool;
using CommonTool.Xml;

public class SlaveStage : StageBase
{
    public UIGrid MainGrid;
    public UIGrid SlaveGrid;
    public UILabel CDLabel;
    public GameObject Anchor;
    public UILabel OutputLabel;
    public UILabel SlaveCountLabel;
    /// <summary>
    /// Remaining cooldown count. UpdateServerTime lowers it by one each second while it is
    /// positive.
    /// </summary>
    private long CDTime;
    private string _selectedPlayerID;
    private System.Collections.Hashtable hash = new System.Collections.Hashtable();
    /// <summary>
    /// These statics outlive any one stage and are read in Start. In this class only RemoveSelected
    /// changes SlaveCount, and nothing here assigns Output.
    /// </summary>
    public static int SlaveCount = 0;
    public static string Output = string.Empty;

    void Start()
    {
        // The cap shown is fixed text, so with SlaveCount 3 the label reads the localized caption
        // followed by ": 3/5".
        SlaveCountLabel.text = string.Format("{0}: {1}/5", LanguageManager.GetLanguage("100,019"), SlaveCount);
        OutputLabel.text = LanguageManager.GetLanguage("100,020") + ": " + Output;
        WCFManager.SendToServer(this, "Enslave_Info", new object[] { "_loginKey", GameSystem.Self.LoginKey });
        // UpdateServerTime runs every second, starting one second after Start.
        InvokeRepeating("UpdateServerTime", 1f, 1f);
    }

    void UpdateServerTime()
    {
        // The count stops at zero, so a zero or negative value from the server leaves the "00:00"
        // set in OnReceive.
        if (CDTime > 0)
        {
            CDTime--;
            CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
        }
    }

    public override void Back()
    {
        UIManager.Back();
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "ReturnButton":
                UIManager.Back();
                break;
            case "FreeButton":
                // Freeing needs a row picked through info_OnSelectClickEvent. Without one, only a
                // prompt is shown.
                if (string.IsNullOrEmpty(_selectedPlayerID))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,025"));
                }
                else
                {
                    WCFManager.SendToServer(this, "Enslave_Free", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_playerId", _selectedPlayerID });
                }
                break;
            case "BattleButton":
                WCFManager.SendToServer(this, "Enslave_Revolt", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_battleId", string.Empty });
                break;
            case "TimerButton":
                // cdType "4" names this cooldown in both the price request and the clear request
                // sent by script_DelegateButtonSureClickEvent, so the two must stay the same.
                WCFManager.SendToServer(this, "Player_ClearCD_Price", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", 4.ToString() });
                break;
            default:
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Enslave_Info":
                // Value 1 is the master's id, and the master item is built only when it is
                // non-empty. Value 0 is rank, values 2 to 5 and 9 feed the item, value 6 is the
                // cooldown and table 8 lists the slaves.
                string mainPlayerId = _result.GetValue(1);
                if (!string.IsNullOrEmpty(mainPlayerId))
                {
                    AddMainItem(0, string.Empty, mainPlayerId, _result.GetValue(2), _result.GetValue(3), _result.GetValue(4), _result.GetValue(5), Convert.ToInt32(_result.GetValue(0)), _result.GetValue(9));
                }
                CDTime = Convert.ToInt64(_result.GetValue(6));
                if (CDTime <= 0)
                {
                    CDLabel.text = "00:00";
                }
                XmlNode nodes = _result.GetTable(8);
                LoadItemList(nodes);
                break;
            case "Player_ClearCD_Price":
                int cost = Convert.ToInt32(_result.GetValue(0));
                Window_SystemMoneyPrompt tips = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                // The prompt text is a static on the window class, so it is assigned after the
                // window is shown. The cost fills the format's first placeholder.
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100,017"), cost);
                // The money button leads to recharge. The confirm button sends the actual
                // Player_ClearCD request.
                tips.DelegateButtonMoneyClickEvent += new DelegateButtonSureClick(() =>
                {
                    UIManager.EnterRechargeUIByPlatform(gameObject);
                });
                tips.DelegateButtonSureClickEvent += new DelegateButtonSureClick(script_DelegateButtonSureClickEvent);
                break;
            case "Player_ClearCD":
                // The cooldown is zeroed only when the server confirms the clear.
                CDTime = 0;
                CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
                break;
            case "Enslave_Revolt":
                GameFightResult result = new GameFightResult();
                result.AddNormalFightResult(_result);
                SystemGoldPrizeCollection gold = new SystemGoldPrizeCollection(1);
                // Value 1 is added as experience and value 4 as gold, and table 10 holds the
                // battle log.
                gold.AddExp(Convert.ToInt32(_result.GetValue(1)));
                gold.AddGold(Convert.ToInt32(_result.GetValue(4)));
                GameSystem.Self.NewData = false;
                FightStage.FightType = EnumFightType.Resist;
                XmlNode log = _result.GetTable(10);
                // Old logs are cleared before the fight stage opens. GameFight.Stage is assigned
                // before LoadXml, and Status is set to 1 only after the log has loaded.
                GameFight.Logs.Clear();
                FightStage stage = UIManager.Change<FightStage>("FightStage", gameObject, true);
                stage.ResultOfFight = result;
                stage.GoldPrize = gold;
                bool rw = false;
                GameFight.Stage = stage;
                GameFight.LoadXml(log, stage, ref rw);
                GameFight.Status = 1;
                break;
            case "Enslave_Free":
                // The success prompt appears only when a selected row was actually found and
                // removed.
                if (RemoveSelected())
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,021"));
                }
                break;
            default:
                break;
        }
    }

    void AddMainItem(int index, string playerID, string headerCode, string name, string lv, string win, string output, int rankLevel,string frameCode)
    {
        // The master uses the same item prefab as the slave rows, but it sits at a fixed position
        // under Anchor, gets no click handlers and has different caption keys.
        GameObject icon = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
        icon.name = "MainIcon" + ((index <= 9) ? "0" + index.ToString() : index.ToString());
        icon.transform.parent = Anchor.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = new Vector3(0,84,0);
        UnionHeroItem info = icon.GetComponent<UnionHeroItem>();
        if (info != null)
        {
            info.SetInfo(playerID, headerCode, LanguageManager.GetLanguage("100,012"), LanguageManager.GetLanguage("100,014"), LanguageManager.GetLanguage("100,015"), LanguageManager.GetLanguage("100,126"), name, lv, win, output, rankLevel,frameCode);
        }
    }

    void script_DelegateButtonSureClickEvent()
    {
        WCFManager.SendToServer(this, "Player_ClearCD", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", 4.ToString() });
    }

    void LoadItemList(XmlNode table)
    {
        // The mask is removed even when the list is empty, in which case no rows are added and the
        // grid is left as it is.
        GameMask.DestoryMask();
        if (table.ChildNodes.Count > 0)
        {
            int iconIndex = 0;
            foreach (XmlNode item in table)
            {
                // AddItem takes freeTime before output, so attribute g feeds freeTime and f feeds
                // output. Attribute b must be numeric because it is converted to the rank.
                AddItem(iconIndex++, item.Attributes["a"].Value, item.Attributes["c"].Value, item.Attributes["d"].Value, item.Attributes["e"].Value, item.Attributes["g"].Value, item.Attributes["f"].Value, Convert.ToInt32(item.Attributes["b"].Value), item.Attributes["h"].Value);
            }
            SlaveGrid.Reposition();
        }
    }

    void AddItem(int index, string playerID, string headerCode, string name, string lv, string freeTime, string output, int rankLevel,string frameCode)
    {
        GameObject icon = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
        icon.name = "icon" + ((index <= 9) ? "0" + index.ToString() : index.ToString());
        icon.transform.parent = SlaveGrid.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;
        UnionHeroItem info = icon.GetComponent<UnionHeroItem>();
        if (info != null)
        {
            info.OnSelectClickEvent += new ListItemClick(info_OnSelectClickEvent);
            info.OnIconClickEvent += new ListItemClick(info_OnIconClickEvent);
            // freeTime must parse as a long. The same value is shown as formatted text and set as
            // the item's RemainTime with HasTimer on.
            long time = Convert.ToInt64(freeTime);
            info.SetInfo(playerID, headerCode, LanguageManager.GetLanguage("100,012"), LanguageManager.GetLanguage("100,014"), LanguageManager.GetLanguage("100,024"), LanguageManager.GetLanguage("100,023"), name, lv, CommonUntils.GetRemainTimeString(time), output, rankLevel,frameCode);
            info.RemainTime = time;
            info.HasTimer = true;
            // When an item raises OnResetGrid, the grid is laid out again.
            info.OnResetGrid += new ListItemClick(info_OnResetGrid);
        }
    }

    void info_OnResetGrid(params string[] paras)
    {
        SlaveGrid.Reposition();
    }

    void info_OnSelectClickEvent(params string[] paras)
    {
        // Only the player id from paras[0] is kept. The row's IsSelected flag is what
        // RemoveSelected looks at later.
        _selectedPlayerID = paras[0];
    }

    void info_OnIconClickEvent(params string[] paras)
    {
        UnionInfoStage stage = UIManager.Change<UnionInfoStage>("UnionInfoStage", this.gameObject,true);
        if (stage != null)
        {
            stage.PlayerID = paras[0];
        }
    }

    private bool RemoveSelected()
    {
        bool hasSelection = false;
        if (!string.IsNullOrEmpty(_selectedPlayerID))
        {
            // The row to remove is found by its IsSelected flag, not by matching
            // _selectedPlayerID. The id only decides whether the search runs.
            UnionHeroItem[] itemComponents= SlaveGrid.gameObject.GetComponentsInChildren<UnionHeroItem>();
            int targetIndex = -1;
            int index = 0;
            foreach (UnionHeroItem info in itemComponents)
            {
                if (info.IsSelected)
                {
                    targetIndex = index;
                    NGUITools.Destroy(info.gameObject);
                    hasSelection = true;
                    _selectedPlayerID = string.Empty;
                    // The static count drops with each removal, so 3 becomes 2 and the label then
                    // reads ": 2/5".
                    SlaveCount--;
                    SlaveCountLabel.text = string.Format("{0}: {1}/5", LanguageManager.GetLanguage("100,019"), SlaveCount);
                    break;
                }
                index++;
            }
            if (hasSelection)
            {
                SlaveGrid.Reposition();
            }
        }
        return hasSelection;
    }
}
