/*
 * Loads treasure shop rows and UI type rows from XML or from serialized arrays. NodeTreasureShop
 * reads its attributes through the GameGlobal helpers. It takes GoodsID from the first
 * comma-separated value of Detail and turns OpenNeedGoods into a list of ID/count pairs.
 * ConfigUiTypeConfigData keeps UiTypeConfigDataItem rows in NodeList. During play, InitConfigData
 * indexes those rows by Id into a dictionary, and GetUITypeConfigDataItemById reads from that
 * dictionary, so lookups return null until InitConfigData has run.
 */
using System;
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Util;


/// <summary>
/// 配置实体类的定义
/// </summary>
[Serializable]
public class NodeTreasureShop
{
    public int ID;
    /// <summary>
    /// Not serialized, so after deserialization it stays 0 until initConfigItem or CopyFrom derives
    /// it again from Detail.
    /// </summary>
    [NonSerialized]
    public int GoodsID;
    public int Price;
    public int TabID;
    public int GridNums;
    public string NeedKeyDesc;
    public string OpenNeedGoods;
    [NonSerialized]
    public List<ItemNeedNum> OpenNeedGoodss;
    public int Category;
    public string Detail;
    public int ShopItemLevel;   //晶源店等级
    public int OpenHoleLevel;   //开孔等级

    /// <summary>
    /// Rebuilds the two non-serialized fields from the serialized strings. Detail must begin with
    /// an integer: for "1001,5", GoodsID becomes 1001. If Detail is empty, int.Parse("") throws a
    /// FormatException, and a null Detail throws on Split.
    /// </summary>
    public void initConfigItem()
    {
        this.GoodsID = int.Parse(this.Detail.Split(new char[] { ',' })[0]);
        ParseOpenNeedGoodss(this.OpenNeedGoods);
    }

    /// <summary>
    /// Missing integer attributes become -1 and missing strings become empty. Detail has to be read
    /// before GoodsID because GoodsID is derived from it, and an absent Detail makes the int.Parse
    /// call throw.
    /// </summary>
    internal void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        this.Detail = GameGlobal.GetXElementAttributeStr(xml, "Detail", string.Empty);
        this.GoodsID = int.Parse(this.Detail.Split(new char[] { ',' })[0]);
        this.Price = GameGlobal.GetXElementAttributeInt(xml, "Price", -1);
        this.TabID = GameGlobal.GetXElementAttributeInt(xml, "TabID", -1);
        this.GridNums = GameGlobal.GetXElementAttributeInt(xml, "GridNums", -1);
        this.NeedKeyDesc = GameGlobal.GetXElementAttributeStr(xml, "NeedKeyDesc", string.Empty);
        this.OpenNeedGoods = GameGlobal.GetXElementAttributeStr(xml, "OpenNeedGoods", string.Empty);
        this.Category = GameGlobal.GetXElementAttributeInt(xml, "Category", -1);
        ShopItemLevel = GameGlobal.GetXElementAttributeInt(xml, "ShopItemLevel", -1, false);
        OpenHoleLevel = GameGlobal.GetXElementAttributeInt(xml, "OpenHoleLevel", -1, false);

        ParseOpenNeedGoodss(this.OpenNeedGoods);
    }

    /// <summary>
    /// Expects "id,num" pairs separated by colons. For example, "3001,2:3002,5" gives two entries,
    /// (3001, 2) and (3002, 5). A null or empty string logs an error and returns, leaving
    /// OpenNeedGoodss as it was. A segment without a comma throws IndexOutOfRangeException, and a
    /// non-numeric part throws FormatException.
    /// </summary>
    public void ParseOpenNeedGoodss(string needString)
    {
        if (string.IsNullOrEmpty(needString))
        {
            Debug.LogError("策划数据配错了：OpenNeedGoods字段不可能为空 TreasureShop ID:" + this.ID);
            return;
        }
        // A fresh list on each call means parsing again replaces the old requirements instead of
        // adding to them.
        OpenNeedGoodss = new List<ItemNeedNum>();
        var datas = needString.Split(new char[] { ':' });
        foreach (var info in datas)
        {
            var ss = info.Split(new char[] { ',' });
            ItemNeedNum itemNeed = new ItemNeedNum();
            itemNeed.ID = int.Parse(ss[0]);
            itemNeed.Num = int.Parse(ss[1]);
            OpenNeedGoodss.Add(itemNeed);
        }
    }

}

/// <summary>
/// One required item: the item ID and how many of it are needed.
/// </summary>
public class ItemNeedNum
{
    public int ID;
    public int Num;
}

/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class UiTypeConfigDataItem
{
    public int Id;
    public string Name;
    public int IsClose;
    public int Return;
    public List<int> Mutex;
    public int IsFrozenScreen;
    public int IsInLine;

    /// <summary>
    /// Missing integer attributes become -1. Mutex is built from the comma-separated "Mutex"
    /// attribute by GetXElementAttributeStrToList.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.Id = xml.GetXElementAttributeInt("Id", -1);
        this.Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        this.IsClose = xml.GetXElementAttributeInt("IsClose", -1);
        this.Return = xml.GetXElementAttributeInt("Return", -1);
        this.Mutex = GameGlobal.GetXElementAttributeStrToList(xml, "Mutex", ",");
        this.IsInLine = xml.GetXElementAttributeInt("IsInLine", -1);
        this.IsFrozenScreen = xml.GetXElementAttributeInt("IsFrozenScreen", -1);
    }
}

/// <summary>
/// 定义配置数据的存储属性
/// </summary>
public class ConfigUiTypeConfigData : ScriptableObject, INodeData<UiTypeConfigDataItem>, IConfigBaseData
{
    /// <summary>
    /// Serialized backing store for the NodeList property; it is the only source InitConfigData
    /// reads.
    /// </summary>
    public UiTypeConfigDataItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    //配置文件-----------------------------
    public string NK_CONFIG_UITYPECONFIG_FILE = "Config/UiTypeConfig.Xml";

    //属性声明------------------------------
    /// <summary>
    /// 检测是否要转换为Xml文件
    /// </summary>
    public bool RuntimeInit
    {
        // Always true.
        get { return true; }
    }
    /// <summary>
    /// Filled only by InitConfigData in play mode, and read by GetUITypeConfigDataItemById.
    /// </summary>
    public Dictionary<int, UiTypeConfigDataItem> UiTypeConfigParamDataItemDic = new Dictionary<int, UiTypeConfigDataItem>();

    #region INodesData

    public UiTypeConfigDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/UiTypeConfig.Xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    /// <summary>
    /// Does nothing outside play mode. It uses Dictionary.Add, so a repeated Id throws
    /// ArgumentException, and so does a second call, because the dictionary is never cleared. A
    /// null NodeList throws NullReferenceException.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            // 运行时逻辑
            UiTypeConfigDataItem item = null;
            int len = NodeList.Length;
            for (int i = 0; i < len; i++)
            {
                item = NodeList[i];
                int ID = item.Id;
                UiTypeConfigParamDataItemDic.Add(ID, item);
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns null both for an unknown id and before InitConfigData has filled the dictionary.
    /// </summary>
    public UiTypeConfigDataItem GetUITypeConfigDataItemById(int id)
    {
        UiTypeConfigDataItem uiTypeConfigDataItem = null;

        if (UiTypeConfigParamDataItemDic.ContainsKey(id))
        {
            uiTypeConfigDataItem = UiTypeConfigParamDataItemDic[id];
        }

        return uiTypeConfigDataItem;
    }
}
