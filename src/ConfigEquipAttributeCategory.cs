/*
 * Parses rows of XML attributes into ConfigEquipAttributeData and keeps them in a public list.
 * InitConfigData runs only outside play mode: it copies the serialized array into the list and
 * then nulls the array. PreCacheData appends one parsed row per element that GetXElementList
 * returns for the file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;

[Serializable]
public class ConfigEquipAttributeData
{
    public int ID;
    public int EquipAgileVID;
    public int EquipAgilePID;
    public string EquipAgileName;

    /// <summary>
    /// Missing int attributes become -1, and a missing name becomes empty.
    /// </summary>
    public void ParseXml(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.EquipAgileVID = GameGlobal.GetXElementAttributeInt(xml, "EquipAgileVID", -1, false);
        this.EquipAgilePID = GameGlobal.GetXElementAttributeInt(xml, "EquipAgilePID", -1, false);
        this.EquipAgileName = GameGlobal.GetXElementAttributeStr(xml, "EquipAgileName", string.Empty, false);
    }
}

public class ConfigEquipAttributeCategory : ScriptableObject, INodeData<ConfigEquipAttributeData>, IConfigBaseData
{
    public ConfigEquipAttributeData[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    private readonly string fileName = "MarketCiTiao.xml";
    public List<ConfigEquipAttributeData> dataList = new List<ConfigEquipAttributeData>();

    #region IConfigBaseData

    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return false; } }

    public ConfigEquipAttributeData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/MarketCiTiao.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    public void InitConfigData()
    {
        // At play time this does nothing, so the list holds only what was serialized or added by
        // PreCacheData.
        if (Application.isPlaying == false)
        {
            dataList = new List<ConfigEquipAttributeData>(_NodeList);
            _NodeList = null;
        }
    }

    public void PreCacheData()
    {
        XElement xml = GameGlobal.GetGameResXml(fileName);
        if (xml == null)
            return;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "*");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            return;

        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            ConfigEquipAttributeData data = new ConfigEquipAttributeData();
            
            data.ParseXml(xmlNodeList[i] );
            
            // Rows are appended without clearing, so running PreCacheData twice duplicates every
            // row.
            dataList.Add(data);
        }
    }

    /// <summary>
    /// The live list is returned, so changes the caller makes affect this asset.
    /// </summary>
    public List<ConfigEquipAttributeData> GetDataList()
    {
        return dataList;
    }
}
