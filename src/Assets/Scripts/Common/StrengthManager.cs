/*
 * Holds, in static fields, the shared state of the card strengthening screens: the strengthen type
 * and choose mode, the selected target card or material cards, running totals for those materials,
 * and the sort and filter settings. SelectSingleHero and SelectMultipleHero keep the id strings,
 * per-kind counts and exp and price totals in step with the selected objects. RememberPreRecord
 * snapshots that selection and BackPreRecord restores it. Both branch on ChooseType, so it must
 * not change between the two calls. The Get...Collection methods take the player's cards from
 * GameSystem.Self, then sort on OrderValue and filter on level range, group membership and
 * FilterValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 强化(用于界面中添加以创建或编辑卡牌组合)时的一些公用数据
/// </summary>
public class StrengthManager
{
    /// <summary>
    /// 是否显示金币需求的标记
    /// </summary>
    public static bool ShowGoldNeed = false;

    /// <summary>
    /// Backing field for StrengthType; assigning through the property also updates
    /// CardComponentName and StrengthStageUrl, while writing this field directly would not.
    /// </summary>
    private static EnumStrengthType _strengthType = EnumStrengthType.HeroStrengthType;
    /// <summary>
    /// 强化的类型（英雄强化或者兵法强化）
    /// </summary>
    public static EnumStrengthType StrengthType
    {
        get { return StrengthManager._strengthType; }
        set 
        {
            // Only the card component name depends on the type here; both branches assign the same
            // stage name.
            if (value == EnumStrengthType.KitStrengthType)
            {
                StrengthManager.CardComponentName = "Item_TipsMethodWar";
                StrengthManager.StrengthStageUrl = "StrengthHeroStage";
            }
            else
            {
                StrengthManager.CardComponentName = "Item_WarMethodHero";
                StrengthManager.StrengthStageUrl = "StrengthHeroStage";
            }
            StrengthManager._strengthType = value; 
        }
    }
    /// <summary>
    /// 选择卡牌的方式（单卡或者多卡）
    /// </summary>
    public static EnumChooseCard ChooseType = EnumChooseCard.SingleCard;

    /// <summary>
    /// 已选择的单卡id
    /// </summary>
    public static string CardSingleSelected = string.Empty;
    /// <summary>
    /// 所有已选择卡组卡牌id
    /// </summary>
    public static string CardsMultipleSelected = string.Empty;
    /// <summary>
    /// 当前卡组第一类牌(英雄卡)的数量
    /// </summary>
    public static int CardsMultipleCount1 = 0;
    /// <summary>
    /// 当前卡组第二类牌(兵卡)的数量
    /// </summary>
    public static int CardsMultipleCount2 = 0;
    /// <summary>
    /// 总经验
    /// </summary>
    public static int CardsTotalExp = 0;
    /// <summary>
    /// 总价格
    /// </summary>
    public static int CardsTotalSoldPrice = 0;

    /// <summary>
    /// 总金币(经验值 * 对应英雄卡的百分比数)
    /// </summary>
    public static int CardsTotalGold
    {
        get
        {
            // Gold is the material exp total times the selected target card's GoldStrengthPercent,
            // converted to int; with no target card selected the multiplier is 0, so the result is
            // 0 whatever CardsTotalExp holds.
            return Convert.ToInt32((CardsTotalExp * (StrengthManager.SinglePlayerHero == null ? 0 : StrengthManager.SinglePlayerHero.GoldStrengthPercent)));
        }
    }

    /// <summary>
    /// 已选单卡的攻击力
    /// </summary>
    public static string CardAttack
    {
        get
        {
            // Each single-card getter falls back to an empty string, or 0 for the numeric ones,
            // when no target card is selected, so they can be read before any selection without a
            // null check.
            return StrengthManager.SinglePlayerHero == null ? string.Empty : StrengthManager.SinglePlayerHero.Attack.ToString();
        }
    }
    /// <summary>
    /// 已选单卡的血量
    /// </summary>
    public static string CardBlood
    {
        get
        {
            return StrengthManager.SinglePlayerHero == null ? string.Empty : StrengthManager.SinglePlayerHero.HP.ToString();
        }
    }
    /// <summary>
    /// 已选单卡的等级
    /// </summary>
    public static string CardLevel
    {
        get
        {
            return StrengthManager.SinglePlayerHero == null ? string.Empty : StrengthManager.SinglePlayerHero.Level.ToString();
        }
    }
    /// <summary>
    /// 已选单卡的当前经验
    /// </summary>
    public static int CardExp
    {
        get
        {
            return StrengthManager.SinglePlayerHero == null ? 0 : StrengthManager.SinglePlayerHero.Exp;
        }
    }
    /// <summary>
    /// 已选单卡的升到下一级所需要的经验
    /// </summary>
    public static int CardNextLvExp
    {
        get
        {
            return StrengthManager.SinglePlayerHero == null ? 0 : StrengthManager.SinglePlayerHero.ExpNextLv;
        }
    }

    /// <summary>
    /// 界面显示卡牌的组件（英雄卡还是兵种卡）
    /// </summary>
    public static string CardComponentName = "Item_WarMethodHero";

    /// <summary>
    /// 强化界面Stage的名称
    /// </summary>
    public static string StrengthStageUrl = "StrengthHeroStage";


    #region 卡牌排序，和筛选的条件

    /// <summary>
    /// 筛选类型
    /// </summary>
    public static EnumFilterType FilterType = EnumFilterType.None;
	
	/// <summary>
	/// Inclusive level range used by the list filters. The hero and kit list builders test for the
	/// defaults 0 and 100 to skip filtering, and InitSingleHero, not InitFilterOrder, resets the
	/// range to those values.
	/// </summary>
	public static int FilterMinLevel = 0;
    public static int FilterMaxLevel = 100;
    /// <summary>
    /// 筛选值
    /// 0 - 卡牌星级
    /// 1 - fullCode(国家：兵种：属性)
    /// </summary> 
    public static string[] FilterValues = new string[] { string.Empty, string.Empty };
    /// <summary>
    /// 要排序的值
    /// </summary>
    public static string OrderValue = string.Empty;
    /// <summary>
    /// 初始化筛选排序条件
    /// </summary>
    public static void InitFilterOrder()
    {
        // Resets the filter kind, sort key and filter values but leaves the level range and
        // ShowGroupCard untouched; InitAll resets those too.
        StrengthManager.FilterType = EnumFilterType.None;
        StrengthManager.OrderValue = string.Empty;
        // A new array is assigned rather than clearing the old one, so anything still holding the
        // previous array keeps its values.
        StrengthManager.FilterValues = new string[] { string.Empty, string.Empty };
    }

    /// <summary>
    /// 是否显示的卡牌
    /// </summary>
    public static EnumShowCard ShowGroupCard = EnumShowCard.All;

    #endregion

    #region 已选择的卡牌
	
	public static void Init()
	{
        // The resets run only while FirstPage is true, and the flag is cleared first, so later
        // calls leave the current filters and selections in place; InitAll resets unconditionally.
        if (FirstPage)
        {
            FirstPage = false;
            StrengthManager.InitFilterOrder();
            StrengthManager.InitSingleHero();
            StrengthManager.InitMultipleHero();
        }
	}

    /// <summary>
    /// 第一次进入强化界面为true，然后初始为false
    /// </summary>
    public static bool FirstPage = true;

    /// <summary>
    /// 是否全选
    /// </summary>
    public static bool IsSelectAll = false;

    /// <summary>
    /// 已选中的单卡
    /// </summary>
    public static PlayerCard SinglePlayerHero = null;

    /// <summary>
    /// Besides clearing the single-card selection, this restores the level range to 0–100, so
    /// deselecting the target card also widens the list filter again.
    /// </summary>
    public static void InitSingleHero()
    {
        StrengthManager.FilterMinLevel = 0;
        StrengthManager.FilterMaxLevel = 100;
        StrengthManager.CardSingleSelected = string.Empty;
        StrengthManager.SinglePlayerHero = null;
    }
	
	/// <summary>
	/// 初始化筛选条件，卡牌选中清空
	/// </summary>
	public static void InitAll()
	{
		   // Unlike Init, this ignores FirstPage and also resets ShowGroupCard to All, so every
		   // StrengthManager setting that GetPlayerHeroCollection checks for its unfiltered
		   // shortcut is back at its default.
		   InitFilterOrder();
		   InitSingleHero();
		   InitMultipleHero();
           ShowGroupCard = EnumShowCard.All;
	}

    /// <summary>
    /// 已选中的卡组
    /// </summary>
    public static PlayerCardCollection<PlayerCard> MultiplePlayerHeros = new PlayerCardCollection<PlayerCard>(5);

    public static void InitMultipleHero()
    {
        // Empties the material collection and zeroes everything SelectMultipleHero accumulates, so
        // the id string, counts and totals agree with the empty collection.
        StrengthManager.MultiplePlayerHeros.RemoveAll();
        StrengthManager.CardsMultipleCount1 = 0;
        StrengthManager.CardsMultipleCount2 = 0;
        StrengthManager.CardsMultipleSelected = string.Empty;
        StrengthManager.CardsTotalSoldPrice = 0;
        StrengthManager.CardsTotalExp = 0;
    }
    #endregion

    #region 缓存之前的数据
    /// <summary>
    /// Snapshot fields written by RememberPreRecord and read back by BackPreRecord.
    /// </summary>
    private static string _TempCardSingleSelected = string.Empty;
    private static string _TempCardsMultipleSelected = string.Empty;
    private static int _TempCardsMultipleCount1 = 0;
    private static int _TempCardsMultipleCount2 = 0;
    private static int _TempCardsTotalExp = 0;
    private static int _TempCardsTotalSoldPrice = 0;
    private static PlayerCard _TempSinglePlayerHero = null;
    private static PlayerCardCollection<PlayerCard> _TempMultiplePlayerHeros = new PlayerCardCollection<PlayerCard>(5);

    /// <summary>
    /// 记忆当前的记录状态，目的是如果强化失败后做一下回滚
    /// </summary>
    public static void RememberPreRecord()
    {
        StrengthManager._TempCardSingleSelected = StrengthManager.CardSingleSelected;
        StrengthManager._TempCardsMultipleSelected = StrengthManager.CardsMultipleSelected;
        StrengthManager._TempCardsMultipleCount1 = StrengthManager.CardsMultipleCount1;
        StrengthManager._TempCardsMultipleCount2 = StrengthManager.CardsMultipleCount2;
        StrengthManager._TempCardsTotalExp = StrengthManager.CardsTotalExp;
        StrengthManager._TempCardsTotalSoldPrice = StrengthManager.CardsTotalSoldPrice;
        // Only the selection of the current ChooseType is captured: the target card in single mode
        // or the material collection in multiple mode. The other snapshot keeps whatever it held
        // before.
        if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
        {
            StrengthManager._TempSinglePlayerHero = null;
            if (StrengthManager.SinglePlayerHero != null)
            {
                // The snapshot takes the card found in GameSystem.Self.Heros under the selected
                // card's Id rather than the selected object itself.
                StrengthManager._TempSinglePlayerHero = GameSystem.Self.Heros[StrengthManager.SinglePlayerHero.Id];
            }
        }
        else
        {
            // A fresh collection is filled element by element, so later adds or removes on
            // MultiplePlayerHeros do not change the snapshot's membership.
            StrengthManager._TempMultiplePlayerHeros = new PlayerCardCollection<PlayerCard>(5);
            foreach (PlayerCard r in StrengthManager.MultiplePlayerHeros)
            {
                StrengthManager._TempMultiplePlayerHeros.Add(r);
            }
        }
    }

    /// <summary>
    /// 覆盖之前的记录状态，目的是如果强化失败后做一下回滚
    /// </summary>
    public static void BackPreRecord()
    {
        // The scalar fields are restored unconditionally but the card objects only for the current
        // ChooseType, which must match the mode used when RememberPreRecord ran for the two parts
        // to agree.
        StrengthManager.CardSingleSelected = StrengthManager._TempCardSingleSelected;
        StrengthManager.CardsMultipleSelected = StrengthManager._TempCardsMultipleSelected;
        StrengthManager.CardsMultipleCount1 = StrengthManager._TempCardsMultipleCount1;
        StrengthManager.CardsMultipleCount2 = StrengthManager._TempCardsMultipleCount2;
        StrengthManager.CardsTotalExp = StrengthManager._TempCardsTotalExp;
        StrengthManager.CardsTotalSoldPrice = StrengthManager._TempCardsTotalSoldPrice;
        if (StrengthManager.ChooseType == EnumChooseCard.SingleCard)
        {
            StrengthManager.SinglePlayerHero = StrengthManager._TempSinglePlayerHero;
        }
        else
        {
            // The live selection is rebuilt as a new collection, so it does not share the snapshot
            // collection and the same snapshot can be restored again.
            StrengthManager.MultiplePlayerHeros = new PlayerCardCollection<PlayerCard>(5);
            foreach (PlayerCard r in StrengthManager._TempMultiplePlayerHeros)
            {
                StrengthManager.MultiplePlayerHeros.Add(r);
            }
        }
    }

    #endregion

    /// <summary>
    /// 按强化类型取消已选多卡中对应类型的卡牌
    /// </summary>
    public static void InitMultipleHero(EnumStrengthType type)
    {
        // Deselects through SelectMultipleHero so the counts, id string and exp and price totals
        // shrink along with the collection. Hero type removes PlayerHero entries, kit type removes
        // Kit entries, and any other type does nothing.
        if (type == EnumStrengthType.HeroStrengthType)
        {
            foreach (PlayerCard test in StrengthManager.MultiplePlayerHeros)
            {
                if (test is PlayerHero)
                {
                    SelectMultipleHero(false, test);
                }
            }
        }
        else if (type == EnumStrengthType.KitStrengthType)
        {
            foreach (PlayerCard test in StrengthManager.MultiplePlayerHeros)
            {
                if (test is Kit)
                {
                    SelectMultipleHero(false, test);
                }
            }
        }
    }

    #region 对卡牌的可操作
    #region 选择单卡


    /// <summary>
    /// 选择单卡
    /// </summary>
    public static void SelectSingleHero(bool selected, PlayerCard pl)
    {
        if (selected)
        {
            // Selecting replaces any earlier target card; deselecting goes through InitSingleHero,
            // which also resets the level range.
            StrengthManager.CardSingleSelected = pl.Id;
            StrengthManager.SinglePlayerHero = pl;
        }
        else
        {
            StrengthManager.InitSingleHero();
        }
    }
    #endregion

    #region 选择多卡
    /// <summary>
    /// 选择多卡
    /// </summary>
    public static void SelectMultipleHero(bool selected, PlayerCard pl)
    {
        if (selected)
        {
            // PlayerHero cards count toward CardsMultipleCount1 and every other card type toward
            // CardsMultipleCount2.
            if (pl is PlayerHero)
            {
                StrengthManager.CardsMultipleCount1++;
            }
            else
            {
                StrengthManager.CardsMultipleCount2++;
            }
            // Appending ',' plus the id and then trimming commas builds a comma-separated list:
            // from empty, ',7' trims to '7'; a second select then makes '7,9'.
            StrengthManager.CardsMultipleSelected += "," + pl.Id;
            StrengthManager.CardsMultipleSelected = StrengthManager.CardsMultipleSelected.Trim(',');
            // Counters and totals change with no check for an already selected card, so selecting
            // the same card twice counts it twice; each deselect must pair with an earlier select
            // of that card.
            StrengthManager.CardsTotalExp += pl.GiveExp;
            StrengthManager.CardsTotalSoldPrice += pl.SoldPrice;
            StrengthManager.MultiplePlayerHeros.Add(pl);
        }
        else
        {
            if (pl is PlayerHero)
            {
                StrengthManager.CardsMultipleCount1--;
            }
            else
            {
                StrengthManager.CardsMultipleCount2--;
            }
            // Wrapping the list in commas makes the replace match whole ids only: '7,17,9' becomes
            // ',7,17,9,', replacing ',7,' with ',' gives ',17,9,', and trimming gives '17,9',
            // leaving 17 intact.
            StrengthManager.CardsMultipleSelected = string.Format(",{0},", StrengthManager.CardsMultipleSelected).Replace(string.Format(",{0},", pl.Id), ",").Trim(',');
            StrengthManager.CardsTotalExp -= pl.GiveExp;
            StrengthManager.CardsTotalSoldPrice -= pl.SoldPrice;
            StrengthManager.MultiplePlayerHeros.Remove(pl);
        }
    }

    /// <summary>
    /// 选择多卡（全部）
    /// </summary>
    public static void SelectAllHero()
    {
        // Only flips the flag; no card is added to or removed from the selection here.
        StrengthManager.IsSelectAll = !StrengthManager.IsSelectAll;
    }
    #endregion

    #region 获取暂定集合

    /// <summary>
    /// 加入强化界面，卡牌，排序筛选 时更新卡牌文件
    /// </summary>
    public static PlayerHeroCollection GetPlayerHeroCollection()
    {
        // With no sort, no filter, default group display and default level range, and no
        // StrengthHeroStage object flagged IsHeroUpdate, the player's own hero collection object
        // is returned itself, so changes to the result act on GameSystem.Self.Heros.
        if (StrengthManager.FilterType == EnumFilterType.None && StrengthManager.OrderValue == string.Empty && StrengthManager.ShowGroupCard == EnumShowCard.All && StrengthManager.FilterMinLevel == 0 && StrengthManager.FilterMaxLevel == 100 && (GameObject.Find("StrengthHeroStage") == null || !GameObject.Find("StrengthHeroStage").GetComponent<StrengthHeroStage>().IsHeroUpdate))
        {
            return GameSystem.Self.Heros;
        }
        PlayerHeroCollection heros = null;
        GameObject strengthHeroStage = GameObject.Find("StrengthHeroStage");
        // When the stage reports IsHeroUpdate, the list narrows to evolvable heroes with star
        // level 4 or more and level at least 10 and below 15; StarLv is a string, and int.Parse
        // throws if it is not numeric.
        if (strengthHeroStage != null && strengthHeroStage.GetComponent<StrengthHeroStage>().IsHeroUpdate)
        {
            heros = new PlayerHeroCollection(5);
            foreach (PlayerHero plh in GameSystem.Self.Heros.Clone())
            {
                if (int.Parse(plh.StarLv) >= 4 && plh.Level >= 10 && plh.Level < 15 && plh.CanEvolve)
                {
                    heros.Add(plh);
                }
            }
        }
        else
        {
            // Otherwise the list starts from Heros.Clone(), and the sorting and removals below act
            // on that result.
            heros = GameSystem.Self.Heros.Clone();
        }

        #region 排序
        if (StrengthManager.OrderValue != string.Empty)
        {
            // Exchange sort: for each position i, any later entry that should come first is
            // swapped into i. Buttons ending in 1 sort descending, those ending in 2 ascending,
            // ties go to the smaller numeric Code, and an unknown OrderValue changes nothing.
            // Example, Attack1Button on attacks 5, 9, 7: i=0 swaps in 9 giving 9, 5, 7; i=1 swaps
            // in 7 giving 9, 7, 5.
            for (int i = 0; i < heros.Count; i++)
            {
                PlayerHero h1 = heros[i];
                for (int j = i + 1; j < heros.Count; j++)
                {
                    PlayerHero h2 = heros[j];
                    // Entries sharing an Id are never compared or swapped.
                    if (h1.Id == h2.Id) continue;

                    bool needChange = false;
                    if (StrengthManager.OrderValue == "Attack1Button")
                    {
                        if (h2.Attack > h1.Attack)
                            needChange = true;
                        else if (h2.Attack == h1.Attack)
                        {
                            // Code is converted to a 64-bit integer, so codes compare numerically
                            // ('9' before '10') and a non-numeric code throws.
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Attack2Button")
                    {
                        if (h2.Attack < h1.Attack)
                            needChange = true;
                        else if (h2.Attack == h1.Attack)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Blood1Button")
                    {
                        if (h2.HP > h1.HP)
                            needChange = true;
                        else if (h2.HP == h1.HP)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Blood2Button")
                    {
                        if (h2.HP < h1.HP)
                            needChange = true;
                        else if (h2.HP == h1.HP)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Orders1Button")
                    {
                        if (h2.Orders > h1.Orders)
                            needChange = true;
                        else if (h2.Orders == h1.Orders)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Orders2Button")
                    {
                        if (h2.Orders < h1.Orders)
                            needChange = true;
                        else if (h2.Orders == h1.Orders)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Strength1Button")
                    {
                        if (h2.Level > h1.Level)
                            needChange = true;
                        else if (h2.Level == h1.Level)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Strength2Button")
                    {
                        if (h2.Level < h1.Level)
                            needChange = true;
                        else if (h2.Level == h1.Level)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "StarOrder1Button")
                    {
                        // StarLv is a string, so it is converted to int here to compare star
                        // levels numerically.
                        if (Convert.ToInt32(h2.StarLv) > Convert.ToInt32(h1.StarLv))
                            needChange = true;
                        else if (Convert.ToInt32(h2.StarLv) == Convert.ToInt32(h1.StarLv))
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "StarOrder2Button")
                    {
                        if (Convert.ToInt32(h2.StarLv) < Convert.ToInt32(h1.StarLv))
                            needChange = true;
                        else if (Convert.ToInt32(h2.StarLv) == Convert.ToInt32(h1.StarLv))
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    if (needChange)
                    {
                        // Both slots are refilled by looking the cards up by Id in
                        // GameSystem.Self.Heros, and h1 is re-read so the rest of this pass
                        // compares against the card now at position i.
                        string ssg = h1.Id;
                        heros[i] = GameSystem.Self.Heros[h2.Id];
                        heros[j] = GameSystem.Self.Heros[ssg];
                        h1 = heros[i];
                    }
                }
            }
        }
        #endregion

        #region 筛选
        foreach (PlayerHero t in heros)
        {
            // The level range is inclusive at both ends: with the defaults 0 and 100, a level-100
            // card stays.
            if (t.Level < StrengthManager.FilterMinLevel || t.Level > StrengthManager.FilterMaxLevel)
            {
                heros.Remove(t);
                continue;
            }
            else
            {
                if (StrengthManager.ShowGroupCard != EnumShowCard.All)
                {
                    // A card counts as grouped when its Id appears as any value in any HeroGroup's
                    // Groups; NotEditing then drops grouped cards and Editing drops ungrouped
                    // ones.
                    bool editing = false;

                    foreach (HeroGroup group in GameSystem.Self.HeroGroups)
                    {
                        foreach (KeyValuePair<int, string> c in group.Groups)
                        {
                            if (c.Value == t.Id)
                            {
                                editing = true;
                                break;
                            }
                        }
                        if (editing) 
                            break;
                    }
                    if (editing && StrengthManager.ShowGroupCard == EnumShowCard.NotEditing)
                    {
                        heros.Remove(t);
                        continue;
                    }
                    else if (!editing && StrengthManager.ShowGroupCard == EnumShowCard.Editing)
                    {
                        heros.Remove(t);
                        continue;
                    }
                }

                // FilterType is tested bit by bit, so the country and star filters can be
                // combined. Country compares FilterValues[1] with CountryCode and star compares
                // FilterValues[0] with StarLv, both as exact strings.
                if ((StrengthManager.FilterType & EnumFilterType.FilterCountry) == EnumFilterType.FilterCountry)
                {
                    if (StrengthManager.FilterValues[1] != t.CountryCode)
                    {
                        heros.Remove(t);
                    }
                }
                if ((StrengthManager.FilterType & EnumFilterType.FilterStar) == EnumFilterType.FilterStar)
                {
                    if (StrengthManager.FilterValues[0] != t.StarLv)
                    {
                        heros.Remove(t);
                        continue;
                    }
                }

            }
        }
        #endregion

        return heros;
    }

    /// <summary>
    /// Builds the heroes offered for dissolving: each must have CanDissolve, appear in no hero
    /// group and pass the country and star filters, while the level range and ShowGroupCard are not
    /// applied. It then sorts by the same rules as GetPlayerHeroCollection and returns a new
    /// collection even when no filter is set.
    /// </summary>
    public static PlayerHeroCollection GetCanDissolveHeroCollection()
    {
        PlayerHeroCollection heros = new PlayerHeroCollection(5);
        foreach (PlayerHero t in GameSystem.Self.Heros.Clone())
        {
            bool editing = false;
            if (t.CanDissolve)
            {
                // Any group membership excludes the hero; the break leaves only the inner loop, so
                // remaining groups are still scanned but cannot clear the flag.
                foreach (HeroGroup group in GameSystem.Self.HeroGroups)
                {
                    foreach (KeyValuePair<int, string> c in group.Groups)
                    {
                        if (c.Value == t.Id)
                        {
                            editing = true;
                            break;
                        }
                        if (editing) break;
                    }
                }
                // A failed country or star filter skips the hero before it can be added.
                if ((StrengthManager.FilterType & EnumFilterType.FilterCountry) == EnumFilterType.FilterCountry)
                {
                    if (StrengthManager.FilterValues[1] != t.CountryCode)
                    {
                        continue;
                    }
                }
                if ((StrengthManager.FilterType & EnumFilterType.FilterStar) == EnumFilterType.FilterStar)
                {
                    if (StrengthManager.FilterValues[0] != t.StarLv)
                    {
                        continue;
                    }
                }
                if (!editing)
                {
                    heros.Add(t);
                }
            }
        }

        #region 排序
        if (StrengthManager.OrderValue != string.Empty)
        {
            // Same exchange sort and numeric Code tie-break as in GetPlayerHeroCollection; swapped
            // slots are refilled from GameSystem.Self.Heros by Id.
            for (int i = 0; i < heros.Count; i++)
            {
                PlayerHero h1 = heros[i];
                for (int j = i + 1; j < heros.Count; j++)
                {
                    PlayerHero h2 = heros[j];
                    if (h1.Id == h2.Id) continue;

                    bool needChange = false;
                    if (StrengthManager.OrderValue == "Attack1Button")
                    {
                        if (h2.Attack > h1.Attack)
                            needChange = true;
                        else if (h2.Attack == h1.Attack)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Attack2Button")
                    {
                        if (h2.Attack < h1.Attack)
                            needChange = true;
                        else if (h2.Attack == h1.Attack)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Blood1Button")
                    {
                        if (h2.HP > h1.HP)
                            needChange = true;
                        else if (h2.HP == h1.HP)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Blood2Button")
                    {
                        if (h2.HP < h1.HP)
                            needChange = true;
                        else if (h2.HP == h1.HP)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Orders1Button")
                    {
                        if (h2.Orders > h1.Orders)
                            needChange = true;
                        else if (h2.Orders == h1.Orders)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Orders2Button")
                    {
                        if (h2.Orders < h1.Orders)
                            needChange = true;
                        else if (h2.Orders == h1.Orders)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Strength1Button")
                    {
                        if (h2.Level > h1.Level)
                            needChange = true;
                        else if (h2.Level == h1.Level)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Strength2Button")
                    {
                        if (h2.Level < h1.Level)
                            needChange = true;
                        else if (h2.Level == h1.Level)
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "StarOrder1Button")
                    {
                        if (Convert.ToInt32(h2.StarLv) > Convert.ToInt32(h1.StarLv))
                            needChange = true;
                        else if (Convert.ToInt32(h2.StarLv) == Convert.ToInt32(h1.StarLv))
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "StarOrder2Button")
                    {
                        if (Convert.ToInt32(h2.StarLv) < Convert.ToInt32(h1.StarLv))
                            needChange = true;
                        else if (Convert.ToInt32(h2.StarLv) == Convert.ToInt32(h1.StarLv))
                        {
                            if (Convert.ToInt64(h2.Code) < Convert.ToInt64(h1.Code))
                                needChange = true;
                        }
                    }
                    if (needChange)
                    {
                        string ssg = h1.Id;
                        heros[i] = GameSystem.Self.Heros[h2.Id];
                        heros[j] = GameSystem.Self.Heros[ssg];
                        h1 = heros[i];
                    }
                }
            }
        }
        #endregion

        return heros;
    }
    /// <summary>
    /// 加入强化界面，卡牌，排序筛选 时更新卡牌文件
    /// </summary>
    public static KitCollection GetKitCollection()
    {
        // Returns the GameSystem.Self.Kits object itself when every sort and filter setting is at
        // its default; unlike the hero list, no stage object is checked.
        if (StrengthManager.FilterType == EnumFilterType.None && StrengthManager.OrderValue == string.Empty && StrengthManager.ShowGroupCard == EnumShowCard.All && StrengthManager.FilterMinLevel == 0 && StrengthManager.FilterMaxLevel == 100)
        {
            return GameSystem.Self.Kits;
        }

        KitCollection kits = GameSystem.Self.Kits.Clone();

        #region 排序
        if (StrengthManager.OrderValue != string.Empty)
        {
            // Kits use the same exchange sort and button names as heroes but without the Code
            // tie-break, so equal values never trigger a swap.
            for (int i = 0; i < kits.Count; i++)
            {
                Kit k1 = kits[i];
                for (int j = i + 1; j < kits.Count; j++)
                {
                    Kit k2 = kits[j];
                    if (k1.Id == k2.Id) continue;

                    bool needChange = false;
                    if (StrengthManager.OrderValue == "Attack1Button")
                    {
                        if (k2.Attack > k1.Attack)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Attack2Button")
                    {
                        if (k2.Attack < k1.Attack)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Blood1Button")
                    {
                        if (k2.HP > k1.HP)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Blood2Button")
                    {
                        if (k2.HP < k1.HP)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Orders1Button")
                    {
                        if (k2.Orders > k1.Orders)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Orders2Button")
                    {
                        if (k2.Orders < k1.Orders)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Strength1Button")
                    {
                        if (k2.Level > k1.Level)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "Strength2Button")
                    {
                        if (k2.Level < k1.Level)
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "StarOrder1Button")
                    {
                        if (Convert.ToInt32(k2.StarLv) > Convert.ToInt32(k1.StarLv))
                        {
                            needChange = true;
                        }
                    }
                    else if (StrengthManager.OrderValue == "StarOrder2Button")
                    {
                        if (Convert.ToInt32(k2.StarLv) < Convert.ToInt32(k1.StarLv))
                        {
                            needChange = true;
                        }
                    }
                    if (needChange)
                    {
                        string ssg = k1.Id;
                        // Swapped slots are refilled from GameSystem.Self.Kits by Id, and k1 is
                        // re-read to the card now at position i.
                        kits[i] = GameSystem.Self.Kits[k2.Id];
                        kits[j] = GameSystem.Self.Kits[ssg];
                        k1 = kits[i];
                    }
                }
            }
        }
        #endregion

        #region 筛选
        foreach (Kit k in kits)
        {
            if (k.Level < StrengthManager.FilterMinLevel || k.Level > StrengthManager.FilterMaxLevel)
            {
                kits.Remove(k);
                continue;
            }
            else
            {
                #region 筛选group中的id
                if (StrengthManager.ShowGroupCard != EnumShowCard.All)
                {
                    bool editing = false;

                    // Group membership is checked against KitGroups instead of HeroGroups, with
                    // the same Editing and NotEditing rules.
                    foreach (KitGroup group in GameSystem.Self.KitGroups)
                    {
                        foreach (KeyValuePair<int, string> c in group.Groups)
                        {
                            if (c.Value == k.Id)
                            {
                                editing = true;
                                break;
                            }
                        }
                        if (editing) 
                            break;
                    }
                    if (editing && StrengthManager.ShowGroupCard == EnumShowCard.NotEditing)
                    {
                        kits.Remove(k);
                        continue;
                    }
                    else if (!editing && StrengthManager.ShowGroupCard == EnumShowCard.Editing)
                    {
                        kits.Remove(k);
                        continue;
                    }
                }
                #endregion

                // For kits, FilterValues[1] is matched against PropertyCode under the
                // FilterProperty flag instead of against CountryCode.
                if ((StrengthManager.FilterType & EnumFilterType.FilterProperty) == EnumFilterType.FilterProperty)
                {
                    if (StrengthManager.FilterValues[1] != k.PropertyCode)
                    {
                        kits.Remove(k);
                    }
                }
                if ((StrengthManager.FilterType & EnumFilterType.FilterStar) == EnumFilterType.FilterStar)
                {
                    if (StrengthManager.FilterValues[0] != k.StarLv)
                    {
                        kits.Remove(k);
                        continue;
                    }
                }
            }
        }
        #endregion

        return kits;
    }
    #endregion
    #endregion
}
