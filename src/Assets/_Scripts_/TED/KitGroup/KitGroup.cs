/*
 * A weapon squad that mirrors HeroGroup but resolves its slot ids against GameSystem.Self.Kits: a
 * single slot lookup, a copy of the slot map, and the group's kits gathered into a collection with
 * a limit of 5.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器小队类
/// </summary>
public class KitGroup : GroupBase
{
    public override PlayerCard GetPlayerCardByKey(int _key)
    {
        if (Groups.ContainsKey(_key))
        {
            string _id = Groups[_key];
            PlayerCard _playerCard = GameSystem.Self.Kits[_id];
            return _playerCard;
        }

        return null;
    }



    /// <summary>
    /// Copies the slot map into a new dictionary, so editing the clone leaves this group alone; the
    /// ids still refer to the shared Kit objects.
    /// </summary>
    public KitGroup Clone()
    {
        KitGroup _herogroup = new KitGroup();
        _herogroup.GroupNumber = this.GroupNumber;
        foreach (int key in Groups.Keys)
        {
            _herogroup.Groups.Add(key, Groups[key]);
        }
        return _herogroup;
    }

    /// <summary>
    /// 包含的武器的集合
    /// </summary>
    public KitCollection KitsInGroup
    {
        get
        {
            KitCollection _koc = new KitCollection(5);
            foreach (KeyValuePair<int, string> kv in Groups)
            {
                // Skips ids whose lookup returns null, so an empty group gives an empty
                // collection.
                Kit _koc2 = GameSystem.Self.Kits[kv.Value];
                if (_koc2 != null)
                {
                    _koc.Add(_koc2);
                }
            }
            return _koc;
        }
    }
}
