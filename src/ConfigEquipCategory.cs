/*
 * Parses equip and goodsname attributes into EquipCategoryData rows kept in a public list. Outside
 * play mode, InitConfigData copies the serialized array into the list and nulls the array.
 * PreCacheData appends one parsed row per element returned for the file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;

[Serializable]
public class EquipCategoryData
{
    public int equip;
    public string goodsname;

    public void ParseXml(XElement xml)
    {
        // A missing equip becomes -1, and a missing goodsname becomes empty.
        this.equip = GameGlobal.GetXElementAttributeInt(xml, "equip", -1, false);
        this.goodsname = GameGlobal.GetXElementAttributeStr(xml, "goodsname", string.Empty, false);
    }
}

public class ConfigEquipCategory : ScriptableObject, INodeData<EquipCategoryData>, IConfigBaseData
{
    public EquipCategoryData[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    private readonly string fileName = "Class .xml";

    public List<EquipCategoryData> dataList = new List<EquipCategoryData>();

    #region IConfigBaseData

    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return false; } }

    public EquipCategoryData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Class .xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    public void InitConfigData()
    {
        if (Application.isPlaying == false)
        {
            // Rows added earlier by PreCacheData are replaced by the array's contents.
            dataList = new List<EquipCategoryData>(_NodeList);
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
            EquipCategoryData data = new EquipCategoryData();
            
            data.ParseXml(xmlNodeList[i] );
            
            // The list is never cleared here, so repeated calls append the same rows again.
            dataList.Add(data);
        }
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<EquipCategoryData> GetDataList()
    {
        return dataList;
    }
}
