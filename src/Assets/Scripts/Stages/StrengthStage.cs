/*
 * Shows the strengthening screen: the target card, a horizontally dragged strip of chosen
 * materials, and the stats, counts, gold cost and experience gain read from StrengthManager.
 * Clicking the target or the choose words switches to the selection stage in single-choice or
 * multiple-choice mode. Removing a material from the strip deselects it and refreshes the totals.
 * StrengthButton sends Card_Upgrade, first asking for confirmation when a material has a high star
 * or level; the reply deducts the gold and moves to ChangeStage.
 */
using P31RestKit;
using UnityEngine;

public class StrengthStage : StageBase
{
    public UIAnchor Anchor;
    public UILabel AttackLabel;
    public UILabel BloodLabel;
    public UILabel LvLabel;
    public UILabel ExpLabel;
    public UIFilledSprite InnerExpSprite;

    public UILabel CardCountLabel;
    public UILabel ConsumeGoldLabel;
    public UILabel GiveExpLabel;
    public UILabel GoldLabel;
    /// <summary>
    /// Object of the instantiated target card, set by InitCard and reused by InitHeroSprite.
    /// </summary>
    public GameObject SingleCardObject1 = null;

    public UIGrid Grid; //卡牌显示
    public UIDraggablePanel DragPanel;
    public UITexture TitleTexture;
    public UITexture ChooseWordTexture;
    public UITexture ChooseMaterialWordTexture;
    /// <summary>
    /// Number of material cards placed in the strip so far.
    /// </summary>
    private int showListCount = 0;
    private int showListMax = 0;
    /// <summary>
    /// Batch size used when the strip loads more materials.
    /// </summary>
    private readonly int oneShowNum = 10;
    /// <summary>
    /// Experience multiplier for heroes. It is 1 until the Card_Upgrade_Info reply replaces it.
    /// </summary>
    private int expPower = 1;

