/*
 * Lists rival players the player can fight to snatch a hero soul, and runs that fight. Start
 * requests Soul_Fight_List for the soul ids held in CardInfoManager statics, and the reply fills
 * the grid and sets the cooldown. Clicks send fight or cooldown requests, and OnReceive handles
 * each reply by method name. A fight reply loads its battle log into FightStage, and the cooldown
 * is cleared by a price request followed by a confirmed clear request.
 */
using System;
using CommonTool;
using CommonTool.Xml;
using UnityEngine;

public class SnatchStage : StageBase
{
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    public UILabel Label;
    long CDTime;
    /// <summary>
    /// AddItem sets this to the first row, so a fight can be sent without an explicit pick. It
    /// stays empty if the list has no rows.
    /// </summary>
    private string _selectedPlayerID = string.Empty;

    void Start()
    {
        // The soul ids are read from CardInfoManager statics. SetInfo must write them before Start
        // runs for this request to use new ids.
        WCFManager.SendToServer(this, "Soul_Fight_List", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_soulGroupId", CardInfoManager.SoulGroupId, "_soulId", CardInfoManager.SoulID, "_page", 0 });
        InvokeRepeating("UpdateServerTime", 1f, 1f);
    }

    void UpdateServerTime()
    {
        if (CDTime > 0)
        {
            CDTime--;
            Label.text = CommonUntils.GetRemainTimeStringToms(CDTime);
        }
    }

    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        // If the list request fails, the stage is left at once. Errors from any other method go to
        // the base handler.
        if (_method == "Soul_Fight_List")
        {
            UIManager.Back();
        }
        else
        {
            base.HandleErrorFromServer(_method, _errorDetail);
        }
    }

    public void SetInfo(string soulGroupId, string soulId)
    {
        CardInfoManager.SoulGroupId = soulGroupId;
        CardInfoManager.SoulID = soulId;
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Soul_Fight_List":
                // Value 0 is the cooldown, and table 3 holds one node per rival. The mask is
                // removed after the rows are built.
                CDTime = Convert.ToInt64(_result.GetValue(0));
                XmlNode nodes = _result.GetTable(3);
                LoadItemList(nodes);
                GameMask.DestoryMask();
                break;
            case "Soul_Fight_Battle":
                SystemGoldPrizeCollection gold = new SystemGoldPrizeCollection(1);
                // The prize shows zero gold and zero experience. The fight result only takes the
                // soul code and name from values 2 and 3, and counts as a win for the text "1" in
                // value 1.
                gold.AddGold(0);
                gold.AddExp(0);
                GameFightResult result = new GameFightResult();
                result.HeroSoulCode = _result.GetValue(2);
                result.HeroSoulName = _result.GetValue(3);
                result.IsWin = _result.GetValue(1) == "1";
                FightStage.FightType = EnumFightType.Snatch;
                XmlNode log = _result.GetTable(0);
                // As in the other fight replies, logs are cleared before the stage opens.
                // GameFight.Stage is set before LoadXml, and Status is set to 1 only after the log
                // from table 0 has loaded.
                GameFight.Logs.Clear();
                FightStage stage = UIManager.Change<FightStage>("FightStage", gameObject, true);
                stage.ResultOfFight = result;
                stage.GoldPrize = gold;
                bool rw = false;
                GameFight.Stage = stage;
                GameFight.LoadXml(log, stage, ref rw);
                GameFight.Status = 1;
                break;
            case "Player_ClearCD_Price":
                int cost = Convert.ToInt32(_result.GetValue(0));
                Window_SystemMoneyPrompt tips = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100,017"), cost);
                tips.DelegateButtonMoneyClickEvent += new DelegateButtonSureClick(() =>
                {
                    UIManager.EnterRechargeUIByPlatform(gameObject);
                });
                tips.DelegateButtonSureClickEvent += new DelegateButtonSureClick(script_DelegateButtonSureClickEvent);
                break;
            case "Player_ClearCD":
                CDTime = 0;
                Label.text = CommonUntils.GetRemainTimeStringToms(CDTime);
                break;
            default:
                break;
        }
    }

    void script_DelegateButtonSureClickEvent()
    {
        // cdType "7" must match the price request sent by TimerButton.
        WCFManager.SendToServer(this, "Player_ClearCD", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", 7.ToString() });
    }

    public override void Back()
    {
        UIManager.Back();
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "SnatchButton":
                // This sends whatever row is currently selected, which is the first row unless the
                // player picked another.
                WCFManager.SendToServer(this, "Soul_Fight_Battle", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_targetPlayerId", _selectedPlayerID, "_soulGroupId", CardInfoManager.SoulGroupId, "_soulId", CardInfoManager.SoulID });
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            case "TimerButton":
                WCFManager.SendToServer(this, "Player_ClearCD_Price", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", 7.ToString() });
                break;
            default:
                break;
        }
    }

    void LoadItemList(XmlNode table)
    {
        if (table.ChildNodes.Count > 0)
        {
            int iconIndex = 0;
            foreach (XmlNode item in table)
            {
                // Attribute a is passed both as the player id and as the number argument.
                // Attribute f is the win value.
                AddItem(iconIndex++, item.Attributes["a"].Value, item.Attributes["c"].Value, item.Attributes["d"].Value, item.Attributes["e"].Value, item.Attributes["a"].Value, Convert.ToInt32(item.Attributes["b"].Value), item.Attributes["f"].Value,item.Attributes["h"].Value);
            }
            Grid.Reposition();
        }
    }

    void AddItem(int index, string playerID, string headerCode, string name, string lv, string number, int rankLevel, string win, string frameCode)
    {
        GameObject icon = (GameObject)Instantiate(Resources.Load("Component/UnionHeroItem"));
        icon.name = "icon" + ((index <= 9) ? "0" + index.ToString() : index.ToString());
        icon.transform.parent = Grid.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;
        UnionHeroItem info = icon.GetComponent<UnionHeroItem>();
        if (info != null)
        {
            info.OnSelectClickEvent += new ListItemClick(info_OnSelectClickEvent);
            // The first row starts out selected, both visually and in _selectedPlayerID.
            if (index == 0)
            {
                _selectedPlayerID = playerID;
                info.IsSelected = true;
            }
            // The win value gets a percent sign, so "45" is shown as "45%".
            info.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win + "%",frameCode);
        }
    }

    void info_OnSelectClickEvent(params string[] paras)
    {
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
}
