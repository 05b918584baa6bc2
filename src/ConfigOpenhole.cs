/*
 * Holds the gem-hole opening config. At play time, InitConfigData moves the serialized
 * OpenholeNode rows into OpenholeXmlDic keyed by ID and then drops the array. In the editor the
 * array is left in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConfigOpenhole : ScriptableObject, INodeData<OpenholeNode>, IConfigBaseData
{
    public Dictionary<int, OpenholeNode> OpenholeXmlDic = new Dictionary<int, OpenholeNode>();
    public OpenholeNode[] _NodeList;
    public OpenholeNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    //config record which xml file .
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/GemHole/Openhole.xml";
        }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public bool RuntimeInit
    {
        get { return true; }
    }

    public void InitConfigData()
    {
        OpenholeNode node = null;
        if (!Application.isPlaying)
        {
            return;
        }
        for (int i = 0; i < _NodeList.Length; ++i)
        {
            node = _NodeList[i];
            int _id = node.ID;
            // The indexer replaces earlier rows, so for a duplicate ID the last row is kept.
            OpenholeXmlDic[_id] = node;
        }
        // Releases the array once it is indexed; a second call in play mode would find _NodeList
        // null.
        NodeList = null;
    }

    /// <summary>
    /// 打孔配置表
    /// </summary>
    public string OpenholePath = "Config/GemHole/Openhole.xml";
}
[System.Serializable]
public class OpenholeNode
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 打开孔数
    /// </summary>
    public int HoleNum;
    /// <summary>
    /// 最低装备等级
    /// </summary>
    public int Minlevel;
    /// <summary>
    /// 最高装备等级
    /// </summary>
    public int Maxlevel;
    /// <summary>
    /// 参数
    /// </summary>
    public int[] Material;
    /// <summary>
    /// 消耗
    /// </summary>
    public int[] Disintegraterough;
}
