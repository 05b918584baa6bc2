using System.Collections.Generic;

/// <summary>
/// Collection helper extensions.
/// </summary>
public static class CollectionExt
{
    /// <summary>A new list of the items, so the source can change while the list is walked.</summary>
    public static List<T> ToDynList<T>(this IEnumerable<T> items)
    {
        return new List<T>(items);
    }

    /// <summary>Sets the value of the key, adding the key when it is not there.</summary>
    public static void AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        dict[key] = value;
    }
}
