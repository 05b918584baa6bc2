/*
 * Holds equipment-quality rows keyed by id and decides whether a goods item counts as valuable.
 * The m_QulityCache table is filled in one of two ways: InitConfigData copies the serialized
 * NodeList into it during play mode, and the PreCacheXmlNodes coroutine parses the equippedquality
 * XML but does nothing once the table has entries. IsValuable runs two checks against this one
 * table. The first uses the item's own Quality; the second uses the quality set on the item's
 * goods row, found through ConfigGoods.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

public class ConfigEquippedquality : ScriptableObject, INodeData<EquippedqualityNode>, IConfigBaseData
{
    /// <summary>
    /// Serialized rows. InitConfigData reads every entry, so this array must be assigned and
    /// non-null before that call.
    /// </summary>
    public EquippedqualityNode[] _NodeList;
    public EquippedqualityNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/equippedquality.xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public bool RuntimeInit { get { return true; } }
    #region custom

    private string configPath = "Config/equippedquality.xml";
    /// <summary>
    /// Maps quality id to its row. When two rows share an id, the last one stays: InitConfigData
    /// logs the clash and PreCacheXmlNodes overwrites without logging.
    /// </summary>
    public Dictionary<int, EquippedqualityNode> m_QulityCache = new Dictionary<int, EquippedqualityNode>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            EquippedqualityNode config = null;
            int key;
            for (int i = 0; i < NodeList.Length; ++i)
            {
                config = NodeList[i];
                key = config.id;
                if (m_QulityCache.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                m_QulityCache[key] = config;
            }
        }
    }

    public IEnumerator PreCacheXmlNodes()
    {
        // Returns at once if InitConfigData or an earlier run has already filled the table, so a
        // filled table is never re-read from XML.
        if (m_QulityCache.Count > 0) yield break;
        
        XElement xml = GameGlobal.GetGameXml(configPath);

        if (xml == null) yield break;

        // Each qualitycolor element becomes one row. A missing file or no matching elements ends
        // the coroutine with the table still empty.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "qualitycolor");
        if (xmlNodeList == null || xmlNodeList.Count <= 0) yield break;

        EquippedqualityNode node = null;

        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            node = new EquippedqualityNode();
            node.CopyFrom(xmlNodeList[i]);
            m_QulityCache[node.id] = node;
            // Yields one frame whenever the index is a multiple of Helper.LoadConfgRunCount,
            // including index 0. With a count of 20, it pauses after rows 0, 20, 40 and so on,
            // spreading the parsing over several frames.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// True if either check passes. A null good fails both checks and gives false.
    /// </summary>
    public bool IsValuable(GoodsData good)
    {
        return IsValuableNormal(good) || IsValuableDefault(good);
    }

    private bool IsValuableNormal(GoodsData good)
    {
        if (good == null) return false;
        // Uses the item instance's Quality. A quality with no row makes this check false.
        if (!m_QulityCache.ContainsKey(good.Quality)) return false;
        EquippedqualityNode config = m_QulityCache[good.Quality];
        // When the row's IsValuable is zero or less, the result depends on citiao. For example,
        // with citiao 3, two entries in EpicPro.online give false and three or more give true. A
        // positive IsValuable skips this test and returns true.
        if (config.IsValuable <= 0)
        {
            return good.EpicPro.online.Count >= config.citiao;
        }
        return true;
    }

    private bool IsValuableDefault(GoodsData good)
    {
        if (good == null) return false;
        // Uses the QualityID on the goods row for GoodsID, which can differ from the item's own
        // Quality. An unknown goods id, or a quality with no row, gives false.
        GoodNode goods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        if (goods == null) return false;
        EquippedqualityNode config = null;
        m_QulityCache.TryGetValue(goods.QualityID, out config);

        return config != null && config.IsValuable > 0;
    }

    #endregion custom

    #region XmlData
    #endregion XmlData
}

#region XmlSerializer
[System.Serializable]
public class EquippedqualityNode
{
    public System.Int32 id;
    public System.Int32 citiao;
    public System.Int32 IsValuable;

    #region custom

    /// <summary>
    /// Reads id, citiao and IsValuable from the same-named attributes of one XML element.
    /// PreCacheXmlNodes calls it for each parsed row.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.id = GameGlobal.GetXElementAttributeInt(xml, "id", -1, false);
        this.citiao = GameGlobal.GetXElementAttributeInt(xml, "citiao", -1, false);
        this.IsValuable = GameGlobal.GetXElementAttributeInt(xml, "IsValuable", -1, false);
    }

    #endregion custom
}
#endregion
