/*
 * Lets the player pick cards for strengthening, stored in the shared StrengthManager state: one
 * target hero or kit in single-choice mode, or any number of material cards in multiple-choice
 * mode. Start snapshots the current selection so ReturnButton can restore it. It then fills the
 * grid at once, or when the Card_My reply arrives. Cards are added in batches of 50 as the panel
 * is dragged, and filter and order windows rebuild the list through InitList when their button
 * event fires. Each card click updates StrengthManager, then InitLabel refreshes the counts.
 */
using P31RestKit;
using UnityEngine;

public partial class StrengthHeroStage : StageBase
{
    public UILabel            NoteLabel;
    public UIGrid             Grid; //卡牌显示
    public UILabel            NeedGoldLabel;
    public UIDraggablePanel   DragPanel;
    public UITexture          ConfirmTexture;
    public UITexture          IngTexture;
    public UITexture          DetailTexture;
    public UITexture          SelectedHerosTexture;
    public UITexture          NeedGoldsTexture;
    public UILabel            OrderLabel;
    public UILabel            StarLabel;
    public UILabel            CountryLabel;
    /// <summary>
    /// Id of the last clicked card, which DetailButton and ShowButton use to open its detail stage;
    /// empty until a card is clicked.
    /// </summary>
    private string            _cardSelectedId; //选中的卡片
    /// <summary>
    /// Number of card objects actually created in the grid. Entries refused by AddCard are not
    /// counted, so this can lag behind showListPosition.
    /// </summary>
    private int               showListCount = 0;
    private int               showListMax   = 0;
    /// <summary>
    /// How many entries of the current list onDragShowCard has walked so far, whether or not they
    /// produced a card.
    /// </summary>
    private int               showListPosition = 0;
    /// <summary>
    /// Number of list entries walked by each drag-triggered load.
    /// </summary>
    private readonly int      oneShowNum    = 50;
    private PlayerHeroCollection _curHeroList;
    private KitCollection     _curKitList;
    /// <summary>
    /// When true, InitLabel leaves FilterMaxLevel untouched in single-choice mode, and the star
    /// window gets the same flag through IsHeroUpdateRelated. Back and ConfirmButton reset it.
    /// </summary>
    public bool IsHeroUpdate = false;

    private void Start()
    {        
        DragPanel.IsSetVisiableArea = true;
        StrengthManager.IsSelectAll = false;
        InitTexture();
        InitLabel();
        InitButtonClick();
        // Snapshot taken before any click changes the selection. ReturnButton restores it through
        // BackPreRecord, while ConfirmButton keeps the changes.
        StrengthManager.RememberPreRecord();
        // When the request goes out, the list is built later in OnReceive on the Card_My reply;
        // otherwise it is built straight away.
        if (!WCFManager.SentToCard_My(this))
        {
            InitList();
        }
    }

    public void onDragFinished()
    {
        // Loads the next batch once the panel's y passes a threshold that rises 190 units for each
        // row of five cards beyond six rows. With 40 cards shown, addnum = floor(40/5) - 6 = 2, so
        // the threshold is -200 + 2*190 = 180. With 30 or fewer cards, addnum is clamped to 0 and
        // the threshold stays at -200.
        float fix = -200;
        float cur = DragPanel.gameObject.transform.localPosition.y;
        int addnum = Mathf.FloorToInt(showListCount / 5f) - 6;
        addnum = addnum < 0 ? 0 : addnum;
        if (fix + addnum * 190 < cur)
        {
            onDragShowCard();
        }
    }

    private void InitTexture()
    {
        IngTexture.mainTexture      = TextureManager.GetTexture(EnumTextureType.BtnWord, "showing");
        DetailTexture.mainTexture   = TextureManager.GetTexture(EnumTextureType.BtnWord, "detail");
        // Korean textures are set to their native pixel size.
        if (LanguageManager.IsKorea)
        {
            IngTexture.MakePixelPerfect();
            DetailTexture.MakePixelPerfect();
            ConfirmTexture.MakePixelPerfect();
        }
        OrderLabel.text  = LanguageManager.GetLanguage("100,036");
        StarLabel.text   = LanguageManager.GetLanguage("100,037");
        // Heroes and kits share this stage; the strength type picks the label text and the
        // selected-items icon.
        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
        {
            CountryLabel.text            = LanguageManager.GetLanguage("100,038");
            SelectedHerosTexture.mainTexture        = TextureManager.GetTexture(EnumTextureType.Icon, "selectedheros");
        }
        else
        {
            CountryLabel.text            = LanguageManager.GetLanguage("100,039");
            SelectedHerosTexture.mainTexture        = TextureManager.GetTexture(EnumTextureType.Icon, "selectedkits");
        }
        NeedGoldsTexture.mainTexture           = TextureManager.GetTexture(EnumTextureType.Icon, "needgolds");
        InitButtonClick();
    }

