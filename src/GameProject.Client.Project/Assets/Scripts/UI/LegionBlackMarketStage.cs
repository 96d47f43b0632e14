/*
 * Runs the legion black market page. Init requests Guild_Group_BlackMarket, and OnReceive turns
 * the reply into a BlackMarketInfo plus a list of BMGood entries, shows them in a grid and
 * preselects the first. Update counts both timers down once per second on the shared marketInfo.
 * Buying checks the exchange cooldown and contribution, asks for confirmation, sends the buy
 * request and shows the prize, whose close reloads the market. The cooldown is cleared by fetching
 * its price, confirming in a money prompt and sending Player_ClearCD.
 */
using System;
using CommonTool.Xml;
using UnityEngine;

public class LegionBlackMarketStage : StageBase
{
    public UILabel Label_Lev;
    public UILabel Label_MyCon;
    public UILabel Label_RefreshTime;
    public UILabel Label_ExchangeTime;

    public UILabel Label_MyLegion;
    public UILabel Label_LegionMember;
    public UILabel Label_LegionTech;
    public UILabel Label_Blackmarket;


    public UIDraggablePanel Panel_List;
    public UIGrid Grid_List;

    public UITexture NoticeIcon;
    public UITexture ApplyNotice;

    /// <summary>
    /// InitGoodList sets this and nothing resets it, so Update re-flags the grid for repositioning
    /// whenever the grid has cleared its own flag.
    /// </summary>
    bool repositionNow;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// The good the buy button acts on; InitGoodList sets it to the first entry and SelectedItem
    /// replaces it when the player picks another item.
    /// </summary>
    BMGood selectedBmGood;
    /// <summary>
    /// Stays null until the first market reply; while it is null, Update skips the countdown and
    /// the buy button skips its cooldown and contribution checks.
    /// </summary>
    BlackMarketInfo marketInfo;

    float checkTime = 0;
    void Update()
    {
        if (marketInfo != null)
        {
            // Frame time accumulates until a full second has passed; the counter then resets to
            // zero and each timer that is above zero drops by one second.
            checkTime += Time.deltaTime;
            if (checkTime >= 1.0f)
            {
                checkTime = 0;

                if (marketInfo.NextRefreshTime > 0)
                {
                    marketInfo.NextRefreshTime--;
                    // NGUI colour markup wraps the caption. The text is rewritten only while the
                    // timer is above zero, so once it reaches zero the last text shown stays.
                    Label_RefreshTime.text = "[fee187]" + LanguageManager.GetLanguage("200,144") + ": [-]" + CommonUntils.GetRemainTimeToStringdhms(marketInfo.NextRefreshTime);
                }

                if (marketInfo.NextExchangeTime > 0)
                {
                    marketInfo.NextExchangeTime--;
                    Label_ExchangeTime.text = "[fee187]" + LanguageManager.GetLanguage("200,145") + ": [-]" + CommonUntils.GetRemainTimeString(marketInfo.NextExchangeTime);
                }
            }
        }

        if (repositionNow)
        {
            if (!Grid_List.repositionNow)
            {
                Grid_List.repositionNow = true;
            }
        }
    }

    #region 逻辑

    public override void Init()
    {
        base.Init();

        // The request goes out first; the notice icons and tab captions set below don't depend on
        // its reply.
        GetBlaketMarketInfo();

        ApplyNotice.gameObject.SetActive(GameSystem.MainCityRefreshData.ApplyNotice);
        // Init only switches the notice icon on, when either legion notice flag is set.
        if (GameSystem.MainCityRefreshData.LegionMemberNotice || GameSystem.MainCityRefreshData.DropInNotice)
        {
            NoticeIcon.gameObject.SetActive(true);
        }

        Label_MyLegion.text = LanguageManager.GetLanguage("200,126");
        Label_LegionMember.text = LanguageManager.GetLanguage("200,127");
        Label_LegionTech.text = LanguageManager.GetLanguage("200,128");
        Label_Blackmarket.text = LanguageManager.GetLanguage("300,280");
    }

    void GetBlaketMarketInfo()
    {
        WCFManager.SendToServer(this, "Guild_Group_BlackMarket",
            "_loginKey", GameSystem.Self.LoginKey);
    }

    /// <summary>
    /// Builds a fixed market with 3000 contribution, a 172800-second refresh timer and ten goods,
    /// then sends it through the same InitBaseUI and InitGoodList path as a server reply, replacing
    /// marketInfo.
    /// </summary>
    void CreateTestData()
    {
        marketInfo = new BlackMarketInfo();
        marketInfo.Lev = "1";
        marketInfo.MyContribution = 3000;
        marketInfo.NextRefreshTime = 172800;
        marketInfo.NextExchangeTime = 0;
        InitBaseUI(marketInfo);

        BMGood good = null;
        BMGoodVOs vos = new BMGoodVOs(1);
        for (int i = 0; i < 10; i++)
        {
            good = new BMGood();
            good.Code = "80010037";
            good.Name = "名称" + i;
            good.Contribution = 1000;
            good.LeftTimes = 10;
            vos.Add(good);
        }
        InitGoodList(vos);
    }

