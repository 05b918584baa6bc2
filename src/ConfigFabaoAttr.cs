/*
 * Holds refinement attribute rows keyed by AttrId. The rows come either from the serialized
 * NodeList, copied by InitConfigData in play mode, or straight from the FabaoAttr XML through
 * PreCacheGoodsXmlNodes. The precache step returns as soon as the table has entries.
 * InitConfigData has no such guard, so if it runs afterwards it logs every id that is already
 * present and replaces those rows. GetFabaoAttrDataItemById returns null on a miss.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 法宝精练
/// </summary>
public class ConfigFabaoAttr : ScriptableObject, INodeData<FabaoAttrDataItem>, IConfigBaseData
{
    public FabaoAttrDataItem[] _NodeList;
    public FabaoAttrDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fabao/FabaoAttr.Xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }
    #region custom
    public string NK_CONFIG_FABAOAttr_FILE = "Config/Fabao/FabaoAttr.Xml";
    /// <summary>
    /// Maps AttrId to its row. In both loaders a later row with the same id replaces the earlier
    /// one.
    /// </summary>
    public Dictionary<int, FabaoAttrDataItem> FabaoAttrXmlNodeDic = new Dictionary<int, FabaoAttrDataItem>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            FabaoAttrDataItem config = null;
            int key;
            for (int i = 0; i < this.NodeList.Length; ++i)
            {
                config = this.NodeList[i];
                key = config.AttrId;
                if (FabaoAttrXmlNodeDic.ContainsKey(key))
                {
                    // 存在相同键值
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                FabaoAttrXmlNodeDic[key] = config;
            }
        }
    }
    /// <summary>
    /// 预先加载所有节点
    /// </summary>
    public void PreCacheGoodsXmlNodes()
    {
        if (FabaoAttrXmlNodeDic.Count > 0) { return; }
        // Start time for the final debug log, which reports elapsed seconds and the element count.
        float t = Time.realtimeSinceStartup;

        XElement xml = null;
        // In the editor the file is read through GameXmlManager with a gameres-prefixed path.
        // Elsewhere, GameGlobal.GetGameResXml is given NK_CONFIG_FABAOAttr_FILE instead.
        if (Application.isEditor)
        {
            xml = GameXmlManager.GetGameConfig("gameres/Config/Fabao/FabaoAttr.Xml");
        }
        else
        {
            xml = GameGlobal.GetGameResXml(NK_CONFIG_FABAOAttr_FILE);
        }

        if (xml == null) return;
        // Each FabaoAttrParam element becomes one row. A missing file or no matching elements
        // returns without the timing log.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "FabaoAttrParam");
        if (xmlNodeList == null || xmlNodeList.Count <= 0) return;
        FabaoAttrDataItem xmlNode = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            xmlNode = new FabaoAttrDataItem();
            xmlNode.CopyFrom(xmlNodeList[i]);
            FabaoAttrXmlNodeDic[xmlNode.AttrId] = xmlNode;
        }

        NKLog.Debug("PreCacheGoodsXmlNodes end, used: " + (Time.realtimeSinceStartup - t) + ", Item count=" + xmlNodeList.Count);
    }
    /// <summary>
    /// 通过法宝id获得该法宝精练属性
    /// </summary>
    public FabaoAttrDataItem GetFabaoAttrDataItemById(int id)
    {
        // Returns null when the id is absent, including before either loader has run.
        FabaoAttrDataItem fad = null;
        if (FabaoAttrXmlNodeDic.ContainsKey(id))
        {
            fad = FabaoAttrXmlNodeDic[id];
        }
        return fad;
    }
    #endregion
}
