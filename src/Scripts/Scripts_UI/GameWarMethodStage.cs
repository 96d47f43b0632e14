/*
 * Shows the player's current lineup: header figures, up to ten hero slots and four kit slots at
 * fixed positions, and lock placeholders for slots the player's level has not yet opened. Init
 * only sends Card_View and Player_Info. The Player_Info reply reaches InitPlayerInfo, which either
 * builds the slots at once or leaves that to the Card_My reply. Building needs
 * GameSystem.Self.CurrentHeroGroup; if it is missing, Card_My_Group is requested and its reply
 * rebuilds. Tapping a filled slot opens a card detail stage, and that stage's top button leads on
 * to the configure screen.
 */
using System;
using UnityEngine;

public class GameWarMethodStage : StageBase
{
    public UILabel Label_SetKit;
    public UILabel Label_SetHero;
    public UILabel Label_LogoLev;
    public UILabel Label_Name;
    public UILabel Label_Exp;
    public UILabel Label_Forces;
    public UILabel Label_Orders;
    public UILabel Label_GeneralLimit;
    public UILabel Label_KitsLimit;
    public UILabel Label_CurrentInGroup;
    public UILabel Label_AlwaysFighting;
    public UILabel[] LabelKitLockDes;
    public UISprite Sprite_Exp;
    public GameObject HeroPanel;
    public GameObject KitPanel;

    //锁定格子的升级级数显示
    private string[] LockLevelsHeroDes = new string[] {
        LanguageManager.GetLanguage ("200,028"), //"三位将领"
        LanguageManager.GetLanguage ("200,029"), //"五位将领"
        LanguageManager.GetLanguage ("200,030"), //"七位将领"
        LanguageManager.GetLanguage ("200,031"), //"九位将领"
        LanguageManager.GetLanguage ("200,032"), //"十一位将领"
        LanguageManager.GetLanguage ("200,033"), //"十三位将领"
        LanguageManager.GetLanguage ("200,034") //"十五位将领"
    };

    /// <summary>
    /// This is the number of hero slots walked by CreateHerosUI. It equals the length of
    /// heroCardLocations, which is indexed by slot number.
    /// </summary>
    private const int heroLocationMaxNum = 10;
    /// <summary>
    /// Hero slots sit in two rows of five: slots 0–4 at y≈214 and slots 5–9 at y≈24.6. Lock
    /// placeholders are drawn 8 units higher than these points.
    /// </summary>
    private Vector2[] heroCardLocations = new Vector2[10]
    {
        new Vector2(-224f, 214.4f),
        new Vector2(-94.48f, 214.3999f),
        new Vector2(32.4f, 214.3999f),
        new Vector2(157.4f, 214.3999f),
        new Vector2(286.3f, 214.3999f),
        new Vector2(-224f, 24.6f),
        new Vector2(-94.48f, 24.6f),
        new Vector2(32.4f, 24.6f),
        new Vector2(157.4f, 24.6f),
        new Vector2(286.3f, 24.6f)
    };

    //锁定格子的升级级数显示
    private string[] LockLevelsKitDes = new string[] {
        LanguageManager.GetLanguage ("200,029"), //"五位将领"
        LanguageManager.GetLanguage ("200,031"), //"九位将领"
        LanguageManager.GetLanguage ("200,032"), //"十一位将领"
        LanguageManager.GetLanguage ("200,034") //"十五位将领"
    };

    /// <summary>
    /// There are four kit slots. LockLevelsKitDes has four matching entries, indexed by the same
    /// slot number in CreateKitUI.
    /// </summary>
    private const int kitLocationMaxNum = 4;
    /// <summary>
    /// Kit slots sit in one row. Lock placeholders are offset by (+8, +4) from these points.
    /// </summary>
    private Vector2[] kitCardLocations = new Vector2[4]
    {
        new Vector2(-208.2f, -133.67f),
        new Vector2(-52.8f, -133.67f),
        new Vector2(98.55f, -133.67f),
        new Vector2(250.3f, -133.67f)
    };

    // Use this for initialization
    private void Start()
    {
        Init();
    }