    /// <summary>
    /// Shows a hero prize window for one fixed card; closing it calls RefreshUI in the same way as
    /// a real purchase.
    /// </summary>
    void CreateHeroTestData()
    {
        SystemCardPizeCollection prize = new SystemCardPizeCollection(1);
        CardPrize cardPrize = new CardPrize();
        cardPrize.Code = "80010037";
        cardPrize.Id = "1002519_2013103007202874388";
        cardPrize.Name = "鲍信";
        cardPrize.Star = 4;
        prize.Add(cardPrize);
        CardPrize card = cardPrize;
        if (card != null)
        {
            Window_HeroPrize Window = UIManager.ShowWindow<Window_HeroPrize>("Window_HeroPrizeGet");
            Window.transform.localPosition = new Vector3(0, 0, -200);
            Window.InitUI(card.Name, card.Star, card.Code);
            Window.ButtonClick += RefreshUI;
            Window.CardPrizes = prize;
        }
    }

    /// <summary>
    /// 初始化基础UI数据
    /// </summary>
    /// <param name="_marketInfo"></param>
    void InitBaseUI(BlackMarketInfo _marketInfo)
    {
        Label_Lev.text = _marketInfo.Lev;
        // Unlike the captions Update writes, these carry no colour markup.
        Label_MyCon.text = _marketInfo.MyContribution + string.Empty;
        Label_RefreshTime.text = LanguageManager.GetLanguage("200,144") + ": " + CommonUntils.GetRemainTimeToStringdhms(_marketInfo.NextRefreshTime);
        Label_ExchangeTime.text = LanguageManager.GetLanguage("200,145") + ": " + CommonUntils.GetRemainTimeString(_marketInfo.NextExchangeTime);
    }

    void InitGoodList(BMGoodVOs _vos)
    {
        // The panel is scrolled back and the old items are removed before new ones are added, so
        // repeated replies don't stack items.
        Panel_List.ResetPosition();
        UIManager.ClearChildren(Grid_List);

        int count = _vos.Count;
        int index = 0;
        foreach (BMGood good in _vos)
        {
            // Each item's name is derived from its 1-based position and the total item count.
            ListItem_BlackMarket item = UIManager.InistateGameObject<ListItem_BlackMarket>("Component/ListItem_BlackMarket",
                CommonUntils.GetListItemNameByListCount("ListItem_BlackMarket", index + 1, count), Grid_List.transform.gameObject, Vector3.zero, Vector3.one);
            item.ButtonSureClick += SelectedItem;
            item.InitUI(good);

            // The first good starts selected and gets the highlighted background sprite; an empty
            // list leaves the previous selection unchanged.
            if (index == 0)
            {
                selectedBmGood = good;
                item.Sprite_OutBg.spriteName = "Market_001";
            }
            index++;
        }

        repositionNow = true;
        GameMask.DestoryMask();
    }

