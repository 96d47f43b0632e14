/*
 * Shows the cards chosen for selling, heroes and kits in two separate scroll grids, and sells them
 * with one "Card_Sell" request. The selection lives in StrengthManager, and the choose buttons
 * switch to StrengthHeroStage to edit it. Grids fill lazily, ten cards at a time: AddCard raises
 * showListCount1 or showListCount2, and drag-finished handlers compare those counts against the
 * panel offset to load the next batch. Removing a card or a successful sale updates the gold
 * labels from StrengthManager's totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketSellStage : StageBase
{
    public UILabel GoldLabel;//金币
    public UILabel GoldSellLabel;//出售金币

    public UIGrid HeroCardGrid;
    public UIGrid KitCardGrid;
    public UIDraggablePanel DragPanel1;
    public UIDraggablePanel DragPanel2;

    public UILabel ChooseHeroLabel;
    public UILabel ChooseKitLabel;

    /// <summary>
    /// Count1 and Max1 track shown versus total hero cards, and Count2 and Max2 track kits. Only
    /// AddCard increments the counts.
    /// </summary>
    private int showListCount1 = 0;
    private int showListMax1 = 0;
    private int showListCount2 = 0;
    private int showListMax2 = 0;
    /// <summary>
    /// Number of cards loaded per batch, both initially and on each scroll.
    /// </summary>
    private readonly int oneShowNum = 10;
    void Start()
    {
        StrengthManager.ShowGoldNeed = false;
        StrengthManager.Init();
        InitTexture();
        InitCardList();
        // If no player-info request is sent, gold is shown now. Otherwise the "Player_Info" reply
        // fills it.
        if (!WCFManager.SentToServerPlayInfo(this))
        {
            InitGoldLabelEdit();
        }
        GameMask.DestoryMask();
    }
    void InitTexture()
    {
        ChooseHeroLabel.text = LanguageManager.GetLanguage("100,040");
        ChooseKitLabel.text = LanguageManager.GetLanguage("100,041");
    }

    public void onDragHeroFinished()
    {

        float y1 = 115;//firstCardPosition

        float y2 = DragPanel1.gameObject.transform.localPosition.y;

        // Loads more once the panel scrolls past a point that moves with the shown count. With 10
        // shown, 115 + 10*135 - 1195 = 270, so a panel y above 270 triggers the next batch.
        if (y1 + showListCount1 * 135 - 1195 < y2)
        {
            onDragHeroShowCard();
        }
    }

    void onDragHeroShowCard()
    {
        if (showListMax1 > showListCount1)
        {
            // The next batch ends at the smaller of count + 10 and the total. With 10 shown of 23,
            // upCount = 20, so heroes 11 to 20 are added.
            int upCount = (showListCount1 + oneShowNum) < showListMax1 ? (showListCount1 + oneShowNum) : showListMax1;
            int downCount = showListCount1;

            int luckyCardTotal = 0;
            foreach (PlayerCard pl in StrengthManager.MultiplePlayerHeros)
            {
                if (!(pl is PlayerHero))
                {
                    continue;
                }
                luckyCardTotal++;
                // luckyCardTotal counts only heroes, so already shown ones are skipped and the
                // loop stops after the batch.
                if (luckyCardTotal <= downCount)
                {
                    continue;
                }
                if (luckyCardTotal > upCount)
                {
                    break;
                }
                GameObject go = null;
                bool boo = AddCard(showListCount1, pl, ref go);
                if (go == null)
                {
                    continue;
                }
            }
            HeroCardGrid.repositionNow = true;
        }
    }


    public void onDragKitFinished()
    {

        float y1 = 115;//firstCardPosition

        float y2 = DragPanel2.gameObject.transform.localPosition.y;

        if (y1 + showListCount2 * 135 - 1195 < y2)
        {
            onDragKitShowCard();
        }
    }

    void onDragKitShowCard()
    {
        if (showListMax2 > showListCount2)
        {
            int upCount = (showListCount2 + oneShowNum) < showListMax2 ? (showListCount2 + oneShowNum) : showListMax2;
            int luckyCardTotal = 0;
            int downCount = showListCount2;
            foreach (PlayerCard pl in StrengthManager.MultiplePlayerHeros)
            {
                if (!(pl is Kit))
                {
                    continue;
                }
                luckyCardTotal++;
                if (luckyCardTotal <= downCount)
                {
                    continue;
                }
                if (luckyCardTotal > upCount)
                {
                    break;
                }
                GameObject go = null;
                bool boo = AddCard(showListCount2, pl, ref go);
                if (go == null)
                {
                    continue;
                }
            }
            KitCardGrid.repositionNow = true;
        }
    }

    void InitGoldLabelEdit()
    {
        GoldLabel.text = GameSystem.Self.Gold.ToString();
        GoldSellLabel.text = StrengthManager.CardsTotalSoldPrice.ToString();

    }

    /// <summary>
    /// Clears both grids after a sale. The sell-price label is refreshed from StrengthManager
    /// first.
    /// </summary>
    void Reset()
    {
        GoldSellLabel.text = StrengthManager.CardsTotalSoldPrice.ToString();
        bool isReset = false;
        for (int k = 0; k < HeroCardGrid.transform.childCount; k++)
        {
            isReset = true;
            Destroy(HeroCardGrid.transform.GetChild(k).gameObject);
        }
        if (isReset)
        {
            HeroCardGrid.Reposition();
            HeroCardGrid.repositionNow = true;
        }


        isReset = false;
        for (int k = 0; k < KitCardGrid.transform.childCount; k++)
        {
            isReset = true;
            Destroy(KitCardGrid.transform.GetChild(k).gameObject);
        }
        if (isReset)
        {
            KitCardGrid.Reposition();
            KitCardGrid.repositionNow = true;
        }
    }

    /// <summary>
    /// Adds up to ten cards to each grid. Any non-hero goes to the kit branch, where AddCard
    /// rejects cards that are neither type.
    /// </summary>
    void InitCardList()
    {
        foreach (PlayerCard pl in StrengthManager.MultiplePlayerHeros)
        {
            if (pl is PlayerHero)
            {
                if (showListCount1 < oneShowNum)
                {
                    AddCard(showListCount1, pl);
                }
            }
            else
            {
                if (showListCount2 < oneShowNum)
                {
                    AddCard(showListCount2, pl);
                }
            }
        }

        // Totals come from StrengthManager rather than this loop, so later batches know when to
        // stop.
        showListMax1 = StrengthManager.CardsMultipleCount1;
        showListMax2 = StrengthManager.CardsMultipleCount2;

        DragPanel1.onDragFinished += onDragHeroFinished;
        DragPanel2.onDragFinished += onDragKitFinished;

    }

    /// <summary>
    /// Overload for callers that do not need the created object.
    /// </summary>
    bool AddCard(int index, PlayerCard pl)
    {
        UnityEngine.GameObject go = null;
        return AddCard(index, pl, ref go);
    }

    /// <summary>
    /// Picks the grid by card type and advances its counter. Other types return false with no
    /// object created and no count changed.
    /// </summary>
    bool AddCard(int index, PlayerCard pl, ref UnityEngine.GameObject go)
    {
        UIGrid grid = null;
        if (pl is PlayerHero)
        {
            grid = HeroCardGrid;
            showListCount1++;
        }
        else if (pl is Kit)
        {
            grid = KitCardGrid;
            showListCount2++;
        }
        else
        {
            return false;
        }

        go = (GameObject)Instantiate(Resources.Load("Component/SellHeroItem"));
        // The name uses the last four digits of the zero-padded index, so index 7 gives "icon0007"
        // and index 12345 gives "icon2345".
        string str = "0000" + index.ToString();
        go.name = "icon" + str.Substring(str.Length - 4);
        go.transform.parent = grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        index++;
        SellHeroItem info = go.GetComponent<SellHeroItem>();
        if (info != null)
        {
            if (pl is PlayerHero)
            {
                // Each item's click is wired to the handler for its own grid.
                info.GameObjectClickEvent += info_SelectHeroClickEvent;
            }
            else if (pl is Kit)
            {
                info.GameObjectClickEvent += info_SelectKitClickEvent;
            }
            info.SetInfo(pl);
        }
        return true;
    }

    /// <summary>
    /// Deselects the card, removes its item and refreshes totals. The drag check then runs again so
    /// another card can load into the gap.
    /// </summary>
    private void info_SelectHeroClickEvent(GameObject obj, PlayerCard pl)
    {
        StrengthManager.SelectMultipleHero(false, pl);
        NGUITools.Destroy(obj);
        InitGoldLabelEdit();
        HeroCardGrid.Reposition();
        showListMax1 = StrengthManager.CardsMultipleCount1;
        showListCount1--;
        onDragHeroFinished();
    }

    private void info_SelectKitClickEvent(GameObject obj, PlayerCard pl)
    {
        StrengthManager.SelectMultipleHero(false, pl);
        NGUITools.Destroy(obj);
        InitGoldLabelEdit();
        KitCardGrid.Reposition();
        showListMax2 = StrengthManager.CardsMultipleCount2;
        showListCount2--;
        onDragKitFinished();
    }

    public override void Back()
    {
        UIManager.Back();
    }

    /// <summary>
    /// Confirm action of the prompt. It sends the same request as the direct path.
    /// </summary>
    void ClickSure()
    {
        WCFManager.SendToServer(this, "Card_Sell", "_loginKey", GameSystem.Self.LoginKey, "_cards", StrengthManager.CardsMultipleSelected);
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "SellButton":
                // An empty selection string means nothing to sell, so the click is ignored.
                if (!string.IsNullOrEmpty(StrengthManager.CardsMultipleSelected))
                {
                    string strTip = string.Empty;

                    foreach (PlayerCard playerCard in StrengthManager.MultiplePlayerHeros)
                    {
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            // Any selected card at star level 4 or 5 brings up a two-button
                            // confirmation instead of selling immediately.
                            if (playerCard.StarLv == "4" || playerCard.StarLv == "5")
                            {
                                strTip = LanguageManager.GetLanguage("100,170");
                                break;
                            }
                        }
                        else
                        {
                            if (playerCard.StarLv == "4" || playerCard.StarLv == "5")
                            {
                                strTip = LanguageManager.GetLanguage("100,170");
                                break;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(strTip))
                    {
                        WCFManager.SendToServer(this, "Card_Sell", "_loginKey", GameSystem.Self.LoginKey, "_cards", StrengthManager.CardsMultipleSelected);
                    }
                    else
                    {
                        UIManager.ShowSystemPromptWindow(strTip, ButtonNum.TwoButton, ClickSure);
                    }
                }
                break;
            case "ReturnButton":
                UIManager.Back();
                break;
            case "ChooseHeroButton":
                StrengthManager.StrengthType = EnumStrengthType.HeroStrengthType;
                StrengthManager.InitFilterOrder();
                StrengthManager.ChooseType = EnumChooseCard.MultipleCards;
                StrengthManager.ShowGroupCard = EnumShowCard.NotEditing;
                UIManager.Change("StrengthHeroStage", this.gameObject, true);
                break;
            case "ChooseKitButton":
                StrengthManager.StrengthType = EnumStrengthType.KitStrengthType;
                StrengthManager.InitFilterOrder();
                StrengthManager.ChooseType = EnumChooseCard.MultipleCards;
                StrengthManager.ShowGroupCard = EnumShowCard.NotEditing;
                UIManager.Change("StrengthHeroStage", this.gameObject, true);
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_Sell":
                // Gold grows by the number shown in the sell label, so that label must hold the
                // current total when the reply arrives.
                GameSystem.Self.Gold += System.Convert.ToInt32(GoldSellLabel.text);
                // Sold heroes and kits leave the player's lists and their counts drop. Other card
                // types are skipped.
                foreach (PlayerCard _pc in StrengthManager.MultiplePlayerHeros)
                {
                    PlayerHero _playerHero = _pc as PlayerHero;
                    if (_playerHero != null)
                    {
                        GameSystem.Self.Heros.Remove(_playerHero);
                        GameSystem.Self.HeroCount--;
                    }
                    else
                    {
                        Kit _kit = _pc as Kit;
                        if (_kit != null)
                        {
                            GameSystem.Self.Kits.Remove(_kit);
                            GameSystem.Self.KitCount--;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                InitGoldLabelEdit();
                // The selection is reinitialized before Reset clears the grids.
                StrengthManager.InitMultipleHero();
                Reset();
                break;

            case "Player_Info":
                InitGoldLabelEdit();
                break;
        }
    }
}
