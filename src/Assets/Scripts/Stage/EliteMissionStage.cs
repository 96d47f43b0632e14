/*
 * Runs the screen for one elite NPC: it shows the NPC's info and rewards and lets the player
 * attack, smash (sweep) or buy resets and cooldown clears. Every action is a server request
 * through WCFManager.SendToServer, and OnReceive handles each reply by its method name, so state
 * set before a request (priceType, refreshCost, resetEliteRoundPrice) is read again when the reply
 * arrives. Map_NPCElite_Info fills the counters and reward grid and is requested again after a
 * smash or reset. SmashTime drives a one-second countdown started with InvokeRepeating and stopped
 * with CancelInvoke. Local money, action points, experience and gold are adjusted here to match
 * each confirmed server action.
 */
using System;
using UnityEngine;

public class EliteMissionStage : StageBase
{
    public UITexture Texture_Title;
    public UITexture Texture_AtkBtn;
    public UITexture Texture_SmashBtn;

    public UILabel Label_ActionPointsCost;
    public UILabel Label_NPCName;
    public UILabel Label_FightCount;
    public UILabel Label_SmashTime;

    public UISprite Sprite_StarIcon;

    public UIImageButton Button_SmashBtn;
    public UIImageButton Button_TimerBtn;

    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;

    private int fightCount;//挑战次数
    private int actionPointsCost;//挑战精英消耗行动力
    private int resetEliteRoundPrice;//重置精英回合消耗
    /// <summary>
    /// Seconds of smash cooldown left, as sent by the server in Map_NPCElite_Info.
    /// </summary>
    private int smashTime;//冷却时间
    /// <summary>
    /// Stored when the clear-cooldown price arrives and charged when Player_ClearCD confirms.
    /// </summary>
    private int refreshCost; //消除Cd价格
    /// <summary>
    /// Fights left, taken from the latest info reply; a value of 0 or less turns attack and smash
    /// into a reset-price request.
    /// </summary>
    private int fightCountLeft;//剩余挑战次数
    private int fightCountMax;//总挑战次数

    private int SmashTime //冷却时间
    {
        get { return smashTime; }
        // Every assignment also refreshes the label as mm:ss. Example: 125 gives "02" and "05",
        // shown as "02:05".
        set
        {
            smashTime = value;
            string minute = (smashTime / 60).ToString();
            string second = (smashTime - (smashTime / 60) * 60).ToString();
            Label_SmashTime.text = minute.PadLeft(2, '0') + ":" + second.PadLeft(2, '0');
        }
    }

    /// <summary>
    /// Which priced action is pending: "12" for an elite round reset, "13" for the smash cooldown.
    /// Only "13" is checked when the cooldown price arrives.
    /// </summary>
    private string priceType;

    private BtmFunctionUI functionUI;

    /// <summary>
    /// Kept from the last smash reply so OnLvUp can read it when the result window is clicked.
    /// </summary>
    private WCFValue SmashResult;

    private void Start()
    {
        Texture_Title.MakePixelPerfect();
        Texture_AtkBtn.MakePixelPerfect();
        Texture_SmashBtn.MakePixelPerfect();
        functionUI = UIManager.InistateGameObject<BtmFunctionUI>("Component/BtmFunctionArea", "BtmFunctionArea", this.gameObject, new Vector3(0, 2.64f, 0), Vector3.one);
        functionUI.Init();
        functionUI.DestroyStage = this.gameObject.GetComponent<EliteMissionStage>();

        // The first info request fills every label and counter; until its reply arrives,
        // fightCountLeft and SmashTime are 0.
        WCFManager.SendToServer(this, "Map_NPCElite_Info", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap, "_npcId", GameSystem.Self.mapLevels.CurrentEliteNo });
    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "AttackBtn":
                // With no fights left, the reply opens the reset purchase window instead of
                // starting a battle.
                if (fightCountLeft <= 0)
                {
                    priceType = "12";
                    WCFManager.SendToServer(this, "Player_Attr_Price", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_type", ((int)PlayerAttrPriceType.ResetEliteRound).ToString() });
                }
                else
                {
                    WCFManager.SendToServer(this, "Map_NPCElite_Battle", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap, "_npcId", GameSystem.Self.mapLevels.CurrentEliteNo });
                }
                break;

