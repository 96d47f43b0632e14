/*
 * A hero squad whose slot ids are resolved against GameSystem.Self.Heros at the moment they are
 * read, so the results always reflect the player's current hero list. Clone copies only the slot
 * map, OrderNums sums Orders over the resolved cards, and HeorsInGroup gathers those cards into a
 * new collection.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武将小队类
/// </summary>
public class HeroGroup : GroupBase
{
    /// <summary>
    /// Returns null for an empty slot; a filled slot returns whatever the player's hero lookup
    /// gives for its id.
    /// </summary>
    public override PlayerCard GetPlayerCardByKey(int _key)
    {
        if (Groups.ContainsKey(_key))
        {
            string _id = Groups[_key];
            PlayerCard _playerCard = GameSystem.Self.Heros[_id];
            return _playerCard;
        }

        return null;
    }

    /// <summary>
    /// Gives the clone its own dictionary, so changing its slots leaves this group alone; the ids
    /// point to the same shared heroes.
    /// </summary>
    public HeroGroup Clone()
    {
        HeroGroup _herogroup = new HeroGroup();
        _herogroup.GroupNumber = this.GroupNumber;
        foreach (int key in Groups.Keys)
        {
            _herogroup.Groups.Add(key, Groups[key]);
        }
        return _herogroup;
    }

    /// <summary>
    /// 小队中武将的兵力总和
    /// </summary>
    public int OrderNums
    {
        get
        {
            int _orders = 0;
            PlayerCard _playerCard = null;
            // Ids whose lookup returns null are skipped, so an empty group or one made only of
            // unknown ids sums to 0.
            foreach (string _id in Groups.Values)
            {
                _playerCard = GameSystem.Self.Heros[_id];
                if (_playerCard != null)
                {
                    _orders += _playerCard.Orders;
                }
            }
            return _orders;
        }
    }

    /// <summary>
    /// 包含的武将的集合
    /// </summary>
    public PlayerHeroCollection HeorsInGroup
    {
        get
        {
            // The collection is built with a limit of 5 and holds only ids that resolve to a hero.
            PlayerHeroCollection _hoc = new PlayerHeroCollection(5);
            foreach (KeyValuePair<int, string> kv in Groups)
            {
                PlayerHero _hero = GameSystem.Self.Heros[kv.Value];
                if (_hero != null)
                {
                    _hoc.Add(_hero);
                }
            }
            return _hoc;
        }
    }
}