    void onDragShowCard()
    {
        // Nothing more is loaded once every entry of the list has been walked.
        if (showListMax > showListPosition)
        {
            // end = min(showListPosition + 50, showListMax). Because j is the 1-based list
            // position, entries up to start are skipped and the loop stops past end. With position
            // 50 and max 120, end is 100 and entries 51 to 100 are walked; with max 70, end is 70.
            int end = showListPosition + oneShowNum < showListMax ? showListPosition + oneShowNum : showListMax;
            int j = 0;
            int start = showListPosition;
            if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
            {
                foreach (PlayerHero card in _curHeroList)
                {
                    j++;
                    if (j <= start) { continue; }
                    if (j > end) { break; }
                    GameObject go = null;
                    // AddCard refuses cards belonging to the other selection, so such entries use
                    // up a list slot but add no grid child. showListCount supplies the next index
                    // for the object name.
                    if (!AddCard(showListCount, card, ref go)) { continue; }
                    if (go == null) { continue; }
                    showListCount++;
                }
            }
            else
            {
                foreach (Kit card in _curKitList)
                {
                    j++;
                    if (j <= start) { continue; }
                    if (j > end) { break; }
                    GameObject go = null;
                    if (!AddCard(showListCount, card, ref go)) { continue; }
                    if (go == null) { continue; }
                    showListCount++;
                }
            }
            // The position moves to end even when cards were skipped, so the next batch starts
            // after the entries already walked.
            showListPosition = end;
            // The new children are laid out on the grid's next update.
            Grid.repositionNow = true;
        }
    }

    private void InitLabel()
    {
        // In single-choice mode, the filter level is capped at 9 for heroes and 3 for kits unless
        // IsHeroUpdate is set. NoteLabel shows "1" when a target is chosen and "0" otherwise.
        if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
        {
            if (!IsHeroUpdate)
            {
                if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                {
                    StrengthManager.FilterMaxLevel = 9;
                }
                else
                {
                    StrengthManager.FilterMaxLevel = 3;
                }
            }            
            NoteLabel.text = string.IsNullOrEmpty(StrengthManager.CardSingleSelected) ? "0" : "1";
        }
        else
        {
            // Multiple-choice mode lifts the cap and shows material counts. The gold cost appears
            // only when ShowGoldNeed is set, which StrengthStage does in its Start.
            StrengthManager.FilterMaxLevel = 100;
            if (StrengthManager.ShowGoldNeed)
            {
                NeedGoldLabel.gameObject.SetActive(true);
                NeedGoldsTexture.gameObject.SetActive(true);
                NeedGoldLabel.text = StrengthManager.CardsTotalGold.ToString();
            }
            if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
            {
                NoteLabel.text = StrengthManager.CardsMultipleCount1.ToString();
            }
            else
            {
                NoteLabel.text = StrengthManager.CardsMultipleCount2.ToString();
            }
        }
    }

    private void ItemClick(GameObject obj)
    {
        PlayerCard ht = null;
        Item_CardBase icb = obj.GetComponent<Item_CardBase>();
        // Every sibling loses its Selected highlight. In single-choice mode any other checked card
        // is also unchecked, so at most one target stays checked in the grid.
        for (int i = 0; i < obj.transform.parent.childCount; i++)
        {
            Item_CardBase child = obj.transform.parent.GetChild(i).GetComponent<Item_CardBase>();
            child.Selected = false;
            if (child.Checked && StrengthManager.ChooseType == EnumChooseCard.SingleCard && icb.PlayerHeroCard.Id != child.PlayerHeroCard.Id)
            {
                child.Checked = false;
            }
        }
        icb.Selected = true;
        // The clicked card is highlighted and its check toggled, so a second click on the same
        // card removes it.
        icb.Checked = !icb.Checked;
        ht = icb.PlayerHeroCard;
        _cardSelectedId = ht.Id;
        // The new check state is passed to StrengthManager as an add or a remove, for the single
        // or the multiple selection depending on the mode.
        if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
        {
            if (icb.Checked)
            {
                StrengthManager.SelectSingleHero(true, ht);
            }
            else
            {
                StrengthManager.SelectSingleHero(false, ht);
            }
        }
        else
        {
            if (icb.Checked)
            {
                StrengthManager.SelectMultipleHero(true, ht);
            }
            else
            {
                StrengthManager.SelectMultipleHero(false, ht);
            }
        }
        // Refreshes the counts; in single-choice mode this may also reset FilterMaxLevel.
        InitLabel();
    }

    private bool AddCard(int index, PlayerCard pl)
    {
        GameObject go = null;
        return AddCard(index, pl, ref go);
    }

