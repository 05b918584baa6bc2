/*
 * Keeps one static map from Chinese text to NodeMutiLang entries and uses it to swap a Chinese
 * string for its other-language text. The map is filled in one of two ways. InitConfigData reads a
 * serialized node array. PreParseXml, ParseChinese or ParseFirstConfig instead store an XML root
 * in the shared RootXElement, and the matching parse step then reads its Config/Lang rows. All
 * these paths write into the same map, so a later load overwrites entries with equal keys. GetNode
 * and GetTargetLang only read the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// 通过excel生成的文件
/// </summary>
public class ConfigMultiLangData
{
    /// <summary>
    /// Root of the last loaded XML. Each parse step reads from it, so it has to be set before
    /// parsing.
    /// </summary>
    private static XElement RootXElement = null;

    /// <summary>
    /// Static, so every instance and every static loader shares this one map keyed by trimmed
    /// Chinese text.
    /// </summary>
    private static Dictionary<string, NodeMutiLang> Datas = new Dictionary<string, NodeMutiLang>();

    #region public method
    private const string ConfigRunTimeFileName = "Config/OtherLang/OtherLang.xml";
    private const string EditorConfigFileName = "/ConfigRes/MultiLang/RunTime/MultiLangResConfig/ConfigMultiLang.xml";

    public NodeMutiLang[] _NodeList;
    public NodeMutiLang[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    [HideInInspector]
    public string _pathAsset;

    public string PathXML
    {
        get
        {
            // Resolves to Assets/assetsbundle/config/gameres/Config/OtherLang/OtherLang.xml, the
            // same runtime file that PreParseXml loads.
            return "Assets/assetsbundle/config/gameres/" + ConfigRunTimeFileName;
        }
    }
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    // 初始化配置
    public void InitConfigData()
    {
        NodeMutiLang itemNode = null;
        for (int i = 0; i < _NodeList.Length; i++)
        {
            itemNode = _NodeList[i];
            string key = itemNode.Chinese;
            // A duplicate is only logged. The assignment below still replaces the earlier node, so
            // the last row with a given key wins.
            if (Datas.ContainsKey(key))
            {
                NKDebugTool.LogError("存在相同键值，key:" + key);
            }
            Datas[key] = itemNode;
        }
    }

    public static NodeMutiLang GetNode(string key)
    {
        NodeMutiLang node = null;
        // Trimmed so that lookups match the keys built by CopyFrom, which trims the Chinese
        // attribute. A null key throws here.
        key = key.Trim();
        Datas.TryGetValue(key, out node);
        return node;
    }

    public static string GetTargetLang(string key)
    {
        // Falls back to the trimmed key itself, so untranslated text comes back unchanged rather
        // than null; a key "  abc " with no entry returns "abc".
        string content = key.Trim();
        NodeMutiLang node = GetNode(key);
        if (node != null)
        {
            content = node.OtherLang;
        }
        return content;
    }

    // 获取配置列表
    public static Dictionary<string, NodeMutiLang> GetAllDatas()
    {
        return Datas;
    }

    public static IEnumerator PreParseXml()
    {
        // Waits one frame before loading. In the Windows editor the file comes from
        // GameXmlManager, and on every other platform from GameGlobal's game resources.
        yield return null;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            RootXElement = GameXmlManager.GetGameXml(ConfigRunTimeFileName);
        }
        else
        {
            RootXElement = GameGlobal.GetGameResXml(ConfigRunTimeFileName);
        }
        if (RootXElement == null)
            yield break;
        // When driven as a Unity coroutine, this runs ParseLangNode to completion, and
        // ParseLangNode waits one more frame before filling Datas.
        yield return ParseLangNode();
    }

    public static void ParseChinese()
    {
        // Clears the whole map, including entries from other loads, before reading the editor copy
        // of the file under the project's Assets path.
        Datas.Clear();
        if (Datas.Count > 0) return;
        RootXElement = GameXmlManager.GetXelement(MimeRio.Utility.PathUtility.AssetsPath + EditorConfigFileName);
        ParseChineseNode();
    }

    private static void ParseChineseNode()
    {
        XElement xmlNode = GameGlobal.GetXElement(RootXElement, "Config");
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xmlNode, "Lang");
        // An absent or empty Config/Lang list leaves Datas untouched.
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            return;
        NodeMutiLang node = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            XElement item = xmlNodeList[i];
            node = new NodeMutiLang();
            node.CopyFrom(item);
            // Unlike InitConfigData, this overwrites duplicates without logging them.
            Datas[node.Chinese] = node;
        }
    }
    public static void ParseFirstConfig()
    {

        // This local variable shadows the static field. The static root is replaced only when the
        // load succeeds; otherwise ParseFirstNodeLang parses whichever root was stored before.
        XElement RootXElement = GameGlobal.GetResXml("Localization/FirstLoadLang");
        
        if (RootXElement != null)
        {
            ConfigMultiLangData.RootXElement = RootXElement;
        }
        
        ParseFirstNodeLang();

    }
    private static void ParseFirstNodeLang()
    {
        XElement xmlNode = GameGlobal.GetXElement(RootXElement, "Config");
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xmlNode, "Lang");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            return;
        NodeMutiLang node = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            XElement item = xmlNodeList[i];
            node = new NodeMutiLang();
            node.CopyFrom(item);
            Datas[node.Chinese] = node;
        }
    }

    private static IEnumerator ParseLangNode()
    {
        yield return null;
        XElement xmlNode = GameGlobal.GetXElement(RootXElement, "Config");
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xmlNode, "Lang");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;
        NodeMutiLang node = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            XElement item = xmlNodeList[i];
            node = new NodeMutiLang();
            node.CopyFrom(item);
            // Same rule as the other parsers: a later row overwrites an earlier one with the same
            // Chinese text.
            Datas[node.Chinese] = node;
        }
    }

    #endregion
}

[Serializable]
public class NodeMutiLang
{
    int ID;
    private string China = string.Empty;
    public string Chinese
    {
        get { return China; }
    }
    string OtherLangText = string.Empty;
    public string OtherLang
    {
        get { return OtherLangText; }
    }
    public void CopyFrom(XElement xml)
    {
        // A missing Id becomes -1. The Chinese text is trimmed because it serves as the map key,
        // while the other-language text is kept as written.
        ID = GameGlobal.GetXElementAttributeInt(xml, "Id", -1, false);
        China = GameGlobal.GetXElementAttributeStr(xml, "China", string.Empty, false).Trim();
        OtherLangText = GameGlobal.GetXElementAttributeStr(xml, "OtherLangText", string.Empty, false);
    }
}
