using System;
using System.Collections.Generic;

public static class DictionaryExtension
{
    // Adds every value of the dictionary to list and returns list.
    public static List<TValue> GetValues<TKey, TValue>(this Dictionary<TKey, TValue> dict, List<TValue> list)
    {
        list.AddRange(dict.Values);
        return list;
    }

    // The first value that matches, or the default.
    public static TValue FindValue<TKey, TValue>(Dictionary<TKey, TValue> dict, Predicate<TValue> match)
    {
        foreach (TValue value in dict.Values)
        {
            if (match(value))
            {
                return value;
            }
        }
        return default(TValue);
    }
}
