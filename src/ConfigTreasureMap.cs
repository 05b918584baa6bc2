/*
 * Loads TreasureMap rows keyed by the goods ID of the map item and answers lookups of their
 * map-use limits. Rows reach TreasureMapXmlDic either from serialized nodes in InitConfigData or
 * from the Item elements of Config/TreasureMap.xml in the PreCacheTreasureMapXmlNodes coroutine,
 * which also keeps each raw XElement. Both paths append to goodsIDs. GetLimitValueById reads only
 * the dictionary, so one of the two loaders must have run first.
 */
using System;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Linq;
using System.Collections;
using TeldeRia;

/// <summary>
///  藏宝图表格
/// </summary>
[Serializable]
public class TreasureMapNode
{
    public int GoodsID;
    public string GradeCondition; //"VIP*|Rank*"
    public int PosCount;
    public string MapCodeLimit;
    public int EnterCopy;
    public string GetCopyID;
    public string FirstUse;
    public string DailyFirstUse;
    public string VIP0;
    public string VIP1;
    public string VIP2;
    public string VIP3;
    public string VIP4;
    public string VIP5;
    public string VIP6;
    public string VIP7;
    public string VIP8;
    public string VIP9;
    public string VIP10;
    public string VIP11;
    public string VIP12;
    public string BindingIncome;

    public void CopyFrom(XElement xml)
    {
        // Integer attributes are read with a default of -1 and string attributes with an
        // empty-string default.
        GoodsID = GameGlobal.GetXElementAttributeInt(xml, "GoodsID", -1, false);
        GradeCondition = GameGlobal.GetXElementAttributeStr(xml, "GradeCondition", string.Empty);
        PosCount = GameGlobal.GetXElementAttributeInt(xml, "PosCount", -1, false);
        MapCodeLimit = GameGlobal.GetXElementAttributeStr(xml, "MapCodeLimit", string.Empty);
        EnterCopy = GameGlobal.GetXElementAttributeInt(xml, "EnterCopy", -1, false);
        GetCopyID = GameGlobal.GetXElementAttributeStr(xml, "GetCopyID", string.Empty);
        FirstUse = GameGlobal.GetXElementAttributeStr(xml, "FirstUse", string.Empty);
        DailyFirstUse = GameGlobal.GetXElementAttributeStr(xml, "DailyFirstUse", string.Empty);
        // The VIP0 to VIP12 values are kept as raw strings; nothing here parses them.
        VIP0 = GameGlobal.GetXElementAttributeStr(xml, "VIP0", string.Empty);
        VIP1 = GameGlobal.GetXElementAttributeStr(xml, "VIP1", string.Empty);
        VIP2 = GameGlobal.GetXElementAttributeStr(xml, "VIP2", string.Empty);
        VIP3 = GameGlobal.GetXElementAttributeStr(xml, "VIP3", string.Empty);
        VIP4 = GameGlobal.GetXElementAttributeStr(xml, "VIP4", string.Empty);
        VIP5 = GameGlobal.GetXElementAttributeStr(xml, "VIP5", string.Empty);
        VIP6 = GameGlobal.GetXElementAttributeStr(xml, "VIP6", string.Empty);
        VIP7 = GameGlobal.GetXElementAttributeStr(xml, "VIP7", string.Empty);
        VIP8 = GameGlobal.GetXElementAttributeStr(xml, "VIP8", string.Empty);
        VIP9 = GameGlobal.GetXElementAttributeStr(xml, "VIP9", string.Empty);
        VIP10 = GameGlobal.GetXElementAttributeStr(xml, "VIP10", string.Empty);
        VIP11 = GameGlobal.GetXElementAttributeStr(xml, "VIP11", string.Empty);
        VIP12 = GameGlobal.GetXElementAttributeStr(xml, "VIP12", string.Empty);
        BindingIncome = GameGlobal.GetXElementAttributeStr(xml, "BindingIncome", string.Empty);
    }
}

public class ConfigTreasureMap : ScriptableObject, INodeData<TreasureMapNode>, IConfigBaseData
{
    public TreasureMapNode[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    private readonly string TreasureMap = "Config/TreasureMap.xml";
    /// <summary>
    /// Raw XML per goods ID, filled only by the coroutine; InitConfigData leaves it empty.
    /// </summary>
    public Dictionary<int, XElement> TreasureMapXElement = new Dictionary<int, XElement>();
    public Dictionary<int, TreasureMapNode> TreasureMapXmlDic = new Dictionary<int, TreasureMapNode>();
    /// <summary>
    /// Appended once per row read, in file order, so a repeated GoodsID appears here more than once
    /// while the dictionaries keep one entry.
    /// </summary>
    public List<int> goodsIDs = new List<int>();

    #region interface
    public bool RuntimeInit { get { return true; } }

    #region interface
    /// <summary>
    /// 当初化时一次性读取，运行期间一直保持在内存中
    /// </summary>
    public TreasureMapNode[] NodeList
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
        get { return "Assets/assetsbundle/config/gameres/Config/TreasureMap.xml"; }
    }

    public string PathAsset
    {
        get
        {
            return this._pathAsset;
        }
        set
        {
            this._pathAsset = value;
        }
    }

    /// <summary>
    /// 加载xml配置数据
    /// </summary>
    /// <returns></returns>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            TreasureMapNode node = null;

            int key;
            for (var i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                key = node.GoodsID;
                // A duplicate GoodsID is logged and then overwritten, so the last row wins.
                if (TreasureMapXmlDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                TreasureMapXmlDic[key] = node;
                goodsIDs.Add(node.GoodsID);
            }
        }
    }
    #endregion interface

    #endregion interface

    public IEnumerator PreCacheTreasureMapXmlNodes()
    {
        // Returns at once if rows are already indexed, whichever loader filled them.
        if (TreasureMapXmlDic.Count > 0)
            yield break;
        float startTime = Time.realtimeSinceStartup;

        XElement xml = GameGlobal.GetGameResXml(TreasureMap);
        if (xml == null)
            yield break;
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Item");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        TreasureMapNode treasureMapNode = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            treasureMapNode = new TreasureMapNode();
            treasureMapNode.CopyFrom(xmlNodeList[i]);
            // The node and its XElement are stored under the same key, so both dictionaries stay
            // in step.
            TreasureMapXmlDic[treasureMapNode.GoodsID] = treasureMapNode;
            goodsIDs.Add(treasureMapNode.GoodsID);
            TreasureMapXElement[treasureMapNode.GoodsID] = xmlNodeList[i];
            // Yields a frame after item 0 and then after every LoadConfgRunCount items, spreading
            // the parse over frames.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 根据id获取地图使用等级配置string
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetLimitValueById(int id)
    {
        // Returns an empty string, not null, when the ID is unknown. A known row returns its
        // MapCodeLimit as stored.
        string limit = string.Empty;
        TreasureMapNode node = null;
        if (this.TreasureMapXmlDic.TryGetValue(id, out node))
           limit = node.MapCodeLimit;

        return limit;
    }
}