    /// <summary>
    /// Nothing is built here. The two requests only start the chain, and OnReceive draws the slots
    /// when the replies come back. The newcomer reorder below changes GameSystem.Self.Heros before
    /// any reply is handled.
    /// </summary>
    public override void Init()
    {
        base.Init();
        InitNewerInfo();
        // Only the Korean layout moves the current-group label. Every other language keeps its
        // position from the scene.
        if (LanguageManager.IsKorea)
        {
            Label_CurrentInGroup.gameObject.transform.localPosition = new Vector3(-309.31f, -219.8f, -10f);
        }
        // Both button captions come from the language table, so they follow the current language.
        Label_SetHero.text = LanguageManager.GetLanguage("200,035");
        Label_SetKit.text = LanguageManager.GetLanguage("200,036");

        //发送获得玩家卡牌的信息
        WCFManager.SendToServer(this, "Card_View", new object[] { "_loginKey", GameSystem.Self.LoginKey });
        //发送获得玩家信息的请求
        WCFManager.SendToServer(this, "Player_Info", new object[] {
                "_loginKey",GameSystem.Self.LoginKey
            }); 
        // 新手指引提示将雷恩姆的卡牌移动到最前方
        if (UI.IsNewer(EnumNewerType.ConfigCard))
        {
            // Only the first newcomer step that applies picks a card. That card is swapped into
            // the first occupied position of Heros.
            ChangeHeroCard("80040113");
        }
        else if (UI.IsNewer(EnumNewerType.ConfigCard1))
        {
            ChangeHeroCard("80010015");
        }
        else if (UI.IsNewer(EnumNewerType.ConfigCard2))
        {
            ChangeHeroCard("80040018");
        }
    }


    /// <summary>
    /// 设置将领卡牌，最前方为新卡牌
    /// </summary>
    public void ChangeHeroCard(string cardCode)
    {
        // Swaps the hero with cardCode into the first non-null position of GameSystem.Self.Heros,
        // trading places with the hero found there. Example: Heros = [null, A, B, C] and cardCode
        // is C's code. The first loop stops at A (index 1), the second finds C (index 3), and the
        // result is [null, C, B, A].
        PlayerHero newPlayerHero = null;
        PlayerHero playerHero = null;

        int newIndex = -1;
        int heroIndex = -1;

        // The loop stops at the first non-null entry. If that entry already has the code, the
        // order is already right and the method returns.
        for (int i = 0; i <= GameSystem.Self.Heros.Length - 1; i++)
        {
            if (GameSystem.Self.Heros[i] != null)
            {
                newPlayerHero = GameSystem.Self.Heros[i];
                newIndex = i;
                if (newPlayerHero.Code == cardCode)
                {
                    return;
                }
                else
                {
                    break;
                }
            }
        }

        // Searching from the end picks the last match when codes repeat. If no hero matches, or
        // every entry is null, one reference stays null and the swap below is skipped.
        for (int i = GameSystem.Self.Heros.Length - 1; i >= 0; i--)
        {
            if (GameSystem.Self.Heros[i] != null)
            {
                if (GameSystem.Self.Heros[i].Code == cardCode)
                {
                    playerHero = GameSystem.Self.Heros[i];
                    heroIndex = i;
                    break;
                }

            }
        }

        // 进行交换
        if (newPlayerHero != null && playerHero != null)
        {
            // The two assignments exchange the heroes, so no entry is lost or duplicated.
            GameSystem.Self.Heros[newIndex] = playerHero;
            GameSystem.Self.Heros[heroIndex] = newPlayerHero;
        }
    }

    /// <summary>
    /// 初始化英雄格子和小弟格子
    /// </summary>
    private void InitHeroAndKitCardsUI()
    {
        // Without a current hero group there is nothing to draw. In that case Card_My_Group is
        // requested, and OnReceive calls this method again when the reply arrives.
        if (GameSystem.Self.CurrentHeroGroup != null)
        {
            UpdateBaseInfo();

            CreateHerosUI();
            CreateKitUI();
        }
        else
        {
            WCFManager.SendToServer(this, "Card_My_Group", new object[] { "_loginKey", DataManager.LoginKey });
        }
        // The mask is removed on both paths, even while the group request is still pending.
        GameMask.DestoryMask();
    }

    private void InitPlayerInfo()
    {
        // A false result means no Card_My request went out, so the slots are built now. Otherwise
        // the Card_My reply triggers the build in OnReceive.
        if (!WCFManager.SentToCard_My(this))
        {
            InitHeroAndKitCardsUI();
        }
    }

