/*
 * Base element for Collection: IndexByArray holds the slot that Add assigned, and a static counter
 * that every construction bumps feeds the suffix of GetNewID.
 */
using System;

/// <summary>
/// 集合的基本元素
/// </summary>
public class CollectionItem
{
    public CollectionItem()
    {
        identity++;
    }

    private static int identity = 0;
    /// <summary>
    /// Wraps the shared counter back to 1 when it reaches int.MaxValue; it is read only by
    /// GetNewID.
    /// </summary>
    private static int Identity
    {
        get
        {
            if (identity == int.MaxValue)
            {
                identity = 1;
            }
            return identity;
        }
    }

    protected string GetNewID()
    {
        string _name = GetType().Name;
        // The result is the runtime type name, then a 17-digit timestamp down to milliseconds,
        // then the counter.
        return  _name + DateTime.Now.ToString("yyyyMMddHHmmssfff") + Identity.ToString();
    }

    /// <summary>
    /// -1 means no slot has been assigned yet.
    /// </summary>
    public int IndexByArray = -1;
}