    /// <summary>
    /// Returns false without creating anything when the card may not appear in this mode:
    /// single-choice hides cards already picked as materials, and multiple-choice hides the chosen
    /// target. Otherwise go receives the new object, checked when it is the target (single) or a
    /// material (multiple).
    /// </summary>
    private bool AddCard(int index, PlayerCard pl, ref GameObject go)
    {
        bool check = false;
        if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
        {
            if (pl.Id == StrengthManager.CardSingleSelected)
            {
                check = true;
            }
            if (StrengthManager.MultiplePlayerHeros[pl.Id] != null)
            {
                return false;
            }
        }
        else
        {
            if (pl.Id == StrengthManager.CardSingleSelected)
            {
                return false;
            }
            if (StrengthManager.MultiplePlayerHeros[pl.Id] != null)
            {
                check = true;
            }
        }
        go = (GameObject)GameObject.Instantiate(Resources.Load("Component/" + StrengthManager.CardComponentName));
        // Pads the index to four digits: index 7 gives "00007" and the name "icon0007". Above 9999
        // only the last four digits remain, so 12345 gives "icon2345".
        string name = "0000" + index.ToString();
        go.name = "icon" + name.Substring(name.Length - 4);
        go.transform.parent = Grid.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        Item_CardBase icb = go.GetComponent<Item_CardBase>();
        if (icb != null)
        {
            // Highlights the card matching the current target in single-choice mode.
            if (StrengthManager.ChooseType == EnumChooseCard.SingleCard && StrengthManager.SinglePlayerHero != null &&
                StrengthManager.SinglePlayerHero.Id == pl.Id)
            {
                icb.Selected = true;
            }
            // Clicks on the card are routed to ItemClick with the card object.
            icb.GameObjectClickEvent += ItemClick;
            icb.Checked = check;
            icb.SetInfo(pl);
        }
        return true;
    }

