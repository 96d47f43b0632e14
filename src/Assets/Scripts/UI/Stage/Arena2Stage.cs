/*
 * Runs the slave arena screen: it requests Enslave_List on start and again whenever the refresh
 * countdown reaches zero. It fills the counters and the target list from the reply and ticks the
 * refresh and CD countdowns once per second. Buttons send server requests whose replies all arrive
 * in OnReceive, which chains three flows. Capture goes Enslave_Owner, an optional confirm, then
 * Enslave_Conquest and the fight stage. Buying attempts goes Player_Attr_Price then
 * Player_Attr_Buy, and clearing the CD goes Player_ClearCD_Price then Player_ClearCD. The selected
 * target ID and leftTimes are shared across these flows.
 */
using System;
using CommonTool;
using CommonTool.Xml;
using Kernel.Component;
using Kernel.GameFight;
using UnityEngine;

public class Arena2Stage : StageBase
{
    //文字
    public UILabel OrderLabel;//剩余次数
    public UILabel OutputLabel;//总剩余奴隶数
    public UILabel RefreshTimeLabel;//奴隶市场刷新时间
    public UILabel SlaveLabel;//我的奴隶数量
    public UILabel CDLabel;

    //自动排序用的
    public UIGrid Grid;

    //图片
    public UITexture SlaveCountTexture;
    public UITexture TodayOutputTexture;
    public UITexture TodayOrderTexture;
    public UITexture NextRefreshTexture;
    public UITexture DetailFontSprite;//本功能如何使用

    public GameObject Button_Detail;

    private string _selectedPlayerID;//出战成功的奴隶主ID 也是当前selected的Item 选择的对象

    /// <summary>
    /// Seconds until the list refreshes; -1 means a refresh request is out, and the tick stops
    /// counting until the reply sets a new value.
    /// </summary>
    private long RefreshTime = 0;//刷新时间
    private long CDTime = 0;//CD时间

    /// <summary>
    /// Attempts left, set by Enslave_List and raised by one per purchase; at 0 the capture button
    /// turns into a purchase prompt.
    /// </summary>
    private int leftTimes = 0;//剩余次数
    /// <summary>
    /// Price of one purchase, saved from Player_Attr_Price and taken from Money on Player_Attr_Buy
    /// when no CallToOrders items are left.
    /// </summary>
    private int costMoney = 0;//花费钻石

    /// <summary>
    /// Set once a list has loaded; from then on Update repositions the grid every frame.
    /// </summary>
    private bool GridResposition = false;

    void Start()
    {
        // The detail button is shown only on the fenrolintv and test platforms.
        Button_Detail.SetActive(DataManager.GamePlatForm.Equals("fenrolintv") || DataManager.GamePlatForm.Equals("test"));

        InitTexture();
        WCFManager.SendToServer(this, "Enslave_List",
            new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey
                });

