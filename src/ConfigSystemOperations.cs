/*
 * Loads the system-operations table as a Unity asset: in play mode InitConfigData indexes the
 * serialized SystemOperationsNode rows by ID into dict. Each node carries a row's title,
 * TowLevelMenu strings, ZhuanSheng and level ranges, sex and occupation conditions, time and task
 * limits, and a link.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Data;

public class ConfigSystemOperations : ScriptableObject, INodeData<SystemOperationsNode>, IConfigBaseData
{
    public Dictionary<int, SystemOperationsNode> dict = new Dictionary<int, SystemOperationsNode>();
    public SystemOperationsNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public SystemOperationsNode[] NodeList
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

    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/SystemOperations.xml";
        }
    }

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
        // Outside play mode the method does nothing.
        if (Application.isPlaying)
        {
            SystemOperationsNode item = null;
            int index;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                index = item.ID;
                // A repeated ID is logged, and the later row overwrites the earlier one.
                if (dict.ContainsKey(index))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + index);
                }
                dict[index] = item;
            }
        }
    }
}

[Serializable]
public class SystemOperationsNode
{
    public int ID;
    public string Title;
    public string[] TowLevelMenu;
    public int MinZhuanSheng;
    public int MinLevel;
    public int MaxZhuanSheng;
    public int MaxLevel;
    public int SexCondition;
    public int OccupCondition;
    public int FilterID;
    public string TimeLimits;
    public string TaskLimit;
    public int NpcDescsId;
    public int showShouLevel;
    public string Link;
}
