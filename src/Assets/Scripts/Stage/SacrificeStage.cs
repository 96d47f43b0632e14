/*
 * Lists the heroes that can be dissolved, lets the player tick up to five of them, and after
 * confirmation sends the choice to the server as "Shard_Sacrifice". When the reply arrives, a
 * dissolve animation plays; when that finishes, the heroes are removed from the player's roster,
 * the grid is rebuilt and the gold and soul gained are shown. The choice is kept in two places at
 * once: the local selectedCards list and StrengthManager's shared multiple-selection state, whose
 * CardsMultipleSelected string is what gets sent. The sort, star and country filter windows call
 * InitList when they close, which rebuilds the grid and clears both selections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SacrificeStage : StageBase
{
    public UITexture Texture_SacrificeBtnFont;
    public UITexture Texture_DetailBtnFont;
    public UITexture Texture_AllBtnFont;

    public UILabel Label_SortBtn;
    public UILabel Label_CountryBtn;
    public UILabel Label_StarBtn;
    public UIDraggablePanel DraggablePanel;
    public UIGrid Grid;
    /// <summary>
    /// Receives every hero that InitCard places in the grid and is emptied at the start of each
    /// InitList.
    /// </summary>
    private PlayerHeroCollection _curHeroList;

    // 存放当前选中的卡牌
    PlayerCard currentPlayerCard;
    // 上一次选中的主卡名称
    string currentCardName;
    private string currentCardCode;
    /// <summary>
    /// Ordered list of the ticked heroes. It is passed to the confirm window and the dissolve
    /// animation, and it drives which heroes leave GameSystem.Self.Heros after the animation.
    /// </summary>
    List<PlayerCard> selectedCards;

    /// <summary>
    /// Hold the reply values from "Shard_Sacrifice" until the animation ends and the result window
    /// can show them.
    /// </summary>
    string getGold;
    string getSoul;

    DissolveAnimation window_Anime;
    Window_SacrificeConfirm window_SacrificeConfirm;

    /// <summary>
    /// Counter used only to name card objects. InitList does not reset it, so names keep rising
    /// across rebuilds: ten cards give card0000 to card0009, and the next rebuild starts at
    /// card0010.
    /// </summary>
    int index = 0;
    GameObject window;
	// Use this for initialization
	void Start () 
    {
        // Puts the shared StrengthManager into multiple-choice, non-editing mode before any hero
        // list is requested or built.
        StrengthManager.ChooseType = EnumChooseCard.MultipleCards;
        StrengthManager.ShowGroupCard = EnumShowCard.NotEditing;
        selectedCards = new List<PlayerCard>();
        Texture_SacrificeBtnFont.MakePixelPerfect();
        Texture_DetailBtnFont.MakePixelPerfect();
        Texture_AllBtnFont.MakePixelPerfect();
        Label_SortBtn.text = LanguageManager.GetLanguage("200,039");
        Label_StarBtn.text = LanguageManager.GetLanguage("200,040");
        Label_CountryBtn.text = LanguageManager.GetLanguage("200,041");
        _curHeroList = new PlayerHeroCollection(1);
        // The grid is built here only when SentToCard_My returns false.
        if(!WCFManager.SentToCard_My(this))
        {
            InitList();
        }
	}

    // 初始化卡牌列表
    void InitList()
    {
        // 清除当前所有的卡牌Object    
        _curHeroList.RemoveAll();
        // Local and shared selections are cleared together so they cannot disagree about which
        // cards are ticked.
        selectedCards.Clear();
        StrengthManager.CardsMultipleSelected = string.Empty;
        // Destroy only takes effect at the end of the frame, so the child would still be counted.
        // Detaching it with parent = null lowers childCount right away; without that the loop
        // would never end.
        while (Grid.transform.childCount > 0)
        {
            Destroy(Grid.transform.GetChild(0).gameObject);
            Grid.transform.GetChild(0).parent = null;
        }

        // Resetting the previous card name stops CardClicked from calling GameObject.Find on an
        // object that has just been destroyed.
        currentPlayerCard = null;
        currentCardName = string.Empty;

        PlayerHeroCollection hc = StrengthManager.GetCanDissolveHeroCollection();
        // Stops an InitCard run that may still be adding cards from an earlier list. The string
        // form is needed because the coroutine was started by name.
        StopCoroutine("InitCard");
        StartCoroutine("InitCard", hc);

        GameMask.DestoryMask();
    }

    /// <summary>
    /// Adds the heroes that pass CanDissolve one at a time and yields after every hero, skipped
    /// ones included. This spreads instantiation over frames, and the grid is repositioned after
    /// each card is added.
    /// </summary>
    IEnumerator InitCard(PlayerHeroCollection collection)
    {
        foreach (PlayerHero pl in collection)
        {
            if (pl.CanDissolve)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Component/Item_WarMethodHero"));
                // Zero-padded names, for example card0007, are what CardClicked stores and later
                // looks up with GameObject.Find.
                go.name = "card" + (index++).ToString().PadLeft(4, '0');
                go.transform.parent = Grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                Item_CardBase info = go.GetComponent<Item_CardBase>();
                if (info != null)
                {
                    // Every created card routes its clicks to CardClicked.
                    info.GameObjectClickEvent += CardClicked;
                    info.SetInfo(pl);
                }
                _curHeroList.Add(pl);
                Grid.Reposition();
            }
            yield return new WaitForSeconds(0f);
        }
    }

    /// <summary>
    /// Toggles the clicked card's tick and moves the highlight frame to it. When five cards are
    /// already ticked, clicks on unticked cards are ignored, but ticked cards can still be
    /// unticked.
    /// </summary>
    void CardClicked(GameObject obj)
    {
        Item_WarMethodHero item = obj.GetComponent<Item_WarMethodHero>();
        if (selectedCards.Count == 5
            && !item.Checked)
        {
            return;
        }
        if (!string.IsNullOrEmpty(currentCardName))
        {
            // Hides the frame on the previously clicked card, found by its stored object name.
            Item_WarMethodHero item_Pre = GameObject.Find(currentCardName).GetComponent<Item_WarMethodHero>();

            item_Pre.FrameSprite.gameObject.SetActive(false);
        }
        item.FrameSprite.gameObject.SetActive(true);
        currentCardName = obj.name;

        currentCardCode = item.CardCode;
        currentPlayerCard = item.PlayerHeroCard;

        // The tick is flipped before StrengthManager is updated, so the shared selection receives
        // the new state.
        item.Checked = !item.Checked;

        StrengthManager.SelectMultipleHero(item.Checked,
            item.PlayerHeroCard);
        // This local index hides the field of the same name. A hero already in the list is removed
        // and a new one is appended, which mirrors the toggle.
        int index = selectedCards.IndexOf(item.PlayerHeroCard);
        if(index < 0)
        {
            selectedCards.Add(item.PlayerHeroCard);
        }
        else
        {
            selectedCards.RemoveAt(index);
        }
    }

    /// <summary>
    /// Dispatches on the name of the clicked button's GameObject.
    /// </summary>
    void OnClickFunction(GameObject obj)
    {
        switch(obj.name)
        {
            case "SacrificeBtn":
                // Emptiness is checked on the shared selection string, not on selectedCards.
                if(string.IsNullOrEmpty(StrengthManager.CardsMultipleSelected))
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("300,236"));
                }
                else
                {
                    window_SacrificeConfirm = UIManager.ShowWindow<Window_SacrificeConfirm>("Window_SacrificeConfirm", null, "Windows/");
                    window_SacrificeConfirm.SetData(selectedCards);
                    // Confirming in the window calls SacrificeAnyway, which sends the request.
                    window_SacrificeConfirm.ConfirmClick += SacrificeAnyway;
                }
                break;
            case "DetailBtn":
                if(currentPlayerCard!=null)
                {
                    CardStage cardStage = UIManager.ShowWindow<CardStage>("CardStage", gameObject, "Stages/");
                    cardStage.CardId = currentPlayerCard.Id;
                    cardStage.ButtonReturnClick += delegate() { UIManager.HideWindow("CardStage", gameObject); };
                    cardStage.Init(currentPlayerCard);
                }
                break;
            case "AllBtn":
                // Both branches clear selectedCards, and the set-all branch also unticks every
                // grid item first. The shared selection is then reset, and the first five grid
                // children are ticked or unticked to match IsSelectAll. The cap of five matches
                // the limit in CardClicked.
                StrengthManager.SelectAllHero();
                if (!StrengthManager.IsSelectAll)
                {
                    selectedCards.Clear();
                }
                else
                {
                    Item_WarMethodHero[] items =
                        Grid.GetComponentsInChildren<Item_WarMethodHero>();
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i].Checked = false;
                    }
                    selectedCards.Clear();
                }
                StrengthManager.InitMultipleHero();
            
                // Children are visited in grid order, so "all" means the first five cards, not all
                // of them.
                for (int i = 0; i < this.Grid.transform.childCount && i < 5; i++) {
                    Item_CardBase card = this.Grid.transform.GetChild (i).GetComponent<Item_CardBase> ();
                    if (card != null) {
                        card.Checked = StrengthManager.IsSelectAll;
                        if (StrengthManager.IsSelectAll)
                        {
                            selectedCards.Add(card.PlayerHeroCard);
                        }
                        StrengthManager.SelectMultipleHero (card.Checked,
                                                           card.PlayerHeroCard);
                    }
                }
                break;
            case "SortBtn":
                // The filter windows are opened in multi-filter mode; closing them through their
                // button rebuilds the grid with InitList.
                window = UIManager.ShowWindow("Win_OrderHero");
                window.gameObject.GetComponent<Wind_StrengthChoose>().CanFilterMultiple = true;
                IUIEvent _event = window.GetComponent(typeof(IUIEvent)) as IUIEvent;
                if (_event != null)
                {
                    _event.ButtonClick += InitList;
                }
                break;
            case "StarBtn":
                window = UIManager.ShowWindow("Win_StarHero2");
                window.gameObject.GetComponent<Wind_StrengthChoose>().CanFilterMultiple = true;
                _event = window.GetComponent(typeof(IUIEvent)) as IUIEvent;
                if (_event != null)
                {
                    _event.ButtonClick += InitList;
                }
                break;
            case "CountryBtn":
                window = UIManager.ShowWindow("Win_Country");
                window.gameObject.GetComponent<Wind_StrengthChoose>().CanFilterMultiple = true;
                _event = window.GetComponent(typeof(IUIEvent)) as IUIEvent;
                if (_event != null)
                {
                    _event.ButtonClick += InitList;
                }
                break;
            case "ReturnBtn":
                // Clears the shared filter, order and selection so the next screen that uses
                // StrengthManager does not inherit this screen's state.
                StrengthManager.FilterType = EnumFilterType.None;
                StrengthManager.OrderValue = string.Empty;
                StrengthManager.CardsMultipleSelected = string.Empty;
                StrengthManager.IsSelectAll = false;
                UIManager.Back();
                break;
        }
    }

    void SacrificeAnyway()
    {
        // Only the login key and the shared selection string are sent; selectedCards stays intact
        // for the animation and the cleanup.
        WCFManager.SendToServer(this, "Shard_Sacrifice", "_loginKey", GameSystem.Self.LoginKey,
            "_cardIds", StrengthManager.CardsMultipleSelected);
    }

    /// <summary>
    /// The heroes are removed from the roster before InitList rebuilds the grid, and selectedCards
    /// is cleared only after the removal loop has read it. The result window then shows the values
    /// stored by OnReceive.
    /// </summary>
    void OnAnimeFinished()
    {
        currentCardCode = string.Empty;
        currentCardName = string.Empty;

        foreach (PlayerHero hero in selectedCards)
        {
            GameSystem.Self.Heros.Remove(hero);
        }

        DraggablePanel.ResetPosition();
        selectedCards.Clear();
        InitList();

        Window_SacrificeResult window = UIManager.ShowWindow<Window_SacrificeResult>("Window_SacrificeResult");
        window.setData(getGold, getSoul);
    }

    /// <summary>
    /// Result slot 1 is taken as gold and slot 0 as soul. The shared selection is reset here, while
    /// selectedCards is kept for the animation and OnAnimeFinished.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        if(_method == "Shard_Sacrifice")
        {
            getGold = _result.GetValue(1);
            getSoul = _result.GetValue(0);
            window_Anime = UIManager.ShowWindow<DissolveAnimation>("DissolveAnimation", null, "effect/");
            window_Anime.SetCards(selectedCards);
            window_Anime.OnFinished = OnAnimeFinished;
            StrengthManager.InitMultipleHero();
        }
    }
}