    /// <summary>
    /// In multiple-choice mode the two buttons swap roles to match OnClickFunction. DetailTexture
    /// shows the select-all or reselect word according to IsSelectAll, and DetailButton runs
    /// select-all. IngTexture shows the detail word, and ShowButton opens the details. In
    /// single-choice mode IngTexture follows ShowGroupCard, which ShowButton toggles.
    /// </summary>
    void InitButtonClick()
    {
        if (StrengthManager.ChooseType == EnumChooseCard.MultipleCards)
        {
            if (StrengthManager.IsSelectAll)
            {
                DetailTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "rechoose");
            }
            else
            {
                DetailTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "allchoose");
            }
            DetailTexture.MakePixelPerfect();
            IngTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "detail");
            IngTexture.MakePixelPerfect();
        }
        else
        {
            if (StrengthManager.ShowGroupCard == EnumShowCard.Editing)
            {
                IngTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "showall");
            }
            else
            {
                IngTexture.mainTexture = TextureManager.GetTexture(EnumTextureType.BtnWord, "showing");
            }
            IngTexture.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Filter and order windows are opened here, and at
    /// the end their IUIEvent ButtonClick is hooked to InitList so their button event rebuilds the
    /// grid.
    /// </summary>
    private void OnClickFunction(GameObject obj)
    {
        GameObject child = null;
        switch (obj.name)
        {
            case "OrderButton": //点击排序按钮
                if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                {
                    child = UIManager.ShowWindow("Win_OrderHero");
                }
                else
                {
                    child = UIManager.ShowWindow("Win_OrderKit");
                }
                break;
            case "OrderKitButton": //点击排序按钮
                child = UIManager.ShowWindow("Win_OrderKit");
                break;
            case "StarButton": //点击星级按钮
                child = UIManager.ShowWindow("Win_StarHero");
                Wind_StrengthChoose strengthChoose = child.GetComponent<Wind_StrengthChoose>();
                // Passes IsHeroUpdate on to the star window.
                strengthChoose.IsHeroUpdateRelated = IsHeroUpdate;
                break;
            case "CountryButton": //点击国家按钮
                if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                {
                    child = UIManager.ShowWindow("Win_Country");
                }
                else
                {
                    child = UIManager.ShowWindow("Win_Property");
                }
                break;
            case "PropertyButton": //点击属性按钮
                child = UIManager.ShowWindow("Win_Property");
                break;
            case "ConfirmButton":
                // Confirm keeps the selection made here and only clears the filter cap before
                // going back, unlike ReturnButton, which restores the snapshot.
                IsHeroUpdate = false;
                StrengthManager.FilterMaxLevel = 100;
                UIManager.Back();
                break;
            case "ShowButton": //点击分组按钮
                if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
                {
                    // Toggles between the editing group and all cards, then rebuilds the list and
                    // the button word.
                    StrengthManager.ShowGroupCard =
                        StrengthManager.ShowGroupCard == EnumShowCard.Editing
                            ? EnumShowCard.All
                            : EnumShowCard.Editing;
                    InitList();
                    InitButtonClick();
                }
                else
                {
                    // In multiple-choice mode this button opens the details. The stage hides
                    // itself while the detail stage is open, and the return handler shows it
                    // again.
                    if (!string.IsNullOrEmpty(_cardSelectedId))
                    {
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            CardStage curStage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
                            curStage.CardId = _cardSelectedId;
                            gameObject.SetActive(false);
                            curStage.ButtonReturnClick += script_ButtonReturnClick;
                        }
                        else
                        {
                            CardKitStage curStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", null, "Stages/");
                            curStage.CardId = _cardSelectedId;
                            gameObject.SetActive(false);
                            curStage.ButtonReturnClick += script_ButtonReturnKitClick;
                        }
                    }
                    else
                    {
                        // No card has been clicked yet, so a prompt is shown instead.
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,070"));
                        }
                        else
                        {
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,071"));
                        }

                    }
                }
                break;
            case "DetailButton": //点击详细信息
                if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
                {
                    if (!string.IsNullOrEmpty(_cardSelectedId))
                    {
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            CardStage curStage = UIManager.ShowWindow<CardStage>("CardStage", null, "Stages/");
                            curStage.CardId = _cardSelectedId;
                            gameObject.SetActive(false);
                            curStage.ButtonReturnClick += script_ButtonReturnClick;
                        }
                        else
                        {
                            CardKitStage curStage = UIManager.ShowWindow<CardKitStage>("CardKitStage", null, "Stages/");
                            curStage.CardId = _cardSelectedId;
                            gameObject.SetActive(false);
                            curStage.ButtonReturnClick += script_ButtonReturnKitClick;
                        }
                    }
                    else
                    {
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,070"));
                        }
                        else
                        {
                            UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("100,071"));
                        }
                    }
                }
                else
                {
                    // Select-all: the multiple selection is reset and SelectAllHero is called,
                    // after which IsSelectAll decides whether every grid card is checked or
                    // unchecked.
                    StrengthManager.InitMultipleHero(StrengthManager.StrengthType);
                    StrengthManager.SelectAllHero();
                    for (int i = Grid.transform.childCount - 1; i >= 0; i--)
                    {
                        Item_CardBase ht = Grid.transform.GetChild(i).GetComponent<Item_CardBase>();
                        if (ht != null)
                        {
                            ht.Checked = StrengthManager.IsSelectAll;
                        }
                    }
                    // When selecting all, every card in the current list is added as material
                    // except the chosen target. This also covers cards not yet loaded into the
                    // grid. The condition holds when no target is set or the id differs.
                    if (StrengthManager.IsSelectAll)
                    {
                        if (StrengthManager.StrengthType == EnumStrengthType.HeroStrengthType)
                        {
                            foreach (PlayerHero card in _curHeroList)
                            {
                                if ((!string.IsNullOrEmpty(StrengthManager.CardSingleSelected) &&
                                    card.Id != StrengthManager.CardSingleSelected) ||
                                    (string.IsNullOrEmpty(StrengthManager.CardSingleSelected)))
                                {
                                    StrengthManager.SelectMultipleHero(true, card);
                                }
                            }
                        }
                        else
                        {
                            foreach (Kit card in _curKitList)
                            {
                                if ((!string.IsNullOrEmpty(StrengthManager.CardSingleSelected) &&
                                    card.Id != StrengthManager.CardSingleSelected) ||
                                    (string.IsNullOrEmpty(StrengthManager.CardSingleSelected)))
                                {
                                    StrengthManager.SelectMultipleHero(true, card);
                                }
                            }
                        }
                    }
                    InitButtonClick();
                    InitLabel();
                }
                break;
            case "ReturnButton": //点击返回按钮
                // Restores the selection remembered in Start before leaving.
                StrengthManager.BackPreRecord();
                Back();
                break;
        }
        // Only the windows opened above set child.
        if (child != null)
        {
            IUIEvent hew = child.GetComponent(typeof(IUIEvent)) as IUIEvent;
            if (hew != null)
            {
                hew.ButtonClick += InitList;
            }
        }
    }

    /// <summary>
    /// Clears the hero-update flag and the filter cap so they do not carry over after leaving.
    /// </summary>
    public override void Back()
    {
        IsHeroUpdate = false;
        StrengthManager.FilterMaxLevel = 100;
        UIManager.Back();
    }

    /// <summary>
    /// Return handler for the hero detail stage: hides it and shows this stage again.
    /// </summary>
    private void script_ButtonReturnClick()
    {
        UIManager.HideWindow("CardStage");
        gameObject.SetActive(true);
    }

    private void script_ButtonReturnKitClick()
    {
        UIManager.HideWindow("CardKitStage");
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The Card_My reply to the request sent in Start builds the list.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_My":
                InitList();
                break;
        }
    }
}