    #region 更新背景数据
    /// <summary>
    /// 更新背景数据 
    /// </summary>
    private void UpdateBaseInfo()
    {
        Label_LogoLev.text = GameSystem.Self.Level.ToString();
        Label_Name.text = GameSystem.Self.NickName;
        // A NextLvExp of -1 marks the top level, which is shown as MAX instead of a ratio.
        if (GameSystem.Self.NextLvExp != -1)
        {
            Label_Exp.text = string.Format("{0}/{1}", GameSystem.Self.Exp, GameSystem.Self.NextLvExp);
        }
        else
        {
            Label_Exp.text = "MAX";
        }
        Label_Forces.text = GameSystem.Self.HeroBlood.ToString();
        if (GameSystem.Self.CurrentHeroGroup != null)
        {
            // With a current group, the left number is that group's OrderNums. Without one it is
            // the player's general Orders value.
            Label_Orders.text = string.Format("{0}/{1}", GameSystem.Self.CurrentHeroGroup.OrderNums, GameSystem.Self.OrdersLimit);
        }
        else
        {
            Label_Orders.text = string.Format("{0}/{1}", GameSystem.Self.Orders, GameSystem.Self.OrdersLimit);
        }
        Label_GeneralLimit.text = string.Format("{0}/{1}", GameSystem.Self.HeroCount, GameSystem.Self.HeroLimit);
        Label_KitsLimit.text = string.Format("{0}/{1}", GameSystem.Self.KitCount, GameSystem.Self.KitLimit);

        int currentCardNum = GameSystem.Self.CurrentCardNumber;
        GameSystem.Self.CurrentCardNumber = currentCardNum;
        // The card number is stored zero-based and shown one-based, so 0 displays as 1.
        Label_CurrentInGroup.text = (currentCardNum + 1).ToString();

        Label_AlwaysFighting.text = GameSystem.Self.TotalAttack.ToString();

        // A new head icon item is created under the first child of this stage each time this
        // method runs.
        Item_HeadIconFrame item = UIManager.InistateGameObject<Item_HeadIconFrame>("Component/Item_HeadIconFrame", "head", base.gameObject.transform.GetChild(0).gameObject, new Vector3(-130, 237, -1f), Vector3.one);

        item.SetHeadIcon(GameSystem.Self.HeadCode, GameSystem.Self.FrameCode, null);

        // The cast forces float division. For example, Exp 30 with NextLvExp 120 fills the bar to
        // 0.25.
        Sprite_Exp.fillAmount = (GameSystem.Self.Exp * 1.0f) / GameSystem.Self.NextLvExp;
    }
    #endregion

    private void Update()
    {
        // Gif frames are advanced every frame while the stage is active.
        base.UpdateGifFrames();
    }
    

