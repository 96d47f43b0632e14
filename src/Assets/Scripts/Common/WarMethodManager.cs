/*
 * Supplies shared values for building card formations: how many hero and kit cards the player's
 * level allows, and automatic picks of heroes and kits by battle power. Both picks clone the
 * player's collection, sort it by descending BattlePower with an exchange sort that refills
 * swapped slots by Id, and keep at most one card per Code. Heroes are further bounded by their
 * summed Orders against GameSystem.Self.OrdersLimit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 编辑卡组时的一些公用数据
/// </summary>
public class WarMethodManager
{
    public static EnumSetCard SetType = EnumSetCard.HeroSet;

    /// <summary>
    /// 根据玩家等级所获得的对应可以上阵的卡牌数量
    /// </summary>
    public static int GetCardHeroNumByLevel()
    {
        // Level thresholds map to counts: below 3 gives 3, 3–4 gives 4, 5–9 gives 5, 10–19 gives
        // 6, 20–29 gives 7, 30–34 gives 8, 35–39 gives 9 and 40 or more gives 10; level 25, for
        // example, yields 7.
        int heroNum = 0;
        int level = GameSystem.Self.Level;
        if (level >= 40)
        {
            heroNum = 10;
        }
        else if (level >= 35)
        {
            heroNum = 9;
        }
        else if (level >= 30)
        {
            heroNum = 8;
        }
        else if (level >= 20)
        {
            heroNum = 7;
        }
        else if (level >= 10)
        {
            heroNum = 6;
        }
        else if (level >= 5)
        {
            heroNum = 5;
        }
        else if (level >= 3)
        {
            heroNum = 4;
        }
        else
        {
            heroNum = 3;
        }

        return heroNum;
    }
    /// <summary>
    /// 根据玩家等级所获得的对应可以上阵的卡组数量
    /// </summary>
    public static int GetCardKitNumByLevel()
    {
        // Below level 5 no kit slot is allowed; 5–19 gives 1, 20–29 gives 2, 30–39 gives 3 and 40
        // or more gives 4.
        int heroNum = 0;
        int level = GameSystem.Self.Level;
        if (level >= 40)
        {
            heroNum = 4;
        }
        else if (level >= 30)
        {
            heroNum = 3;
        }
        else if (level >= 20)
        {
            heroNum = 2;
        }
        else if (level >= 5)
        {
            heroNum = 1;
        }

        return heroNum;
    }

    public static PlayerHeroCollection GetHeroCollectionByBattlePower()
    {
        PlayerHeroCollection playerHero = GameSystem.Self.Heros.Clone();

        // Exchange sort into descending BattlePower; ties cause no swap, and swapped slots are
        // refilled from GameSystem.Self.Heros by Id.
        for (int i = 0; i < playerHero.Count; i++)
        {
            PlayerHero t1 = playerHero[i];
            for (int j = i + 1; j < playerHero.Count; j++)
            {
                PlayerHero t2 = playerHero[j];
                if(t1.Id == t2.Id) continue;

                bool needChange = false;
                if (t2.BattlePower > t1.BattlePower)
                    needChange = true;
                if (needChange)
                {
                    string ssg = t1.Id;
                    playerHero[i] = GameSystem.Self.Heros[t2.Id];
                    playerHero[j] = GameSystem.Self.Heros[ssg];
                    t1 = playerHero[i];
                }
            }
        }

        PlayerHeroCollection heroCollection = new PlayerHeroCollection(1);
        int orders = 0;
        List<string> selectedCodes = new List<string>();
        // Greedy pick in power order: each hero's Orders is added first, kept while the total
        // stays below OrdersLimit, and accepted with the loop ending when it hits the limit
        // exactly. Otherwise it is backed out, including for a repeated Code. Example, limit 10
        // with Orders 4, 3, 5, 3: totals 4 and 7 are kept, 12 is backed out to 7, and the last
        // hero reaches 10 and ends the pick with three heroes.
        foreach (PlayerHero pl in playerHero)
        {           
            orders += pl.Orders;
            if (orders < GameSystem.Self.OrdersLimit && !selectedCodes.Contains(pl.Code))
            {
                heroCollection.Add(pl);
                selectedCodes.Add(pl.Code);
            }
            else
            {
                if (orders == GameSystem.Self.OrdersLimit && !selectedCodes.Contains(pl.Code))
                {
                    heroCollection.Add(pl);
                    selectedCodes.Add(pl.Code);
                    break;
                }
                else
                {
                    orders -= pl.Orders;
                    continue;
                }
            }
        }
        return heroCollection;
    }

    public static KitCollection GetKitCollectionByBattlePower()
    {
        // Kits are sorted the same way, but no order limit applies, so the result holds every
        // distinct Code.
        KitCollection kits = GameSystem.Self.Kits.Clone();

        for (int i = 0; i < kits.Count; i++)
        {
            Kit k1 = kits[i];
            for (int j = i + 1; j < kits.Count; j++)
            {
                Kit k2 = kits[j];
                if(k1.Id == k2.Id) continue;

                bool needChange = false;
                if (k2.BattlePower > k1.BattlePower)
                    needChange = true;
                if (needChange)
                {
                    string ssg = k1.Id;
                    kits[i] = GameSystem.Self.Kits[k2.Id];
                    kits[j] = GameSystem.Self.Kits[ssg];
                    k1 = kits[i];
                }
            }
        }
        KitCollection kitCollection = new KitCollection(1);
        List<string> selectedCodes = new List<string>();
        foreach (Kit k in kits)
        {
            // Because the list is already in descending power, the first kit seen for each Code
            // has the highest battle power of that Code, or ties it.
            if (!selectedCodes.Contains(k.Code))
            {
                kitCollection.Add(k);
                selectedCodes.Add(k.Code);
            }
        }
        return kitCollection;
    }
}
