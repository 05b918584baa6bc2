/*
 * Holds fusion-composition rows keyed by Id. The rows come either from the serialized NodeList,
 * copied by InitConfigData in play mode, or from the FabaoCompose XML through
 * PreCacheGoodsXmlNodes. The precache step skips work once the table has entries. InitConfigData
 * does not check this, so when it runs later it logs each id already loaded and overwrites that
 * row. GetFabaoSetDataItemById reads this table and returns null for unknown ids.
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
/// 法宝融合合成
/// </summary>
public class ConfigFabaoCompose : ScriptableObject, INodeData<FabaoComposeDataItem>, IConfigBaseData
{
    public FabaoComposeDataItem[] _NodeList;
    public FabaoComposeDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fabao/FabaoCompose.Xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }
    #region custom
    public string NK_CONFIG_FABAOCOMPOSE_FILE = "Config/Fabao/FabaoCompose.Xml";
    /// <summary>
    /// Maps Id to its row. Duplicates keep the last row seen in either loader.
    /// </summary>
    public Dictionary<int, FabaoComposeDataItem> FabaoComposeXmlNodeDic = new Dictionary<int, FabaoComposeDataItem>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            FabaoComposeDataItem config = null;
            int key;
            for (int i = 0; i < NodeList.Length; ++i)
            {
                config = NodeList[i];
                key = config.Id;
                if (FabaoComposeXmlNodeDic.ContainsKey(key))
                {
                    // 存在相同键值
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                FabaoComposeXmlNodeDic[key] = config;
            }
        }
    }
    /// <summary>
    /// 预先加载所有节点
    /// </summary>
    public void PreCacheGoodsXmlNodes()
    {
        if (FabaoComposeXmlNodeDic.Count > 0) { return; }
        // Start time used by the debug log, which reports how long parsing took.
        float t = Time.realtimeSinceStartup;

        XElement xml = null;
        // The editor loads the file through GameXmlManager with a gameres-prefixed path. Other
        // runs pass NK_CONFIG_FABAOCOMPOSE_FILE to GameGlobal.GetGameResXml.
        if (Application.isEditor)
        {
            xml = GameXmlManager.GetGameConfig("gameres/Config/Fabao/FabaoCompose.Xml");
        }
        else
        {
            xml = GameGlobal.GetGameResXml(NK_CONFIG_FABAOCOMPOSE_FILE);
        }

        if (xml == null) return;
        // Rows are read from FabaoRefineId elements. If there are none, or the file is missing,
        // the method returns without logging.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "FabaoRefineId");
        if (xmlNodeList == null || xmlNodeList.Count <= 0) return;
        FabaoComposeDataItem xmlNode = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            xmlNode = new FabaoComposeDataItem();
            xmlNode.CopyFrom(xmlNodeList[i]);
            FabaoComposeXmlNodeDic[xmlNode.Id] = xmlNode;
        }

        NKLog.Debug("PreCacheGoodsXmlNodes end, used: " + (Time.realtimeSinceStartup - t) + ", Item count=" + xmlNodeList.Count);
    }
    /// <summary>
    /// 获得融合某个法宝消耗其他法宝
    /// </summary>
    public FabaoComposeDataItem GetFabaoSetDataItemById(int key)
    {
        // Returns null when the key is absent, including before either loader has filled the
        // table.
        FabaoComposeDataItem fad = null;
        if (FabaoComposeXmlNodeDic.ContainsKey(key))
        {
            fad = FabaoComposeXmlNodeDic[key];
        }
        return fad;
    }
    #endregion
}
