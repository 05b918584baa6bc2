/*
 * Parses quality rows into EquipQualityData and keeps them in a private list. InitConfigData runs
 * at play time and copies NodeList into the list without nulling the array. PreCacheData appends
 * one parsed row per element returned for the file. GetDataList hands out a new list each call, so
 * callers cannot change which rows are stored.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;

[Serializable]
public class EquipQualityData
{
    public int id;
    public string name;
    public string color;
    public int ColumnName;
    public int citiao;

    /// <summary>
    /// Missing int attributes become -1, and missing strings become empty.
    /// </summary>
    public void ParseXml(XElement xml)
    {
        this.id = GameGlobal.GetXElementAttributeInt(xml, "id", -1, false);
        this.name = GameGlobal.GetXElementAttributeStr(xml, "name", string.Empty, false);
        this.color = GameGlobal.GetXElementAttributeStr(xml, "color", string.Empty, false);
        this.ColumnName = GameGlobal.GetXElementAttributeInt(xml, "ColumnName", -1, false);
        this.citiao = GameGlobal.GetXElementAttributeInt(xml, "citiao", -1, false);
    }
}

public class ConfigEquipQuality : ScriptableObject, INodeData<EquipQualityData>, IConfigBaseData
{
    public EquipQualityData[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    private string fileName = "equippedquality.xml";

    private List<EquipQualityData> dataList = new List<EquipQualityData>();

    #region IConfigBaseData

    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }

    public EquipQualityData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/equippedquality.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            // This replaces the list, so rows appended by an earlier PreCacheData are lost. A null
            // NodeList makes the List constructor throw ArgumentNullException.
            dataList = new List<EquipQualityData>(NodeList);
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
            EquipQualityData data = new EquipQualityData();
            
            data.ParseXml(xmlNodeList[i] );
            
            // Rows are appended without clearing, so a second call duplicates them.
            dataList.Add(data);
        }
    }

    public List<EquipQualityData> GetDataList()
    {
        // The copy is shallow: adding or removing rows does not touch the stored list, but the row
        // objects are shared.
        List<EquipQualityData> datas = new List<EquipQualityData>(dataList);
        return datas;
    }
}
