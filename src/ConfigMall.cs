/*
 * Holds the mall catalogue and answers lookups by tab, goods ID and node ID. In the editor,
 * InitConfigData copies the serialized nodes into MallXmlNodeDict, which GetTopTabNames and
 * GetNodeByTabID scan. At play time it builds three indexes from the same nodes (by node ID, by
 * first tab then goods ID, and by goods ID then node ID) and then releases the node array. Those
 * indexes are empty until the play-mode pass runs.
 */
using System.Collections.Generic;
using System;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;

public class ConfigMall : ScriptableObject, INodeData<NodeMall>, IConfigBaseData
{
    public NodeMall[] _NodeList;

    [HideInInspector]
    public string _pathAsset = null;

	public string NK_CONFIG_MALL_FILE = "Config/Mall.Xml";

    /// <summary>
    /// Flat node list filled in the editor and read by the tab-based queries.
    /// </summary>
    public List<NodeMall> MallXmlNodeDict = new List<NodeMall>();

    public Dictionary<int, NodeMall> MallXmlNodeDictByID = new Dictionary<int, NodeMall>();

    /// <summary>
    /// Per-first-tab cache of sub-tab names, filled lazily by GetTopTabNames.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> topTabNameDic = new Dictionary<int, Dictionary<int, string>>();

    /// <summary>
    /// Maps FirstTabID to GoodsID to node, keeping one node per goods ID inside each first tab.
    /// </summary>
    public Dictionary<int, Dictionary<int, NodeMall>> typeGoodsDict = new Dictionary<int, Dictionary<int, NodeMall>>();

    /// <summary>
    /// Maps GoodsID to node ID to node, keeping every node that sells the same goods across all
    /// tabs.
    /// </summary>
    public Dictionary<int, Dictionary<int, NodeMall>> GoodsIDKeyDic = new Dictionary<int, Dictionary<int, NodeMall>>();

    public bool RuntimeInit
    {
        get { return true; }
    }
    #region INodeData
    /// <summary>
    /// 用于从XML初始化时存储的数据
    /// </summary>
    public NodeMall[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/serverres/1/isolateres/config/Mall.Xml"; }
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
            NodeMall mallNode = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                mallNode = NodeList[i];
                int id = mallNode.ID;
                // A duplicate node ID is logged but still replaces the earlier entry in
                // MallXmlNodeDictByID.
                if (MallXmlNodeDictByID.ContainsKey(id))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                }
                MallXmlNodeDictByID[mallNode.ID] = mallNode;
                Dictionary<int, NodeMall> dic;
                if(!typeGoodsDict.ContainsKey(mallNode.FirstTabID))
                {
                    dic = new Dictionary<int, NodeMall>();
                    typeGoodsDict.Add(mallNode.FirstTabID, dic);
                }
                else
                {
                    dic = typeGoodsDict[mallNode.FirstTabID];
                }
                AddDataForGoodsIDKeyDic(mallNode.GoodsID, mallNode);
                // If two nodes share a GoodsID under the same FirstTabID, the later node overwrites the earlier one.
                dic[mallNode.GoodsID] = mallNode;
            }
            NodeList = null;
        }
        else
        {
            // Editor mode copies the node references into a new list, which the tab queries read.
            MallXmlNodeDict = new List<NodeMall>(_NodeList);
        }
    }
    #endregion

    #region 获取信息


    public Dictionary<int, NodeMall> GetMallInfoByGoodsID(int goodsID)
    {
        Dictionary<int, NodeMall> tempNode =  null;
        // Returns the live inner dictionary keyed by node ID, or null when no node sells these
        // goods.
        GoodsIDKeyDic.TryGetValue(goodsID, out tempNode);
        return tempNode;
    }

    /// <summary>
    /// 判断商店是否销售该物品
    /// </summary>
    /// <returns><c>true</c>, if have mall node by goods I was gotten, <c>false</c> otherwise.</returns>
    /// <param name="goodsID">Goods I.</param>
    public bool GetIsHaveMallNodeByGoodsID(int goodsID)
    {
        return null != GetMallInfoByGoodsID(goodsID);
    }

    private void AddDataForGoodsIDKeyDic(int goodsID, NodeMall node)
    {
        Dictionary<int, NodeMall> tempNode = null;
        GoodsIDKeyDic.TryGetValue(goodsID, out tempNode);
        // The first node for a goods ID creates its inner dictionary; a later node with the same
        // node ID replaces the earlier one.
        if (tempNode == null)
        {
            Dictionary<int, NodeMall> dic = new Dictionary<int, NodeMall>();
            dic[node.ID] = node;
            GoodsIDKeyDic[goodsID] = dic;
        }
        else
        {
            tempNode[node.ID] = node;
        }
    }



    public Dictionary<int, string> GetTopTabNames(int type)
    {
        Dictionary<int, string> resDic = new Dictionary<int, string>();
        // A cached type returns a fresh copy, so callers can change the result without touching
        // the cache.
        if (topTabNameDic.ContainsKey(type))
        {
            foreach (KeyValuePair<int, string> item in topTabNameDic[type])
            {
                resDic.Add(item.Key, item.Value);
            }
            return resDic;
        }
        // On the first request for this type, it scans every node of that first tab and records
        // each sub-tab ID with the name from the first node that lists it. Nodes with TabID
        // [10,11] named [A,B] and then [11,12] named [C,D] give {10:A, 11:B, 12:D}. Tabname must
        // be at least as long as TabID. A type with no nodes caches an empty dictionary.
        topTabNameDic[type] = new Dictionary<int, string>();
        foreach (NodeMall item in MallXmlNodeDict)
        {
            if (item.FirstTabID != type)
                continue;
            for (int i = 0; i < item.TabID.Length; i++)
            {
                if (!resDic.ContainsKey(item.TabID[i]))
                {
                    resDic[item.TabID[i]] = item.Tabname[i];
                    topTabNameDic[type][item.TabID[i]] = item.Tabname[i];
                }
            }
        }
        return resDic;
    }

    public List<NodeMall> GetNodeByTabID(int firstID, int otherID)
    {
        List<NodeMall> resDic = new List<NodeMall>();
        foreach (NodeMall item in MallXmlNodeDict)
        {
            if (item.FirstTabID == firstID)
            {
                // A node is added once for each TabID entry equal to otherID, so a node that lists
                // it twice appears twice.
                foreach (int type in item.TabID)
                {
                    if (type == otherID)
                    {
                        resDic.Add(item);
                    }
                }
            }
        }
        return resDic;
    }

    public NodeMall GetGoodByID(int type, int goodId)
    {
        // An empty index, as before the play-mode pass, is only logged; the lookup still runs and
        // returns null.
        if (typeGoodsDict.Count <= 0)
        {
            Debug.LogError("+++Error+++++GetGoodByID+++++++");
        }
        if (typeGoodsDict.ContainsKey(type) && typeGoodsDict[type].ContainsKey(goodId))
        {
            return typeGoodsDict[type][goodId];
        }
        return null;
    }
    #endregion
}
