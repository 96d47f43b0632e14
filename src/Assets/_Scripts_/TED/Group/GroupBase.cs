/*
 * Keeps a squad as a map from slot key to card id and answers membership questions about it.
 */
using System.Collections.Generic;

/// <summary>
/// 小队基类
/// </summary>
public class GroupBase : CollectionItem
{
    /// <summary>
    /// One id may sit in more than one slot, since only the keys are unique.
    /// </summary>
    public Dictionary<int, string> Groups = new Dictionary<int, string>();

    public int GroupNumber;

    /// <summary>
    /// The base version always returns null; HeroGroup and KitGroup override it to look the id up
    /// in the player's heroes or kits.
    /// </summary>
    public virtual PlayerCard GetPlayerCardByKey(int _key)
    {
        return null;
    }

    /// <summary>
    /// 小队中的武将数量
    /// </summary>
    public int CardNums
    {
        get { return this.Groups.Count; }
    }

    /// <summary>
    /// 通过playercardid删除对小队中的位置
    /// </summary>
    /// <param name="_id">playercard的PlayerTemplateId</param>
    public void RemoveKeyByPlayerCardId(string _id)
    {
        // Matching keys are collected first because removing from a Dictionary while enumerating
        // it throws InvalidOperationException. Every slot that holds the id is removed, not only
        // the first.
        List<int> _removeKeyList = new List<int>();
        foreach (KeyValuePair<int, string> kv in Groups)
        {
            if (kv.Value == _id)
            {
                _removeKeyList.Add(kv.Key);
            }
        }

        foreach (int _key in _removeKeyList)
        {
            Groups.Remove(_key);
        }
    }

    /// <summary>
    /// Linear scan over the slot values; an empty group gives false.
    /// </summary>
    public bool ContainsCardById(string _id)
    {
        foreach (KeyValuePair<int, string> kv in Groups)
        {
            if (kv.Value == _id)
            {
                return true;
            }
        }
        return false;
    }
}