    /// <summary>
    /// 点击事件回调方法
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        // The tapped object's name chooses the action. Names not listed do nothing.
        string name = _sender.name;
        switch (name)
        {
            case "Button_SetTips":
                //小弟
                WarMethodManager.SetType = EnumSetCard.KitSet;
                // SetType is set before the stage opens and picks kit mode for the shared
                // configure screen.
                UIManager.Change("GameConfigureHeroAndTip", base.gameObject, true);

                break;
            case "Button_SetHeros":
                //武将
                WarMethodManager.SetType = EnumSetCard.HeroSet;
                // This is the same configure screen as Button_SetTips, opened in hero mode.
                GameConfigureNew gca = UIManager.Change<GameConfigureNew>("GameConfigureHeroAndTip", base.gameObject, true);

                break;
            case "Button_Change":
                //阵容切换
                UIManager.Change("GameSelectWarMethodStage", base.gameObject, false);

                break;

            case "Button_Return":
                //返回
                Back();

                break;
        }
    }

    /// <summary>
    /// 返回按钮回调事件
    /// </summary>
    public override void Back()
    {
        // Leaving is blocked only when a current group exists and has no filled slots. A null
        // group lets Back go ahead.
        if (GameSystem.Self.CurrentHeroGroup != null && GameSystem.Self.CurrentHeroGroup.Groups.Count == 0)
        {
            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,112")); //"阵容必须配置至少一个空位上的卡牌"
            return;
        }
        UIManager.Back();
    }



    /// <summary>
    /// 点击英雄格子回调方法
    /// </summary>
    /// <param name="_sender">点击其中的gameobject</param>
    private void ClickHeroItem(GameObject _sender)
    {
        // Objects without Item_CardBase are ignored. The card's Id, not its Code, is passed on,
        // and an empty Id opens nothing.
        Item_CardBase click = _sender.GetComponent<Item_CardBase>();
        if (click == null)
        {
            return;
        }
        PlayerCard info = click.PlayerHeroCard; //获得英雄点击事件的信息
        string code = info.Id;
        if (!string.IsNullOrEmpty(code))
        {
            CardStage cs = UIManager.Change<CardStage>("CardStage", base.gameObject, true);
            cs.CardId = code;
            cs.SetButtonTop("w_SetHero");

            // The detail stage's top button calls back into this class, which then opens the
            // configure screen in hero mode.
            cs.ButtonClick += new DelegateButtonSureClick(CardHeroStage_Click_SetHero);
        }
    }


    /// <summary>
    /// 点击小弟格子回调方法
    /// </summary>
    /// <param name="_sender">点击其中的gameobject</param>
    private void ClickKitItem(GameObject _sender)
    {
        Item_CardBase click = _sender.GetComponent<Item_CardBase>();
        if (click == null)
        {
            return;
        }
        PlayerCard info = click.PlayerHeroCard;
        string code = info.Id;
        if (!string.IsNullOrEmpty(code))
        {
            CardKitStage cardstage = UIManager.Change<CardKitStage>("CardKitStage", base.gameObject, true);
            cardstage.CardId = code;
            cardstage.SetButtonTop("w_SetKit");
            // This mirrors the hero path but uses the kit detail stage and the kit callback.
            cardstage.ButtonClick += new DelegateButtonSureClick(CardKitStage_Click_SetHero);
        }
    }


    private void CardHeroStage_Click_SetHero()
    {
        WarMethodManager.SetType = EnumSetCard.HeroSet;
        // The configure screen replaces the detail stage, found by its name, rather than this
        // stage.
        GameConfigureNew gca = UIManager.Change<GameConfigureNew>("GameConfigureHeroAndTip", GameObject.Find("CardStage"), false);
    }

    private void CardKitStage_Click_SetHero()
    {
        WarMethodManager.SetType = EnumSetCard.KitSet;
        // The kit detail stage is found by name and replaced by the configure screen in kit mode.
        GameConfigureNew gca = UIManager.Change<GameConfigureNew>("GameConfigureHeroAndTip", GameObject.Find("CardKitStage"), false);
    }


    /// <summary>
    /// 创建英雄格子头像
    /// </summary>
    private void CreateHerosUI()
    {
        //如果当前阵容为空，不处理。
        if (GameSystem.Self.CurrentHeroGroup == null)
        {
            return;
        }
        UIManager.ClearChildren(HeroPanel);

        HeroGroup currentHeroGroup = GameSystem.Self.CurrentHeroGroup;
        // Slot i is filled when Groups contains key i. The value stored under that key is an index
        // into GameSystem.Self.Heros.
        for (int i = 0; i < heroLocationMaxNum; i++)
        {
            GameObject heroGameObj = null;

            if (currentHeroGroup.Groups.ContainsKey(i))
            {
                //当前英雄格子信息
                heroGameObj = (GameObject)GameObject.Instantiate(Resources.Load("Component/Item_WarMethodHero"));
                heroGameObj.name = "Item_WarMethodHero" + i;
                heroGameObj.transform.parent = HeroPanel.transform;
                heroGameObj.transform.localPosition = new Vector3(heroCardLocations[i].x, heroCardLocations[i].y, -2);
                Item_WarMethodHero itemHero = heroGameObj.GetComponent<Item_WarMethodHero>();
                // If the hero at that index is null, the item is still created but shows no card
                // and has no click handler.
                PlayerHero playeHero = GameSystem.Self.Heros[currentHeroGroup.Groups[i]];
                if (playeHero != null)
                {
                    itemHero.PlayerHeroCard = playeHero;
                    itemHero.SetInfo(playeHero);
                    itemHero.GameObjectClickEvent += ClickHeroItem;
                }
            }
            else
            {
                //如果为锁定格子，信息显示为何种条件解锁
                if (i > 2
                    && !(i == 3 && GameSystem.Self.Level >= 3)
                    && !(i == 4 && GameSystem.Self.Level >= 5)
                    && !(i == 5 && GameSystem.Self.Level >= 10)
                    && !(i == 6 && GameSystem.Self.Level >= 20)
                    && !(i == 7 && GameSystem.Self.Level >= 30)
                    && !(i == 8 && GameSystem.Self.Level >= 35)
                    && !(i == 9 && GameSystem.Self.Level >= 40)
                )
                {
                    // Slots 0–2 are always open. Slot 3 opens at level 3, slot 4 at 5, slot 5 at
                    // 10, slot 6 at 20, slot 7 at 30, slot 8 at 35 and slot 9 at 40. An open empty
                    // slot draws nothing, while a locked one shows its unlock text. Example: at
                    // level 12 with slot 6 empty, slot 6 is still locked and shows
                    // LockLevelsHeroDes[3].
                    heroGameObj = (GameObject)GameObject.Instantiate(Resources.Load("Component/ItemLock_WarMethod_New"));
                    heroGameObj.name = "ItemLock_WarMethod_New" + i;
                    heroGameObj.transform.parent = HeroPanel.transform;
                    heroGameObj.transform.localPosition = new Vector3(heroCardLocations[i].x, heroCardLocations[i].y + 8, -2);
                    ItemLock_WarMethod itemLock = heroGameObj.GetComponent<ItemLock_WarMethod>();
                    // Inside this branch i is always at least 3, so slots 3–9 map to descriptions
                    // 0–6.
                    if (i >= 3)
                    {
                        itemLock.Label_Content.text = LockLevelsHeroDes[i - 3];
                    }
                }
                else
                {
                    // An open but empty slot is skipped, which also skips the scale step below.
                    continue;
                }
            }
            // The scale is applied to both filled items and lock placeholders.
            heroGameObj.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 创建小弟格子头像
    /// </summary>
    void CreateKitUI()
    {
        //如果没有数据，那么返回
        if (GameSystem.Self.CurrentKitGroup == null)
        {
            return;
        }
        UIManager.ClearChildren(KitPanel);//清除小弟格子
        KitGroup currentKitGroup = GameSystem.Self.CurrentKitGroup;
        for (int i = 0; i < kitLocationMaxNum; i++)
        {
            // Kit slots read their card through GetPlayerCardByKey instead of indexing into Heros.
            if (currentKitGroup.Groups.ContainsKey(i))
            {
                //当前小弟格子信息
                ItemKitScript itemTips = UIManager.InistateGameObject<ItemKitScript>("Component/Item_Tips", "Item_Tips" + i, KitPanel, new Vector3(kitCardLocations[i].x, kitCardLocations[i].y, -2f), Vector3.one);

                PlayerCard playerCard = currentKitGroup.GetPlayerCardByKey(i);
                if (playerCard != null)
                {
                    // 当前小弟信息
                    itemTips.PlayerHeroCard = playerCard;
                    itemTips.GameObjectClickEvent += ClickKitItem;
                    // StarLv is converted to an int before being passed to the item.
                    itemTips.Init(Convert.ToInt32(playerCard.StarLv), playerCard.Code);
                    // LabelKitLockDes[i] shows the card name for a filled slot and the unlock text
                    // for a locked one. An open empty slot leaves this label as it was.
                    LabelKitLockDes[i].text = playerCard.Name;
                }
            }
            else
            {
                //如果为锁定格子，信息显示为何种条件解锁
                if (!(i == 0 && GameSystem.Self.Level >= 5)
                    && !(i == 1 && GameSystem.Self.Level >= 20)
                    && !(i == 2 && GameSystem.Self.Level >= 30)
                    && !(i == 3 && GameSystem.Self.Level >= 40)
                )
                {
                    // Kit slot 0 opens at level 5, slot 1 at 20, slot 2 at 30 and slot 3 at 40.
                    // Unlike hero slots, all four can be locked. Lock items are scaled to (42,
                    // 52).
                    UIManager.InistateGameObject<ItemKitScript>(
                        "Component/Item_Lock",
                        "Item_Lock" + i,
                        KitPanel,
                        new Vector3(kitCardLocations[i].x + 8, kitCardLocations[i].y + 4, -2f), new Vector3(42, 52, 0)
                        );

                    LabelKitLockDes[i].text = LockLevelsKitDes[i];
                }
            }
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // The base handler runs first, before the reply is handled here.
        base.OnReceive(_method, _result);
        switch (_method)
        {
            // Both card replies rebuild the slots from the current group.
            case "Card_My":
            case "Card_My_Group":
                InitHeroAndKitCardsUI();
                break;
            case "Player_Info":
                // This hands over to InitPlayerInfo, which either builds now or waits for Card_My.
                InitPlayerInfo();
                break;
            case "Card_View":
                // The Card_View reply resets the main city's NewCard count to 0 and clears
                // NewData.
                GameSystem.MainCityRefreshData.NewCard = 0;
                GameSystem.MainCityRefreshData.NewData = false;
                break;
        }
    }
}
