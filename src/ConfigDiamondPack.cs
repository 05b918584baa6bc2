/*
 * Holds diamond pack rows and finds them by ID or by GoodsID. Outside play mode InitConfigData
 * splits each row's Reward string into RewardGoodsID and RewardCount. At runtime it stores each
 * row in the static Datas dictionary, which GetNode and GetNodeListByGoodsID then read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

[Serializable]
public class DiamondPackNode
{
    public int ID;
    public int GoodsID;
    public int LonginDays; //长期固定获取
    public int huoyue;     //是否是特价钻石礼包
    public string Reward;
    public int RewardGoodsID;
    public int RewardCount;
}
public class ConfigDiamondPack : ScriptableObject, INodeData<DiamondPackNode>, IConfigBaseData
{
    XElement RootXElement;

    public DiamondPackNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    string ConfigFileName = "Config/DiamondPack.xml";
    /// <summary>
    /// Static, so every instance of this class shares one dictionary, keyed by ID.
    /// </summary>
    static Dictionary<int, DiamondPackNode> Datas = new Dictionary<int, DiamondPackNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    public DiamondPackNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/DiamondPack.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        DiamondPackNode node = null;
        int key;
        for (int i = 0; i < NodeList.Length; i++)
        {
            node = NodeList[i];
            key = node.ID;
            // Runs in both modes, but Datas is only filled in play mode, where a repeated ID is
            // logged and then overwritten.
            if (Datas.ContainsKey(key))
            {
                NKDebugTool.LogError("存在相同键值，key:" + key);
            }
            if (!Application.isPlaying)
            {
                // Reward must have at least two comma-separated integers: "501,20" gives
                // RewardGoodsID 501 and RewardCount 20. Fewer parts throw
                // IndexOutOfRangeException, and non-numbers throw FormatException.
                string reward = node.Reward;
                string[] reards = reward.Split(',');
                node.RewardGoodsID = int.Parse(reards[0]);
                node.RewardCount = int.Parse(reards[1]);
            }
            else
            {
                Datas[key] = node;
            }
        }
    }
    /// <summary>
    /// Logs an error and returns null for an unknown ID.
    /// </summary>
    public DiamondPackNode GetNode(int ID)
    {
        DiamondPackNode node = null;
        Datas.TryGetValue(ID, out node);
        if (node == null)
            Debug.LogError("Can Not GetNode in DiamondPackNode:" + ID);
        return node;
    }

    /// <summary>
    /// Scans every entry. Returns a new list on each call, empty when no row has that GoodsID, in
    /// dictionary enumeration order.
    /// </summary>
    public List<DiamondPackNode> GetNodeListByGoodsID(int goodsID)
    {
        List<DiamondPackNode> nodeList = new List<DiamondPackNode>();
        foreach (KeyValuePair<int, DiamondPackNode> item in Datas)
        {
            if (item.Value.GoodsID == goodsID)
            {
                nodeList.Add(item.Value);
            }
        }
        return nodeList;
    }
}
