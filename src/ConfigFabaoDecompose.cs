/*
 * Holds decomposition rows keyed by FabaoID, built only from the serialized NodeList by
 * InitConfigData during play mode. GetFabaoSetDataItemById looks rows up in this table and returns
 * null for unknown ids.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 法宝分解
/// </summary>
public class ConfigFabaoDecompose : ScriptableObject, INodeData<FabaoDecomposeDataItem>, IConfigBaseData
{
    public FabaoDecomposeDataItem[] _NodeList;
    public FabaoDecomposeDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset = null;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fabao/FabaoDecompose.Xml"; } }
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }
    #region custom
    public string NK_CONFIG_FABAODECOMPOSE_FILE = "Config/Fabao/FabaoDecompose.Xml";
    /// <summary>
    /// Maps FabaoID to its row. It stays empty until InitConfigData runs in play mode.
    /// </summary>
    public Dictionary<int, FabaoDecomposeDataItem> FabaoDecomposeXmlNodeDic = new Dictionary<int, FabaoDecomposeDataItem>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            FabaoDecomposeDataItem config = null;
            int key;
            for (int i = 0; i < this.NodeList.Length; ++i)
            {
                config = this.NodeList[i];
                key = config.FabaoID;
                // A repeated FabaoID is logged, and the later row replaces the earlier one.
                if (FabaoDecomposeXmlNodeDic.ContainsKey(key))
                {
                    // 存在相同键值
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                FabaoDecomposeXmlNodeDic[key] = config;
            }
        }
    }
    #endregion
    /// <summary>
    /// 获得分解某个法宝所返还的其它法宝
    /// </summary>
    public FabaoDecomposeDataItem GetFabaoSetDataItemById(int key)
    {
        // Returns null when the key is missing or InitConfigData has not yet filled the table.
        FabaoDecomposeDataItem fad = null;
        if (FabaoDecomposeXmlNodeDic.ContainsKey(key))
        {
            fad = FabaoDecomposeXmlNodeDic[key];
        }
        return fad;
    }
}
