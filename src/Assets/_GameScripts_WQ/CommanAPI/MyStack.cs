/*
 * List-backed LIFO stack whose top is the last element of the public list; Pop and RemoveLast on
 * an empty stack throw ArgumentOutOfRangeException from the list.
 */
using System.Collections.Generic;

/// <summary>
/// ILIST实现的动态栈结构
///解决方法多层返回
/// </summary>
public sealed class MyStack<T>
{
    public List<T> list = new List<T>();

    public MyStack()
    {
    }
    public int Count
    {
        get { return list.Count; }
    }
    //入栈
    public void Push(T t)
    {
        list.Add(t);
    }
    //出栈，并删除
    public T Pop()
    {
        T t = default(T);
        t = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        return t;
    } 
    //删除最后一个
    public void RemoveLast()
    {
        list.RemoveAt(list.Count - 1);
    }
    public void Clear()
    {
        list.Clear();
    }
}
