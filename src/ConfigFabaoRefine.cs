/*
 * Holds advancement rows keyed by OriginItemId, built from the serialized NodeList by
 * InitConfigData during play mode. GetFabaoRefineDataItemById returns the row for an id, or null
 * if there is none.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 法宝进阶
/// </summary>
public class ConfigFabaoRefine : ScriptableObject, INodeData<FabaoRefineDataItem>, IConfigBaseData
{
    public FabaoRefineDataItem[] _NodeList;
    public FabaoRefineDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fabao/FabaoRefine.Xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }
    #region custom
    public string NK_CONFIG_FABAOREFINE_FILE = "Config/Fabao/FabaoRefine.Xml";
    /// <summary>
    /// Maps OriginItemId to its row. It is empty until InitConfigData runs in play mode.
    /// </summary>
    public Dictionary<int, FabaoRefineDataItem> FabaoRefineXmlNodeDic = new Dictionary<int, FabaoRefineDataItem>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            FabaoRefineDataItem config = null;
            int key;
            for (int i = 0; i < this.NodeList.Length; ++i)
            {
                config = this.NodeList[i];
                key = config.OriginItemId;
                // Dictionary.Add throws on a repeated OriginItemId, which ends the loop. Sibling
                // loaders log the clash and overwrite instead.
                FabaoRefineXmlNodeDic.Add(key, config);
            }
        }
    }
    #endregion
    /// <summary>
    /// 获得这个法宝进阶到下一级需要的材料及相应数量
    /// </summary>
    public FabaoRefineDataItem GetFabaoRefineDataItemById(int id)
    {
        // Returns null for an unknown id or before the table has been filled.
        FabaoRefineDataItem fad = null;
        if (FabaoRefineXmlNodeDic.ContainsKey(id))
        {
            fad = FabaoRefineXmlNodeDic[id];
        }
        return fad;
    }
}
