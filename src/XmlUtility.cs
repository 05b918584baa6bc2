/*
 * Loads XML config tables on first use and caches each as an ID-keyed map of elements per XmlType,
 * then reads attributes from them as strings, ints, floats or longs. GetDic is the single entry to
 * the cache; every getter goes through it, and the three switch methods at the end supply each
 * type's file path, row element name and ID attribute. A new XmlType needs a case in all three
 * switches, or lookups log an error and fail to find rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Globalization;
using TeldeRia.Common.Data;

public class XmlUtility
{
    #region 配置xml加载

    /// <summary>
    /// Process-wide cache from table type to its rows keyed by ID; only successfully loaded tables
    /// are stored, and nothing removes them.
    /// </summary>
    private static Dictionary<XmlType, Dictionary<int, XElement>> xmlDic = new Dictionary<XmlType, Dictionary<int, XElement>>();

    // 加载xml文件
    public static Dictionary<int, XElement> GetDic(XmlType type)
    {
        Dictionary<int, XElement> elementList = null;

        if (!xmlDic.TryGetValue(type, out elementList))
        {
            string xmlPath = GetXmlPath(type);
            // Types whose enum value is 10000 or more load through GetIsolateResXml; lower values
            // load through GetGameResXml.
            XElement xmlNode = (int)type >= 10000 ? GameGlobal.GetIsolateResXml(xmlPath) : GameGlobal.GetGameResXml(xmlPath);
            // A failed load is not cached, so each later call tries to load the file again.
            if (xmlNode == null)
            {
                return null;
            }

            var nodeList = GameGlobal.GetXElementList(xmlNode, GetXmlNodeName(type));

            if (nodeList == null || nodeList.Count == 0)
            {
                NKDebugTool.LogErrorFormat("读取 Xml 文件 {0} 失败！", GetXmlPath(type));
                return null;
            }

            elementList = new Dictionary<int, XElement>();
            #region 给特殊的xml赋值
            foreach (XElement element in nodeList)
            {
                // Rows lacking the ID attribute get key -1. Duplicate keys keep the last row: two
                // rows with ID 5 leave only the second.
                int attrID = GameGlobal.GetXElementAttributeInt(element, GetCmlIDName(type), -1);
                elementList[attrID] = element;
            }
            #endregion
            xmlDic[type] = elementList;
        }
        return elementList;
    }

    // 获取到xml文件中对应字段的int
    public static int GetXmlValueInt(XmlType type, int id, string vName)
    {
        var xmlStr = GetXmlValueStr(type, id, vName);

        // An empty string covers a missing table, a missing row and a missing attribute alike, so
        // all three read as 0. A non-numeric value makes int.Parse throw.
        if (xmlStr == string.Empty || string.IsNullOrEmpty(xmlStr))
        {
            return 0;
        }

        return int.Parse(xmlStr);
    }

    // 获取到xml文件中对应字段的int
    public static int GetXmlValueInt(XmlType type, string keyName, int keyValue, string vName)
    {
        var xmlStr = GetXmlValueStr(type, keyName, keyValue, vName);

        if (xmlStr == string.Empty || string.IsNullOrEmpty(xmlStr))
        {
            return 0;
        }

        return int.Parse(xmlStr);
    }

    // 获取到xml文件中对应字段的float
    public static float GetXmlValueFloat(XmlType type, int id, string vName)
    {
        var xmlStr = GetXmlValueStr(type, id, vName);

        if (xmlStr == string.Empty || string.IsNullOrEmpty(xmlStr))
        {
            return 0;
        }

        // The invariant culture makes "1.5" parse as 1.5 whatever the device locale.
        return float.Parse(xmlStr, CultureInfo.InvariantCulture);
    }

    // 获取到xml文件中对应字段的float
    public static float GetXmlValueFloat(XmlType type, string keyName, int keyValue, string vName)
    {
        var xmlStr = GetXmlValueStr(type, keyName, keyValue, vName);

        if (xmlStr == string.Empty || string.IsNullOrEmpty(xmlStr))
        {
            return 0;
        }

        return float.Parse(xmlStr, CultureInfo.InvariantCulture);
    }

    // 获取到xml文件中对应字段的longid
    public static long GetXmlValueLong(XmlType type, int id, string vName)
    {
        var xmlStr = GetXmlValueStr(type, id, vName);
        if (xmlStr == string.Empty || string.IsNullOrEmpty(xmlStr))
        {
            return 0;
        }

        return long.Parse(xmlStr);
    }

    // 获取到xml文件中对应字段的string
    public static string GetXmlValueStr(XmlType type, int id, string vName)
    {
        Dictionary<int, XElement> elementList = GetDic(type);
        if (elementList == null)
        {
            return string.Empty;
        }
        // An unknown id returns an empty string.
        XElement element;
        if (!elementList.TryGetValue(id, out element))
        {
            return string.Empty;
        }
        return GameGlobal.GetXElementAttributeStr(element, vName, string.Empty);
    }

    // 获取到xml文件中对应字段的string
    public static string GetXmlValueStr(XmlType type, string keyName, int keyValue, string vName)
    {
        Dictionary<int, XElement> elementList = GetDic(type);
        if (elementList == null)
        {
            return string.Empty;
        }

        // Scans rows in dictionary order and returns the first whose keyName attribute equals
        // keyValue. A keyValue of -1 also matches rows that lack that attribute.
        foreach (XElement element in elementList.Values)
        {
            int id = GameGlobal.GetXElementAttributeInt(element, keyName, -1);
            if (id == keyValue)
            {
                return GameGlobal.GetXElementAttributeStr(element, vName, string.Empty);
            }
        }
        return string.Empty;
    }

    // 获取到xml文件中对应字段
    public static XElement GetXmlXElement(XmlType type, int id)
    {
        Dictionary<int, XElement> elementList = GetDic(type);
        if (elementList == null)
        {
            return null;
        }
        // Unlike GetXmlValueStr, an unknown id is not checked: the indexer throws
        // KeyNotFoundException.
        return elementList[id];
    }

    // 获取到xml文件中对应字段
    public static XElement GetXmlXElement(XmlType type, string keyName, int keyValue)
    {
        Dictionary<int, XElement> elementList = GetDic(type);
        if (elementList == null)
        {
            return null;
        }

        foreach (XElement element in elementList.Values)
        {
            int id = GameGlobal.GetXElementAttributeInt(element, keyName, -1);
            if (id == keyValue)
            {
                return element;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取xml中的数据长度
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetXmlXelementCount(XmlType type)
    {
        Dictionary<int, XElement> dic1 = new Dictionary<int, XElement>();

        // Reads only the cache, so a table that has not been loaded yet through GetDic counts as
        // 0.
        if (xmlDic.TryGetValue(type, out dic1))
        {
            return dic1.Count;
        }

        return 0;
    }

    private static string GetCmlIDName(XmlType type)
    {
        // Every listed type keys rows by "ID" except TreasureMap, which uses "GoodsID"; an unknown
        // type logs an error and still uses "ID".
        string SID = "ID";
        switch (type)
        {
            case XmlType.AttributeIntegral:
            case XmlType.Language:
            case XmlType.MasterApprentice:
            case XmlType.MasterApprenticeShop:
            case XmlType.Pintu:
            case XmlType.SystemOpen:
            case XmlType.TeacherGifts:
            case XmlType.WorldMap:
            case XmlType.SystemTask:
            case XmlType.SystemTasksList:
                break;
            case XmlType.TreasureMap:
                SID = "GoodsID";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知 xml {0}", type);
                break;
        }
        return SID;
    }

    // 获取xml文件中对应字段
    static string GetXmlNodeName(XmlType type)
    {
        // Names the repeated row element in each file; an unknown type logs an error and returns
        // string.Empty.
        string str = string.Empty;
        switch (type)
        {
            case XmlType.AttributeIntegral:
                str = "Value";
                break;
            case XmlType.Language:
                str = "Languages";
                break;
            case XmlType.MasterApprentice:
                str = "Master";
                break;
            case XmlType.MasterApprenticeShop:
                str = "Shop";
                break;
            case XmlType.Pintu:
                str = "Pintu";
                break;
            case XmlType.SystemOpen:
                str = "System";
                break;
            case XmlType.SystemTask:
                str = "Task";
                break;
            case XmlType.SystemTasksList:
                str = "Value";
                break;
            case XmlType.TeacherGifts:
                str = "Gifts";
                break;
            case XmlType.TreasureMap:
                str = "Item";
                break;
            case XmlType.WorldMap:
                str = "Value";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知 xml {0}", type);
                break;
        }
        return str;
    }

    // 获取配置文件路径
    static string GetXmlPath(XmlType type)
    {
        // Maps each type to its config file path; an unknown type logs an error and returns
        // string.Empty.
        string str = string.Empty;
        switch (type)
        {
            case XmlType.AttributeIntegral:
                str = "Config/Roleattribute/AttributeIntegral.xml";
                break;
            case XmlType.Language:
                str = "Config/MasterApprentice/Language.xml";
                break;
            case XmlType.MasterApprentice:
                str = "Config/MasterApprentice/MasterApprentice.xml";
                break;
            case XmlType.MasterApprenticeShop:
                str = "Config/MasterApprentice/MasterApprenticeShop.xml";
                break;
            case XmlType.Pintu:
                str = "Config/Pintu.xml";
                break;
            case XmlType.SystemOpen:
                str = "Config/SystemOpen.xml";
                break;
            case XmlType.SystemTask:
                str = "Config/SystemTasks.xml";
                break;
            case XmlType.SystemTasksList:
                str = "Config/SystemTasksList.xml";
                break;
            case XmlType.TeacherGifts:
                str = "Config/MasterApprentice/TeacherGifts.xml";
                break;
            case XmlType.TreasureMap:
                str = "Config/TreasureMap.xml";
                break;
            case XmlType.WorldMap:
                str = "Config/Map/WorldMap.xml";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知 xml {0}", type);
                break;
        }
        return str;
    }
    #endregion
}