            case "SmashBtn":
                // Checks run in order: the cooldown first, then fights left, then the VIP level,
                // so a player on cooldown is offered the clear price even with no fights left.
                if (SmashTime > 0) //冷却时间未完成
                {
                    priceType = "13";
                    WCFManager.SendToServer(this, "Player_Number_ClearCD_Price", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", priceType });
                }
                else if (fightCountLeft <= 0) //挑战次数不足
                {
                    priceType = "12";
                    WCFManager.SendToServer(this, "Player_Attr_Price", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_type", ((int)PlayerAttrPriceType.ResetEliteRound).ToString() });
                }
                else
                {
                    // The VIP level needed for smashing is looked up from
                    // GameSystem.DicVipFuncCondition; below it, a VIP prompt is shown instead.
                    if (GameSystem.Self.VipLevel >= GameSystem.DicVipFuncCondition[(int)EnumVipFuncName.FierceSmash])
                    {
                        WCFManager.SendToServer(this, "Map_NPCElite_Battle_Fierce", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap, "_npcId", GameSystem.Self.mapLevels.CurrentEliteNo });  //点击进攻
                    }
                    else
                    {
                        Window_VIPPrompt window_promopt = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                        window_promopt.Obj_CurrentStage = this.gameObject;
                        window_promopt.GetPromoptInfo(VIPPromoptEnum.OpenSmash);
                    }
                }
                break;

            case "TimerButton":
                // Outside a cooldown, this button does nothing.
                if (SmashTime > 0)
                {
                    priceType = "13";
                    WCFManager.SendToServer(this, "Player_Number_ClearCD_Price", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", priceType });
                }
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
            #region 冷却时间
            case "Player_Number_ClearCD_Price":
                // The price is stored before the prompt, because RefreshSmashTime's confirmation
                // later charges this amount.
                refreshCost = int.Parse(_result.GetValue(0));
                if (priceType == "13") //扫荡
                {
                    UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,268"), refreshCost), ButtonNum.TwoButton, RefreshSmashTime, LanguageManager.GetLanguage("200,120"), LanguageManager.GetLanguage("200,093"), false);
                }
                break;

            case "Player_ClearCD": //扫荡冷却时间
                // The server has confirmed the clear, so the price is taken from local money and
                // the countdown is stopped.
                GameSystem.Self.Money -= refreshCost;
                // CancelInvoke with no name stops every repeating invoke on this component, which
                // here is only RefreshTimeCount.
                CancelInvoke();
                SmashTime = 0;
                break;
            #endregion

            #region 战斗
            case "Map_NPCElite_Battle":
                FightStage.FightType = EnumFightType.Elite;

                CommonTool.Xml.XmlNode fightXmlNode = _result.GetTable(0);
                FightStage stage = UIManager.Change<FightStage>("FightStage", this.gameObject, false);
                bool isEnd = false;
                // The stage must be set on GameFight before LoadXml, which receives the same stage
                // and fills in the fight.
                GameFight.Stage = stage;
                GameFight.Logs.Clear();
                GameFight.LoadXml(fightXmlNode, stage, ref isEnd);
                // Two action points are deducted locally only when LoadXml reports the fight as
                // ended.
                if (isEnd)
                {
                    GameSystem.Self.ActionPoints -= 2;//战斗消耗行动力
                }
                GameFight.Status = 1;
                break;
            #endregion

            #region 扫荡
            case "Map_NPCElite_Battle_Fierce":
                Window_SmashResult smashResult = UIManager.ShowWindow<Window_SmashResult>("Window_SmashResult");
                smashResult.SetData(_result);
                // A level-up from the smash is shown only when value 2 of the reply is "1" and the
                // result window's OnClick fires.
                SmashResult = _result;
                if (_result.GetValue(2) == "1")
                {
                    smashResult.OnClick += OnLvUp;
                }
                // Uses fightCountLeft and actionPointsCost from the last info reply, since a smash
                // uses every fight left. Example: 3 fights at 6 points each cost 18.
                GameSystem.Self.ActionPoints -= fightCountLeft * actionPointsCost;//扫荡行动力
                functionUI.SetAction();
                // Fresh info is requested so the counters and cooldown reflect the smash.
                WCFManager.SendToServer(this, "Map_NPCElite_Info", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap, "_npcId", GameSystem.Self.mapLevels.CurrentEliteNo });
                break;
            #endregion

            #region 刷新
            case "Map_NPCElite_Info":
                ClearList();
                Label_NPCName.text = _result.GetValue(0);
                // Reply values by position: 0 name, 1 cooldown seconds, 2 action point cost, 3
                // fights left, 4 fights total, 5 reward table, 6 star flag.
                SmashTime = int.Parse(_result.GetValue(1));
                actionPointsCost = int.Parse(_result.GetValue(2));
                Label_ActionPointsCost.text = LanguageManager.GetLanguage("300,271") + _result.GetValue(2);
                Label_FightCount.text = LanguageManager.GetLanguage("300,272") + "[ffffff]" + _result.GetValue(3) + "/" + _result.GetValue(4) + "[-]";
                fightCountLeft = int.Parse(_result.GetValue(3));
                fightCountMax = int.Parse(_result.GetValue(4));
                // Smash and its timer button only show once the NPC has its star (value 6 of "1").
                if (_result.GetValue(6) == "1")
                {
                    Sprite_StarIcon.spriteName = "EliteStarOn";
                    Button_SmashBtn.gameObject.SetActive(true);
                    Button_TimerBtn.gameObject.SetActive(true);
                }
                else
                {
                    Sprite_StarIcon.spriteName = "EliteStarOff";
                    Button_SmashBtn.gameObject.SetActive(false);
                    Button_TimerBtn.gameObject.SetActive(false);
                }
                //冷却时间
                if (SmashTime > 0 && !IsInvoking("RefreshTimeCount"))
                {
                    InvokeRepeating("RefreshTimeCount", 0, 1);
                }

                //战斗奖励
                foreach (CommonTool.Xml.XmlNode itemNode in _result.GetTable(5))
                {
                    Item_GetFightSpecial itemUi = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial", "IconItem", Grid, Vector3.zero, Vector3.one);
                    ItemDropVO itemTemp = new ItemDropVO();
                    itemTemp.Code = itemNode.Attributes["b"].Value;
                    //武将
                    string sCode = itemNode.Attributes["a"].Value;
                    // The reward type comes from the prefix of attribute a: "800" is a hero, "82"
                    // a kit, and anything else a prop, whose attribute e of "1" sets IsWuhun.
                    if (sCode.IndexOf("800") == 0)
                    {
                        itemTemp.Type = AwardTypeEnum.Hero;
                    }
                    else if (sCode.IndexOf("82") == 0)
                    {
                        itemTemp.Type = AwardTypeEnum.Kit;
                    }
                    else
                    {
                        itemTemp.Type = AwardTypeEnum.Props;
                        itemTemp.IsWuhun = itemNode.Attributes["e"].Value == "1" ? true : false;
                    }
                    itemTemp.Name = itemNode.Attributes["c"].Value;
                    itemTemp.StarLev = int.Parse(itemNode.Attributes["d"].Value);
                    itemUi.InitUI(itemTemp);
                    itemUi.Head.CardCode = itemTemp.Code;
                    // Click handling is attached by the prefix of the code in attribute b, "800"
                    // or "820", not by the type chosen above.
                    if (itemTemp.Code.IndexOf("800") == 0 || itemTemp.Code.IndexOf("820") == 0)//武将
                        itemUi.Head.GameObjectClickEvent += HeadSelected;
                    itemUi.Head.transform.localPosition = new Vector3(0, 0, -10);
                }
                int count = Grid.transform.childCount;
                // Centres the rewards 150 apart. Example: 4 items give a start of -225, so x is
                // -225, -75, 75 and 225.
                float posX = ((-150) * (count - 1)) / 2;
                for (int i = 0; i < count; i++)
                {
                    Grid.transform.GetChild(i).localPosition = new Vector3(posX + (i * 150), 0, 0);
                }
                GameMask.DestoryMask();
                break;
            #endregion 
            case "Map_NPCElite_Dare_Reset": //重置精英回合
                // A reset spends one RaidToOrders when any are held; only with none is the price
                // from the last Player_Attr_Price reply taken from money.
                if (GameSystem.Self.RaidToOrders > 0)
                {
                    GameSystem.Self.RaidToOrders--;
                }
                else
                {
                    GameSystem.Self.Money -= resetEliteRoundPrice;
                }
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,263"));
                WCFManager.SendToServer(this, "Map_NPCElite_Info", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap, "_npcId", GameSystem.Self.mapLevels.CurrentEliteNo });
                break;

