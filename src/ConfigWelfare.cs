/*
 * Defines the welfare activity data types and a set of static stores. ConfigWelfare holds the XML
 * path constants and static collections. Its ReadFundDescAndItemsDic coroutine parses three
 * sections of Fund.xml, in order FundMoney, CurrencyExchangeRate and FundMoneyType, into
 * FundDescList, FundChannelList and FundItemList, pausing for a frame at intervals. ConfigFundXML
 * offers a second source: its InitConfigData builds a list from the serialized FundItem array and
 * assigns it to ConfigWelfare.FundItemList. The coroutine only appends to the static lists and
 * never clears them.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class SingInDates
{
    private string goodsInfo;
    public int Month;
    public int Day;
    public string Goods;
    public string IsShowTeXiao;
    public int jiaobiao;

    /// <summary>
    /// Reads and writes the public jiaobiao field.
    /// </summary>
    public int Jiaobiao
    {
        get { return jiaobiao; }
        set{jiaobiao=value;}
    }
    /// <summary>
    /// Reads and writes Goods directly, so GoodsInfo and Goods are always the same value.
    /// </summary>
    public string GoodsInfo
    {
        get { return Goods; }
          set{Goods=value;}
    }

}

/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class FundRecharge
{
    public int ID;
    public string productId;
    public string Productname;
    public string BtnName;
    public string Icon;
    public int Type;
    public string Params;
    public int Channel;
    public float RMB;
    public string ZuanShi;
    public string AwardZuanShi;
    public string Rebate;
    public string DailyAwards;
}

/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class FundDesc
{
    /// <summary>
    /// Private backing fields exposed through the properties below; ReadFundDescAndItemsDic fills
    /// them from FundMoney items.
    /// </summary>
    int id;
    int type;
    int minlvl;
    int maxlvl;
    string icon;
    string desc;
    string tittle;
    string name;
    public int ID
    {
        get { return id; }
        set { id = value; }
    }
    public int Type
    {
        get { return type; }
        set { type = value; }
    }
    public int MinLevel
    {
        get { return minlvl; }
        set { minlvl = value; }
    }
    public int MaxLevel
    {
        get { return maxlvl; }
        set { maxlvl = value; }
    }
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }
    public string Desc
    {
        get { return desc; }
        set { desc = value; }
    }
    public string Tittle
    {
        get { return tittle; }
        set { tittle = value; }
    }
}

/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class FundItem
{
    int id;
    int type;
    int minlvl;
    int maxlvl;
    /// <summary>
    /// Level and Diamond stay as raw attribute strings; nothing here parses them.
    /// </summary>
    string level;
    string icon;
    string diamond;
    string desc;
    public int ID
    {
        get { return id; }
        set { id = value; }
    }
    public int Type
    {
        get { return type; }
        set { type = value; }
    }
    public string Level
    {
        get { return level; }
        set { level = value; }
    }
    public string Icon
    {
        get { return icon; }
        set { icon = value; }
    }
    public string Diamond
    {
        get { return diamond; }
        set { diamond = value; }
    }
    public string Desc
    {
        get { return desc; }
        set { desc = value; }
    }
}

/// <summary>
/// 配置实体数据类的定义
/// </summary>
[Serializable]
public class FundChannelItem
{
    /// <summary>
    /// One CurrencyExchangeRate item from Fund.xml.
    /// </summary>
    public int id;
    public int type;
    public string channel;
}

/// <summary>
/// 配置实体数据类属性
/// </summary>
[Serializable]
public class OnlineAwardNode
{
    /// <summary>
    /// One entry of online award data: an ID, a time value, a goods string and a title.
    /// </summary>
    public int ID;
    public int time;
    public string goodsid;
    public string title;
}

/// <summary>
/// 配置实体类的定义
/// </summary>
public class ConfigWelfare
{
    //签到配置文件
    public const string NK_CONFIG_ACTIVITY_DAILYSIGNAWARD = "Config/Activity/DailySignAward.xml";
    //升级配置文件
    public const string NK_CONFIG_ACTIVITY_LEVELGOODS = "Config/Activity/levelgoods.xml";
    //在线双倍经验配置文件
    public const string NK_CONFIG_EXPERIENCE = "Config/experience.xml";
  
    //在线领奖配置文件
    public const string NK_CONFIG_ACTIVITY_SEVENDAY = "Config/Activity/sevenday.xml";
    /// <summary>
    /// Shares the comment above with the seven-day file.
    /// </summary>
    public const string NK_CONFIG_ACTIVITY_TIMEGOODS = "Config/Activity/timegoods.xml";
    //成长基金
    public const string NK_CONFIG_ACTIVITY_FUND = "Config/Activity/Fund.xml";

    /// <summary>
    /// 签到
    /// </summary>
    //每日签到
    public static Dictionary<int, List<SingInDates>> SignInEachDic = new Dictionary<int, List<SingInDates>>();

    public static Dictionary<int, string> LeveUpAwardDic = new Dictionary<int, string>();
    public static List<int> LeveUpAwardList = new List<int>();

    /// <summary>
    /// ReadFundDescAndItemsDic appends to this list once for each FundMoney item.
    /// </summary>
    public static List<FundDesc> FundDescList = new List<FundDesc>();
    /// <summary>
    /// ReadFundDescAndItemsDic appends to this list, and ConfigFundXML.InitConfigData replaces it
    /// entirely. Whichever runs last decides what it holds.
    /// </summary>
    public static List<FundItem> FundItemList = new List<FundItem>();
    /// <summary>
    /// One entry per CurrencyExchangeRate item.
    /// </summary>
    public static List<FundChannelItem> FundChannelList = new List<FundChannelItem>();
    public static Dictionary<int, int> DoubleExpDic = new Dictionary<int, int>();

    public static Dictionary<int, string> OnWeekAwardDic = new Dictionary<int, string>();
    public static List<int> OnWeekAwardList = new List<int>();

    public static List<OnlineAwardNode> OnlineAwardDic = new List<OnlineAwardNode>();

    public static int useCount = 0;
    public static int canButCount = 0;
    public static int freeTime = 0;
    public static int freeCount = 0;
    public static string explain = null;




    //处理成长基金
    public static IEnumerator ReadFundDescAndItemsDic()
    {
        // When the file cannot be loaded, this logs and stops before any list is touched.
        var xml = GameGlobal.GetGameResXml(NK_CONFIG_ACTIVITY_FUND);
        if (xml == null)
        {
            Debug.LogError("null == .xml");
            yield break;
        }

        // Each of the three sections is read from the document root by name.
        XElement _FundMoney = GameGlobal.GetXElement(xml, "FundMoney");
        List<XElement> xmlList = GameGlobal.GetXElementList(_FundMoney, "Item");
        for (var i = 0; i < xmlList.Count; i++)
        {
            string desc = GameGlobal.GetXElementAttributeStr(xmlList[i], "Desc", string.Empty);
            string icon = GameGlobal.GetXElementAttributeStr(xmlList[i], "Icon", string.Empty);
            string tittle = GameGlobal.GetXElementAttributeStr(xmlList[i], "Tittle", string.Empty);
            string name = GameGlobal.GetXElementAttributeStr(xmlList[i], "Name", string.Empty);
            // Missing attributes give -1 for integers and empty strings for text.
            int id = GameGlobal.GetXElementAttributeInt(xmlList[i], "ID", -1);
            int type = GameGlobal.GetXElementAttributeInt(xmlList[i], "Type", -1);
            // The attribute names are "Minlevel" and "Maxlevel", although the properties are
            // MinLevel and MaxLevel.
            int minlvl = GameGlobal.GetXElementAttributeInt(xmlList[i], "Minlevel", -1);
            int maxlvl = GameGlobal.GetXElementAttributeInt(xmlList[i], "Maxlevel", -1);


            FundDesc fd = new FundDesc();
            fd.Desc = desc;
            fd.Icon = icon;
            fd.Tittle = tittle;
            fd.Name = name;
            fd.ID = id;
            fd.Type = type;
            fd.MinLevel = minlvl;
            fd.MaxLevel = maxlvl;
            FundDescList.Add(fd);
            // Pauses for one frame after item 0 and after each item whose index is a multiple of
            // LoadConfgRunCount. Across all three sections, each loop counts its own index from 0.
            if (i % Helper.LoadConfgRunCount == 0)   { yield return null; }
        }

        // The CurrencyExchangeRate section fills the channel list, not any rate values.
        XElement _FundChannelType = GameGlobal.GetXElement(xml, "CurrencyExchangeRate");
        List<XElement> xmlList3 = GameGlobal.GetXElementList(_FundChannelType, "Item");
        for (var i = 0; i < xmlList3.Count; i++)
        {
            int ID = GameGlobal.GetXElementAttributeInt(xmlList3[i], "ID", -1);
            int Type = GameGlobal.GetXElementAttributeInt(xmlList3[i], "Type", -1);
            string Channel = GameGlobal.GetXElementAttributeStr(xmlList3[i], "Channel", string.Empty);
            FundChannelItem fi = new FundChannelItem();
            fi.id = ID;
            fi.type = Type;
            fi.channel = Channel;
            FundChannelList.Add(fi);
            if (i % Helper.LoadConfgRunCount == 0)   { yield return null; }
        }

        // FundMoneyType items become FundItem objects.
        XElement _FundMoneyType = GameGlobal.GetXElement(xml, "FundMoneyType");
        List<XElement> xmlList2 = GameGlobal.GetXElementList(_FundMoneyType, "Item");
        for (var i = 0; i < xmlList2.Count; i++)
        {
            string desc = GameGlobal.GetXElementAttributeStr(xmlList2[i], "Desc", string.Empty);
            string icon = GameGlobal.GetXElementAttributeStr(xmlList2[i], "Icon", string.Empty);
            string diamond = GameGlobal.GetXElementAttributeStr(xmlList2[i], "Diamond", string.Empty);
            string level = GameGlobal.GetXElementAttributeStr(xmlList2[i], "Level", string.Empty);
            int type = GameGlobal.GetXElementAttributeInt(xmlList2[i], "Type", -1);
            int id = GameGlobal.GetXElementAttributeInt(xmlList2[i], "ID", -1);

            FundItem fi = new FundItem();
            fi.Desc = desc;
            fi.Icon = icon;
            fi.Diamond = diamond;
            fi.Level = level;
            fi.Type = type;
            fi.ID = id;
            FundItemList.Add(fi);
            if (i % Helper.LoadConfgRunCount == 0)   { yield return null; }
        }
    }
}

/// <summary>
/// 定义配置数据的存储属性
/// </summary>
public class ConfigFundXML
{
    /// <summary>
    /// Private copy of the serialized array, shared with ConfigWelfare once InitConfigData has run.
    /// </summary>
    List<FundItem> FundItemList;

    public FundItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public FundItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Activity/Fund.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    /// <summary>
    /// new List&lt;FundItem&gt;(_NodeList) copies the array's references, so the list and the array
    /// hold the same FundItem objects. A null _NodeList throws ArgumentNullException.
    /// </summary>
    public void InitConfigData()
    {
        FundItemList = new List<FundItem>(_NodeList);
        // Replaces the static list instead of merging into it, discarding anything
        // ReadFundDescAndItemsDic had added.
        ConfigWelfare.FundItemList = FundItemList;
    }
}