    void SelectedItem(BMGood _bmGood)
    {
        selectedBmGood = _bmGood;
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    void BuyGood()
    {
        // This is reached only through the confirmation prompt, which OnClickFunction shows only
        // when selectedBmGood is non-null.
        WCFManager.SendToServer(this, "Guild_Group_BlackMarket_Buy",
            "_loginKey", GameSystem.Self.LoginKey
            , "_itemCode", selectedBmGood.Code);
    }
    #endregion

    #region 按钮方法

    void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Button_Buy":
                // Checks run in order: an active exchange cooldown blocks first, then too little
                // contribution. For example, 3000 contribution against a good costing 1000 passes,
                // but against 5000 it shows a prompt.
                if (marketInfo != null)
                {
                    if (marketInfo.NextExchangeTime > 0)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,148"));
                        return;
                    }

                    if (selectedBmGood != null && marketInfo.MyContribution < selectedBmGood.Contribution)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,149"));
                        return;
                    }
                }
                if (selectedBmGood == null)
                {
                    return;
                }
                // BuyGood runs only from the confirm button of this two-button prompt.
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,150"), ButtonNum.TwoButton, BuyGood);
                break;
            case "Button_Back":
                UIManager.Back();
                break;

            case "Sprite_Time":
                // Asks the server for the price of clearing this cooldown type; the reply opens
                // the money prompt handled in OnReceive.
                WCFManager.SendToServer(this, "Player_ClearCD_Price",
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_cdType", 8.ToString());
                break;

            #region 切换界面按钮方法
            case "ButtonMyLegion":
                UIManager.Change("NewMyLegionStage", gameObject,false);
                break;


            case "ButtonLegionMember":
                UIManager.Change("NewLegionMemberStage", gameObject,false);
                break;



            case "ButtonLegionTech":
                UIManager.Change("LegionTechStage", gameObject,false);
                break;
            #endregion
        }
    }

    #endregion

    public override void OnReceive(string _method, WCFValue _result)
    {
        switch (_method)
        {
            // Reply values 1 to 4 hold the level, the contribution and the two timers in seconds;
            // table 0 holds one row per good with attributes a to d. Convert.ToInt32 throws if a
            // numeric field is not an integer.
            case "Guild_Group_BlackMarket":
                marketInfo = new BlackMarketInfo();
                marketInfo.Lev = _result.GetValue(1);
                marketInfo.MyContribution = Convert.ToInt32(_result.GetValue(2));
                marketInfo.NextRefreshTime = Convert.ToInt32(_result.GetValue(3));
                marketInfo.NextExchangeTime = Convert.ToInt32(_result.GetValue(4));
                InitBaseUI(marketInfo);

                BMGood good = null;
                BMGoodVOs vos = new BMGoodVOs(1);
                XmlNode node = _result.GetTable(0);
                foreach (XmlNode node2 in node)
                {
                    good = new BMGood();
                    good.Code = node2.Attributes["a"].Value;
                    good.Name = node2.Attributes["b"].Value;
                    good.Contribution = Convert.ToInt32(node2.Attributes["c"].Value);
                    good.LeftTimes = Convert.ToInt32(node2.Attributes["d"].Value);
                    vos.Add(good);
                }
                InitGoodList(vos);
                break;
            case "Guild_Group_BlackMarket_Buy":
                // The single bought card is wrapped in a prize collection for the window; closing
                // the window triggers RefreshUI, which reloads the market.
                SystemCardPizeCollection prize = new SystemCardPizeCollection(1);
                CardPrize cardPrize = new CardPrize();
                cardPrize.Code = _result.GetValue(0);
                cardPrize.Id = _result.GetValue(1);
                cardPrize.Name = _result.GetValue(2);
                cardPrize.Star = Convert.ToInt32(_result.GetValue(3));
                prize.Add(cardPrize);

                Window_GetPrizeNormal Window2 = UIManager.ShowWindow<Window_GetPrizeNormal>("Window_GetPrizeNormal");
                Window2.gameObject.transform.localPosition = new Vector3(0, 0, -200);
                Window2.ButtonClick += RefreshUI;
                Window2.CardPrizes = prize;
                break;
            case "Player_ClearCD_Price":
                int num = Convert.ToInt32(_result.GetValue(0));
                Window_SystemMoneyPrompt Window = UIManager.ShowWindow<Window_SystemMoneyPrompt>("Window_SystemMoneyPrompt");

                // Content is set through the type rather than the instance; the price from reply
                // value 0 fills the localized template.
                Window_SystemMoneyPrompt.Content = string.Format(LanguageManager.GetLanguage("100,017"), num);
                Window.DelegateButtonMoneyClickEvent +=
                    () =>
                    {
                        UIManager.EnterRechargeUIByPlatform(this.gameObject);
                    };

                Window.DelgateButtonReturnClickEvent +=
                    () =>
                    {

                    }
                    ;
                // Confirming sends Player_ClearCD, the money button opens recharge, and the return
                // button does nothing.
                Window.DelegateButtonSureClickEvent += script_DelegateButtonSureClickEvent;
                break;
            case "Player_ClearCD":
                // A successful clear zeroes the exchange cooldown, so the buy check passes without
                // waiting for a new market reply.
                if (marketInfo != null)
                {
                    marketInfo.NextExchangeTime = 0;
                    Label_ExchangeTime.text = LanguageManager.GetLanguage("200,145") + ": " + CommonUntils.GetRemainTimeString(marketInfo.NextExchangeTime);
                }
                break;
        }
    }

    void RefreshUI()
    {
        GetBlaketMarketInfo();
    }

    void script_DelegateButtonSureClickEvent()
    {
        WCFManager.SendToServer(this, "Player_ClearCD",
                    "_loginKey", GameSystem.Self.LoginKey,
                    "_cdType", 8.ToString());
    }
}

#region 内部数据类

/// <summary>
/// Market state from one reply; Update decrements both times on this object in place.
/// </summary>
public class BlackMarketInfo
{
    public string Lev = string.Empty;
    public int MyContribution;
    /// <summary>
    /// Both times are remaining seconds, counted down once per second by Update.
    /// </summary>
    public long NextRefreshTime;
    public long NextExchangeTime;
}

public class BMGood : GameItem
{
    public int Contribution;
    public int LeftTimes;
}

public class BMGoodVOs : Collection<BMGood>
{
    public BMGoodVOs(int _limit)
        : base(_limit)
    { }
}
#endregion
