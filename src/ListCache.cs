using System.Collections.Generic;

/// <summary>
/// Reuses lists: Acquire hands out an empty list, Release clears it, keeps it for the next Acquire
/// and nulls the caller's reference.
/// </summary>
public static class ListCache<T>
{
    private static readonly Stack<List<T>> pool = new Stack<List<T>>();

    public static List<T> Acquire(int capacity = 0)
    {
        lock (pool)
        {
            if (pool.Count > 0)
            {
                return pool.Pop();
            }
        }
        return new List<T>(capacity);
    }

    public static void Release(ref List<T> list)
    {
        if (list == null)
        {
            return;
        }
        list.Clear();
        lock (pool)
        {
            pool.Push(list);
        }
        list = null;
    }
}