    void Start()
    {
        // Makes the selection stage show the gold cost in multiple-choice mode.
        StrengthManager.ShowGoldNeed = true;
        WCFManager.SendToCard_My_Group(this);
        StrengthManager.Init();
        InitNewerInfo();
        InitTexture();
        InitCard();
        InitLabel();
        // InitHeroSprite works on the object InitCard created, so InitCard must run first.
        InitHeroSprite();
        // Only hero strengthening asks the server for the experience multiplier.
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            WCFManager.SendToServer(this, "Card_Upgrade_Info",
                                    new object[]
                                        {
                                            "_loginKey", GameSystem.Self.LoginKey
                                        });
        }
        GameMask.DestoryMask();
    }

    /// <summary>
    /// Creates the big card for the target at half scale under the anchor. A UIButtonMessage sends
    /// its clicks to OnClickFunction, where the names BigCard and BigKitCard lead back to target
    /// selection. The kit card also gets a box collider of its own size.
    /// </summary>
    void InitCard()
    {
        if (StrengthManager.SinglePlayerHero != null)
        {
            if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
            {
                BigCard hero = UIManager.InistateGameObject<BigCard>("Component/BigCard", "BigCard", Anchor, new Vector3(-331.2179f, 100.8398f, 0), new Vector3(0.5f, 0.5f, 0.5f));
                SingleCardObject1 = hero.gameObject;
                if (hero != null)
                {
                    hero.SetBaseInfo(StrengthManager.SinglePlayerHero);
                    UIButtonMessage umg = hero.gameObject.AddComponent<UIButtonMessage>();
                    umg.target = gameObject;
                    umg.functionName = "OnClickFunction";
                }
            }
            else
            {
                BigKitCard hero = UIManager.InistateGameObject<BigKitCard>("Component/BigKitCard", "BigKitCard", Anchor, new Vector3(-331.2179f, 100.8398f, 0), new Vector3(0.5f, 0.5f, 0.5f));
                SingleCardObject1 = hero.gameObject;
                if (hero != null)
                {
                    hero.SetInfo(StrengthManager.SinglePlayerHero);
                    UIButtonMessage umg = hero.gameObject.AddComponent<UIButtonMessage>();
                    umg.target = gameObject;
                    umg.functionName = "OnClickFunction";
                }
                BoxCollider boxCollider = SingleCardObject1.AddComponent<BoxCollider>();
                boxCollider.size = new Vector3(358, 545, 1);
                boxCollider.center = new Vector3(0, 0, -50);
            }
        }
    }

    private void InitTexture()
    {
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            TitleTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, "herostrength");
        }
        else
        {
            TitleTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.TitleWord, "kitstrength");
        }
        // For Korean, the three count labels are moved, the choose words are set to their texture
        // size, and the choose collider gets a new size.
        if (LanguageManager.IsKorea)
        {
            ConsumeGoldLabel.transform.localPosition = new Vector3(-23.86108f, -73, 0);
            CardCountLabel.transform.localPosition = new Vector3(-414.06f, -73, 0);
            GiveExpLabel.transform.localPosition = new Vector3(222.32f, -73, 0);
            ChooseWordTexture.MakePixelPerfect();
            BoxCollider bc = ChooseWordTexture.GetComponentInChildren<BoxCollider>();
            bc.size = new Vector3(1.24f, 1.78f, 0);
            ChooseMaterialWordTexture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Loads more materials when the strip's x is above a threshold that moves 130 units left for
    /// each card shown. With 11 cards it is -220 - 11*130 = -1650.
    /// </summary>
    public void onDragFinished()
    {
        float fix = -220;
        float cur = DragPanel.gameObject.transform.localPosition.x;
        if (fix - showListCount * 130 < cur)
        {
            onDragShowCard();
        }
    }

    void onDragShowCard()
    {
        if (showListMax > showListCount)
        {

            // end = min(showListCount + 10, showListMax). With 11 shown and 25 materials, end is
            // 21 and materials 12 to 21 are walked.
            int end = showListCount + oneShowNum < showListMax ? showListCount + oneShowNum : showListMax;
            int j = 0;
            int start = showListCount;
            foreach (PlayerCard card in StrengthManager.MultiplePlayerHeros)
            {
                j++;
                if (j <= start) { continue; }
                if (j > end) { break; }
                GameObject go = null;
                if (!AddCard(j + showListCount, card, ref go)) { continue; }
                if (go == null) { continue; }
                showListCount++;
            }
            Grid.repositionNow = true;
        }
    }

    /// <summary>
    /// Refills every stat and total from StrengthManager, so it can be called again after each
    /// change.
    /// </summary>
    private void InitLabel()
    {
        GoldLabel.text = GameSystem.Self.Gold.ToString();
        AttackLabel.text = StrengthManager.CardAttack;
        BloodLabel.text = StrengthManager.CardBlood;
        LvLabel.text = StrengthManager.CardLevel;
        // A next-level experience of 0 clears the text and empties the bar, which also avoids
        // dividing by zero.
        ExpLabel.text = StrengthManager.CardNextLvExp == 0 ? string.Empty : string.Format("{0}/{1}", StrengthManager.CardExp, StrengthManager.CardNextLvExp);
        // The float cast keeps the fraction: 30 of 120 gives 0.25, where integer division would
        // give 0.
        InnerExpSprite.fillAmount = StrengthManager.CardNextLvExp == 0 ? 0 : (float)StrengthManager.CardExp / StrengthManager.CardNextLvExp;
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            CardCountLabel.text = StrengthManager.CardsMultipleCount1.ToString();
        }
        else
        {
            CardCountLabel.text = StrengthManager.CardsMultipleCount2.ToString();
        }
        ConsumeGoldLabel.text = StrengthManager.CardsTotalGold.ToString();
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            // Hero experience is scaled by expPower; kit experience is shown unscaled.
            GiveExpLabel.text = (StrengthManager.CardsTotalExp * expPower).ToString();
        }
        else if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
        {
            GiveExpLabel.text = StrengthManager.CardsTotalExp.ToString();
        }
    }

    /// <summary>
    /// Shows the target card, or the choose prompt when there is none, then places the first batch
    /// of materials.
    /// </summary>
    private void InitHeroSprite()
    {
        GameObject go = SingleCardObject1;
        if (StrengthManager.SinglePlayerHero != null)
        {
            go.SetActive(true);
            if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
            {
                BigCard bc = go.GetComponent<BigCard>();
                if (bc != null)
                {
                    bc.SetBaseInfo(StrengthManager.SinglePlayerHero);
                }
            }
            else
            {
                Item_CardBase ic = go.GetComponent<Item_CardBase>();
                if (ic != null)
                {
                    // Clicking a kit target goes back to single-choice selection among all cards.
                    ic.GameObjectClickEvent += delegate(GameObject obj)
                    {
                        StrengthManager.ChooseType = EnumChooseCard.SingleCard;
                        StrengthManager.ShowGroupCard = EnumShowCard.All;
                        UIManager.Change(StrengthManager.StrengthStageUrl, gameObject, true);
                    };
                    ic.SetInfo(StrengthManager.SinglePlayerHero);
                }
            }
            ChooseWordTexture.gameObject.SetActive(false);
        }
        else
        {
            ChooseWordTexture.gameObject.SetActive(true);
        }

        if (!string.IsNullOrEmpty(StrengthManager.CardsMultipleSelected))
        {
            // i counts placed cards, and the loop stops once i exceeds oneShowNum. Up to 11 cards
            // are placed, since after the 11th, i is 11 > 10.
            int i = 0;
            foreach (PlayerCard card in StrengthManager.MultiplePlayerHeros)
            {
                AddCard(i, card);
                i++;
                showListCount++;
                if (i > oneShowNum) { break; }
            }
            showListMax = StrengthManager.MultiplePlayerHeros.Count;
            // Further batches load through onDragFinished as the strip is dragged.
            DragPanel.onDragFinished += onDragFinished;
            Grid.Reposition();
        }
    }

    private bool AddCard(int index, PlayerCard pl)
    {
        GameObject go = null;
        return AddCard(index, pl, ref go);
    }

    /// <summary>
    /// The target card is never shown among the materials; a card in the multiple selection is
    /// created checked. The name pads the index to four digits, so 3 gives icon0003.
    /// </summary>
    private bool AddCard(int index, PlayerCard pl, ref GameObject go)
    {
        bool check = false;
        if (pl.Id == StrengthManager.CardSingleSelected)
        {
            return false;
        }
        if (StrengthManager.MultiplePlayerHeros[pl.Id] != null)
        {
            check = true;
        }
        go = (GameObject)GameObject.Instantiate(Resources.Load("Component/" + StrengthManager.CardComponentName));
        string name = "0000" + index.ToString();
        go.name = "icon" + name.Substring(name.Length - 4);
        go.transform.parent = Grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        Item_CardBase icb = go.GetComponent<Item_CardBase>();
        if (icb != null)
        {
            // Clicking a material removes it through ItemClick.
            icb.GameObjectClickEvent += ItemClick;
            icb.Checked = check;
            icb.SetInfo(pl);
        }
        return true;
    }

    private void OnClickFunction(GameObject obj)
    {
        switch (obj.name)
        {
            // Any click on the target area reopens the selection stage to pick a single target
            // from all cards, with the filter and order reset.
            case "ChooseWordSprite":
            case "ChooseSprite":
            case "BigCard":
            case "BigKitCard":
                {
                    StrengthManager.ChooseType = EnumChooseCard.SingleCard;
                    StrengthManager.ShowGroupCard = EnumShowCard.All;
                    StrengthManager.InitFilterOrder();
                    UIManager.Change(StrengthManager.StrengthStageUrl, gameObject, true);
                }
                break;
            // Materials can be chosen only once a target exists. The selection stage then opens in
            // multiple-choice mode with the NotEditing group.
            case "ChooseMaterialWordSprite": //点击选择材料按钮
                if (StrengthManager.SinglePlayerHero == null)
                {
                    if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,066"));
                    }
                    else if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,276"));
                    }
                    return;
                }
                StrengthManager.InitFilterOrder();
                StrengthManager.ChooseType = EnumChooseCard.MultipleCards;
                StrengthManager.ShowGroupCard = EnumShowCard.NotEditing;
                UIManager.Change(StrengthManager.StrengthStageUrl, gameObject, true);
                break;
            // Strengthening needs a target and at least one material.
            case "StrengthButton":
                if (string.IsNullOrEmpty(StrengthManager.CardSingleSelected))
                {
                    if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,066"));
                    }
                    else if (StrengthManager.StrengthType == EnumStrengthType.KitStrengthType)
                    {
                        UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,276"));
                    }
                    return;
                }
                if (string.IsNullOrEmpty(StrengthManager.CardsMultipleSelected))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,067"));
                }
                else
                {
                    string promptStr = string.Empty;
                    // Looks for any material with star level "4" or "5", or a level of at least 10
                    // for heroes or 4 for kits. The first match sets the confirmation text and
                    // ends the scan.
                    foreach (PlayerCard card in StrengthManager.MultiplePlayerHeros)
                    {
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            if (card.StarLv == "4" || card.StarLv == "5" || card.Level >= 10)
                            {
                                promptStr = LanguageManager.GetLanguage("100,068");
                                break;
                            }
                        }
                        else
                        {
                            if (card.StarLv == "4" || card.StarLv == "5" || card.Level >= 4)
                            {
                                promptStr = LanguageManager.GetLanguage("100,069");
                                break;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(promptStr))
                    {
                        // _noviceMode is "1" when the current group id divided by 100 (integer
                        // division) is 2, as with 215, and "0" otherwise, as with 305.
                        WCFManager.SendToServer(this, "Card_Upgrade",
                                                new object[]
                            {
                                "_loginKey", GameSystem.Self.LoginKey,
                                "_card", StrengthManager.CardSingleSelected,
                                "_foods", StrengthManager.CardsMultipleSelected,
								"_noviceMode",(UI.CurrentGroupID/100 == 2?"1":"0")
                            });
                    }
                    else
                    {
                        // Two-button prompt; ClickSure sends the same request once the player
                        // confirms.
                        UIManager.ShowSystemPromptWindow(promptStr, ButtonNum.TwoButton, ClickSure);
                    }
                }
                break;
            case "ReturnButton": //点击返回按钮
                Back();
                break;
        }
    }

    /// <summary>
    /// Sends the upgrade after the player accepts the high-star or high-level warning.
    /// </summary>
    private void ClickSure()
    {
        WCFManager.SendToServer(this, "Card_Upgrade",
                                new object[]
                                    {
                                        "_loginKey", GameSystem.Self.LoginKey,
                                        "_card", StrengthManager.CardSingleSelected,
                                        "_foods", StrengthManager.CardsMultipleSelected,
										"_noviceMode",(UI.CurrentGroupID/100 == 2?"1":"0")                                        
                                    });
    }

    public override void Back()
    {
        StrengthManager.FirstPage = true;
        UIManager.Back();
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_Upgrade":
                // The total cost is deducted locally and the gold is clamped at 0.
                GameSystem.Self.Gold -= StrengthManager.CardsTotalGold;
                if (GameSystem.Self.Gold < 0)
                {
                    GameSystem.Self.Gold = 0;
                }
                UIManager.Change("ChangeStage", gameObject, true);
                break;
            case "Card_Upgrade_Info":
                // The first reply value becomes the hero experience multiplier; int.Parse throws
                // if it is not a number.
                expPower = int.Parse(_result.GetValue(0));
                break;
        }
    }

    /// <summary>
    /// Removing a material deselects it and destroys its object, then the totals and layout
    /// refresh. The count and maximum follow the new selection, and onDragFinished may pull in the
    /// next card to fill the gap.
    /// </summary>
    public void ItemClick(GameObject obj)
    {
        Item_CardBase icb = obj.GetComponent<Item_CardBase>();
        StrengthManager.SelectMultipleHero(false, icb.PlayerHeroCard);
        NGUITools.Destroy(obj.gameObject);
        InitLabel();
        Grid.Reposition();
        showListCount--;
        showListMax = StrengthManager.MultiplePlayerHeros.Count;
        onDragFinished();
    }
}
