/*
 * Indexes NPC description rows by ID and hands them out either one at a time or as the whole
 * dictionary. The dictionary is private and is filled only when InitConfigData runs in play mode,
 * so every lookup misses before that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 存储解析后的NpcDescs表数据
/// </summary>
[Serializable]
public class NodeConfigNpcDesc
{
    public int ID;
    public string Tittle;
    public string Content;
}

public class ConfigNpcDescs : UnityEngine.ScriptableObject, INodeData<NodeConfigNpcDesc>, IConfigBaseData
{
    private Dictionary<int, NodeConfigNpcDesc> Datas = new Dictionary<int, NodeConfigNpcDesc>();

    public NodeConfigNpcDesc[] _NodeList;
    public NodeConfigNpcDesc[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get { return true; }
    }

    public string PathXML
    {
        get
        {
            return
                "Assets/assetsbundle/config/gameres/" + "Config/NpcDescs.xml";
        }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    //子类必须要实现使用数据表数据初始化数据的方法
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            NodeConfigNpcDesc item = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                int key = item.ID;
                if (Datas.ContainsKey(key))
                {
                    // The duplicate is logged and then overwritten, so the last row with a given
                    // ID is kept.
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                Datas[key] = item;
            }
        }
    }

    /// <summary>
    /// 通过ID获得单个的NodeConfigNpcDesc对象
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public NodeConfigNpcDesc GetNode(int ID)
    {
        NodeConfigNpcDesc node = null;
        // An unknown ID leaves node at its default, so the result is null rather than an
        // exception.
        Datas.TryGetValue(ID, out node);
        return node;
    }

    /// <summary>
    /// 获得整个XML的 NodeConfigNpcDesc List 
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, NodeConfigNpcDesc> GetAllDatas()
    {
        // Returns the live dictionary, not a copy, so changes the caller makes affect later
        // GetNode calls.
        return Datas;
    }
}
