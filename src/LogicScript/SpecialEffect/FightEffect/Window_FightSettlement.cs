/*
 * Shows the end-of-fight settlement: win or lose state, star rating or pass condition, gold
 * prizes, and dropped cards, hero souls and shards. A caller fills GoldPrize, CardPrize and
 * ResultOfFight and then calls one of the End overloads. End sets the textures and star effects
 * and, through InitDragPanel, builds the gold row. It then either builds the drop list at once or
 * first asks the server for card details and builds the list in OnReceive. Update adds the drop
 * items one at a time, and a click on the mask or panel first hurries that reveal and then closes
 * the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class Window_FightSettlement : StageBase
{
    public GameObject Obj_Mask;
    public UILabel Label_Close;
    public UILabel Label_SmallTips;
    public UITexture Texture_OneStar;
    public UITexture Texture_ThreeStar;
    public UITexture Texture_TwoStar;
    public GameObject Obj_Stars;
    public UIDraggablePanel Panel;
    public GameObject Obj_FightAward;
    public GameObject Panel_Gold;
    public UITexture Texture_BgFightAward;
    public UITexture Texture_TitleFightAward;
    public GameObject Obj_GetZhanli;
    public UIGrid Grid;
    public UITexture Texture_BgHuodezhanli;
    public UITexture Texture_TitleHuodezhanli;
    public GameObject Obj_PassCondition;
    public UILabel Label_Content;
    public UITexture Texture_BgPassCondition;
    public UITexture Texture_PassState;
    public UITexture Texture_TitlePassCondition;
    public UITexture Texture_Title;
    public UITexture Texture_WinState;
    public UISprite Sprite_TopBg;
    public UISprite Sprite_TopBtm;
    public GameObject Obj_Anchor;
    public GameObject Obj_AnimationLine;
    public GameObject Obj_AnimationCircle;
    public GameObject Obj_MainPanel;
    /// <summary>
    /// Supplies the hero soul and shard drops that are added after the card prizes. When it is
    /// null, only cards are listed.
    /// </summary>
    public GameFightResult ResultOfFight;
    private bool isShowPassCondition = false;
    /// <summary>
    /// index and count drive the staged reveal: count is the number of drops to show and index is
    /// how many have been created. Update stops once the two match.
    /// </summary>
    private int index = 0;
    private int count = 0;
    /// <summary>
    /// True while drops are still being revealed at the slow pace. The first click only clears it,
    /// so the remaining items appear at once instead of the window closing.
    /// </summary>
    private bool IsFirstOnClick;
    private float cd;
    private bool isCompleteCurrentRound;
    public SystemGoldPrizeCollection GoldPrize = new SystemGoldPrizeCollection(1);
    public SystemCardPizeCollection CardPrize = new SystemCardPizeCollection(1);
    /// <summary>
    /// Slots for the gold prize items, two columns on two rows, filled in order by
    /// CreateGoldPrizes.
    /// </summary>
    private Vector3[] goldPositions = new Vector3[] { new Vector3(11f, -45f), new Vector3(234f, -45f), new Vector3(11f, -100f), new Vector3(234f, -100f) };
    private ItemPropCollection listProps = new ItemPropCollection();
    private bool isRoundEnd = true;
    /// <summary>
    /// Selects which star receives the earned-star effect. End sets it from the map level's stored
    /// Complete value.
    /// </summary>
    private int completeLev = -1;

    public event DelegateButtonSureClick ButtonClick;
    void Start()
    {
        // The mask's collider stays off for the first second, so clicks in that time cannot close
        // the window.
        Obj_Mask.GetComponent<BoxCollider>().enabled = false;
        Invoke("SetCanClick", 1f);
        Init();
    }

    private void SetCanClick()
    {
        Obj_Mask.GetComponent<BoxCollider>().enabled = true;
    }

    public override void Init() 
    {
        if (LanguageManager.IsKorea)
        {
            Texture_OneStar.MakePixelPerfect();
            Texture_ThreeStar.MakePixelPerfect();
            Texture_TwoStar.MakePixelPerfect();
            Texture_BgFightAward.MakePixelPerfect();
            Texture_TitleFightAward.MakePixelPerfect();
            Texture_BgHuodezhanli.MakePixelPerfect();
            Texture_TitleHuodezhanli.MakePixelPerfect();
            Texture_BgPassCondition.MakePixelPerfect();
            Texture_PassState.MakePixelPerfect();
            Texture_TitlePassCondition.MakePixelPerfect();
            Texture_Title.MakePixelPerfect();
            Texture_WinState.MakePixelPerfect();
        }

        Label_Close.text = LanguageManager.GetLanguage("000,006");
        Label_SmallTips.text = LanguageManager.GetLanguage("000,010") + CommonUntils.RandomGetSmallTips();
    }

    void Update()
    {
        // Once all drops are created this also clears IsFirstOnClick, so the next click closes the
        // window instead of being swallowed.
        if (index == count)
        {
            if (IsFirstOnClick)
                IsFirstOnClick = false;
            return;
        }
        // In slow mode one item appears every 0.5 seconds, so six drops take about three seconds.
        // After a click clears IsFirstOnClick, one item appears per frame.
        if (IsFirstOnClick)
        {
            cd += Time.deltaTime;
            if (cd >= 0.5)
            {
                cd = 0;
                CreateItemOneByOne();
            }
        }
        else
        {
            cd = 0;
            CreateItemOneByOne();
        }
    }

    //播放动画
    private void PlayAnimation()
    {
        Obj_AnimationLine =  UIManager.InistateGameObject("effect/Animation_WinResultLine", "AnimationLine", Obj_MainPanel, new Vector3(-324.8771f, -288f, -36f), new Vector3(135.2752f, 136.7821f, 320));
        Obj_AnimationCircle = Obj_AnimationLine = UIManager.InistateGameObject("effect/Animation_WinResultCircle", "AnimatioCircle", Obj_MainPanel, new Vector3(-315.15f, -23.94848f, -2.399994f), Vector3.one * 320);
    }

    //播放按星评估的星星动画
    private void StarAnimation()
    {
        Vector3 v3 = Vector3.one;
        // The z offset of 3 sets the effect at a different depth from the star texture it covers.
        Vector3 offset = new Vector3(0, 0, 3f);
        Quaternion rotation = new Quaternion();
        // completeLev holds the number of stars earned before, so the effect lands on the next
        // star: 0 targets the first, 1 the second, and 2 or more the third. For example, a level
        // stored with 1 star whose condition is met animates the second star.
        if (completeLev == 0)
        {
            v3 = Texture_OneStar.gameObject.transform.localPosition - offset;
            rotation = Texture_OneStar.transform.localRotation;
        }
        else if (completeLev == 1)
        {
            v3 = Texture_TwoStar.gameObject.transform.localPosition - offset;
            rotation = Texture_TwoStar.transform.localRotation;
        }
        else
        {
            v3 = Texture_ThreeStar.gameObject.transform.localPosition - offset;
            rotation = Texture_ThreeStar.transform.localRotation;
        }
        GameObject go = UIManager.InistateGameObject("Component/Item_StarAnimation", "StarAnimation", Obj_Stars, v3, new Vector3(55f, 55f, 0));
        go.transform.localRotation = rotation;
    }

    //有结束按星评估的胜负结果
    public void End(bool _isWin, string _condition, bool _completeCondition)
    {
        // Both textures load by path from Resources, and MakePixelPerfect then sizes the widget to
        // the loaded texture.
        Texture_WinState.mainTexture = _isWin ? Resources.Load("Texture/icon/icon_shengli", typeof(Texture)) as Texture : Resources.Load("Texture/icon/icon_shibai", typeof(Texture)) as Texture;
        Texture_WinState.MakePixelPerfect();
        if (_isWin)
            Invoke("PlayAnimation", 0.4f);
        // A non-empty condition means the fight is rated by stars. An empty one, passed by the
        // single-argument End, hides the stars and the pass-condition box.
        if (_condition != string.Empty)
        {
            Obj_Stars.gameObject.SetActive(true);
            int star = 0;
            if (GameSystem.Self.mapLevels.CurrentMapLev != null)
            {
                // Complete must hold an integer string. With no current map level the count stays
                // 0 and every star shows the unearned texture.
                star = int.Parse(GameSystem.Self.mapLevels.CurrentMapLev.Complete);
            }
            Texture tex1 = Resources.Load("Texture/NewStar1", typeof(Texture)) as Texture;
            Texture tex2 = Resources.Load("Texture/NewStar2", typeof(Texture)) as Texture;

            // Earned stars use NewStar1 and the rest use NewStar2. For example, a star value of 2
            // gives NewStar1 to the first two stars and NewStar2 to the third.
            Texture_OneStar.mainTexture = star >= 1 ? tex1 : tex2;
            Texture_TwoStar.mainTexture = star >= 2 ? tex1 : tex2;
            Texture_ThreeStar.mainTexture = star >= 3 ? tex1 : tex2;

            Texture_OneStar.MakePixelPerfect();
            Texture_TwoStar.MakePixelPerfect();
            Texture_ThreeStar.MakePixelPerfect();

            if(_completeCondition)
            {
                completeLev = star;
                isCompleteCurrentRound = _completeCondition;
                // Waits 2 seconds so the star effect follows the result display.
                Invoke("StarAnimation", 2f);
            }

            Label_Content.text = _condition;
            Texture_PassState.mainTexture = TextureManager.GetTexture(EnumTextureType.Icon, _completeCondition ? "yidacheng" : "weidacheng");
        }
        else
        {
            Obj_Stars.gameObject.SetActive(false);
            Obj_PassCondition.SetActive(false);
            // Moves the gained-power block up into the space left by the hidden pass condition.
            Obj_GetZhanli.transform.localPosition = new Vector3(-172.7001f, 33f, -5f);
            // Elite fights show a single unearned middle star, and only a win plays its effect.
            if (FightStage.FightType == EnumFightType.Elite)
            {
                Texture_TwoStar.mainTexture = Resources.Load("Texture/NewStar2", typeof(Texture)) as Texture;
                Obj_Stars.gameObject.SetActive(true);
                Texture_OneStar.gameObject.SetActive(false);
                Texture_ThreeStar.gameObject.SetActive(false);

                if(_isWin)
                    Invoke("EliteStarAnimation", 2f);
            }
        }
        InitDragPanel();
    }
    
    private void EliteStarAnimation()
    {
        Vector3 v3 = Vector3.one;
        // Uses a z offset of 10 instead of the 3 used by StarAnimation.
        Vector3 offset = new Vector3(0, 0, 10f);
        Quaternion rotation = new Quaternion();
       
        v3 = Texture_TwoStar.gameObject.transform.localPosition - offset;
        rotation = Texture_TwoStar.transform.localRotation;
            
        GameObject go = UIManager.InistateGameObject("Component/Item_StarAnimation", "StarAnimation", Obj_Stars, v3, new Vector3(55f, 55f, 0));
        go.transform.localRotation = rotation;
    }

    //没有结束按星评估的胜负结果
    public void End(bool _isWin)
    {
        // isRoundEnd records that this result came without a star rating.
        isRoundEnd = false;
        End(_isWin, string.Empty, false);
    }

    private void InitDragPanel()
    {
        // With card prizes, the drop list waits for the server's card details, so CreateDropItems
        // runs from OnReceive. Without cards it runs at once.
        CreateGoldPrizes();
        //GetHeroCard
        if (CardPrize.Count > 0)
            CheckHerosGet();
        else
            CreateDropItems();
    }

    //显示奖励的金币
    private void CreateGoldPrizes()
    {
        Sprite_TopBg.gameObject.SetActive(GoldPrize.Count > 0);
        // The top background shows with at least one prize. The lower strip shows only from the
        // third prize on, when the second row of goldPositions is used.
        Sprite_TopBtm.gameObject.SetActive(GoldPrize.Count > 2);
        UIManager.ClearChildren(Panel_Gold);
        int index = 0;
        foreach (GoldPrize p in GoldPrize)
        {
            // The index picks the slot in goldPositions: 0 and 1 on the top row, 2 and 3 on the
            // second.
            Item_GetAward go = UIManager.InistateGameObject<Item_GetAward>("Component/Item_GetAward", "Item_GetAward" + index, Panel_Gold, goldPositions[index], Vector3.one);
            go.InitUI(p.Code, p.Amount.ToString());
            index++;
        }
    }

    //显示奖励的cards
    private void CreateDropItems()
    {
        listProps = new ItemPropCollection();
        ItemDropVO item = null;
        foreach (CardPrize card in CardPrize)
        {
            item = new ItemDropVO();
            item.Code = card.Code;
            item.Name = card.Name;
            // A code containing the substring "800" is treated as a soul card, and any other code
            // as a hero card.
            item.Type = card.Code.IndexOf("800") != -1 ? AwardTypeEnum.Soul : AwardTypeEnum.Hero;
            item.StarLev = card.Star;
            item.IsNew = card.IsNew;
            listProps.Add(item);
        }
        if (ResultOfFight != null)
        {
            if (ResultOfFight.HeroSoulCode != string.Empty)
            {
                listProps.Add(new ItemDropVO(AwardTypeEnum.HeroSoul,ResultOfFight.HeroSoulCode, ResultOfFight.HeroSoulName));
            }
            foreach (HeroShard hs in ResultOfFight.HeroShardList)
            {
                listProps.Add(new ItemDropVO(AwardTypeEnum.Props, hs.Code, hs.Name, hs.StarLev, hs.Num, hs.IsWuhun));

                // Each dropped shard raises the main city's new-item count by one.
                GameSystem.MainCityRefreshData.NewItem++; // 掉落碎片需要提示红点
            }
        }
        count = listProps.Count;
        // Setting count starts the reveal in Update. With no drops IsFirstOnClick stays false, so
        // the first click closes the window.
        IsFirstOnClick = count > 0;

    }

    private void CreateItemOneByOne()
    {
        if (index == count)
        {
            return;
        }
        // The grid is cleared only before the first item, so earlier children are removed before
        // the new list is built.
        if (index == 0)
        {
            UIManager.ClearChildren(Grid);
        }
        ItemDropVO item = listProps[index];
        // On every fourth item the panel moves up by half a cell height for each finished group of
        // four, and the clip centre moves down by the same amount. This keeps the visible area in
        // place while the content shifts. For example, at index 3 j is 1 and the offset is
        // cellHeight/2; at index 7 the offset is one full cell height.
        bool isMagic4 = (index + 1) % 4 == 0 ? true : false;
        int j = (index + 1) / 4;
        if (isMagic4)
        {
            float tempOffsetY = j * Grid.cellHeight / 2;
            Panel.transform.localPosition = new Vector3(72.7f, tempOffsetY);
            Panel.gameObject.GetComponent<UIPanel>().clipRange = new Vector4(8.2f, -12.6f - tempOffsetY, 577.7f, 460.1f);
        }
        Item_GetFightSpecial go = UIManager.InistateGameObject<Item_GetFightSpecial>("Component/Item_GetFightSpecial", CommonUntils.GetListItemNameByListCount("Item_GetFightSpecial", index + 1, count), Grid, Vector3.zero, Vector3.one);
        go.InitUI(item);
        index++;
        // repositionNow makes the grid lay out the newly added child.
        Grid.repositionNow = true;
    }

    public void CheckHerosGet()
    {
        SystemCardPizeCollection cardPizes = CardPrize;
        int count = cardPizes.Count;
        if (count > 0)
        {
            // Joins the prize ids with commas and no trailing comma; ids 5, 9 and 12 give
            // "5,9,12".
            string cardIds = string.Empty;
            int i = 0;
            CardPrize cardPrize;
            while (i < count)
            {
                cardPrize = cardPizes[i];
                if (i == count - 1)
                {
                    cardIds += cardPrize.Id;
                }
                else
                {
                    cardIds = cardIds + cardPrize.Id + ",";
                }
                i++;
            }
            if (cardIds != string.Empty)
            {
                // The mask blocks input until OnReceive destroys it when the server answers.
                GameMask.CreateMask();
                WCFManager.SentToCard_MyByIds(this, cardIds);
            }
        }

    }

    private void OnClickFunction(GameObject _sender)
    {
        switch (_sender.name)
        {
            case "Sprite_Mask":
            case "Panel":
                {
                    // While items are still being revealed, a click only switches to the fast pace
                    // and does not close the window.
                    if (IsFirstOnClick)
                    {
                        IsFirstOnClick = false;
                        return;
                    }
                    CloseWindow();
                }
                break;
            default:
                break;
        }
    }

    public override void OnReceive(string _method, WCFValue _result)
    {
        // Removes the mask created by CheckHerosGet first, whichever method answered.
        GameMask.DestoryMask();
        base.OnReceive(_method, _result);
        switch (_method)
        {
            case "Card_My":
                {
                    CreateDropItems();
                }
                break;
            default:
                break;
        }
    }

    private void CloseWindow()
    {
        // Unity's Destroy removes the objects at the end of the frame, so the callback below still
        // runs. Without a ButtonClick subscriber, the UI manager goes back a screen instead.
        Destroy(Obj_AnimationCircle, 0f);
        Destroy(Obj_AnimationLine, 0f);
        Destroy(gameObject, 0f);
        if (ButtonClick != null)
        {
            ButtonClick();
        }
        else
        {
            UIManager.Back();
        }
    }
}

public class ItemPropCollection : List<ItemDropVO>
{ }

/// <summary>
/// Describes one entry in the drop list shown by Item_GetFightSpecial. Each constructor sets only
/// its own fields, and Nums stays empty unless the six-argument constructor supplies a count.
/// </summary>
public class ItemDropVO
{
    public int SignPrizeType = 0;
    public AwardTypeEnum Type;//0_武魂，1_卡牌，2_碎片，3_装备
    public string Code;
    public string Name;
    public int StarLev;
    public string Nums = string.Empty;
    public bool IsNew;
    public bool IsWuhun;
	
    public ItemDropVO()
    { }
    public ItemDropVO(AwardTypeEnum _type, string _code, string _name, int _level, string _num, bool _isWuhun)
    {
        this.Type = _type;
        this.Code = _code;
        this.Name = _name;
        this.StarLev = _level;
        this.Nums = _num;
        this.IsWuhun = _isWuhun;
    }
    public ItemDropVO(AwardTypeEnum _type, string _code, string _name, int _level)
    {
        this.Type = _type;
        this.Code = _code;
        this.Name = _name;
        this.StarLev = _level;
    }
    public ItemDropVO(AwardTypeEnum _type, string _code, string _name)
    {
        this.Type = _type;
        this.Code = _code;
        this.Name = _name;
    }
}
