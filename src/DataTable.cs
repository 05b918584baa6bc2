/*
 * Looks up a value by key in a static dictionary. C# gives each K,T pair its own dictionary. Get
 * throws KeyNotFoundException for absent keys.
 */
using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;

public class DataTable<K, T> : ScriptableObject
{
    static Dictionary<K, T> datas = new Dictionary<K, T>();

    string sourceFilePath = string.Empty;

    public static T Get(K k)
    {
        return datas[k];
    }
}
