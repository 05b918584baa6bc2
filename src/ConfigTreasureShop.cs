/*
 * Indexes TreasureShop rows by goods ID and keeps the Category 0 rows as the shop list.
 * InitConfigData fills both stores from serialized nodes, calling initConfigItem on each first.
 * The PreCacheXml coroutine instead loads the XML and hands off to PreCacheValueNodes, which
 * builds nodes with CopyFrom. GetNode and GetTreasureShopList read only these stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using UnityEngine;
using TeldeRia.Util;


// NodeTreasureShop (the shop row) is in ConfigGoldShop.cs.
/// <summary>
///  晶源店 Xml数据表
/// </summary>
public class ConfigTreasureShop : ScriptableObject, INodeData<NodeTreasureShop>, IConfigBaseData
{
    public NodeTreasureShop[] _NodeList;
    XElement s_XElement;
    [HideInInspector]
    public string _pathAsset;
    private string NK_CONFIG_FILE = "Config/GemHole/TreasureShop.xml";
    //处理后的数据
    private Dictionary<int, NodeTreasureShop> s_NodeTreasures = new Dictionary<int, NodeTreasureShop>();
    /// <summary>
    /// Category 0 rows in the order they were read; both loaders append to it.
    /// </summary>
    private List<NodeTreasureShop> s_NodeTreasuresList = new List<NodeTreasureShop>();

    #region interface
    public bool RuntimeInit { get { return true; } }

    #region interface
    public NodeTreasureShop[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/GemHole/TreasureShop.xml"; }
    }
    public string PathAsset
    {
        get
        {
            return this._pathAsset;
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
            NodeTreasureShop node = null;

            int key;
            for (var i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                node.initConfigItem();//可扩展初始化的类型，然后在Nodexx里面注册扩展接口
                key = node.GoodsID;
                if (s_NodeTreasures.ContainsKey(key))
                {
                    // A repeated GoodsID is logged and replaced in the dictionary, yet each
                    // Category 0 copy is still appended to the list.
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }

                s_NodeTreasures[key] = node;
                if (node.Category == 0)
                {
                    s_NodeTreasuresList.Add(node);
                }
            }
        }
    }
    #endregion interface

    #endregion interface


    /// <summary>
    /// 预解析出xml文件
    /// </summary>
    /// <returns></returns>
    public IEnumerator PreCacheXml()
    {
        //优化100ms
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            s_XElement = GameXmlManager.GetGameXml(NK_CONFIG_FILE);
        }
        else
        {
            s_XElement = GameGlobal.GetGameResXml(NK_CONFIG_FILE);
        }

        if (s_XElement == null)
        {
            yield break;
        }
        // Yielding the nested coroutine makes Unity run PreCacheValueNodes to completion before
        // this one ends.
        yield return PreCacheValueNodes();
    }

    /// <summary>
    /// 获取晶源列表物品
    /// </summary>
    /// <returns></returns>
    public List<NodeTreasureShop> GetTreasureShopList()
    {
        // Returns the internal list itself, so a caller that changes it changes the shop data.
        return s_NodeTreasuresList;
    }

    //预解析物品
    private IEnumerator PreCacheValueNodes()
    {
        // Waits one frame, then parses every Value element in a single frame without further
        // yields.
        yield return null;
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(s_XElement, "Value");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            yield break;
        }
        foreach (var tnodeXml in xmlNodeList)
        {
            NodeTreasureShop tNode = new NodeTreasureShop();
            tNode.CopyFrom(tnodeXml);
            // Later rows with the same GoodsID replace earlier ones without a log.
            s_NodeTreasures[tNode.GoodsID] = tNode;

            if (tNode.Category == 0)
            {
                s_NodeTreasuresList.Add(tNode);
            }
        }
    }


    public NodeTreasureShop GetNode(int ID)
    {
        // IDs of zero or below are treated as absent and give null, as does an unknown ID.
        if (ID <= 0)
        {
            return null;
        }
        NodeTreasureShop node = null;
        if (s_NodeTreasures.TryGetValue(ID, out node))
        {
            return node;
        }
        return null;
    }
}
