/*
 * A weapon collection that can make a shallow copy of itself.
 */
using System;
using System.Linq;

/// <summary>
/// 武器集合类。
/// </summary>
public class KitCollection : PlayerCardCollection<Kit>
{
    public KitCollection(int _limit) : base(_limit) { }
    /// <summary>
    /// 复制
    /// </summary>
    /// <returns></returns>
    public KitCollection Clone()
    {
        // The copy's limit equals the current Count, and it holds the same Kit objects, not copies
        // of them.
        KitCollection kc = new KitCollection(this.Count);
        foreach (Kit k in this)
        {
            kc.Add(k);
        }
        return kc;
    }
}
