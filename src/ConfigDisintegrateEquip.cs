/*
 * Holds equipment disassembly rows and finds the one for a quality and level. Outside play mode
 * InitConfigData parses the XML table directly into DisintegrateEquipNodes. It also reads
 * baseGoodsId from the Configs element and marks in qualityDict each quality that has a positive
 * LuckyDonation. It then clears _NodeList, so the public list carries the data. At runtime only
 * qualityDict is rebuilt from that list. GetDisintegrateNode returns the first row whose quality
 * matches and whose inclusive level range holds the level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;

/// <summary>
/// 装备分解
/// </summary>
[Serializable]
public class DisintegrateEquipNode
{
    public int ID;
    public int QualityID;
    public int MinLevel;
    public int MaxLevel;
    public int[] DistintegrateItem;
    public int[] AgileItemRandom;
    public int AgileItem;
    /// <summary>
    /// 消耗的金贝
    /// </summary>
    public int[] ConsumeMoney;
    /// <summary>
    /// 洗练石的概率
    /// </summary>
    public float LuckyDonation;
}
public class ConfigDisintegrateEquip : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    public int baseGoodsId;
    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string CONFIG_FILE = "Config/SuccinctEquipment/DisintegrateEquip.xml";
    public List<DisintegrateEquipNode> DisintegrateEquipNodes = new List<DisintegrateEquipNode>();
    /// <summary>
    /// Used as a set of qualities: the stored value is always 1, and a key is added only when some
    /// row of that quality has LuckyDonation above 0.
    /// </summary>
    public Dictionary<int, int> qualityDict = new Dictionary<int, int>();
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SuccinctEquipment/DisintegrateEquip.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public bool RuntimeInit
    {
        get { return true; }
    }

    public void SetValue(DisintegrateEquipNode node, XElement xml)
    {
        node.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        node.QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID", -1);
        node.MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1);
        node.MaxLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxLevel", -1);
        // These int arrays are written with "*" between values, for example "4*9*2".
        node.DistintegrateItem = GameGlobal.GetXElementAttributeIntArray(xml, "DistintegrateItem", "*");
        node.AgileItemRandom = GameGlobal.GetXElementAttributeIntArray(xml, "AgileItemRandom", "*");
        node.ConsumeMoney = GameGlobal.GetXElementAttributeIntArray(xml, "ConsumeMoney", "*");
        // The attribute is divided by 1000. A value of 250 becomes 0.25, and a missing attribute
        // gives -1 / 1000 = -0.001, which never counts as positive.
        node.LuckyDonation = GameGlobal.GetXElementAttributeInt(xml, "LuckyDonation", -1)/1000f;
    }

    /// <summary>
    /// Level bounds are inclusive, so a 1..30 row matches level 30. Returns null when no row fits.
    /// </summary>
    public DisintegrateEquipNode GetDisintegrateNode(int qualityID, int level)
    {
        for (int i = 0; i < DisintegrateEquipNodes.Count; ++i)
        {
            DisintegrateEquipNode node = DisintegrateEquipNodes[i];
            if (node.QualityID != qualityID) continue;
            if (node.MinLevel > level) continue;
            if (node.MaxLevel < level) continue;
            return node;
        }
        return null;
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            for (int i = 0; i < DisintegrateEquipNodes.Count; ++i)
            {
                DisintegrateEquipNode node = DisintegrateEquipNodes[i];
                if (!qualityDict.ContainsKey(node.QualityID) && node.LuckyDonation > 0)
                {
                    qualityDict.Add(node.QualityID, 1);
                }
            }
        }
        else
        {
            //首次解析
            if (DisintegrateEquipNodes.Count > 0) return;
            XElement xml = GameGlobal.GetGameResXml(CONFIG_FILE);
            if (null == xml) return;
            var configEle = GameGlobal.GetXElement(xml, "Configs");
            if (null == configEle) return;
            // baseGoodsId is taken from the second comma-separated entry of the ratio attribute.
            var ratios = GameGlobal.GetXElementAttributeStr(configEle, "ratio").Split(',');
            // With fewer than two entries the whole parse stops, leaving DisintegrateEquipNodes
            // empty.
            if (ratios.Length < 2) return;
            baseGoodsId = int.Parse(ratios[1]);
            List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
            if (null == xmlNodeList || xmlNodeList.Count <= 0) return;
            DisintegrateEquipNode node = null;
            for (int i = 0, len = xmlNodeList.Count; i < len; ++i)
            {
                node = new DisintegrateEquipNode();
                SetValue(node, xmlNodeList[i]);
                DisintegrateEquipNodes.Add(node);
                if (!qualityDict.ContainsKey(node.QualityID) && node.LuckyDonation>0)
                {
                    qualityDict.Add(node.QualityID, 1);
                }
            }
            // After parsing, the rows live only in DisintegrateEquipNodes.
            _NodeList = null;
        }

    }



}
