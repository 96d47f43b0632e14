/*
 * Shows the cards the player just bought and lets them buy the same pack again. On start, the
 * currency labels are filled and one card item is built per ID taken from BuyCardManager. The
 * buy-again button sends a Shop_Buy request, asking for confirmation first when
 * GameMarketStage.IsFree is set. The reply updates the player's currencies and collects the new
 * card IDs, which are sent on to fetch card data. When that Card_My reply arrives, the UI switches
 * to GameBuyCardMediaStage with the pack code and those IDs.
 */
using CommonTool;
using CommonTool.Xml;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameBuyCardStage : StageBase
{
    public UILabel Label_FriendCurrencyEdit;
    public UILabel Label_GoldEdit;
    public UILabel Label_WingEdit;

    public UIGrid Grid;

    // 标题
    public UITexture TitleTexture;

    public UITexture FontTexture;

    // 再买
    public UILabel BuyAgainLabel;

    /// <summary>
    /// Comma-separated card IDs; replaced by the IDs in each Shop_Buy reply and handed on to the
    /// next stage.
    /// </summary>
    string _cardIDs;
    string _selectedCode;            //玩家选择的卡包

    private static Dictionary<string, int> ml;
    private static Dictionary<string, int> mm;

    // Use this for initialization
    void Start()
    {
        // Only Korean builds resize these textures to their pixel size.
        if (LanguageManager.IsKorea)
        {
            TitleTexture.MakePixelPerfect();
            FontTexture.MakePixelPerfect();
        }
        BuyAgainLabel.text = LanguageManager.GetLanguage("100,075");    //再买
        BuyCardBag();
        // The mask is removed only after the grid has been filled.
        GameMask.DestoryMask();
    }

    /// <summary>
    /// 购买卡包
    /// </summary>
    public void BuyCardBag()
    {
        InitGoldLabelEdit();
        _selectedCode = BuyCardManager.SelectedCode;
        _cardIDs = BuyCardManager.BuyCardIds;
               
        string[] cards = _cardIDs.Split(',');
        // The index only advances for cards that are found, so item names stay consecutive.
        int index = 0;
        foreach (string id in cards)
        {
            PlayerHero card = GameSystem.Self.Heros[id];
            if (card != null)
            {
                AddCard(index++, card);
            }
        }
        
        // Runs once after all items are added, so the grid lays them out together.
        Grid.Reposition();
    }

    void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            case "Button_Back":
                UIManager.Back();
                break;
            case "Button_Recharge":
                UIManager.EnterRechargeUIByPlatform(gameObject);
                break;
            case "Button_BuyAgain":
                // When IsFree is set, a two-button prompt shows the cost text and ConfirmBuyItem
                // sends the request; otherwise the request goes out at once.
                if (GameMarketStage.IsFree)
                {
                    UIManager.ShowSystemPromptWindow(string.Format(LanguageManager.GetLanguage("100,169"), GameMarketStage.ConsumeValue + GameMarketStage.ConsumeType), ButtonNum.TwoButton, ConfirmBuyItem);
                }
                else
                {
                    // The mask blocks input while the request is pending.
                    GameMask.CreateMask();
                    WCFManager.SendToServer(this, "Shop_Buy", new object[]{
                        "_loginKey", GameSystem.Self.LoginKey, 
                        "_code", _selectedCode,
                        "_noviceMode", "0"});
                }
                break;
        }
    }
    private void ConfirmBuyItem()
    {
        GameMask.CreateMask();
        WCFManager.SendToServer(this, "Shop_Buy", new object[]{
                        "_loginKey", GameSystem.Self.LoginKey, 
                        "_code", _selectedCode,
                        "_noviceMode", "0"});
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Shop_Buy":
                GameMarketStage.IsFree = false;
                // Reply slots used here: 0 is gold, 1 is money, 3 is friendship; table 4 holds the
                // card nodes.
                GameSystem.Self.FriendShip = Convert.ToInt32(_result.GetValue(3));
                GameSystem.Self.Gold = Convert.ToInt32(_result.GetValue(0));
                GameSystem.Self.Money = Convert.ToInt32(_result.GetValue(1));

                _cardIDs = string.Empty;
                XmlNode _cardNodes = _result.GetTable(4);
                foreach (XmlNode node in _cardNodes)
                {
                    // Each node's "a" attribute is appended with a trailing comma. For example,
                    // two nodes 5 and 9 give "5,9,", which Trim turns into "5,9".
                    _cardIDs += node.Attributes["a"].Value + ",";
                }
                _cardIDs = _cardIDs.Trim(',');

                // The reply to this request comes back through OnReceive as "Card_My".
                WCFManager.SentToCard_MyByIds(this, _cardIDs);
                break;
            case "Card_My":
                GameBuyCardMediaStage _currentStage = UIManager.Change<GameBuyCardMediaStage>("GameBuyCardMediaStage", gameObject, false);
                //显示购买结果
                _currentStage.BuyCardBag(_selectedCode, _cardIDs);
                break;
        }
    }

    bool AddCard(int index, PlayerCard pl)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Component/Item_WarMethodHero"));
        // Indexes below 10 are zero-padded: 3 gives "Card03" and 12 gives "Card12".
        obj.name = "Card" + (index <= 9 ? "0" + index.ToString() : index.ToString());
        obj.transform.parent = Grid.transform;
        obj.transform.localScale = Vector3.one;
        // Setting z to -1 places the item in front of the grid's plane.
        obj.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        Item_CardBase card = obj.GetComponent<Item_CardBase>();
        if (card != null)
        {
            card.SetInfo(pl);
            //卡详细
            card.GameObjectClickEvent += new GameObjectClick(info_GameObjectClickEvent);
        }
        // Returns true whether or not the item has an Item_CardBase.
        return true;
    }

    /// <summary>
    /// 卡详细
    /// </summary>
    /// <param name="obj"></param>
    void info_GameObjectClickEvent(GameObject obj)
    {
        Item_CardBase card = obj.GetComponent<Item_CardBase>();
        // Items without a card component or hero data open no details.
        if (card == null || card.PlayerHeroCard == null)
        {
            return;
        }
        CardStage _CardStage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
        _CardStage.CardId = card.PlayerHeroCard.Id;
        // Closing the detail window reactivates this stage and hides CardStage.
        _CardStage.ButtonReturnClick += new DelegateButtonSureClick(delegate
        {
            gameObject.SetActive(true);
            UIManager.HideWindow("CardStage");
        });
    }

    void InitGoldLabelEdit()
    {
        // Each label reads as a localized name, a colon and the current amount.
        Label_FriendCurrencyEdit.text = LanguageManager.GetLanguage("000,001") + ":" + GameSystem.Self.FriendShip.ToString();
        Label_GoldEdit.text = LanguageManager.GetLanguage("000,004") + ":" + GameSystem.Self.Gold.ToString();
        Label_WingEdit.text = LanguageManager.GetLanguage("000,003") + ":" + GameSystem.Self.Money.ToString();
    }
}
