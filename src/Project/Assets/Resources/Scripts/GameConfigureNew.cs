/*
 * Lets the player arrange a battle group: up to ten hero cards and four kit cards in fixed
 * on-screen slots, picked from a horizontally scrolling list of owned cards. On start, the current
 * hero and kit groups are cloned into working copies, and every slot and list click edits only
 * those copies. Edits update a running order total, and saving sends each group's card ids as a
 * comma-joined string to the server. WarMethodManager.SetType chooses which list is active. Each
 * frame the card under the scroll offset is enlarged, and a repeating timer picks the card nearest
 * the detail label as the target of the detail button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 阵法配置界面
/// </summary>
public class GameConfigureNew : StageBase
{
    /// <summary>
    /// Parent of the hero slot heads and lock icons; CreateHerosUI clears it and refills it from
    /// storeHeroGroup.
    /// </summary>
    public GameObject HeroPanel;
    /// <summary>
    /// Parent of the kit slot icons and lock icons; CreateKitUI clears it and rebuilds it the same
    /// way.
    /// </summary>
    public GameObject KitPanel;

    /// <summary>
    /// Detail button, shown only while the active list has cards; clicking it opens the detail
    /// window for currentDetailId.
    /// </summary>
    public GameObject DetailItem;

    /// <summary>
    /// Scroll panels for the two lists; their localPosition.x drives the per-frame zoom in
    /// Reposition and the snapping in setZoomPos.
    /// </summary>
    public UIDraggablePanel HeroDragPanel;
    public UIDraggablePanel KitDragPanel;

    /// <summary>
    /// Grids holding the list items; Start switches off their automatic layout so that Reposition
    /// alone places the children.
    /// </summary>
    public UIGrid HeroGrid_List;
    public UIGrid KitGrid_List;

    /// <summary>
    /// Swaps between the hero-count and kit-count icons in SetLabelsWherHero and SetLabelsWherKits.
    /// </summary>
    public UITexture Sprite_HeroOrKit;

    public UILabel Label_Sort;
    public UILabel Label_Star;
    public UILabel Label_ButtonCountryOrProperty;
    public UILabel Label_Detail;

    public UILabel Label_OneKey; //一键配置lable
    public UILabel Label_SerHeroOrKit;
    public UILabel Label_HeroNums;
    /// <summary>
    /// Shows CurrentOrder over GameSystem.Self.OrdersLimit and turns red when the limit is
    /// exceeded.
    /// </summary>
    public UILabel Label_Orders;//军令

    /// <summary>
    /// Prefab for hero list items; kit list items are loaded from the
    /// "Component/Item_TipsMethodWar" path instead.
    /// </summary>
    public GameObject GameOject_HeroListItem;

    /// <summary>
    /// 一次显示多少个卡牌到列表
    /// </summary>
    private readonly int oneShowNum = 12;

    //战法位置
    private const int heroLocationMaxNum = 10;
    /// <summary>
    /// Local positions of the ten hero slots, two rows of five; the array index is the slot key
    /// used in storeHeroGroup.Groups, so its length must stay equal to heroLocationMaxNum.
    /// </summary>
    private Vector2[] heroCardLocations = {
                                          new Vector2(-167.1f,240.0499f),//1
                                          new Vector2(-57.9f,240.0499f),
                                          new Vector2(53.9f,240.0499f),
                                          new Vector2(166.8f,240.0499f),
                                          new Vector2(280.9f,240.0499f),
                                          new Vector2(-167.1f,127f),//6
                                          new Vector2(-57.9f,127f),
                                          new Vector2(53.9f,127f),
                                          new Vector2(166.8f,127f),
                                          new Vector2(280.9f,127f)};
    //装备位置
    private const int kitLocationMaxNum = 4;
    /// <summary>
    /// Local positions of the four kit slots in a two-by-two block, indexed by the slot key in
    /// storekitGroup.Groups.
    /// </summary>
    private Vector2[] kitCardLocations = {
                                         new Vector2(-402.1f,247.18f),//1
                                         new Vector2(-289.31f,247.18f),
                                         new Vector2(-402.0999f,133.79f),
                                         new Vector2(-289.3101f,133.79f)};

    //开启位置栅格
    private bool createdHero = false;
    /// <summary>
    /// Set once a list has been built, so SwitchMainListUI does not rebuild it when the player
    /// toggles back to it; the filter callbacks rebuild it regardless.
    /// </summary>
    private bool createdKit = false;

    //记录已经显示了多少个
    private int showListCount_Hero = 0;
    /// <summary>
    /// The Max fields hold the size of the collection a list was built from; onDragShowCard keeps
    /// appending while the Count fields are below them.
    /// </summary>
    private int showListMax_Hero = 0;
    private int showListCount_Kit = 0;
    private int showListMax_Kit = 0;

    //拖动时记录上一个位置
    private float heroPanelX = -1;
    /// <summary>
    /// Last panel x sampled by Update; reset to -1 whenever a list is rebuilt.
    /// </summary>
    private float kitPanelX = -1;

    //卡牌列表
    private PlayerHeroCollection curHeroList = null;
    /// <summary>
    /// Collections the lists were built from; onDragShowCard walks them again from the start to
    /// find the next batch.
    /// </summary>
    private KitCollection curKitList = null;

    /// <summary>
    /// 剩余空闲位置列表
    /// </summary>
    private List<int> listHeroIndex = new List<int>();
    /// <summary>
    /// Keys of the free, unlocked slots; the smallest one is taken when a card is added, and a key
    /// is handed back when a card is removed.
    /// </summary>
    private List<int> listKitIndex = new List<int>();

    /// <summary>
    /// 当前军令
    /// </summary>
    private int currentOrder = 0;
    /// <summary>
    /// The setter clamps to zero or above and refreshes the order label; a value above OrdersLimit
    /// is allowed here but blocks saving in OnClickFunction and Back.
    /// </summary>
    public int CurrentOrder
    {
        get { return currentOrder; }
        set
        {
            currentOrder = value;
            currentOrder = Math.Max(value, 0);
            Label_Orders.text = currentOrder + "/" + GameSystem.Self.OrdersLimit;
            Label_Orders.color = currentOrder > GameSystem.Self.OrdersLimit ? Color.red : Color.white;
        }
    }

    /// <summary>
    /// 当前查看详情的卡牌ID
    /// </summary>
    private string currentDetailId = string.Empty;

    //可变比例的图
    private Transform zoomCard = null;
    //卡牌的字典
    private Dictionary<string, GameObject> dictListUIItem_Hero = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> dictListUIItem_Kit = new Dictionary<string, GameObject>();
    private int currentIndex = 0;

    /// <summary>
    /// Working copies whose Groups map slot key to card Id; they are edited in place and only sent
    /// to the server by StoreWarMethodSet.
    /// </summary>
    private HeroGroup storeHeroGroup = null;
    private KitGroup storekitGroup = null;

    /// <summary>
    /// Grid auto-layout is switched off before Init builds any items, so that the layout from
    /// Reposition is not overwritten.
    /// </summary>
    private void Start()
    {
        HeroGrid_List.IsReposition = false;
        KitGrid_List.IsReposition = false;

        Init();
    }
    bool repositionNow = false;
    /// <summary>
    /// Re-lays out only the active list each frame, so the zoom follows the finger while dragging.
    /// </summary>
    private void Update()
    {
        if (HeroDragPanel.gameObject.activeInHierarchy)
        {
            heroPanelX = HeroDragPanel.transform.localPosition.x;
            Reposition(HeroGrid_List, HeroDragPanel);
        }

        if (KitDragPanel.gameObject.activeInHierarchy)
        {
            kitPanelX = KitDragPanel.transform.localPosition.x;
            Reposition(KitGrid_List, KitDragPanel);
        }
    }

    /// <summary>
    /// 当前缩放项相关系列参数
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="panel"></param>
    private void Reposition(UIGrid grid, UIDraggablePanel panel)
    {
        // Treats each card as 140 units wide: index is the card under the scroll offset, and
        // offsetx is how far past it the panel is. For example, x = -350.7 truncates to -350, so
        // index = 2 and offsetx = 35000 % 14000 / 100 = 70.
        int index = -(int)(panel.transform.localPosition.x) / 140;
        float offsetx = -(int)(panel.transform.localPosition.x) * 100 % 14000 / 100f;

        // A panel pulled right of its origin gives a zero index and a negative offset, so both are
        // clamped to zero.
        index = Mathf.Max(index, 0);

        offsetx = Math.Max(offsetx, 0);

        Transform t = grid.transform;


        int x = 0;
        int y = 0;
        float x1 = 0;
        // zOffset is added to x: cards before the current one shift 60 left, the current card and
        // the next one shift by half of -60 scaled by offsetx/140, and later cards are not
        // shifted.
        float zOffset = -60;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform trans = t.GetChild(i);
            if (!NGUITools.GetActive(trans.gameObject) && grid.hideInactive)
            {
                continue;
            }
            float z = trans.localPosition.z;

            if (index == i)
            {
                // The current card shrinks from 1.5 at offset 0 to 1.0 at offset 140, while the
                // next card grows from 1.0 to 1.5; at offset 70 both are 1.25.
                float tempScale = (1f + 0.5f * (1 - offsetx / 140));
                tempScale = Mathf.Clamp(tempScale, 1, 1.5f);
                zOffset = zOffset * offsetx / 140;
                zOffset = zOffset / 2;
                trans.localScale = new Vector3(tempScale, tempScale, 1);
                //拉大像，负方向运动
            }
            else if (index + 1 == i)
            {
                // x1 keeps its 30 for every child after this one, so the cards behind the enlarged
                // one are pushed right to make room.
                x1 += 30;
                //拉大像，正方向运动
                float tempScale = 1 + 0.5f * (offsetx / 140);
                tempScale = Mathf.Clamp(tempScale, 1, 1.5f);
                trans.localScale = new Vector3(tempScale, tempScale, 1);
            }
            else if (index > i)
            {
                //取消放大
                trans.localScale = Vector3.one;
            }
            else
            {
                trans.localScale = Vector3.one;
            }
            // Cell coordinates follow UIGrid's own formula plus the zoom offsets, and the existing
            // z is kept.
            trans.localPosition = (grid.arrangement == UIGrid.Arrangement.Horizontal) ?
              new Vector3(grid.cellWidth * x + x1 + zOffset, -grid.cellHeight * y, z) :
              new Vector3(grid.cellWidth * y + x1 + zOffset, -grid.cellHeight * x, z);

            if (index + 1 == i)
            {
                zOffset = 0;
            }
            // Moves to the next row after maxPerLine children; a maxPerLine of zero keeps
            // everything in one line.
            if (++x >= grid.maxPerLine && grid.maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }



    /// <summary>
    /// 设置骨骼动画取消显示
    /// </summary>
    /// <param name="_tween"></param>
    private void ResetScaleTween(UITweener _tween)
    {
        // Turns off animation on the given tweener through its CanAnimation flag.
        _tween.CanAnimation = false;
    }

    private void Init()
    {
        // With a non-zero group id, FightOption is cleared, so Back returns to GameWarMethodStage
        // without saving.
        if (UI.CurrentGroupID != 0) DataManager.FightOption = false;
        StrengthManager.InitAll();
        //设置文本语言
        Label_Sort.text = LanguageManager.GetLanguage("200,039");
        Label_Star.text = LanguageManager.GetLanguage("200,040");
        Label_ButtonCountryOrProperty.text = LanguageManager.GetLanguage("200,041");
        Label_Detail.text = LanguageManager.GetLanguage("200,043");
        Label_OneKey.text = LanguageManager.GetLanguage("200,044");
        Label_SerHeroOrKit.text = LanguageManager.GetLanguage("200,045");
        //设置拖动事件(只允许横方向上的拖动)
        HeroDragPanel.onDragFinished += onDragFinished;
        KitDragPanel.onDragFinished += onDragFinished;
        HeroDragPanel.IsSetVisiableArea = true;
        KitDragPanel.IsSetVisiableArea = true;
        //设置界面布局
        InitAllUI();

        // CardZoom runs every 0.03 s after a 0.1 s delay to keep currentDetailId on the card
        // nearest the detail label.
        InvokeRepeating("CardZoom", 0.1f, 0.03f);
    }

    /// <summary>
    /// 拖动结束
    /// </summary>
    public void onDragFinished()
    {
        // Cards are appended before snapping so that setZoomPos clamps against the new child
        // count.
        onDragShowCard();
        setZoomPos();
    }

    private void setZoomPos()
    {

        int num = 0;
        UIGrid grid = null;

        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            grid = HeroGrid_List;
        }
        else
        {
            grid = KitGrid_List;
        }

        num = grid.transform.childCount;

        UIDraggablePanel panel = null;

        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            panel = HeroDragPanel;
        }
        else
        {
            panel = KitDragPanel;
        }
        // Snaps to the nearest card, clamped to the existing children, and places it using
        // 140-unit steps. For example, x = -300 with a cellWidth of 140 gives index 2, so the
        // panel moves to x = -280.
        int index = -Mathf.RoundToInt(panel.transform.localPosition.x / grid.cellWidth);
        index = Mathf.Clamp(index, 0, num - 1);
        panel.transform.localPosition = new Vector3(-index * 140, 0, 0);

        Vector4 clipRange = panel.GetComponent<UIPanel>().clipRange;
        // The clip centre moves opposite to the panel, so the visible window stays in place on
        // screen while the panel's origin shifts.
        panel.GetComponent<UIPanel>().clipRange = new Vector4(index * 140 - 50, clipRange.y, clipRange.z, clipRange.w);
    }

    /// <summary>
    /// 拖动要显示新的卡牌
    /// </summary>
    private void onDragShowCard()
    {
        //根据设置类型更新列表
        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            // Appends up to oneShowNum more items, those at positions minShowNum+1 to
            // showCountMax. For example, count 20 and max 50 create items 21 to 32, and the count
            // becomes 32.
            if (showListMax_Hero > showListCount_Hero)
            {

                int showCountMax = showListCount_Hero + oneShowNum < showListMax_Hero ? showListCount_Hero + oneShowNum : showListMax_Hero;
                int num = 0;
                int minShowNum = showListCount_Hero;
                foreach (PlayerHero item in curHeroList)
                {
                    num++;
                    if (num <= minShowNum)
                    {
                        continue;
                    }
                    if (num > showCountMax)
                    {
                        break;
                    }
                    // The start position is replaced by Reposition on the next frame; the name
                    // uses the count before it is incremented.
                    Item_WarMethodHero itemHero = UIManager.InistateGameObject<Item_WarMethodHero>(GameOject_HeroListItem,
                        "Item_WarMethodHero" + showListCount_Hero.ToString().PadLeft(4, '0'), HeroGrid_List, new Vector3(num * HeroGrid_List.cellWidth, 0, -5));

                    // Adds the item to the id lookup only if the id is not already there;
                    // SetMyHerosUI adds without this check.
                    if (!dictListUIItem_Hero.ContainsKey(item.Id)) dictListUIItem_Hero.Add(item.Id, itemHero.gameObject);
                    if (itemHero != null)
                    {
                        // Index is the zero-based position of the card in curHeroList.
                        itemHero.Index = num - 1;
                        itemHero.SetInfo(item);
                        itemHero.PlayerHeroCard = item;
                        // A list item starts checked when its card id is already in some slot of
                        // the working group.
                        itemHero.Checked = this.storeHeroGroup.Groups.ContainsValue(itemHero.PlayerHeroCard.Id);
                        itemHero.GameObjectClickEvent += new GameObjectClick(ClickHeroItem);
                    }
                    showListCount_Hero++;
                }
            }
        }
        else
        {
            if (showListMax_Kit > showListCount_Kit)
            {
                // Same batching as the hero branch, applied to the kit list and its counters.
                int showCountMax = showListCount_Kit + oneShowNum < showListMax_Kit ? showListCount_Kit + oneShowNum : showListMax_Kit;
                int num = 0;
                int minShowNum = showListCount_Kit;
                foreach (Kit item in curKitList)
                {
                    num++;
                    if (num <= minShowNum)
                    {
                        continue;
                    }
                    if (num > showCountMax)
                    {
                        break;
                    }
                    Item_TipsMethodWar itemKit = UIManager.InistateGameObject<Item_TipsMethodWar>("Component/Item_TipsMethodWar",
                        "Item_TipsMethodWar" + showListCount_Kit.ToString().PadLeft(4, '0'), KitGrid_List, new Vector3(num * HeroGrid_List.cellWidth, 0, -5));

                    if (!dictListUIItem_Kit.ContainsKey(item.Id)) dictListUIItem_Kit.Add(item.Id, itemKit.gameObject);
                    if (itemKit != null)
                    {
                        itemKit.Index = num;
                        itemKit.SetInfo(item);
                        itemKit.PlayerHeroCard = item;
                        // Marks the kit checked when its id already sits in a kit slot.
                        itemKit.Checked = this.storekitGroup.Groups.ContainsValue(itemKit.PlayerHeroCard.Id);
                        itemKit.GameObjectClickEvent += new GameObjectClick(ClickKitItem);
                    }
                    showListCount_Kit++;
                }
            }
        }
    }

    /// <summary>
    /// 初始化所有UI布局展示
    /// </summary>
    private void InitAllUI()
    {
        // All edits go to these clones; this class never writes back to
        // GameSystem.Self.CurrentHeroGroup or CurrentKitGroup.
        storeHeroGroup = GameSystem.Self.CurrentHeroGroup.Clone();
        storekitGroup = GameSystem.Self.CurrentKitGroup.Clone();

        // The order total starts from the stored group's OrderNums.
        CurrentOrder = storeHeroGroup.OrderNums;//军令显示设置
        //初始化设置
        this.CreateHerosUI();
        this.CreateKitUI();
        //根据设置类型跳展示
        this.SwitchMainListUI();

        InitNewerInfo();

        // During these guide steps the detail button's collider is off, and a zero drag scale
        // stops both lists from moving.
        if (UI.IsNewer(EnumNewerType.NickName) || UI.IsNewer(EnumNewerType.Kit)
            || UI.IsNewer(EnumNewerType.ConfigCard) || UI.IsNewer(EnumNewerType.ConfigCard1)
            || UI.IsNewer(EnumNewerType.ConfigCard2))
        {
            DetailItem.collider.enabled = false;
            HeroDragPanel.scale = new Vector3(0, 0, 0);
            KitDragPanel.scale = new Vector3(0, 0, 0);
        }
        GameMask.DestoryMask();
    }

    /// <summary>
    /// 根据更换的设置做刷新
    /// </summary>
    private void SwitchMainListUI()
    {
        // Only the selected list stays active, and it is built the first time it is shown.
        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            SetLabelsWherHero();
            HeroDragPanel.gameObject.SetActive(true);
            KitDragPanel.gameObject.SetActive(false);
            if (!createdHero)
            {
                SetMyHerosUI(GameSystem.Self.Heros);
            }
        }
        else
        {
            SetLabelsWherKits();
            HeroDragPanel.gameObject.SetActive(false);
            KitDragPanel.gameObject.SetActive(true);
            if (!createdKit)
            {
                this.SetKitsUI(GameSystem.Self.Kits);
            }
        }
    }

    /// <summary>
    /// 创建卡牌主列表
    /// </summary>
    private void CreateHerosUI()
    {
        if (storeHeroGroup == null)
        {
            return;
        }

        // Rebuilds the slots from scratch, so the free-slot list is recomputed along with the
        // icons.
        UIManager.ClearChildren(HeroPanel);
        listHeroIndex.Clear();
        HeroGroup _heroGropu = storeHeroGroup;
        for (int i = 0; i < heroLocationMaxNum; i++)
        {
            // An occupied slot gets a head icon at its fixed position, whatever the player's
            // level.
            if (_heroGropu.Groups.ContainsKey(i))
            {
                HeadScript cardUI = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head" + i, HeroPanel, new Vector3(heroCardLocations[i].x, heroCardLocations[i].y, -5), Vector3.one);

                PlayerCard hero = _heroGropu.GetPlayerCardByKey(i);

                if (hero != null)
                {
                    cardUI.PlayerHeroCard = hero;
                    cardUI.GameObjectClickEvent += new GameObjectClick(HeroItem_Click);
                    // StarLv is a string parsed with int.Parse, which throws if it is not numeric.
                    cardUI.SetIconAndBorder(hero.Code, int.Parse(hero.StarLv), EnumHeadType.Head);
                }
            }
            else
            {
                //根据等级判断是否开启位置
                if (i <= 2
                    || (i == 3 && GameSystem.Self.Level >= 3) || (i == 4 && GameSystem.Self.Level >= 5)
                    || (i == 5 && GameSystem.Self.Level >= heroLocationMaxNum) || (i == 6 && GameSystem.Self.Level >= 20)
                    || (i == 7 && GameSystem.Self.Level >= 30) || (i == 8 && GameSystem.Self.Level >= 35)
                    || (i == 9 && GameSystem.Self.Level >= 40))
                {
                    listHeroIndex.Add(i);
                }
                else
                {
                    UIManager.InistateGameObject("Component/ItemLock_WarMethod_New",
                        "ItemLock_WarMethod_New" + i, HeroPanel, new Vector3(heroCardLocations[i].x, heroCardLocations[i].y + 8, 0), Vector3.one);
                }
            }
            // Keeps listHeroIndex ascending, so the smallest free key is always first.
            listHeroIndex.Sort();
        }
    }

    /// <summary>
    /// 创建装备列表
    /// </summary>
    private void CreateKitUI()
    {
        if (storekitGroup == null)
        {
            return;
        }

        UIManager.ClearChildren(KitPanel);
        listKitIndex.Clear();
        KitGroup _kitGroup = storekitGroup;
        for (int i = 0; i < kitLocationMaxNum; i++)
        {
            // Occupied kit slots get an icon that opens the kit detail window when clicked.
            if (_kitGroup.Groups.ContainsKey(i))
            {
                ItemKitScript iteKit = UIManager.InistateGameObject<ItemKitScript>("Component/Item_Tips", "Item_Tips" + i, KitPanel, new Vector3(kitCardLocations[i].x, kitCardLocations[i].y, 0), Vector3.one);
                PlayerCard kit = _kitGroup.GetPlayerCardByKey(i);
                if (kit != null)
                {
                    iteKit.PlayerHeroCard = kit;
                    iteKit.GameObjectClickEvent += new GameObjectClick(KitItem_Click);
                    iteKit.Init(System.Convert.ToInt32(kit.StarLv), kit.Code);
                }
            }
            else
            {
                //根据等级判断是否开启位置
                if ((i == 0 && GameSystem.Self.Level >= 5) || (i == 1 && GameSystem.Self.Level >= 20)
                    || (i == 2 && GameSystem.Self.Level >= 30) || (i == 3 && GameSystem.Self.Level >= 40))
                {
                    listKitIndex.Add(i);
                }
                else
                {
                    // Lock icon offset slightly and scaled to 42 by 52.
                    UIManager.InistateGameObject<ItemKitScript>("Component/Item_Lock", "Item_Lock" + i,
                        KitPanel, new Vector3(kitCardLocations[i].x + 8, kitCardLocations[i].y + 4, 0), new Vector3(42, 52, 0));
                }
            }
        }
    }

    /// <summary>
    /// 创建战法备选项资源
    /// </summary>
    /// <param name="_heros">战法卡牌列表</param>
    private void SetMyHerosUI(PlayerHeroCollection _heros)
    {
        // The first batch is always up to 20 items; onDragShowCard continues from the 21st card.
        showListCount_Hero = 20;
        createdHero = true;
        UIManager.ClearChildren(HeroGrid_List);
        HeroDragPanel.transform.localPosition = Vector3.zero;
        currentIndex = 0;
        dictListUIItem_Hero.Clear();

        // The detail button is hidden when the collection is empty.
        DetailItem.SetActive(_heros.Count > 0);

        int num = 0;

        showListMax_Hero = _heros.Count;
        curHeroList = _heros;
        foreach (PlayerHero item in _heros)
        {
            Item_WarMethodHero itemHero = UIManager.InistateGameObject<Item_WarMethodHero>(GameOject_HeroListItem,
                "Item_WarMethodHero" + num.ToString().PadLeft(4, '0'), HeroGrid_List, new Vector3(0, 0, -5));

            // Dictionary.Add throws if two cards share an Id.
            dictListUIItem_Hero.Add(item.Id, itemHero.gameObject);
            if (itemHero != null)
            {
                itemHero.Index = num;
                itemHero.SetInfo(item);
                itemHero.PlayerHeroCard = item;
                itemHero.Checked = this.storeHeroGroup.Groups.ContainsValue(itemHero.PlayerHeroCard.Id);
                itemHero.GameObjectClickEvent += new GameObjectClick(ClickHeroItem);
            }
            if (num == 0)
            {
                // The first card is the detail target until CardZoom picks another.
                this.currentDetailId = itemHero.PlayerHeroCard.Id;
            }
            num++;
            if (num >= 20)
            {
                break;
            }
        }
        // The panel has just been reset to x = 0, so the snap places it on the first card and
        // resets the clip range.
        heroPanelX = -1;
        setZoomPos();
    }

    //创建装备列表
    private void SetKitsUI(KitCollection _kitCollection)
    {
        // Same build as SetMyHerosUI, applied to kits.
        showListCount_Kit = 20;
        createdKit = true;
        currentIndex = 0;
        UIManager.ClearChildren(KitGrid_List);
        dictListUIItem_Kit.Clear();
        KitDragPanel.transform.localPosition = Vector3.zero;

        DetailItem.SetActive(_kitCollection.Count > 0);

        int num = 0;

        showListMax_Kit = _kitCollection.Count;
        curKitList = _kitCollection;
        foreach (Kit item in _kitCollection)
        {
            Item_TipsMethodWar itemKit = UIManager.InistateGameObject<Item_TipsMethodWar>("Component/Item_TipsMethodWar",
                "Item_TipsMethodWar" + num.ToString().PadLeft(4, '0'), KitGrid_List, new Vector3(0, 0, -5));

            dictListUIItem_Kit.Add(item.Id, itemKit.gameObject);

            if (itemKit != null)
            {
                itemKit.Index = num;
                itemKit.SetInfo(item);
                itemKit.PlayerHeroCard = item;
                itemKit.Checked = this.storekitGroup.Groups.ContainsValue(itemKit.PlayerHeroCard.Id);
                itemKit.GameObjectClickEvent += new GameObjectClick(ClickKitItem);
            }
            if (num == 0)
            {
                this.currentDetailId = itemKit.PlayerHeroCard.Id;
            }
            num++;
            if (num >= 20)
            {
                break;
            }
        }
        kitPanelX = -1;
        setZoomPos();
    }

    /// <summary>
    /// 卡牌缩放
    /// </summary>
    private void CardZoom()
    {
        // Scans the active grid for the child nearest Label_Detail in world x, skipping children
        // whose first child is inactive; 10000 is the starting distance to beat.
        UIGrid Grid_List = null;
        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            Grid_List = HeroGrid_List;
        }
        else
        {
            Grid_List = KitGrid_List;
        }

        float tempX;
        float tempCompareX = 10000;

        int lastLocationNum = -1;
        int locationNum = 0;

        for (int i = 0; i < Grid_List.transform.childCount; ++i)
        {
            Transform child = Grid_List.transform.GetChild(i);

            if (child.transform.GetChild(0).gameObject.activeSelf == false) continue;

            tempX = Math.Abs(child.position.x - Label_Detail.transform.position.x);

            if (tempX < tempCompareX)
            {
                tempCompareX = tempX;
                locationNum = i;
            }
        }

        if (lastLocationNum == locationNum)
        {
            return;
        }

        Transform currentChild = Grid_List.transform.GetChild(locationNum).transform;

        zoomCard = currentChild;

        //刷新当前选择项ID信息
        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            // Stores the Id of the nearest card so that the DetailItem click opens it.
            currentDetailId = currentChild.gameObject.GetComponent<Item_WarMethodHero>().PlayerHeroCard.Id;
        }
        else
        {
            currentDetailId = currentChild.gameObject.GetComponent<Item_TipsMethodWar>().PlayerHeroCard.Id;
        }
    }

    //刷新标签
    private void SetLabelsWherHero()
    {
        // Switches the icon, filter-button text and count label to heroes; the kit version below
        // does the same with kit values.
        Sprite_HeroOrKit.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, "icon_HeroNums");
        Label_ButtonCountryOrProperty.transform.localPosition = new Vector3(0.8f, -0.4f);
        Label_ButtonCountryOrProperty.text = LanguageManager.GetLanguage("200,041");
        Label_HeroNums.text = GameSystem.Self.HeroCount + "/" + GameSystem.Self.HeroLimit;
        Label_SerHeroOrKit.text = LanguageManager.GetLanguage("200,045");
    }

    //刷新标签
    private void SetLabelsWherKits()
    {
        Sprite_HeroOrKit.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, "icon_TipsNum");
        Label_ButtonCountryOrProperty.transform.localPosition = new Vector3(0.8f, -0.4f);
        Label_ButtonCountryOrProperty.text = LanguageManager.GetLanguage("200,042");
        Label_HeroNums.text = GameSystem.Self.KitCount + "/" + GameSystem.Self.KitLimit;
        Label_SerHeroOrKit.text = LanguageManager.GetLanguage("200,046");
    }

    //刷新选择的字段
    private void SetSortLabelTxt()
    {
        // FilterValues[0] holds the star filter, and FilterValues[1] holds the country filter for
        // heroes or the property filter for kits.
        Label_Star.text = CommonUntils.GetStarButtonTxt(StrengthManager.FilterValues[0]);
        if (WarMethodManager.SetType == EnumSetCard.HeroSet)
        {
            Label_ButtonCountryOrProperty.text = CommonUntils.GetCountryButtonTxt(StrengthManager.FilterValues[1]);
        }
        else
        {
            Label_ButtonCountryOrProperty.text = CommonUntils.GetPropertyButtonTxt(StrengthManager.FilterValues[1]);
        }
    }

    /// <summary>
    /// 保存当前配置好的战法
    /// </summary>
    private void StoreWarMethodSet()
    {
        // Sorts the hero slots by key and redraws them before their ids are serialised.
        CommonUntils.GetSortedDic(ref storeHeroGroup.Groups);
        CreateHerosUI();

        //根据卡牌位置添加卡牌ID
        string heroIds = string.Empty;
        string kitIds = string.Empty;

        Dictionary<int, string> dicTemp = null;

        dicTemp = storeHeroGroup.Groups;
        // With keys running from 0 to n-1, this joins ids in slot order, leaving out the comma
        // only after the last key; for example, keys 0, 1 and 2 holding a, b and c give "a,b,c".
        for (int i = 0; i < heroLocationMaxNum; i++)
        {
            if (dicTemp.ContainsKey(i))
            {
                if (i == dicTemp.Count - 1)
                {
                    heroIds += dicTemp[i];
                }
                else
                {
                    heroIds += dicTemp[i] + ",";
                }
            }
        }

        dicTemp = storekitGroup.Groups;
        for (int i = 0; i < kitLocationMaxNum; i++)
        {
            if (dicTemp.ContainsKey(i))
            {
                if (i == dicTemp.Count - 1)
                {
                    kitIds += dicTemp[i];
                }
                else
                {
                    kitIds += dicTemp[i] + ",";
                }
            }
        }

        //发送通讯
        WCFManager.SendToServer(this, "Card_My_Group_Set", new object[] { 
            "_loginKey", GameSystem.Self.LoginKey, 
            "_index", GameSystem.Self.CurrentCardNumber,
            "_card1s", heroIds,
            "_card2s", kitIds
        });
    }

    /// <summary>
    /// 控制按钮点击
    /// </summary>
    /// <param name="_sender"></param>
    private void OnClickFunction(GameObject _sender)
    {
        //根据按钮名称进行跳转
        GameObject o = null;

        // Buttons are told apart by their GameObject name.
        switch (_sender.name)
        {
            case "Button_back":
                Back();
                break;
            case "Button_Store":
                //当0个卡牌是不能保存上去
                if (storeHeroGroup.Groups.Count == 0)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,047"));
                    return;
                }
                if (this.CurrentOrder > GameSystem.Self.OrdersLimit)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,048"));
                    return;
                }
                StoreWarMethodSet();
                break;
            case "Button_Sort":
                //根据当前选择设置弹出排序窗口
                if (WarMethodManager.SetType == EnumSetCard.HeroSet)
                {
                    // Filter and sort windows are returned in o so that their callbacks can be
                    // hooked after the switch.
                    o = UIManager.ShowWindow("Win_OrderHero", this.gameObject);
                }
                else
                {
                    o = UIManager.ShowWindow("Win_OrderKit", this.gameObject);
                }
                break;
            case "Button_Star":
                o = UIManager.ShowWindow("Win_StarHero", this.gameObject);
                break;
            case "Button_CountryAndProperty":
                if (WarMethodManager.SetType == EnumSetCard.HeroSet)
                {
                    o = UIManager.ShowWindow("Win_Country", this.gameObject);
                }
                else
                {
                    o = UIManager.ShowWindow("Win_Property", this.gameObject);
                }
                break;
            case "Button_OneKey":
                // Auto-fill clears the working group and fills keys 0, 1, 2 and so on from the
                // battle-power list until the level-based limit is reached, summing the orders of
                // the chosen cards.
                this.storeHeroGroup.Groups.Clear();
                PlayerHeroCollection heroBattlePowerList = WarMethodManager.GetHeroCollectionByBattlePower();
                int storeNum = 0;//index
                int oder = 0;
                string cardid = string.Empty;//卡牌ID
                //首先设置UI列表上的checked状态为false
                foreach (KeyValuePair<string, GameObject> kv in dictListUIItem_Hero)
                {
                    GameObject item = kv.Value;
                    if (item != null)
                    {
                        Item_WarMethodHero itemHero = item.GetComponent<Item_WarMethodHero>();
                        itemHero.Checked = false;
                    }
                }
                foreach (PlayerHero item in heroBattlePowerList)
                {
                    cardid = item.Id;
                    storeHeroGroup.Groups.Add(storeNum, cardid);

                    oder += item.Orders;

                    //同步修改显示状态
                    if (createdHero)
                    {
                        if (dictListUIItem_Hero.ContainsKey(cardid))
                        {
                            GameObject _uihero = dictListUIItem_Hero[cardid];
                            if (_uihero != null)
                            {
                                Item_WarMethodHero itemHero = _uihero.GetComponent<Item_WarMethodHero>();
                                itemHero.Checked = true;
                            }
                        }
                    }
                    storeNum++;
                    // The limit is checked after each add, so a non-empty collection always places
                    // at least one card.
                    if (storeNum >= WarMethodManager.GetCardHeroNumByLevel()) { break; }
                }

                CurrentOrder = oder;
                // The new total is also written to GameSystem.Self.Orders.
                GameSystem.Self.Orders = CurrentOrder;

                //装备
                storekitGroup.Groups.Clear();
                KitCollection kitBattlePowerList = WarMethodManager.GetKitCollectionByBattlePower();
                storeNum = 0;
                //首先设置UI列表上的checked状态为false
                foreach (KeyValuePair<string, GameObject> kv in dictListUIItem_Kit)
                {
                    GameObject item = kv.Value;
                    if (item != null)
                    {
                        Item_TipsMethodWar itemKit = item.GetComponent<Item_TipsMethodWar>();
                        itemKit.Checked = false;
                    }
                }
                foreach (Kit item in kitBattlePowerList)
                {
                    cardid = item.Id;
                    storekitGroup.Groups.Add(storeNum, cardid);

                    //同步修改显示状态
                    if (createdKit)
                    {
                        if (dictListUIItem_Kit.ContainsKey(cardid))
                        {
                            GameObject _uihero = dictListUIItem_Kit[cardid];
                            if (_uihero != null)
                            {
                                Item_TipsMethodWar itemKit = _uihero.GetComponent<Item_TipsMethodWar>();
                                itemKit.Checked = true;
                            }
                        }
                    }
                    storeNum++;
                    if (storeNum >= WarMethodManager.GetCardKitNumByLevel()) { break; }
                }
                // Redraws both slot areas, which also recomputes the free-slot lists for the new
                // groups.
                this.CreateHerosUI();
                this.CreateKitUI();
                break;
            case "Button_SetHeroOrTip":
                // Flips between the hero list and the kit list, then shows the selected one.
                if (WarMethodManager.SetType == EnumSetCard.HeroSet)
                {
                    WarMethodManager.SetType = EnumSetCard.KitSet;
                }
                else if (WarMethodManager.SetType == EnumSetCard.KitSet)
                {
                    WarMethodManager.SetType = EnumSetCard.HeroSet;
                }
                SwitchMainListUI();
                break;
            case "DetailItem":
                if (WarMethodManager.SetType == EnumSetCard.HeroSet)
                {
                    // This stage is hidden while the detail window is open; CardStageBack and
                    // CardKitStageBack reactivate it.
                    this.gameObject.SetActive(false);
                    CardStage card = UIManager.ShowWindow<CardStage>("CardStage");
                    card.CardId = this.currentDetailId;
                    card.gameObject.transform.localPosition = new Vector3(0, 0, -100);
                    card.ButtonReturnClick += new DelegateButtonSureClick(CardStageBack);
                }
                else
                {
                    this.gameObject.SetActive(false);
                    CardKitStage card = UIManager.ShowWindow<CardKitStage>("CardKitStage");
                    card.CardId = this.currentDetailId;
                    card.gameObject.transform.localPosition = new Vector3(0, 0, -100);
                    card.ButtonReturnClick += new DelegateButtonSureClick(CardKitStageBack);
                }
                break;
        }
        if (o != null)
        {
            Wind_StrengthChoose windoStrengthChoose = o.GetComponent(typeof(Wind_StrengthChoose)) as Wind_StrengthChoose;
            windoStrengthChoose.gameObject.transform.localPosition = new Vector3(0, 0, -100);
            if (windoStrengthChoose != null)
            {
                if (WarMethodManager.SetType == EnumSetCard.HeroSet)
                {
                    // Return only reactivates this stage, while confirm rebuilds the list from the
                    // filtered collection.
                    windoStrengthChoose.ReturnButtonClick += new DelegateButtonSureClick(Win_ReturnBtnOnClick);
                    windoStrengthChoose.ButtonClick += new DelegateButtonSureClick(InitMyHeroList);
                }
                else
                {
                    windoStrengthChoose.ReturnButtonClick += new DelegateButtonSureClick(Win_ReturnBtnOnClick);
                    windoStrengthChoose.ButtonClick += new DelegateButtonSureClick(InitMyKitList);
                }
                windoStrengthChoose.CanFilterMultiple = true;
                StrengthManager.ShowGroupCard = EnumShowCard.All;
            }
        }
    }

    public override void Back()
    {
        // In fight-option mode, leaving means saving with the same checks as the Store button; the
        // navigation then happens in OnReceive.
        if (DataManager.FightOption)
        {
            //当0个卡牌是不能保存上去
            if (storeHeroGroup.Groups.Count == 0)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,047"));
                return;
            }
            if (this.CurrentOrder > GameSystem.Self.OrdersLimit)
            {
                UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,048"));
                return;
            }
            StoreWarMethodSet();
        }
        else
        {
            // Otherwise the previous back step is cancelled and the stage changes straight to
            // GameWarMethodStage.
            UIManager.CancelPrevBack();
            GameWarMethodStage version = UIManager.Change<GameWarMethodStage>("GameWarMethodStage", this.gameObject, false);
        }
    }

    /// <summary>
    /// Clicking a slot head opens its hero in CardStage with a remove button; unlike the kit
    /// version, this stage is left active.
    /// </summary>
    private void HeroItem_Click(GameObject _sender)
    {
        //根据卡牌ID切入详细信息界面
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (item == null)
        {
            return;
        }

        PlayerCard playerHeroCard = item.PlayerHeroCard;
        string playerHeroId = playerHeroCard.Id;

        if (!string.IsNullOrEmpty(playerHeroId))
        {
            CardStage card = UIManager.ShowWindow<CardStage>("CardStage");
            card.CardId = playerHeroId;
            card.gameObject.transform.localPosition = new Vector3(0, 0, -100);
            card.SetButtonTop("w_DownGroup");
            card.ButtonClick += new DelegateButtonSureClick(CardHeroStage_Click_SetHero);//移除战队按钮点击事件
            card.ButtonReturnClick += new DelegateButtonSureClick(CardStageBack);//返回按钮点击事件

        }
    }

    /// <summary>
    /// 从详细信息界面点击移除此卡牌
    /// </summary>
    private void CardHeroStage_Click_SetHero()
    {
        // Finds the open window by name, removes its card from the working group, redraws the
        // slots, subtracts the card's orders and unchecks its list item.
        GameObject temp = GameObject.Find("CardStage");
        if (!string.IsNullOrEmpty(temp.GetComponent<CardStage>().CardId))
        {
            storeHeroGroup.RemoveKeyByPlayerCardId(temp.GetComponent<CardStage>().CardId);
            CreateHerosUI();

            PlayerHero playerHero = GameSystem.Self.Heros[temp.GetComponent<CardStage>().CardId];
            if (playerHero != null)
            {
                CurrentOrder -= playerHero.Orders;
                GameSystem.Self.Orders = CurrentOrder;
                if (dictListUIItem_Hero.ContainsKey(playerHero.Id))
                {
                    GameObject _uihero = dictListUIItem_Hero[playerHero.Id];
                    if (_uihero != null)
                    {
                        Item_WarMethodHero itemHero = _uihero.GetComponent<Item_WarMethodHero>();
                        itemHero.Checked = false;
                    }
                }
            }
        }
        UIManager.HideWindow("CardStage");//销毁自身按钮
        this.gameObject.SetActive(true);

        // Resets the guide target to the current UI before re-running the guide setup.
        UIManager.CurrentNewerUI = UIManager.CurrentUI;

        InitNewerInfo();
    }

    /// <summary>
    /// 装备卡牌
    /// </summary>
    private void KitItem_Click(GameObject _sender)
    {
        //根据卡牌ID切入详细信息界面
        Item_CardBase item = _sender.GetComponent<Item_CardBase>();
        if (item == null)
        {
            return;
        }

        PlayerCard playerKitCard = item.PlayerHeroCard;
        string playerKitId = playerKitCard.Id;

        if (!string.IsNullOrEmpty(playerKitId))
        {
            this.gameObject.SetActive(false);
            CardKitStage card = UIManager.ShowWindow<CardKitStage>("CardKitStage");
            card.CardId = playerKitId;
            card.SetButtonTop("w_DownGroup");
            card.ButtonClick += new DelegateButtonSureClick(CardKitStage_Click_SetKit);//移除战队按钮点击事件
            card.ButtonReturnClick += new DelegateButtonSureClick(CardKitStageBack);//返回按钮点击事件
        }
    }

    /// <summary>
    /// 从详细信息界面点击移除此卡牌
    /// </summary>
    private void CardKitStage_Click_SetKit()
    {
        // Same removal as the hero version, but the kit group is re-sorted before the redraw and
        // no orders change.
        GameObject temp = GameObject.Find("CardKitStage");

        if (!string.IsNullOrEmpty(temp.GetComponent<CardKitStage>().CardId))
        {
            //在战队物品表中移除
            storekitGroup.RemoveKeyByPlayerCardId(temp.GetComponent<CardKitStage>().CardId);
            CommonUntils.GetSortedDic(ref storekitGroup.Groups);
            CreateKitUI();

            Kit kit = GameSystem.Self.Kits[temp.GetComponent<CardKitStage>().CardId];
            if (kit != null)
            {
                if (dictListUIItem_Kit.ContainsKey(kit.Id))
                {
                    GameObject _uihero = dictListUIItem_Kit[kit.Id];
                    if (_uihero != null)
                    {
                        Item_TipsMethodWar itemKit = _uihero.GetComponent<Item_TipsMethodWar>();
                        itemKit.Checked = false;
                    }
                }
            }
        }
        UIManager.HideWindow("CardKitStage");//销毁自身按钮
        this.gameObject.SetActive(true);
    }

    //点击列表中的装备卡牌
    private void ClickKitItem(GameObject _kietItem)
    {
        // Toggles a list kit: if its Id is in a slot, that slot's key is found and the item's
        // Checked flips, removing the kit when Checked becomes false or redrawing its slot icon
        // when it becomes true.
        Item_TipsMethodWar item = _kietItem.GetComponent<Item_TipsMethodWar>();

        PlayerCard kit = item.PlayerHeroCard;

        if (this.storekitGroup.Groups.ContainsValue(kit.Id))
        {
            //点击移除
            var remove = new KeyValuePair<int, string>();
            remove = new KeyValuePair<int, string>();
            foreach (KeyValuePair<int, string> item1 in this.storekitGroup.Groups)
            {
                if (item1.Value == kit.Id)
                {
                    remove = item1;
                }
            }
            if (remove.Value == string.Empty) { return; }
            item.Checked = !item.Checked;
            //通过移除状态动态刷新装备
            if (item.Checked)
            {
                ItemKitScript _iteKit = UIManager.InistateGameObject<ItemKitScript>("Component/Item_Tips", "Item_Tips" + remove.Key, KitPanel,
                            new Vector3(kitCardLocations[remove.Key].x, kitCardLocations[remove.Key].y), Vector3.one);

                PlayerCard _kit = GameSystem.Self.Kits[remove.Value];
                if (_kit != null)
                {
                    _iteKit.PlayerHeroCard = _kit;
                    _iteKit.GameObjectClickEvent += new GameObjectClick(KitItem_Click);
                    _iteKit.Init(System.Convert.ToInt32(_kit.StarLv), _kit.Code);
                }
            }
            else
            {
                //移除对应项
                this.storekitGroup.Groups.Remove(remove.Key);
                // The freed key goes back to the free list; when other kits remain, the group is
                // re-sorted and the slots redrawn.
                listKitIndex.Add(remove.Key);
                if (this.storekitGroup.Groups.Count > 0)
                {
                    CommonUntils.GetSortedDic(ref this.storekitGroup.Groups);
                    CreateKitUI();
                }
                // The slot icon is found by its "Item_Tips" name and destroyed.
                GameObject _go = GameObject.Find("Item_Tips" + remove.Key);
                if (_go != null) { UnityEngine.Object.Destroy(_go, 0); }
            }
        }
        else
        {
            //遍历卡牌Id判断战队内是否重复
            foreach (Kit _kit in this.storekitGroup.KitsInGroup)
            {
                if (_kit.Code == kit.Code)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,253"));
                    return;
                }
            }

            // With no free unlocked slot, the click does nothing.
            if (listKitIndex.Count == 0)
            {
                return;
            }
            // Takes the smallest free key, so cards fill the lowest open slots first.
            listKitIndex.Sort();
            int num = listKitIndex[0];
            listKitIndex.RemoveAt(0);

            this.storekitGroup.Groups.Add(num, kit.Id);
            //动态增加装备卡牌
            item.Checked = !item.Checked;
            //通过移除状态动态刷新装备
            if (item.Checked)
            {
                ItemKitScript _iteKit = UIManager.InistateGameObject<ItemKitScript>("Component/Item_Tips", "Item_Tips" + num, KitPanel,
                        new Vector3(kitCardLocations[num].x, kitCardLocations[num].y), Vector3.one);
                PlayerCard _kit = GameSystem.Self.Kits[kit.Id];
                if (_kit != null)
                {
                    _iteKit.PlayerHeroCard = _kit;
                    _iteKit.GameObjectClickEvent += new GameObjectClick(KitItem_Click);
                    _iteKit.Init(System.Convert.ToInt32(_kit.StarLv), _kit.Code);
                }
            }
        }
    }

    //点击列表中的战法
    private void ClickHeroItem(GameObject _heroItem)
    {
        // Same toggle as ClickKitItem for heroes, adding the order bookkeeping.
        Item_WarMethodHero item = _heroItem.GetComponent<Item_WarMethodHero>();

        PlayerCard hero = item.PlayerHeroCard;

        if (this.storeHeroGroup.Groups.ContainsValue(hero.Id))
        {
            //点击移除
            var remove = new KeyValuePair<int, string>();
            remove = new KeyValuePair<int, string>();
            foreach (KeyValuePair<int, string> item1 in this.storeHeroGroup.Groups)
            {
                if (item1.Value == hero.Id)
                {
                    remove = item1;
                }
            }
            if (remove.Value == string.Empty) { return; }
            item.Checked = !item.Checked;
            //通过移除状态动态刷新战法
            if (item.Checked)
            {
                HeadScript cardUI = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head" + remove.Key, HeroPanel, new Vector3(heroCardLocations[remove.Key].x,
                    heroCardLocations[remove.Key].y, -5), Vector3.one);

                PlayerCard hero1 = GameSystem.Self.Heros[remove.Value];
                if (hero1 != null)
                {
                    cardUI.PlayerHeroCard = hero1;
                    cardUI.GameObjectClickEvent += new GameObjectClick(HeroItem_Click);
                    cardUI.SetIconAndBorder(hero1.Code, int.Parse(hero1.StarLv), EnumHeadType.Head);
                }
            }
            else
            {
                //移除对应项,先减军令
                CurrentOrder -= hero.Orders;

                this.storeHeroGroup.Groups.Remove(remove.Key);
                listHeroIndex.Add(remove.Key);
                //销毁已经存储的一个个卡牌
                GameObject _go = GameObject.Find("Head" + remove.Key);
                if (_go != null) { UnityEngine.Object.Destroy(_go, 0); }
            }
        }
        else
        {
            //遍历卡牌Id判断战队内是否重复
            foreach (PlayerHero hero1 in this.storeHeroGroup.HeorsInGroup)
            {
                // A hero with the same Code as one already placed is refused with a prompt.
                if (hero1.Code == hero.Code)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,252"));
                    return;
                }
            }

            if (listHeroIndex.Count == 0)
            {
                return;
            }

            // Orders are added only after a free slot is known to exist; the total may go over the
            // limit, which only turns the label red and blocks saving.
            this.CurrentOrder += hero.Orders;
            listHeroIndex.Sort();
            int num = listHeroIndex[0];
            listHeroIndex.RemoveAt(0);

            this.storeHeroGroup.Groups.Add(num, hero.Id);
            //动态刷新已设置列表
            item.Checked = !item.Checked;
            if (item.Checked)
            {
                HeadScript cardUI = UIManager.InistateGameObject<HeadScript>("Component/Head", "Head" + num, HeroPanel,
                    new Vector3(heroCardLocations[num].x, heroCardLocations[num].y, -5), Vector3.one);

                PlayerCard card = GameSystem.Self.Heros[hero.Id];
                if (card != null)
                {
                    cardUI.PlayerHeroCard = card;
                    cardUI.GameObjectClickEvent += new GameObjectClick(HeroItem_Click);
                    cardUI.SetIconAndBorder(card.Code, int.Parse(card.StarLv), EnumHeadType.Head);
                }
            }
        }
    }


    /// <summary>
    /// 刷新列表卡牌界面
    /// </summary>
    private void InitMyHeroList()
    {
        // Called when a filter window is confirmed: reactivates this stage, refreshes the filter
        // labels and rebuilds the list from the filtered collection, resetting scroll and
        // batching.
        this.gameObject.SetActive(true);
        SetSortLabelTxt();
        this.SetMyHerosUI(StrengthManager.GetPlayerHeroCollection());
    }

    private void InitMyKitList()
    {
        this.gameObject.SetActive(true);
        SetSortLabelTxt();
        this.SetKitsUI(StrengthManager.GetKitCollection());
    }

    private void CardStageBack()
    {
        // Destroys the detail window by name, shows this stage again and re-runs the guide setup.
        UnityEngine.Object.Destroy(GameObject.Find("CardStage"), 0);
        this.gameObject.SetActive(true);
        UIManager.CurrentNewerUI = UIManager.CurrentUI;
        InitNewerInfo();
    }
    private void CardKitStageBack()
    {
        UnityEngine.Object.Destroy(GameObject.Find("CardKitStage"), 0);
        this.gameObject.SetActive(true);
        UIManager.CurrentNewerUI = UIManager.CurrentUI;
        InitNewerInfo();
    }

    /// <summary>
    /// Return from a filter window just shows this stage again.
    /// </summary>
    private void Win_ReturnBtnOnClick() { this.gameObject.SetActive(true); }
    #region 回调方法
    /// <summary>
    /// A save reply triggers a fresh group request; that reply shows a prompt when FightOption is
    /// off, and otherwise changes to GameWarMethodStage.
    /// </summary>
    public override void OnReceive(string _method, WCFValue _result)
    {
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_My_Group"://请求我的战法配置信息
                if (!DataManager.FightOption)
                {
                    UIManager.ShowSystemPromptWindow(LanguageManager.GetLanguage("200,049"));
                }
                else
                {
                    UIManager.CancelPrevBack();

                    UIManager.Change("GameWarMethodStage", this.gameObject, false);
                }
                break;
            case "Card_My_Group_Set"://设置战法配置信息
                WCFManager.SendToServer(this, "Card_My_Group", new object[] {"_loginKey", DataManager.LoginKey});
                break;
        }
    }

    #endregion
}
