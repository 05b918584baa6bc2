/*
 * Holds named marriage parameters as string pairs. At play time InitConfigData copies each item's
 * Name and Value into paramDict and releases the array, and GetByXmlNodeName looks a value up by
 * name. Values stay strings, so callers convert them as needed.
 */
using System.Collections.Generic;
using System;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;


[System.Serializable]
public class MarryParamItem
{
    public string Name;

    public string Value;
    public MarryParamItem()
    {

    }
}


public class ConfigMarryParam : ScriptableObject, INodeData<MarryParamItem>, IConfigBaseData
{
    public MarryParamItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_MARRYPARAM_FILE = "Config/Marry/MarryParam.xml";

    /// <summary>
    /// Maps Name to Value and stays empty until the play-mode pass runs.
    /// </summary>
    public Dictionary<string, string> paramDict = new Dictionary<string, string>();
    public bool RuntimeInit
    {
        get { return true; }
    }

    #region INodeData
    /// <summary>
    /// 用于从XML初始化时存储的数据
    /// </summary>
    public MarryParamItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Marry/MarryParam.xml"; }
    }

    /// <summary>
    /// 配置数据路径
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
        if (Application.isPlaying)
        {
            MarryParamItem node = null;
            string key;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                key = node.Name;
                if (paramDict.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                    continue;
                }
                // A duplicate Name is logged and skipped; a null Name throws.
                paramDict.Add(key, node.Value);
            }
            NodeList = null;
        }
    }
    #endregion

    public string GetByXmlNodeName(string name)
    {
        // An unknown name returns string.Empty, so a missing parameter cannot be told apart from
        // one whose value is empty. A null name throws ArgumentNullException.
        if(paramDict.ContainsKey(name))
        {
            return paramDict[name];
        }
        return string.Empty;
    }
}