        // Calls UpdateServerTime every second after a one-second delay, so each tick takes one
        // second off each countdown.
        InvokeRepeating("UpdateServerTime", 1, 1);
    }

    private void InitTexture()
    {
        // Only for Korean text: the word images are resized to their pixel size and some images
        // and labels are moved to fixed positions.
        if (LanguageManager.IsKorea)
        {
            DetailFontSprite.MakePixelPerfect();
            SlaveCountTexture.MakePixelPerfect();
            TodayOutputTexture.MakePixelPerfect();
            TodayOrderTexture.MakePixelPerfect();
            NextRefreshTexture.MakePixelPerfect();

            TodayOrderTexture.transform.localPosition = new Vector3(-340, -276.5f, -2);
            SlaveCountTexture.transform.localPosition = new Vector3(-314.89f, -226.5f, -2);
            RefreshTimeLabel.transform.localPosition = new Vector3(246f, -276.5f, -2);
            TodayOutputTexture.transform.localPosition = new Vector3(-4.4f, -226.5f, -2);
            OutputLabel.transform.localPosition = new Vector3(88.05f, -229.2014f, -4);
        }
    }

    private void UpdateServerTime()
    {
        if (RefreshTime > 0)
        {
            RefreshTime--;
            RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
        }
        else if (RefreshTime == 0)
        {
            // Dropping to -1 makes this branch fire only once; the new list reply sets RefreshTime
            // again and restarts the countdown.
            RefreshTime--;
            WCFManager.SendToServer(this, "Enslave_List",
            new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey
                });
        }

        if (CDTime > 0)
        {
            CDTime--;
            CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
        }
    }


    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            //抢夺
            case "CatchButton":
                Debug.Log("CatchButton:" + _selectedPlayerID);
                // Nothing can be captured until a list has loaded and a target is selected.
                if (string.IsNullOrEmpty(_selectedPlayerID))
                {
                    return;
                }
                // With no attempts left the button asks for the purchase price instead, which
                // leads to the buy prompt.
                if (leftTimes == 0)
                {
                    WCFManager.SendToServer(this, "Player_Attr_Price", new object[]{
                                        "_loginKey", GameSystem.Self.LoginKey,
                                        "_type", ((int)Player_Attr_Type.CallToOrders).ToString()});
                    return;
                }
                WCFManager.SendToServer(this, "Enslave_Owner", new object[]{
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_targetPlayerId", _selectedPlayerID
                });
                break;
            //重置时间
            case "TimerButton":
                WCFManager.SendToServer(this, "Player_ClearCD_Price", new object[]{
                                        "_loginKey", GameSystem.Self.LoginKey,
                                        "_cdType", ((int)Player_ClearCD_CD.Slavery).ToString()});
                break;
            //跳转到我的奴隶界面
            case "SlaveButton":
                // The stage is changed first and the counts are then set as static fields on
                // SlaveStage; Convert.ToInt32 throws if the slave label does not hold a number.
                SlaveStage s = UIManager.Change<SlaveStage>("SlaveStage", gameObject, true);
                SlaveStage.Output = OutputLabel.text;
                SlaveStage.SlaveCount = Convert.ToInt32(SlaveLabel.text);
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            //添加次数
            case "AddTimesButton":
                // Buying is offered only when no attempts remain; otherwise a message is shown and
                // no request is sent.
                if (leftTimes > 0)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,284"));
                    return;
                }
                WCFManager.SendToServer(this, "Player_Attr_Price", new object[]{
                               "_loginKey", GameSystem.Self.LoginKey,
                               "_type", ((int)Player_Attr_Type.CallToOrders).ToString()});
                break;
            //详细介绍
            case "Button_Detail":
                Window_Detail mWindow_Detail = UIManager.ShowWindow<Window_Detail>("Window_Detail");
                mWindow_Detail.gameObject.transform.localPosition = new Vector3(0, 0, -500);
                mWindow_Detail.InitUI(LanguageManager.GetLanguage("200,184"));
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
            case "Enslave_Owner":
                // Reply value 1 is the nick of the target's current owner. When it is set, the
                // player must confirm before the fight request; otherwise the fight is requested
                // at once.
                string ownerNick = _result.GetValue(1);
                if (!string.IsNullOrEmpty(ownerNick))
                {
                    UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("100,094"), ownerNick),
                        ButtonNum.TwoButton, script_DelegateButtonSureClickEventBattle);
                }
                else
                {
                    WCFManager.SendToServer(this, "Enslave_Conquest", new object[]{
                            "_loginKey",GameSystem.Self.LoginKey,
                            "_targetPlayerId",_selectedPlayerID,
                            "_battleId",string.Empty
                        });
                }
                break;
            case "Enslave_List":
                Debug.Log(_result.GetValue(1));
                // Reply layout: value 0 is the slave count, 1 the attempts left, 2 the refresh
                // seconds, 4 the CD seconds, 5 the output text and table 6 the targets; value 3 is
                // not read here.
                leftTimes = int.Parse(_result.GetValue(1));
                SlaveLabel.text = _result.GetValue(0);
                OrderLabel.text = leftTimes.ToString();
                RefreshTime = Convert.ToInt64(_result.GetValue(2));
                // A refresh time of 0 is replaced by 600 seconds, so the list is requested again
                // after ten minutes instead of on the next tick.
                RefreshTime = RefreshTime == 0 ? 600 : RefreshTime;
                RefreshTimeLabel.text = CommonUntils.GetRemainTimeStringToms(RefreshTime);
                CDTime = Convert.ToInt64(_result.GetValue(4));
                CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
                OutputLabel.text = _result.GetValue(5);
                XmlNode arenas = _result.GetTable(6);
                LoadItemList(arenas);
                break;
            //点击"结束倒计时"的回调
            case "Player_ClearCD_Price":
                // Shows the price in a money prompt; its recharge button opens the platform's
                // recharge UI and its confirm button sends Player_ClearCD.
                int needMoney = Convert.ToInt32(_result.GetValue(0));
                Window_SystemMoneyPrompt window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");

                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100,017"), needMoney);
                window.DelegateButtonMoneyClickEvent += () => UIManager.EnterRechargeUIByPlatform(gameObject);
                window.DelegateButtonSureClickEvent +=
                    new DelegateButtonSureClick(script_DelegateButtonSureClickEvent);
                break;
            //玩家攻击成功后直接清除CD时间
            case "Player_ClearCD":
                // The countdown is reset locally on the clear reply, and no new list is requested.
                CDTime = 0;
                CDLabel.text = CommonUntils.GetRemainTimeStringToms(CDTime);
                break;
            //点击"增加次数"以后的回调
            case "Player_Attr_Price":
                int totalMoney = 0;
                int callToOrders = 0;

                XmlNode xmlList = _result.GetTable(0);
                // Only the entry whose type attribute a matches CallToOrders is used: b is the
                // price and d minus c the purchases left, so d 5 and c 2 leave 3. With no matching
                // entry both stay 0.
                foreach (XmlNode item in xmlList)
                {
                    string type = item.Attributes["a"].Value;
                    if (type == ((int)Player_Attr_Type.CallToOrders).ToString())
                    {
                        totalMoney = Convert.ToInt32(item.Attributes["b"].Value);
                        costMoney = totalMoney;
                        callToOrders = Convert.ToInt32(item.Attributes["d"].Value) - Convert.ToInt32(item.Attributes["c"].Value);
                    }
                }

                Window_SystemMoneyPrompt window1 = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("200,285"), totalMoney,
                    GameSystem.Self.CallToOrders, callToOrders);
                window1.DelegateButtonMoneyClickEvent += () => UIManager.EnterRechargeUIByPlatform(gameObject);
                // While purchases remain, confirming buys one; at 0, confirming opens the VIP
                // prompt instead.
                if (callToOrders > 0)
                {
                    window1.DelegateButtonSureClickEvent +=
                        new DelegateButtonSureClick(script_DelegateButtonSureClickTimesEvent);
                }
                else
                {
                    window1.DelegateButtonSureClickEvent += () =>
                    {
                        Window_VIPPrompt vipPrompt = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                        vipPrompt.Obj_CurrentStage = gameObject;
                        vipPrompt.GetPromoptInfo(VIPPromoptEnum.BuySlaveryTimesUpper);
                    };
                }

                break;

            //点击购买次数的时候回调
            case "Player_Attr_Buy":
                // A held CallToOrders item is used up before any money; only when none remain is
                // the saved price deducted locally.
                if (GameSystem.Self.CallToOrders > 0)
                {
                    GameSystem.Self.CallToOrders--;
                }
                else
                {
                    GameSystem.Self.Money -= costMoney;
                }
                // The attempt count rises by one locally in both cases.
                leftTimes++;
                OrderLabel.text = leftTimes.ToString();
                break;
            case "Enslave_Conquest":
                // Turns the conquest reply into a fight: value 1 is the experience and value 4 the
                // gold of the prize, and table 10 holds the fight data.
                GameFightResult fightResult = new GameFightResult();
                fightResult.AddNormalFightResult(_result);

                SystemGoldPrizeCollection goldResult = new SystemGoldPrizeCollection(1);
                goldResult.AddExp(Convert.ToInt32(_result.GetValue(1)));
                goldResult.AddGold(Convert.ToInt32(_result.GetValue(4)));

                GameSystem.Self.NewData = false;
                FightStage.FightType = EnumFightType.Slave;

                XmlNode table = _result.GetTable(10);

                // Old fight logs are cleared and the fight stage is opened before GameFight gets
                // the stage and loads the table; Status 1 is set last.
                GameFight.Logs.Clear();
                FightStage _fightStage = UIManager.Change<FightStage>("FightStage", gameObject, true);

                _fightStage.ResultOfFight = fightResult;
                _fightStage.GoldPrize = goldResult;

                bool _reloadTable = false;
                GameFight.Stage = _fightStage;
                GameFight.LoadXml(table, _fightStage, ref _reloadTable);
                GameFight.Status = 1;
                break;
        }
    }

    /// <summary>
    /// Confirm handler of the purchase prompt; its reply is handled under Player_Attr_Buy.
    /// </summary>
    void script_DelegateButtonSureClickTimesEvent()
    {
        WCFManager.SendToServer(this, "Player_Attr_Buy", new object[]{
                            "_loginKey", GameSystem.Self.LoginKey,
                            "_type", ((int)Player_Attr_Type.CallToOrders).ToString()});
    }

    /// <summary>
    /// Confirm handler used when the target already has an owner; it sends the same fight request
    /// as the direct path, with an empty battle ID.
    /// </summary>
    void script_DelegateButtonSureClickEventBattle()
    {
        WCFManager.SendToServer(this, "Enslave_Conquest", new object[]{
                            "_loginKey",GameSystem.Self.LoginKey,
                            "_targetPlayerId",_selectedPlayerID,
                            "_battleId",string.Empty
                        });
    }

    /// <summary>
    /// Confirm handler of the CD prompt; its reply resets CDTime.
    /// </summary>
    void script_DelegateButtonSureClickEvent()
    {
        WCFManager.SendToServer(this, "Player_ClearCD",
            new object[]
                {
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_cdType", ((int) Player_ClearCD_CD.Slavery).ToString()
                }
            );
    }

    #region 公共代码
    public void Update()
    {
        if (GridResposition)
        {
            Grid.Reposition();
        }
    }

    private void LoadItemList(XmlNode table)
    {
        // Removes the loading mask and empties the grid before reading the table, so an empty
        // table leaves the grid empty.
        GameMask.DestoryMask();
        UIManager.ClearChildren(Grid);

        if (table.ChildNodes.Count <= 0)
        {
            return;
        }
        int index = 0;
        foreach (XmlNode item in table)
        {
            // Attribute g is passed both as the player ID and as the number shown on the item; a
            // is parsed as the arena rank, so a non-numeric a throws.
            AddItem(index++, //索引
                item.Attributes["g"].Value, //playerID
                item.Attributes["b"].Value, //头像
                item.Attributes["c"].Value, //名称
                item.Attributes["d"].Value,//等级
                item.Attributes["g"].Value, //PlayerID
                Convert.ToInt32(item.Attributes["a"].Value),//竞技排名
                item.Attributes["e"].Value,//胜率
                item.Attributes["h"].Value);//头像框

        }
        GridResposition = true;
    }

    private void AddItem(int index, string playerID, string headerCode, string name, string lv,
                         string number, int rankLevel, string win, string frameCode)
    {
        GameObject icon = (GameObject)(Instantiate(Resources.Load("Component/UnionHeroItem")));
        // Pads single-digit indexes: 0 gives icon00, 7 gives icon07 and 12 gives icon12.
        icon.name = "icon" + (index <= 9 ? "0" + index : index.ToString());
        icon.transform.parent = Grid.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.localPosition = Vector3.zero;

        UnionHeroItem union = icon.GetComponent<UnionHeroItem>();
        if (union != null)
        {
            union.OnSelectClickEvent += new ListItemClick(info_OnSelectClickEvent);
            union.OnIconClickEvent += new ListItemClick(info_OnIconClickEvent);
            // Storing the first item's ID means capture has a target right after each load,
            // without a tap.
            if (index == 0)//默认选中第一个
            {
                _selectedPlayerID = playerID;
                union.IsSelected = true;
            }
            union.SetInfo(playerID, headerCode, name, lv, number, rankLevel, win + "%", frameCode);
        }
    }

    void info_OnSelectClickEvent(params string[] paras)
    {
        // Takes paras[0] as the new target ID used by capture and by the owner confirm.
        _selectedPlayerID = paras[0];
    }

    void info_OnIconClickEvent(params string[] paras)
    {
        // Opens the info stage for paras[0]; the ID is set only when Change returns a stage.
        UnionInfoStage _unionInfoStage = UIManager.Change<UnionInfoStage>("UnionInfoStage", gameObject, true);
        if (_unionInfoStage != null)
        {
            _unionInfoStage.PlayerID = paras[0];
        }
    }
    #endregion
}
