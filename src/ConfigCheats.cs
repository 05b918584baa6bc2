/*
 * Builds, in play mode only, a dictionary of cheat rows keyed by ID from the serialized _NodeList,
 * and hands that dictionary out through GetBaoDianList. A repeated ID is logged and the later row
 * replaces the earlier one.
 */
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

public class ConfigCheats : ScriptableObject, INodeData<NodeCheats>, IConfigBaseData
{
    [SerializeField]
    public  NodeCheats[] _NodeList;
    string CheatsFileName = "Config/Cheats.xml";
    string CheatsListFileName = "Config/CheatsList.xml";
    private  Dictionary<int, NodeCheats> baodianPromptDict = new Dictionary<int, NodeCheats>();
    #region IConfigBaseData 成员

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public NodeCheats[] NodeList
    {
        get
        {
            return _NodeList;
        }
        set
        {
            _NodeList = value;
        }
    }

    /// <summary>
    /// 原始路径
    /// </summary>
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/Cheats.xml";
        }
    }
    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// 保存配置
    /// </summary>
    public string PathAsset
    {
        get
        {
            return _pathAsset;
        }
        set
        {
            _pathAsset = value;
        }
    }

    public void InitConfigData()
    {
        // Outside play mode nothing is added, so GetBaoDianList then returns an empty dictionary.
        if (Application.isPlaying)
        {
            NodeCheats nodedata = null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                nodedata = _NodeList[i];
                int key = nodedata.ID;
                if (baodianPromptDict.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                baodianPromptDict[key] = nodedata;
            }
        }
    }
    #endregion


    public Dictionary<int, NodeCheats> GetBaoDianList()
    {
        // Returns the dictionary itself, not a copy, so callers see later changes and can make
        // their own.
        return baodianPromptDict;
    }
}
