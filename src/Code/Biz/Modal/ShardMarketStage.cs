/*
 * Runs a shard shop. The item list comes from the server's "Shard_Market" reply, and each row is
 * built into a grid item. A once-per-second countdown requests the list again when it runs out.
 * Buying checks the balance that matches the item's price code, then sends "Shard_Market_Buy"; the
 * reply adjusts local balances and counters and marks the item bought. A paid refresh first asks
 * for its price with "Player_Attr_Price", shows a confirmation gated by VIP level, and then
 * "Player_Attr_Buy" triggers a forced list request. All replies and errors arrive through
 * OnReceive and HandleErrorFromServer, which first remove the loading mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShardMarketStage : StageBase
{
    /// <summary>
    /// 碎片商店标题
    /// </summary>
    public UITexture Texture_Title;

    /// <summary>
    /// 购买按钮文字
    /// </summary>
    public UITexture Texture_BuyBtnFont;
    /// <summary>
    /// 刷新按钮文字
    /// </summary>
    public UITexture Texture_RefreshBtnFont;
    /// <summary>
    /// 献祭按钮文字
    /// </summary>
    public UITexture Texture_SacrificeFont;

    /// <summary>
    /// 刷新时间
    /// </summary>
    public UILabel Label_RefreshTime;
    /// <summary>
    /// 英雄之魂
    /// </summary>
    public UILabel Label_HeroSoul;
    /// <summary>
    /// 钻石
    /// </summary>
    public UILabel Label_Money;
    /// <summary>
    /// 金币
    /// </summary>
    public UILabel Label_Gold;

    public UIDraggablePanel DraggablePanel;

    public UIGrid Grid;

    public UIImageButton ImageButton_BuyBtn;
    /// <summary>
    /// 刷新时间
    /// </summary>
    private int refreshTime;
    /// <summary>
    /// 英魂
    /// </summary>
    private int _heroSoul;

    /// <summary>
    /// Setting the value also rewrites the label as the localized name, ":" and the number; 120
    /// gives the name followed by ":120".
    /// </summary>
    public int heroSoul
    {
        get { return _heroSoul; }
        set
        {
            _heroSoul = value;
            Label_HeroSoul.text = LanguageManager.GetLanguage("20000028") + ":" + _heroSoul;
        }
    }

    /// <summary>
    /// 钻石
    /// </summary>
    private int _money;
    /// <summary>
    /// Setting the value also writes GameSystem.Self.Money and rewrites the diamond label.
    /// </summary>
    public int money
    {
        get { return _money; }
        set
        {
            GameSystem.Self.Money = _money = value;
            Label_Money.text = LanguageManager.GetLanguage("20000002") + ":" + _money;
        }
    }

    /// <summary>
    /// 金币
    /// </summary>
    private int _gold;
    /// <summary>
    /// Setting the value writes GameSystem.Self.Gold; no label is updated here.
    /// </summary>
    public int gold
    {
        get { return _gold; }
        set
        {
            GameSystem.Self.Gold = _gold = value;
        }
    }

    /// <summary>
    /// 当前商品列表
    /// </summary>
    List<ShardMarketItem> ShardMarketItems;

    /// <summary>
    /// Index into ShardMarketItems and into the grid's children; -1 means nothing is chosen. It is
    /// reset on every list rebuild and after each purchase.
    /// </summary>
    int selectedIndex = -1;

    /// <summary>
    /// 刷新所需金币
    /// </summary>
    private int refreshCost;

    /// <summary>
    /// 剩余时间文字
    /// </summary>
    string RefreshLiter;
    /// <summary>
    /// 是否使用物品刷新
    /// </summary>
    bool UseItem = false;
    /// <summary>
    /// 下次更新时间
    /// </summary>
    string NextRefreshTime = "";

    /// <summary>
    /// Refresh cost from the price reply, taken off Money locally when a refresh is bought without
    /// a LifeanddeathOrders.
    /// </summary>
    private int refreshPrice;

    /// <summary>
    /// Naming counter for grid items; reset to zero on every list rebuild.
    /// </summary>
    private int index;

    // Use this for initialization
    void Start()
    {
        Texture_Title.MakePixelPerfect();
        ShardMarketItems = new List<ShardMarketItem>();
        // The first request passes "_isRefresh" as "0"; paid refreshes send "1".
        WCFManager.SendToServer(this, "Shard_Market", "_loginKey", GameSystem.Self.LoginKey,
            "_isRefresh", "0");
        // The prefix is wrapped in NGUI colour markup, [ffed8d] to start the colour and [-] to end
        // it.
        RefreshLiter = "[ffed8d]" + LanguageManager.GetLanguage("300,240") + "[-]";

        // In non-Chinese languages the button label textures are also resized to their pixel size.
        if (!LanguageManager.IsCn)
        {
            Texture_Title.MakePixelPerfect();
            Texture_BuyBtnFont.MakePixelPerfect();
            Texture_RefreshBtnFont.MakePixelPerfect();
            Texture_SacrificeFont.MakePixelPerfect();
        }
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "BuyBtn":
                // Having no selection and having picked an item that is already bought show the
                // same prompt.
                if (selectedIndex == -1) 
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,244"));
                } else 
                {
                    // An item already bought is rejected first. The price code then picks which
                    // balance to check: 20000002 checks _money, 20000001 checks _gold and 20000028
                    // checks _heroSoul. For an item with any other code, nothing is sent.
                    if(ShardMarketItems[selectedIndex].IsBought == "1")
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,244"));
                    }
                    //  购买物品为钻石
                    else if (ShardMarketItems[selectedIndex].PriceCode == "20000002") 
                    {
                        //  如果购买所需钻石大于当前拥有数
                        if (int.Parse(ShardMarketItems[selectedIndex].IsOnSale) > _money) 
                        {
                            // Not enough diamonds: the two-button prompt's confirm action switches
                            // to the recharge stage.
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,157"),
                                                             ButtonNum.TwoButton,
                                                             delegate
                                                             {
                                                                UIManager.Change("GameRechargeStage", gameObject, true);
                                                             },
                                                             LanguageManager.GetLanguage("200,014"),
                                                             LanguageManager.GetLanguage("200,093"));
                        } else 
                        {
                            // The request carries only the item code; the balances change when the
                            // reply arrives.
                            WCFManager.SendToServer(this, "Shard_Market_Buy", "_loginKey", GameSystem.Self.LoginKey,
                                                    "_code", ShardMarketItems[selectedIndex].ItemCode);
                        }
                    }
                    else if (ShardMarketItems[selectedIndex].PriceCode == "20000001") 
                    {
                        //  如果购买所需金币大于当前拥有数
                        if (int.Parse(ShardMarketItems[selectedIndex].IsOnSale) > _gold) 
                        {    
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,156"));
                        } else 
                        {
                            WCFManager.SendToServer(this, "Shard_Market_Buy", "_loginKey", GameSystem.Self.LoginKey,
                                                    "_code", ShardMarketItems[selectedIndex].ItemCode);
                        }
                    } else if (ShardMarketItems[selectedIndex].PriceCode == "20000028") 
                    {
                        // In every branch the amount compared is IsOnSale parsed as an integer,
                        // the same value that is subtracted after a successful buy.
                        if (int.Parse(ShardMarketItems[selectedIndex].IsOnSale) > _heroSoul) 
                        {
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,227"));
                        } else 
                        {
                            WCFManager.SendToServer(this, "Shard_Market_Buy", "_loginKey", GameSystem.Self.LoginKey,
                                                    "_code", ShardMarketItems[selectedIndex].ItemCode);
                        }
                    }
                }
                break;
            case "RefreshBtn":
                    // Refresh starts by asking the server for its price; the confirmation is built
                    // in the "Player_Attr_Price" branch of OnReceive.
                    WCFManager.SendToServer(this, "Player_Attr_Price", "_loginKey", GameSystem.Self.LoginKey,
                        "_type", ((int)StaticPriceEnum.ShardMarket_Refresh).ToString());
                break;
            case "SacrificeBtn":
                UIManager.Change("SacrificeStage", gameObject, false);
                break;
            case "ReturnBtn":
                UIManager.Back();
                break;
        }
    }

    /// <summary>
    /// Two purchase errors, full shard storage and full bag, get prompts whose confirm action opens
    /// the matching backpack stage. Other purchase errors go to the base handler, and errors from
    /// any other method are shown as raw text.
    /// </summary>
    protected override void HandleErrorFromServer(string _method, string _errorDetail)
    {
        GameMask.DestoryMask();
        if (_method == "Shard_Market_Buy")
        {
            if (_errorDetail == "NotEnoughShardGroupCount")
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,246"),
                                                 ButtonNum.TwoButton,
                                                 GotoShardStage,
                                                 LanguageManager.GetLanguage("300,248"),
                                                 LanguageManager.GetLanguage("200,093"));
            }
            else if (_errorDetail == "NotEnoughBagGroupCount")
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,247"),
                                                 ButtonNum.TwoButton,
                                                 GotoItemStage,
                                                 LanguageManager.GetLanguage("300,249"),
                                                 LanguageManager.GetLanguage("200,093"));
            }
            else
            {
                base.HandleErrorFromServer(_method, _errorDetail);
            }
        }
        else
        {
            UIManager.ShowSystemPromptWindow(_errorDetail);
        }
    }

    void GotoShardStage()
    {
        UIManager.Change("BackpackShardStage", gameObject, false);
    }

    void GotoItemStage()
    {
        UIManager.Change("BackpackItemStage", gameObject, false);
    }
    /// <summary>
    /// The loading mask is removed before any branch runs, whatever the method.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        GameMask.DestoryMask();
        if (_method == "Shard_Market")
        {
            // UseItem is set when a refresh was confirmed with an item; one LifeanddeathOrders is
            // deducted locally once the refreshed list arrives.
            if (UseItem) 
            {
                GameSystem.Self.LifeanddeathOrders--;
                UseItem = false;
            }
            // Resetting the naming counter keeps grid child positions equal to list indexes.
            index = 0;
            selectedIndex = -1;
            ShardMarketItems.Clear();

            // Children are detached as well as destroyed, because Destroy is deferred and
            // childCount would otherwise never fall.
            while (Grid.transform.childCount > 0)
            {
                Destroy(Grid.transform.GetChild(0).gameObject);
                Grid.transform.GetChild(0).parent = null;
            }

            // 更新刷新次数
            refreshTime = int.Parse(_result.GetValue(0));
            // 更新文字
            NextRefreshTime = _result.GetValue(6);
            // 重新刷新时间
            if (!IsInvoking("RefreshTimeCount"))
            {
                // Starts ticking at once and then every second. The guard stops a rebuild from
                // stacking a second repeating call while the countdown is still running.
                InvokeRepeating("RefreshTimeCount", 0, 1);
            }
            // 更新显示
            GameSystem.Self.heroSoul = heroSoul = int.Parse(_result.GetValue(1));
            // Reply slots: 0 is the countdown seconds, 1 the soul, 2 the gold, 3 the diamonds, 4
            // the item table and 6 the next-refresh text. The property setters also update the
            // labels and GameSystem.
            GameSystem.Self.Gold = gold = int.Parse(_result.GetValue(2));
            GameSystem.Self.Money = money = int.Parse(_result.GetValue(3));

            CommonTool.Xml.XmlNode table = _result.GetTable(4);
            // Each row's single-letter attributes map to fields in a fixed way; attribute "l"
            // fills Country.
            foreach (CommonTool.Xml.XmlNode item in table)
            {
                ShardMarketItem marketItem = new ShardMarketItem();
                marketItem.ItemCode = item.Attributes["a"].Value;
                marketItem.Portrait = item.Attributes["b"].Value;
                marketItem.Description = item.Attributes["c"].Value;
                marketItem.PriceCode = item.Attributes["d"].Value;
                marketItem.Price = int.Parse(item.Attributes["e"].Value);
                marketItem.IsBought = item.Attributes["f"].Value;
                marketItem.IsOnSale = item.Attributes["g"].Value;
                marketItem.ItemName = item.Attributes["h"].Value;
                marketItem.BundleNum = item.Attributes["i"].Value;
                marketItem.GoodType = item.Attributes["j"].Value;
                marketItem.Country = item.Attributes["l"].Value;
                ShardMarketItems.Add(marketItem);

                GameObject go = (GameObject)Instantiate(Resources.Load("Component/Item_ShardMarketStage"));
                // Zero-padded names such as sMarket0002 for the third row keep alphabetical order
                // equal to creation order.
                go.name = "sMarket" + index.ToString().PadLeft(4, '0');
                go.transform.parent = Grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                Item_ShardMarketStage info = go.GetComponent<Item_ShardMarketStage>();
                info.OnClickEvent += ItemClickFunc;
                // setData takes its values by position, so this order must match the one used
                // after a purchase.
                info.setData(new string[] { 
                    marketItem.Portrait, 
                    marketItem.Description,
                    marketItem.Price.ToString(),
                    marketItem.IsBought,
                    marketItem.IsOnSale,
                    marketItem.ItemName,
                    marketItem.PriceCode,
                    marketItem.BundleNum,
                    marketItem.Country
                });
                index++;
            }
            Grid.Reposition();
            DraggablePanel.ResetPosition();
        }
        // 更新所需金币
        else if (_method == "Player_Number_ClearCD_Price")
        {
            // The refresh cost is stored. If the player holds LifeanddeathOrders, the prompt
            // offers using one and UseItem is set. Otherwise, if the cost is more than Money, the
            // prompt leads to recharge; if not, a plain confirmation is shown. Confirming calls
            // RefreshConfirm.
            refreshCost = int.Parse(_result.GetValue(0));
            if (GameSystem.Self.LifeanddeathOrders > 0) {
                UseItem = true;
                UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,257"), refreshCost, GameSystem.Self.LifeanddeathOrders), ButtonNum.TwoButton,
                                RefreshConfirm, LanguageManager.GetLanguage("200,120"), LanguageManager.GetLanguage("200,093"));
            }
            else if (refreshCost > GameSystem.Self.Money) {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,253"), ButtonNum.TwoButton, GotoChargeStage, LanguageManager.GetLanguage("200,014"), LanguageManager.GetLanguage("200,012"));
            }
            else { 
                UseItem = false;
                UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("300,226"), refreshCost), ButtonNum.TwoButton,
                                RefreshConfirm);
            }
        }
        else if (_method == "Shard_Market_Buy")
        {
            // The paid amount, IsOnSale, is subtracted through the property setters, so the
            // matching label and GameSystem value update too.
            switch (ShardMarketItems[selectedIndex].PriceCode)
            {
                case "20000001":
                    gold -= int.Parse(ShardMarketItems[selectedIndex].IsOnSale);
                    break;
                case "20000002":
                    money -= int.Parse(ShardMarketItems[selectedIndex].IsOnSale);
                    break;
                case "20000028":
                    heroSoul -= int.Parse(ShardMarketItems[selectedIndex].IsOnSale);
                    break;
            }

            // Portrait codes 22000001 to 22000006 each add BundleNum to one player counter; a
            // BundleNum of "5" on 22000006 adds five LifeanddeathOrders. Any other portrait
            // changes no counter.
            switch (ShardMarketItems[selectedIndex].Portrait)
            {
                case "22000001":
                    GameSystem.Self.MarchingOrders += int.Parse(ShardMarketItems[selectedIndex].BundleNum);
                    break;
                case "22000002":
                    GameSystem.Self.BrokenArrayStamps += int.Parse(ShardMarketItems[selectedIndex].BundleNum);
                    break;
                case "22000003":
                    GameSystem.Self.RaidToOrders += int.Parse(ShardMarketItems[selectedIndex].BundleNum);
                    break;
                case "22000004":
                    GameSystem.Self.CallToOrders += int.Parse(ShardMarketItems[selectedIndex].BundleNum);
                    break;
                case "22000005":
                    GameSystem.Self.WorshipStamps += int.Parse(ShardMarketItems[selectedIndex].BundleNum);
                    break;
                case "22000006":
                    GameSystem.Self.LifeanddeathOrders += int.Parse(ShardMarketItems[selectedIndex].BundleNum);
                    break;
            }

            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,111"));
            // The row is marked bought and its grid child is redrawn with the same field order as
            // at creation. The selection is then cleared, so a second Buy click without choosing
            // again shows the prompt for no selection.
            ShardMarketItems[selectedIndex].IsBought = "1";
            Item_ShardMarketStage go = Grid.transform.GetChild(selectedIndex).GetComponent<Item_ShardMarketStage>();
            go.setData(new string[] { 
                        ShardMarketItems[selectedIndex].Portrait, 
                        ShardMarketItems[selectedIndex].Description,
                        ShardMarketItems[selectedIndex].Price.ToString(),
                        ShardMarketItems[selectedIndex].IsBought,
                        ShardMarketItems[selectedIndex].IsOnSale,
                        ShardMarketItems[selectedIndex].ItemName,
                        ShardMarketItems[selectedIndex].PriceCode,
                        ShardMarketItems[selectedIndex].BundleNum,
                        ShardMarketItems[selectedIndex].Country
                    });
            go.IsSelected = false;
            selectedIndex = -1;
        }
        else if (_method == "Player_Attr_Price") 
        {
            // Scans the price table for the shard-market refresh row: "b" gives the cost, and "d"
            // minus "c" gives returnMoney, so d = 10 and c = 3 give 7. A later matching row
            // overwrites an earlier one, and if no row matches both stay zero.
            int costMoney = 0;
            int returnMoney = 0;
            var _table = _result.GetTable(0);
            foreach (CommonTool.Xml.XmlNode item in _table) 
            {
                string typeId = item.Attributes["a"].Value;
                if (typeId == ((int)StaticPriceEnum.ShardMarket_Refresh).ToString()) 
                {
                    costMoney = System.Convert.ToInt32(item.Attributes["b"].Value);
                    returnMoney = System.Convert.ToInt32(item.Attributes["d"].Value) - System.Convert.ToInt32(item.Attributes["c"].Value);
                }
            }
            refreshPrice = costMoney;
            Window_SystemMoneyPrompt window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");
            // Moves the prompt to z = -400 and left-aligns its text before the content is set.
            window.gameObject.transform.localPosition = new Vector3(0f, 0f, -400);
            window.Label_Content.pivot = UIWidget.Pivot.Left;
            Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("200,264"), costMoney, GameSystem.Self.LifeanddeathOrders, returnMoney);
            window.DelegateButtonMoneyClickEvent += () =>
            {
                UIManager.EnterRechargeUIByPlatform(gameObject);
            };
            // At or above the VIP level needed for MarketFree, confirming buys the refresh; below
            // it, confirming opens the VIP prompt for shard-market refresh instead.
            if (GameSystem.Self.VipLevel >= GameSystem.DicVipFuncCondition[(int)EnumVIP.MarketFree])
            {
                window.DelegateButtonSureClickEvent += () =>
                    {
                        WCFManager.SendToServer(this, "Player_Attr_Buy", "_loginKey", GameSystem.Self.LoginKey,
                            "_type", ((int)StaticPriceEnum.ShardMarket_Refresh).ToString());
                    };
            }
            else
            {
                window.DelegateButtonSureClickEvent += () =>
                {
                    Window_VIPPrompt window_VIPPrompt = UIManager.ShowWindow<Window_VIPPrompt>("Window_VIPPrompt");
                    window_VIPPrompt.Obj_CurrentStage = gameObject;
                    window_VIPPrompt.GetPromoptInfo(VIPPromoptEnum.RefreshShardMarket);
                };
            }
        }
        else if (_method == "Player_Attr_Buy") 
        {
            // Local deduction matching the purchase: one LifeanddeathOrders if any are held,
            // otherwise refreshPrice diamonds. A forced list request follows.
            if (GameSystem.Self.LifeanddeathOrders > 0)
            {
                GameSystem.Self.LifeanddeathOrders--;
            }
            else 
            {
                GameSystem.Self.Money -= refreshPrice;
            }
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,265"));
            WCFManager.SendToServer(this, "Shard_Market", "_loginKey", GameSystem.Self.LoginKey,
                            "_isRefresh", "1");
        }
    }

    void GotoChargeStage() 
    {
        UIManager.EnterRechargeUIByPlatform(gameObject);
    }

    /// <summary>
    /// Sends a forced refresh request.
    /// </summary>
    void RefreshConfirm() {
        WCFManager.SendToServer(this, "Shard_Market", "_loginKey", GameSystem.Self.LoginKey,
                            "_isRefresh", "1");
    }

    /// <summary>
    /// The item event's first parameter is parsed as the row index; text that is not a number
    /// throws FormatException.
    /// </summary>
    void ItemClickFunc(params string[] param)
    {
        selectedIndex = int.Parse(param[0]);
    }

    void RefreshTimeCount()
    {
        // The label is rewritten every tick while the count is zero or more. Starting from 2,
        // ticks run at 2, 1 and 0, and the next tick, at -1, requests the list.
        if (refreshTime >= 0)
        {
            string hour = (refreshTime / 3600).ToString();
            string minute = ((refreshTime / 60) % 60).ToString();
            string second = (refreshTime - (refreshTime / 60) * 60).ToString();
            Label_RefreshTime.text = RefreshLiter + NextRefreshTime;
            refreshTime--;
        }
        else
        {
            // CancelInvoke stops every Invoke on this component. refreshTime becomes 9999 until
            // the list reply sets the real value, and that reply restarts the countdown because
            // nothing is invoking any more.
            CancelInvoke();
            refreshTime = 9999;
            WCFManager.SendToServer(this, "Shard_Market", "_loginKey", GameSystem.Self.LoginKey,
                "_isRefresh", "0");
        }
    }
}

/// <summary>
/// One shop row, holding values as the list reply gives them. IsBought uses "1" for bought.
/// </summary>
class ShardMarketItem {
    public string ItemCode;         // 商品编码
    public string Portrait;         // 物品编号
    public string Description;      // 物品描述
    public string PriceCode;        // 购买所需资源编号
    public string ItemName;         // 物品名称
    public int Price;               // 购买所需资源数量
    public string IsBought;         // 是否已购买
    /// <summary>
    /// Parsed as the amount to check and deduct when buying, while Price is what the item displays.
    /// </summary>
    public string IsOnSale;
    public string BundleNum;        // 组合数量
    public string GoodType;         // 物品类型
    public string Country;          // 物品所属国家
}
