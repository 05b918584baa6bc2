/*
 * Holds the experience table as a ScriptableObject and, in play mode, packs each row's Price and
 * Money into one int, keyed by row ID in DoubleExpDic.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Data;

public class Configexperience : ScriptableObject, INodeData<Experience>, IConfigBaseData
{

    public Experience[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    public int canButCount;
    public Dictionary<int, int> DoubleExpDic = new Dictionary<int, int>();

    #region INodeData
    public bool RuntimeInit{ get { return true; } }

    public Experience[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }


    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/experience.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    #endregion

    public void InitConfigData()
    {
        // This is set in both editor and play mode, before the isPlaying check, and throws if
        // _NodeList is null.
        canButCount = _NodeList.Length;
        Experience item = null;
        if (Application.isPlaying)
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                int key = item.ID;
                if (DoubleExpDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                // Example: Price 3 and Money 250 give 3250. The two parts stay separable (value /
                // 1000, value % 1000) only while Money is 0–999 and both are non-negative. A
                // duplicate ID is logged and then overwritten.
                int value = item.Price * 1000 + item.Money;
                DoubleExpDic[key] = value;
            }
        }
    }

}
