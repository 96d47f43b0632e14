// Stand-in for NGUI's BetterList<T>: a small growable list (Add, size, foreach).
using System.Collections.Generic;

public class BetterList<T>
{
    private T[] buffer = new T[8];
    public int size = 0;

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++) yield return buffer[i];
    }

    public void Add(T item)
    {
        if (size == buffer.Length) System.Array.Resize(ref buffer, size * 2);
        buffer[size++] = item;
    }
}
