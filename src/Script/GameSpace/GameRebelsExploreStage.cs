/*
 * Shows a list of rebels to fight with a cooldown countdown. Start requests the list and ticks a
 * one-second timer; the list reply sets the remaining seconds, builds one row per entry and
 * preselects the first. Tapping a row changes the selected robber ID, which Button_Fight sends in
 * a battle request whose reply builds rewards and switches to the fight stage. Clearing the
 * cooldown takes two round trips: a price request, then a confirm in the money prompt that sends
 * the clear request, whose reply zeroes the countdown.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

/// <summary>
/// Rebels explore stage.
/// </summary>
public class GameRebelsExploreStage : StageBase
{
    #region 操作物件

    /// <summary>
    /// Shows the remaining cooldown, refreshed every second.
    /// </summary>
    public UILabel Label_Time;
    public UIGrid Grid_RebelsExplore;

    #endregion
    /// <summary>
    /// ID of the selected rebel; while it is empty the fight button sends nothing.
    /// </summary>
    private string _playerID;
    /// <summary>
    /// Remaining cooldown in seconds, counted down by one on each timer tick.
    /// </summary>
    private long _date;
    private int _cdPrice;
    /// <summary>
    /// 前置动作
    /// </summary>
    private void Start()
    {
        //发送请求
        WCFManager.SendToServer(this, "Map_NPC_Robber_List", "_loginKey", GameSystem.Self.LoginKey);
        // First tick after one second, then every second.
        InvokeRepeating("UpdateTimeLabel", 1, 1);
    }

    private void UpdateTimeLabel()
    {
        // The count stops at zero and is never taken below it.
        if (_date > 0)
        {
            _date--;
            Label_Time.text = CommonUntils.GetRemainTimeStringToms(_date);
        }
    }
    /// <summary>
    /// 按鈕事件
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickFunction(GameObject obj)
    {
            switch (obj.name)
            {
                case "Button_Back":
                    UIManager.Back();
                    break;
                case "Button_Fight":
                    // A battle is requested only when a rebel is selected, with an empty battle
                    // ID.
                    if (!string.IsNullOrEmpty(_playerID))
                        WCFManager.SendToServer(this, "Map_NPC_Robber_Battle", "_loginKey", GameSystem.Self.LoginKey, "_robberId", _playerID,"_battleId",string.Empty);
                    break;
                case "Button_TimeDel":
                    // Cooldown type 2 is also sent with the clear request.
                    WCFManager.SendToServer(this, "Player_ClearCD_Price", "_loginKey", GameSystem.Self.LoginKey, "_cdType", 2.ToString());
                    break;
            }
    }

    public override void Back()
    {
        UIManager.Back();
    }
    private void script_DelegateButtonSureClickEvent()
    {
        // Sent only after the player confirms the price in the money prompt.
        WCFManager.SendToServer(this, "Player_ClearCD", "_loginKey", GameSystem.Self.LoginKey, "_cdType", 2.ToString());
    }
    /// <summary>
    /// OnReceive 事件接口
    /// </summary>
    /// <param name="_method"></param>
    /// <param name="_result"></param>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);

        switch (_method)
        {

            case "Map_NPC_Robber_List":
                _date = Convert.ToInt64(_result.GetValue(0));
                Label_Time.text = CommonUntils.GetRemainTimeStringToms(_date);
                int i = 0;
                foreach (XmlNode node in _result.GetTable(1))
                {
                    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Component/ListItem_RebelsExplore"));
                    // Names are padded to two digits below 10, so row 3 is "icon03" and row 12 is
                    // "icon12".
                    go.name = "icon" + (i <= 9 ? "0" + i : i.ToString());
                    go.transform.parent = Grid_RebelsExplore.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                    ListItem_RebelsExplore info = go.GetComponent<ListItem_RebelsExplore>();
                    if (info != null)
                    {
                        if(i==0)
                        {
                            // The first row is selected by default and its attribute a becomes the
                            // robber ID.
                            _playerID = node.Attributes["a"].Value;
                            info.IsSelected = true;
                        }
                        info.SetInfo(node);
                        info.OnListItemClick += new ListItemClick(info_OnListItemClick);
                    }
                    i++;
                }
                Grid_RebelsExplore.Reposition();
                // The mask is removed only after the whole list is built.
                GameMask.DestoryMask();
                break;
            case "Player_ClearCD":
                _date = 0;
                Label_Time.text = CommonUntils.GetRemainTimeStringToms(_date);
                break;
            case "Player_ClearCD_Price":
                _cdPrice = Convert.ToInt32(_result.GetValue(0));
                Window_SystemMoneyPrompt window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                // The price is inserted into the prompt's language text.
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("300,009"), _cdPrice);
                window.DelegateButtonMoneyClickEvent += new
                    DelegateButtonSureClick(delegate() { UIManager.EnterRechargeUIByPlatform(gameObject); });

                window.DelegateButtonSureClickEvent += new DelegateButtonSureClick(script_DelegateButtonSureClickEvent);
                break;
            case "Map_NPC_Robber_Battle":
                GameFightResult result = new GameFightResult();
                // Experience comes from value 1, gold from value 4, cards from table 12 and the
                // fight log from table 10.
                result.AddNormalFightResult(_result);

                SystemGoldPrizeCollection collection2 = new SystemGoldPrizeCollection(1);
                collection2.AddExp(Convert.ToInt32(_result.GetValue(1)));
                collection2.AddGold(Convert.ToInt32(_result.GetValue(4)));

                SystemCardPizeCollection cardcollection = new SystemCardPizeCollection(1);
                cardcollection.AddCardPrizes(_result.GetTable(12));

                GameSystem.Self.NewData = false;
                FightStage.FightType = EnumFightType.RebelBattle;
                XmlNode node2 = _result.GetTable(10);
                GameFight.Logs.Clear();
                FightStage nextStage = UIManager.Change<FightStage>("FightStage", gameObject, true);
                nextStage.ResultOfFight = result;
                nextStage.GoldPrize = collection2;
                nextStage.CardPrize = cardcollection;
                bool isReverse = false;
                GameFight.Stage = nextStage;
                GameFight.LoadXml(node2, nextStage, ref isReverse);
                GameFight.Status = 1;
                break;
        }
    }

    private void info_OnListItemClick(params string[] paras)
    {
        // The first parameter of the row click is taken as the new robber ID.
        _playerID = paras[0];
    }
}
