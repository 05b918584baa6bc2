/*
 * Parses sub-category rows (EquipType2, goodsname, ToOccupation and Conetction attributes) into
 * EquipSubCategoryData and keeps them in a public list. Outside play mode, InitConfigData copies
 * the serialized array into the list and nulls the array. PreCacheData appends one parsed row per
 * element returned for the file.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;

[Serializable]
public class EquipSubCategoryData
{
    public int equipType2;
    public string goodsname;
    public int ToOccupation;
    public int Conetction;

    public void ParseXml(XElement xml)
    {
        // The attribute name is capitalized, unlike the field. Missing ints become -1, and a
        // missing goodsname becomes empty.
        this.equipType2 = GameGlobal.GetXElementAttributeInt(xml, "EquipType2", -1, false);
        this.goodsname = GameGlobal.GetXElementAttributeStr(xml, "goodsname", string.Empty, false);
        this.ToOccupation = GameGlobal.GetXElementAttributeInt(xml, "ToOccupation", -1, false);
        this.Conetction = GameGlobal.GetXElementAttributeInt(xml, "Conetction", -1, false);
    }
}

public class ConfigEquipSubCategory : ScriptableObject, INodeData<EquipSubCategoryData>, IConfigBaseData
{
    public EquipSubCategoryData[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    private string fileName = "screentype.xml";

    public List<EquipSubCategoryData> dataList = new List<EquipSubCategoryData>();

    #region IConfigBaseData

    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return false; } }

    public EquipSubCategoryData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/screentype.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    public void InitConfigData()
    {
        if (Application.isPlaying == false)
        {
            // This overwrites any rows PreCacheData had appended. A null _NodeList makes the List
            // constructor throw.
            dataList = new List<EquipSubCategoryData>(_NodeList);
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
            EquipSubCategoryData data = new EquipSubCategoryData();
            
            data.ParseXml(xmlNodeList[i] );
            
            // Rows are appended without clearing, so a second call duplicates every row.
            dataList.Add(data);
        }
    }

    /// <summary>
    /// The live list is returned, so callers share it with this asset.
    /// </summary>
    public List<EquipSubCategoryData> GetDataList()
    {
        return dataList;
    }
}
