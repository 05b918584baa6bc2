/*
 * Holds equipment refining cost rows and answers which row applies to a given quality, level and
 * type. At runtime InitConfigData runs InitConfigItem on each serialized row and appends it to
 * ConsumeAgileNodes. PreCacheXmlNodes can instead parse the XML table into that same list,
 * spreading the work over frames, and it returns at once if the list already has rows.
 * GetAgileNode scans the list in order and returns the first match. CanXilian and
 * CanXilianByGoodsId reduce that lookup to a yes/no answer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 装备洗练消耗
/// </summary>
public class ConfigConsumeAgile : ScriptableObject, INodeData<ConsumeAgileNode>, IConfigBaseData
{
    public ConsumeAgileNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    /// <summary>
    /// Relative path handed to GameGlobal.GetGameResXml by PreCacheXmlNodes; PathXML below is the
    /// full asset path of the same table.
    /// </summary>
    public string CONFIG_FILE = "Config/SuccinctEquipment/ConsumeAgile.xml";
    public List<ConsumeAgileNode> ConsumeAgileNodes = new List<ConsumeAgileNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    public ConsumeAgileNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SuccinctEquipment/ConsumeAgile.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            foreach (var xmlNode in _NodeList)
            {
                var node = xmlNode;
                node.InitConfigItem();
                ConsumeAgileNodes.Add(node);
            }
        }
    }
    /// <summary>
    /// 运行时缓存数据  逐条缓存
    /// </summary>
    public IEnumerator PreCacheXmlNodes()
    {
        //首次解析
        if (ConsumeAgileNodes.Count > 0) yield break;

        float startTime = Time.realtimeSinceStartup;
        NKDebugTool.Log("ConfigConsumeAgile start...");
        XElement xml = GameGlobal.GetGameResXml(CONFIG_FILE);
        if (null == xml) yield break;
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (null == xmlNodeList || xmlNodeList.Count <= 0) yield break;
        ConsumeAgileNode node = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            node = new ConsumeAgileNode();
            node.ParseXml(xmlNodeList[i]);
            ConsumeAgileNodes.Add(node);
            // Yields on i = 0 and on every multiple of Helper.LoadConfgRunCount. With a count of
            // 10, it pauses after rows 0, 10, 20 and so on.
            if (i % Helper.LoadConfgRunCount == 0) yield return null;
        }
        NKDebugTool.Log("ConfigConsumeAgile end, used: " + (Time.realtimeSinceStartup - startTime)
            + ", Item count=" + xmlNodeList.Count);
    }
    /// <summary>
    /// Copies one XML element's attributes onto the node. Missing integer attributes become -1, and
    /// the two item attributes are turned into int arrays by StringUtils.StrToInts.
    /// </summary>
    public void SetValue(ConsumeAgileNode node, XElement xml)
    {
        node.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        node.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        node.QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID", -1);
        node.MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1);
        node.MaxLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxLevel", -1);
        node.ItemAgiles = StringUtils.StrToInts(GameGlobal.GetXElementAttributeStr(xml, "ItemAgile"));
        node.ItemIces = StringUtils.StrToInts(GameGlobal.GetXElementAttributeStr(xml, "ItemIce"));
        node.Money = GameGlobal.GetXElementAttributeStr(xml, "Money");
    }

    /// <summary>
    /// For type 0 a row must have Type 0, the same quality, and MinLevel &lt;= level &lt;=
    /// MaxLevel, both bounds inclusive. A row spanning 10..20 matches level 20 but not level 21.
    /// For any other type the level is ignored, and the first row with that Type and quality wins.
    /// Returns null when no row matches.
    /// </summary>
    public ConsumeAgileNode GetAgileNode(int qualityID, int level, int type = 0)
    {
        if (type == 0)
        {
            for (int i = 0; i < ConsumeAgileNodes.Count; ++i)
            {
                ConsumeAgileNode node = ConsumeAgileNodes[i];
                if (node.Type != type) continue;
                if (node.QualityID != qualityID) continue;
                if (node.MinLevel > level) continue;
                if (node.MaxLevel < level) continue;
                return node;
            }
        }
        else
        {
            for (int i = 0; i < ConsumeAgileNodes.Count; ++i)
            {
                ConsumeAgileNode node = ConsumeAgileNodes[i];
                if (node.Type == type && node.QualityID == qualityID)
                {
                    return node;
                }
            }
        }
        return null;
    }

    public bool CanXilian(int qualityID, int level)
    {
        // Always searches with the default type 0, so only type-0 rows with a level range can make
        // this true.
        return GetAgileNode(qualityID, level) != null;
    }

    public bool CanXilianByGoodsId(int goodsId)
    {
        GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
        if (node != null)
        {
            // Only the first entry of the goods' NeedLevelList is used as the level; an unknown
            // goodsId gives false.
            return CanXilian(node.QualityID, node.NeedLevelList[0]);
        }
        return false;
    }
}
