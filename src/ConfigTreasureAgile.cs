/*
 * Decides whether a piece of gear with agile holes counts as valuable, using TreasureAgile rows
 * keyed by agile ID. Rows arrive either as serialized nodes, whose QualityNum strings
 * InitConfigData parses into per-quality caches, or straight from XML through the PreCacheXmlNodes
 * coroutine. Both paths also record every configured quality in the static qualitys list.
 * IsValuable screens a good against that list, then for each online hole with a configured ID it
 * checks occupation and calls HaveEnoughAngile.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common;
using System.Collections;
using System.Linq;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

//宝器敏捷表
[Serializable]
public class TreasureAgileNode
{
    public int EquipAgileID;
    public List<int> ToOccupation;
    public string[] QualityNum;
    /// <summary>
    /// Not serialized, so after the asset loads these caches stay empty until InitQualityNumCache
    /// or CopyFrom fills them. This one maps quality to the required count of holes with this agile
    /// ID.
    /// </summary>
    [NonSerialized]
    public Dictionary<int, int> QualityNumCache = new Dictionary<int, int>();
    /// <summary>
    /// Maps quality to the minimum number of online holes the good must have.
    /// </summary>
    [NonSerialized]
    public Dictionary<int, int> TotalNumCache = new Dictionary<int, int>();
    public void InitQualityNumCache()
    {
        if (QualityNum != null)
        {
            int[] temp;
            for (int i = 0; i < QualityNum.Length; i++)
            {
                // An entry such as "3,2,4" gives quality 3, required count 2 and total holes 4.
                // Entries that fail to convert are skipped.
                temp = NKConvert.String2IntArray(QualityNum[i], ',');
                if (temp == null)
                {
                    continue;
                }
                QualityNumCache[temp[0]] = temp[1];

                // qualitys is static and shared by all instances, so each quality is added once
                // across every row and is not cleared here.
                if (!ConfigTreasureAgile.qualitys.Contains(temp[0]))
                    ConfigTreasureAgile.qualitys.Add(temp[0]);

                TotalNumCache[temp[0]] = temp[2];
            }
        }

    }
    public void CopyFrom(XElement xml)
    {
        // A missing EquipAgileID becomes -1.
        EquipAgileID = GameGlobal.GetXElementAttributeInt(xml, "EquipAgileID", -1, false);
        int[] arr = GameGlobal.GetXElementAttributeIntArray(xml, "ToOccupation", "*");
        // ToOccupation stays null when the attribute yields no array.
        if (arr != null)
            ToOccupation = arr.ToList();
        InitQualityNumCache(xml);
    }

    private void InitQualityNumCache(XElement xml)
    {
        // Each entry is "quality,count,total", as in InitQualityNumCache().
        string[] qualityNumArr = GameGlobal.GetXElementAttributeStrArray(xml, "QualityNum", "*", '|');
        // Reads the attribute straight from the XML instead of the serialized QualityNum array, so
        // QualityNum itself stays unset.
        if (qualityNumArr != null)
        {
            for (int i = 0; i < qualityNumArr.Length; i++)
            {
                int[] arr = NKConvert.String2IntArray(qualityNumArr[i], ',');
                if (arr == null) { continue; }
                QualityNumCache[arr[0]] = arr[1];
                if (!ConfigTreasureAgile.qualitys.Contains(arr[0]))
                    ConfigTreasureAgile.qualitys.Add(arr[0]);
                TotalNumCache[arr[0]] = arr[2];
            }
        }
    }

}

/// <summary>
/// 宝器敏捷表格
/// </summary>
public class ConfigTreasureAgile : ScriptableObject, INodeData<TreasureAgileNode>, IConfigBaseData
{
    public TreasureAgileNode[] _NodeList;
    [HideInInspector]
    public string _pathAsset;

    #region interface
    public bool RuntimeInit { get { return true; } }

    #region interface
    public TreasureAgileNode[] NodeList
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
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/SuccinctEquipment/TreasureAgile.xml";
        }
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
            TreasureAgileNode node = null;

            int key;
            for (var i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                key = node.EquipAgileID;
                // A repeated EquipAgileID is logged, then the later row replaces the earlier one.
                if (m_QulityCache.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                // Must run here because the caches are not serialized with the node.
                node.InitQualityNumCache();
                m_QulityCache[key] = node;
            }
        }
    }
    #endregion interface


    #endregion interface

    private readonly string configPath = "Config/SuccinctEquipment/TreasureAgile.xml";
    public Dictionary<int, TreasureAgileNode> m_QulityCache = new Dictionary<int, TreasureAgileNode>();  //visit Xml
    public IEnumerator PreCacheXmlNodes()
    {
        // If rows are already cached, by this coroutine or by InitConfigData, this does nothing.
        if (m_QulityCache.Count > 0)
            yield break;
        XElement xml = GameGlobal.GetGameXml(configPath);
        if (xml == null)
            yield break;
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;
        TreasureAgileNode node = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            node = new TreasureAgileNode();
            node.CopyFrom(xmlNodeList[i]);
            // Repeated IDs silently keep the last row, unlike InitConfigData, which logs them.
            m_QulityCache[node.EquipAgileID] = node;
            // Yields a frame after item 0 and after every LoadConfgRunCount-th item; with a count
            // of 50 that is after items 0, 50, 100 and so on.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

    }
    /// <summary>
    /// Every quality seen in any row's QualityNum. IsValuable rejects a good whose quality is not
    /// here before doing any per-row work.
    /// </summary>
    public static List<int> qualitys = new List<int>();
    public bool IsValuable(GoodsData good)
    {
        // A good without EpicPro or an online hole map is never valuable.
        if (good.EpicPro == null || good.EpicPro.online == null || !qualitys.Contains(good.Quality))
            return false;
        TreasureAgileNode temp = null;
        GoodNode oriGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(good.GoodsID);
        foreach (EquipProAgile epro in good.EpicPro.online.Values)
        {
            if (m_QulityCache.TryGetValue(epro.ID, out temp))
            {
                // The occupation compared is the one on the good's base record from ConfigGoods,
                // not on the GoodsData itself. Rows whose ToOccupation lacks it are passed over.
                if (!temp.ToOccupation.Contains(oriGoodNode.ToOccupation))
                    continue;
                // The first qualifying row ends the search with true.
                if (HaveEnoughAngile(good, temp))
                {
                    return true;
                }
            }
        }
        return false;
    }


    public bool HaveEnoughAngile(GoodsData good, TreasureAgileNode node)
    {
        int requiredCount = 0;
        //这里假定QualityNum中已经将品质从小到大配好
        if (node.QualityNumCache.TryGetValue(good.Quality, out requiredCount))//如果有这个品质
        {
            // Example: row 7 with entry "3,2,4" and a quality-3 good with four online holes whose
            // IDs are 7, 7, 5 and 9. Here 4 is not above 4, the count of ID 7 is 2, and 2 >= 2
            // gives true. With only three online holes it returns false at this check.
            if (node.TotalNumCache[good.Quality] > good.EpicPro.online.Count)//要求的总孔数大于宝器在线孔数
                return false;
            int internalCount = 0;//与该敏捷ID相同的孔数
            foreach (EquipProAgile epro in good.EpicPro.online.Values)
            {  //遍历宝器每个孔
                if (epro.ID == node.EquipAgileID)
                {
                    internalCount++;
                }
            }
            return internalCount >= requiredCount;
        }
        // A quality absent from this row's QualityNum never qualifies.
        return false;
    }

}
