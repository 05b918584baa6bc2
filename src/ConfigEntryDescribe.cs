/*
 * Fills an int-keyed dictionary of EntryDescribeNode by TypeID in one of two ways. InitConfigData
 * builds it from the serialized NodeList at play time. Otherwise GetEntryDescribeNodeByID finds it
 * empty and loads it from the XML file through PreCacheXmlNodes. Lookups by id match against
 * TypeID, not ID. GetExcellencePorpType reads only what is already loaded and answers "NONE" on a
 * miss.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia;
using TeldeRia.Util;
using TeldeRia.Common.Data;

public class ConfigEntryDescribe : ScriptableObject, INodeData<EntryDescribeNode>, IConfigBaseData
{
    public Dictionary<int, EntryDescribeNode> EntryDescribeNodeDict;

    public EntryDescribeNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public string CONFIG_FILE = "Config/SuccinctEquipment/EntryDescribe.xml";

    #region IConfigBaseData
    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }

    public EntryDescribeNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/SuccinctEquipment/EntryDescribe.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    #region

    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            // A new dictionary replaces any earlier one. Add throws if two nodes share a TypeID.
            EntryDescribeNodeDict = new Dictionary<int, EntryDescribeNode>();
            for (int i = 0; i < NodeList.Length; i++)
            {
                var details = NodeList[i];
                EntryDescribeNodeDict.Add(details.TypeID, details);
            }
        }
    }

    public void PreCacheXmlNodes()
    {
        // This step reads the dictionary, so it must already exist; GetEntryDescribeNodeByID
        // creates it first. Any existing entry skips the whole XML load.
        if (EntryDescribeNodeDict.Count > 0)
            return;

        float startTime = Time.realtimeSinceStartup;

        NKDebugTool.Log("ConfigEntryDescribe start...");
        XElement xml = GameGlobal.GetGameResXml(CONFIG_FILE);
        if (xml == null)
            return;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            return;

        EntryDescribeNode charDataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++) {
            charDataItem = new EntryDescribeNode();
            SetValue(charDataItem, xmlNodeList[i]);
            // The indexer is used, so a later element with the same TypeID replaces an earlier
            // one.
            EntryDescribeNodeDict[charDataItem.TypeID] = charDataItem;
        }

        NKDebugTool.Log("ConfigEntryDescribe end, used: "
            + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);   
    }

    /// <summary>
    /// Missing int and float attributes become -1, and missing strings become empty.
    /// </summary>
    public void SetValue(EntryDescribeNode node, XElement xml)
    {
        node.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        node.TypeID = GameGlobal.GetXElementAttributeInt(xml, "TypeID", -1, false);
        node.NameString = GameGlobal.GetXElementAttributeStr(xml, "NameString", string.Empty, false);

        node.DescribeChinese = GameGlobal.GetXElementAttributeStr(xml, "DescribeChinese", string.Empty, false);
        node.Valuables = GameGlobal.GetXElementAttributeInt(xml, "Valuables", -1, false);
        node.Parament = GameGlobal.GetXElementAttributeInt(xml, "Parament", -1, false);

        node.Score = GameGlobal.GetXElementAttributeFloat(xml, "Score", -1f, false);
    }

    public EntryDescribeNode GetEntryDescribeNodeByID(int id)
    {
        // Ids of zero or below return null without loading. This also covers -1, the default
        // TypeID for a missing attribute.
        if (id <= 0)
            return null;

        EntryDescribeNode node = null;
        if (EntryDescribeNodeDict == null)
            EntryDescribeNodeDict = new Dictionary<int, EntryDescribeNode>();
        // If the file is missing or has no "Value" elements, the dictionary stays empty and each
        // later call tries the load again.
        if (EntryDescribeNodeDict.Count <= 0)
            PreCacheXmlNodes();

        if (EntryDescribeNodeDict.TryGetValue(id,out node))
            return node;

        return null;
    }

    /// <summary>
    /// Nothing is loaded here, so a lookup made before the dictionary is filled gives "NONE".
    /// </summary>
    public string GetExcellencePorpType(int id)
    {
        EntryDescribeNode node = null;
        if (EntryDescribeNodeDict != null && EntryDescribeNodeDict.TryGetValue(id, out node))
            return node.NameString;

        return "NONE"; 
    } 
    #endregion
}