            case "Player_Attr_Price":
                int price = 0;
                int money = 0;
                // Only the row whose a matches the ResetEliteRound type is used. If none matches,
                // price and money stay 0, and the sure button shows the VIP prompt.
                foreach (CommonTool.Xml.XmlNode tempNode in _result.GetTable(0))
                {
                    if (tempNode.Attributes["a"].Value == ((int)PlayerAttrPriceType.ResetEliteRound).ToString())
                    {
                        price = Convert.ToInt32(tempNode.Attributes["b"].Value);
                        // money is attribute d minus attribute c of that row, and only a positive
                        // result lets the sure button request the reset.
                        money = Convert.ToInt32(tempNode.Attributes["d"].Value) - Convert.ToInt32(tempNode.Attributes["c"].Value);
                    }
                }
                resetEliteRoundPrice = price;
                Window_SystemMoneyPrompt window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
                window.gameObject.transform.localPosition = new Vector3(0, 0, -400);
                window.Label_Content.pivot = UIWidget.Pivot.Left;

                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("200,262"), price, GameSystem.Self.RaidToOrders, money);
                window.DelegateButtonMoneyClickEvent += () =>
                {
                    UIManager.EnterRechargeUIByPlatform(this.gameObject);
                };
                if (money > 0)
                {
                    window.DelegateButtonSureClickEvent += () => { ResetElite(); };
                }
                else
                {
                    window.DelegateButtonSureClickEvent += () =>
                    {
                        Window_VIPPrompt window_promopt = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                        window_promopt.Obj_CurrentStage = this.gameObject;
                        window_promopt.GetPromoptInfo(VIPPromoptEnum.ResetEliteRound);
                    };
                }
                break;
        }
    }

    private void HeadSelected(GameObject obj)
    {
        // The clicked head's parent holds the Item_GetFightSpecial, whose item was set by InitUI
        // in the info reply.
        ItemDropVO item = obj.transform.parent.GetComponent<Item_GetFightSpecial>().item;
        // Props that are not marked IsWuhun open the item info window; heroes, kits and IsWuhun
        // props open the card window.
        if (item.Type == AwardTypeEnum.Props && !item.IsWuhun)
        {
            Window_ItemInfo prompt = UIManager.ShowWindow<Window_ItemInfo>("Window_ItemInfo");
            prompt.SetData(new string[] { item.Code, item.Name, item.StarLev.ToString() });
        }
        else
        {
            CardStage card = UIManager.ShowWindow<CardStage>("CardStage", this.gameObject, "Stages/");
            card.CardCode = obj.GetComponent<HeadScript>().CardCode;
            //关闭武将详细
            card.ButtonReturnClick += () =>
            {
                UIManager.HideWindow("CardStage", this.gameObject);
            };
        }
    }

    private void ClearList()
    {
        // As in the NPC list, each child is detached as well as destroyed, so childCount drops and
        // the loop ends in the same frame.
        while (Grid.transform.childCount > 0)
        {
            Destroy(Grid.transform.GetChild(0).gameObject);
            Grid.transform.GetChild(0).parent = null;
        }
    }

    private void OnLvUp()
    {
        GameFightResult result = new GameFightResult();
        result.IsWin = true;
        // Gains are computed as the new totals from the smash reply minus the local values, so
        // they must be read before Exp and Gold are overwritten at the end. Example: new exp 1200
        // and local 1000 give GetExp 200.
        result.GetExp = int.Parse(SmashResult.GetValue(1)) - GameSystem.Self.Exp;
        result.CurrentExp = int.Parse(SmashResult.GetValue(1));
        result.LvUp = true;
        result.GetCoin = int.Parse(SmashResult.GetValue(3)) - GameSystem.Self.Gold;
        result.CurrentCoin = int.Parse(SmashResult.GetValue(3));
        result.CurrentOrder = int.Parse(SmashResult.GetValue(4));
        result.CurrentForces = int.Parse(SmashResult.GetValue(5));
        result.CardLimit = int.Parse(SmashResult.GetValue(6));
        result.KitLimit = int.Parse(SmashResult.GetValue(7));
        // The level after comes from value 9 of the reply; the "before" values are taken from the
        // local player, which this method does not change.
        result.LvAfter = int.Parse(SmashResult.GetValue(9));
        result.LvBefore = GameSystem.Self.Level;
        result.OrderBefore = GameSystem.Self.OrdersLimit;
        result.ForceBefore = GameSystem.Self.HeroBlood;
        result.CardKLimitBefore = GameSystem.Self.HeroLimit;
        result.KitLimitBefore = GameSystem.Self.KitLimit;
        Window_LevUpNew LevelUpUI = UIManager.ShowWindow<Window_LevUpNew>("Window_LevUpNew");
        LevelUpUI.InitUI(result);
        // The action points display is refreshed when the level-up window's button is clicked.
        LevelUpUI.ButtonClick += RefreshAP;
        GameSystem.Self.Exp = int.Parse(SmashResult.GetValue(1));
        GameSystem.Self.Gold = int.Parse(SmashResult.GetValue(3));
    }

    private void RefreshAP()
    {
        functionUI.SetAction();
    }

    private void ResetElite()
    {
        WCFManager.SendToServer(this, "Map_NPCElite_Dare_Reset", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_mapId", GameSystem.Self.maps.CurrentEliteMap, "_npcId", GameSystem.Self.mapLevels.CurrentEliteNo });
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void RefreshTimeCount()
    {
        // Called once a second by InvokeRepeating; at zero, the repeat is cancelled and the label
        // is set to "00:00".
        if (SmashTime > 0)
        {
            SmashTime--;
        }
        else
        {
            CancelInvoke();
            SmashTime = 0;
        }
    }

    private void RefreshSmashTime()
    {
        // The cooldown type "13" matches the one used for the price request.
        WCFManager.SendToServer(this, "Player_ClearCD", new object[] { "_loginKey", GameSystem.Self.LoginKey, "_cdType", "13" });
    }

}
