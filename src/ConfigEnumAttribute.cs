/*
 * Keeps EnumAttributeDataItem records by ID in a single dictionary. Two paths fill it:
 * InitConfigData from the serialized NodeList at play time, or the coroutine that parses
 * "EnumAttribute" elements from the XML file and yields a frame every so often. The coroutine does
 * nothing if the dictionary already has entries. The getter returns null for an unknown ID.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;

public class ConfigEnumAttribute : ScriptableObject, INodeData<EnumAttributeDataItem>, IConfigBaseData
{
    public EnumAttributeDataItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_ENUMATTRIBUTE_FILE = "Config/EnumAttribute.Xml";
    public Dictionary<int, EnumAttributeDataItem> EnumAttributeDic = new Dictionary<int, EnumAttributeDataItem>();

    #region IConfigBaseData
    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }

    public EnumAttributeDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/EquipSet/EnumAttribute.Xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    #region

    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            EnumAttributeDataItem _data = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                _data = NodeList[i];
                int _key = _data.ID;
                // Add throws on a repeated ID. It also throws if the coroutine has already stored
                // that ID.
                EnumAttributeDic.Add(_key, _data);
            }
        }
    }

    public IEnumerator PreCacheEnumAttributeDataXmlItems()
    {
        // Entries from either path count as loaded.
        if (EnumAttributeDic.Count > 0)
            yield break;

        float startTime = Time.realtimeSinceStartup;
        NKLog.Debug("PreCacheEnumAttributeXmlNodes start...");
        XElement xml = GameGlobal.GetGameResXml(NK_CONFIG_ENUMATTRIBUTE_FILE);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "EnumAttribute");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        EnumAttributeDataItem enumAttributeDataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            enumAttributeDataItem = new EnumAttributeDataItem();
            enumAttributeDataItem.CopyFrom(xmlNodeList[i]);
            // A later element with the same ID overwrites an earlier one.
            EnumAttributeDic[enumAttributeDataItem.ID] = enumAttributeDataItem;

            // Index 0 passes this test, so the coroutine yields right after the first item. If
            // LoadConfgRunCount were 50, it would yield at items 0, 50, 100 and so on.
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        NKLog.Debug("PreCacheEnumAttributeXmlNodes end, used: "
            + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }

    /// <summary>
    /// Returns null when the ID is absent.
    /// </summary>
    public EnumAttributeDataItem GetEnumAttributeDataItemById(int id)
    {
        EnumAttributeDataItem node = null;
        if (EnumAttributeDic.ContainsKey(id))
        {
            node = EnumAttributeDic[id];
        }
        return node;
    }
    #endregion
}
