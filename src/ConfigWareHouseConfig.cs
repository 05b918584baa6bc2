/*
 * Holds warehouse configuration: per-slot WareHouseconfig rows and one WareHouseConfigBase record.
 * In play mode, InitConfigData indexes the serialized rows by IndexID into WareHouseConfigDict,
 * which GetWareHouseconfigByIndex reads. The base record is loaded lazily: the first
 * GetWareHouseConfigBase call parses the first "BaseConfigs" element of the same XML file, and the
 * result is cached in wareHouseConfigBase.
 */
using System;
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using TeldeRia.Common.Data;
using TeldeRia.Common;


public class ConfigWareHouseConfig : ScriptableObject, INodeData<WareHouseconfig>, IConfigBaseData
{
    /// <summary>
    /// Cached base record, null until PreCacheBaseXmlNodes succeeds.
    /// </summary>
    public WareHouseConfigBase wareHouseConfigBase;

    public WareHouseconfig[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    // 属性声明------------------------------
    public string CONFIG_FILE = "Config/WareHouseConfig.xml";

    /// <summary>
    /// Keyed by IndexID, not by ID.
    /// </summary>
    public Dictionary<int, WareHouseconfig> WareHouseConfigDict = new Dictionary<int, WareHouseconfig>();


    /// <summary>
    /// 检测是否要转换为Xml文件
    /// </summary>
    public bool RuntimeInit
    {
        get { return true; }
    }

    #region INodesData

    public WareHouseconfig[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/WareHouseConfig.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    /// <summary>
    /// Does nothing outside play mode. A repeated IndexID is logged and then overwritten, so the
    /// last row wins.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            WareHouseconfig item = null;
            int len = NodeList.Length;
            for (int i = 0; i < len; i++)
            {
                item = NodeList[i];
                var index = item.IndexID;
                if (WareHouseConfigDict.ContainsKey(index))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + index);
                }
                WareHouseConfigDict[index] = item;
            }
        }
    }

    #endregion


    /// <summary>
    /// Returns null only when the dictionary is empty. Once it holds entries, an index that is
    /// absent throws KeyNotFoundException instead of returning null.
    /// </summary>
    public WareHouseconfig GetWareHouseconfigByIndex(int index)
    {
        if (WareHouseConfigDict.Count<=0)
        {
            return null;
        }
        return WareHouseConfigDict[index];
    }

  


    //获取仓库的基础数据
    public WareHouseConfigBase GetWareHouseConfigBase()
    {
        // If loading fails because the file or the "BaseConfigs" element is missing, this returns
        // null and every later call reads the XML again.
        if (wareHouseConfigBase == null)
        {
            PreCacheBaseXmlNodes();
        }
        return wareHouseConfigBase;
    }
    private void PreCacheBaseXmlNodes()
    {
        if (wareHouseConfigBase != null) return;

        var xml = GameGlobal.GetGameResXml(CONFIG_FILE);
        if (xml == null) return;

        // Only the first "BaseConfigs" element is used; any others are ignored.
        var xmlNodeList = GameGlobal.GetXElementList(xml, "BaseConfigs");
        if (xmlNodeList == null || xmlNodeList.Count <= 0) return;

        WareHouseConfigBase node = new WareHouseConfigBase();

        node.CopyFrom(xmlNodeList[0]);

        this.wareHouseConfigBase = node;
    }
}



/// <summary>
/// 仓库基础数据配置
/// </summary>
public class WareHouseConfigBase
{
    public int VipOpenLevel;
    public int MaxNum;
    public int Colum;
    public int Row;
    public int weekLimitNum;
    public string NPCID;

    /// <summary>
    /// Missing integer attributes become -1 and a missing NPCID becomes an empty string.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.VipOpenLevel = xml.GetXElementAttributeInt("VipOpenLevel", -1);
        this.MaxNum = xml.GetXElementAttributeInt("MaxNum", -1);
        this.Colum = xml.GetXElementAttributeInt("Colum", -1);
        this.Row = xml.GetXElementAttributeInt("Row", -1);
        this.weekLimitNum = xml.GetXElementAttributeInt("weekLimitNum", -1);
        this.NPCID = GameGlobal.GetXElementAttributeStr(xml, "NPCID", string.Empty);
    }
}


/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class WareHouseconfig
{
    public int ID;
    /// <summary>
    /// Used as the key of WareHouseConfigDict.
    /// </summary>
    public int IndexID;
    public int OpenDefault;
    public int defauseNum;
    public int residueOpenVip;
    public string deblockNumConsume;
    public int deblockNum;

    public void CopyFrom(XElement xml)
    {
        this.ID = xml.GetXElementAttributeInt("ID", -1);
        this.IndexID = xml.GetXElementAttributeInt("IndexID", -1);
        this.OpenDefault = xml.GetXElementAttributeInt("OpenDefault", -1);
        this.defauseNum = xml.GetXElementAttributeInt("defauseNum", -1);
        this.residueOpenVip = xml.GetXElementAttributeInt("residueOpenVip", -1);
        this.deblockNumConsume = GameGlobal.GetXElementAttributeStr(xml, "deblockNumConsume", string.Empty);
        this.deblockNum = xml.GetXElementAttributeInt("deblockNum", -1);
    }


}
