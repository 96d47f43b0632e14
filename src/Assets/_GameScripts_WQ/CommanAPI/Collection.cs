/*
 * Fixed-slot array container for CollectionItem subclasses in which null slots count as gaps:
 * enumeration, ToList and Count skip nulls, while Length reports every slot. Add reuses the first
 * gap, or returns the existing slot when the same reference is already stored, and doubles the
 * array when no gap is left. Insert places an item at a given slot by shifting later items toward
 * the next gap, or by growing the array by one. Remove clears matching slots and disposes
 * IDisposable items. Only Add takes the Locker lock; every other member reads and writes items
 * directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Collection<T> : IEnumerable<T> where T : CollectionItem
{
    /// <summary>
    /// Public backing array; any slot may be null, and its length is the capacity that Length
    /// reports.
    /// </summary>
    public T[] items; //所有的子对象
    private bool resize;
    /// <summary>
    /// Lock object held only by Add; AddWithoutLockAndCheck, Insert, Remove and the indexer do not
    /// take it.
    /// </summary>
    protected object Locker;

    /// <summary>
    /// _limited is the initial number of slots, all null.
    /// </summary>
    public Collection(int _limited,bool _resize)
    {
        resize = _resize;
        Locker = new object();
        items = new T[_limited];
    }

    public Collection(int _limited) : this(_limited, false) { }


    /// <summary>
    /// Yields non-null slots in slot order; Length is read once before the loop starts.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
        int _length = this.Length;
        for (int i = 0; i < _length; i++)
        {
            if (items[i] == null)
                continue;
            yield return items[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Raw slot access that can return null; setting a slot here does not touch the item's
    /// IndexByArray.
    /// </summary>
    public T this[int _index] 
    {
        get
        {
            T t = items[_index];
            return t;
        }
        set
        {
            items[_index] = value;
        }
    }

    /// <returns>返投添加的位置</returns>
    public virtual int Add(T _item)
    {
        lock (Locker)   //枷锁，避免其他线程调用对象
        {
            return AddWithoutLockAndCheck(_item);    
        }
    }

    /// <summary>
    /// Scans the whole array once, remembering the first null slot while checking for the same
    /// reference. Example: with [A, null, B, null], Add(C) returns 1 and Add(B) returns 2; with a
    /// full array of 4, the array grows to 8 and C lands in slot 4.
    /// </summary>
    public int AddWithoutLockAndCheck(T _item)
    {
        int _firstIndex = -1;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && items[i] == _item)
            {
                return i;
            }
            if (_firstIndex == -1)
            {
                if (items[i] == null)
                    _firstIndex = i;
            }
        }
        if (_firstIndex > -1)
        {
            items[_firstIndex] = _item;
            // IndexByArray is written only while it is still -1, so an item keeps the first slot
            // it was given.
            if (_item != null && _item.IndexByArray == -1)
                _item.IndexByArray = _firstIndex;
            return _firstIndex;
        }
        else
        {
            int _length = items.Length;
            Array.Resize(ref items, _length * 2);
            items[_length] = _item;
            if (_item.IndexByArray == -1)
                _item.IndexByArray = _length;
            return _length;
        }
    }

    /// <summary>
    /// 重排 注意 ：需要注意的是这个方法适用于多个线程去添加
    /// 不适合多个线程插入同一个数组
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_item"></param>
    public void Insert(int _index, T _item)
    {
        // Any exception is logged through NGUIDebug.Log and swallowed, so a failed insert leaves
        // no signal for the caller.
        try
        {
            if (_item == null)
                return;
            #region
            if (_index < this.Length)    
            {
                if (items[_index] == null)
                {
                    items[_index] = _item;
                }
                else   //当要插入的点不为空 
                {
                    // Example: items [A, B, null, C] with Insert(0, X) finds the gap at 2 and
                    // shifts A and B right, giving [X, A, B, C].
                    int _firstNull = -1;  //中间为空的位置
                    for (int i = _index + 1; i < Length; i++)
                    {
                        if (items[i] == null)
                        {
                            _firstNull = i;
                            break;
                        }
                    }
                    if (_firstNull > -1) //如果找到了空位置，那么就覆盖
                    {
                        for (int i = _firstNull; i > _index; i--)
                        {
                            items[i] = items[i - 1];
                        }
                        items[_index] = _item;
                    }
                    else  //没有找到空的位置，那么就需要重排，添加一个位置
                    {
                        // With no gap after _index, the array grows by one slot and everything
                        // from _index onward moves right by one; Length is re-read after the
                        // resize.
                        Array.Resize(ref items, Length + 1);
                        for (int i = Length - 1; i > _index; i--)
                        {
                            items[i] = items[i - 1];
                        }
                        items[_index] = _item;
                    }
                }
            }
            else  //超出了，原来的Array
            {
                // An index at or past Length appends to the new last slot whatever the index was;
                // for example Length 4 with Insert(10, X) puts X in slot 4.
                Array.Resize(ref items, Length + 1);
                items[Length - 1] = _item;
            } 
            #endregion
        }
        catch(Exception ex)
        {
            NGUIDebug.Log("Insert"+ex.Message);
        }
    }

    /// <summary>
    /// 去除指定的节点
    /// </summary>
    /// <param name="_item"></param>
    public virtual void Remove(T _item)
    {
        // Compares by reference; IndexByArray is not reset on removal.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && items[i] == _item)
            {
                if (_item is IDisposable)
                {
                    if (((IDisposable)_item) != null)
                    {
                        ((IDisposable)_item).Dispose();
                        // Once _item is set to null here, later slots no longer match, so for an
                        // IDisposable item only the first matching slot is cleared.
                        _item = null;
                    }
                }
                items[i] = null;
            }
        }
    }

    /// <summary>
    /// 去除所有节点
    /// </summary>
    public void RemoveAll()
    {
        // Nulls every slot but keeps the array size, and disposes nothing.
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = null;
        }
    }

    public List<T> ToList()
    {
        List<T> _itemList = new List<T>();
        foreach (T item in this)
        {
            _itemList.Add(item);
        }
        return _itemList;
    }

    /// <summary>
    /// 总长度
    /// </summary>
    public int Length
    {
        get 
        {
            return items.Length;
        }
    }

    /// <summary>
    /// 节点数量
    /// </summary>
    public int Count
    {
        // Counts non-null slots with a full scan on each read.
        get 
        {
            int _length = 0;
            for (int i = 0; i < items.Length; i++)
            {
                T t = items[i];
                if (t != null)
                    _length++;
            }
            return _length;
        }
    }
}
