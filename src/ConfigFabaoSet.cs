/*
 * Holds set rows under a composite string key of set id and refine level, built from the
 * serialized NodeList by InitConfigData during play mode. Callers of GetFabaoSetDataItemById must
 * build the key in the same format, or they get null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 法宝套装
/// </summary>
public class ConfigFabaoSet : ScriptableObject, INodeData<FabaoSetDataItem>, IConfigBaseData
{
    public FabaoSetDataItem[] _NodeList;
    public FabaoSetDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fabao/FabaoSet.Xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }
    #region custom
    public string NK_CONFIG_FABAOSET_FILE = "Config/Fabao/FabaoSet.Xml";
    /// <summary>
    /// Keyed by "SetId/RefineLevel" text, so one set can have a separate row for each refine level.
    /// </summary>
    public Dictionary<string, FabaoSetDataItem> FabaoSetXmlNodeDic = new Dictionary<string, FabaoSetDataItem>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            FabaoSetDataItem config = null;
            string key;
            for (int i = 0; i < this.NodeList.Length; ++i)
            {
                config = this.NodeList[i];
                // For example, SetId 12 with RefineLevel 3 gives the key "12/3".
                key = config.SetId + "/" + config.RefineLevel;
                // A repeated set and level pair is logged, and the later row replaces the earlier
                // one.
                if (FabaoSetXmlNodeDic.ContainsKey(key))
                {
                    // 存在相同键值
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }

                FabaoSetXmlNodeDic[key] = config;
            }
        }
    }
    #endregion
    /// <summary>
    /// 根据"套装ID/精练等级"获得套装数据，不存在时返回null
    /// </summary>
    public FabaoSetDataItem GetFabaoSetDataItemById(string key)
    {
        // Needs the exact "SetId/RefineLevel" text built above. Any other format, or an unknown
        // pair, returns null.
        FabaoSetDataItem fad = null;
        if (FabaoSetXmlNodeDic.ContainsKey(key))
        {
            fad = FabaoSetXmlNodeDic[key];
        }
        return fad;
    }
}
