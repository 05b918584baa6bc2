/*
 * Keeps EquipSetParamDataItem records by ID in one dictionary. InitConfigData fills it from the
 * serialized NodeList at play time and logs a repeated key before adding. The coroutine reads
 * "EquipSetParam" elements from its own XML file and yields a frame after every
 * LoadConfgRunCount-th item. The coroutine returns at once when the dictionary already has
 * entries. Lookups return null for an unknown ID.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

using TeldeRia.Util;
using TeldeRia.Common.Data;

public class ConfigEquipSetParam : ScriptableObject, INodeData<EquipSetParamDataItem>, IConfigBaseData
{
    public EquipSetParamDataItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_EQUIPSET_FILE = "Config/EquipSet/EquipSetParam.Xml";
    public Dictionary<int, EquipSetParamDataItem> EquipSetParamDataItemDic = new Dictionary<int, EquipSetParamDataItem>();

    #region IConfigBaseData
    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }

    public EquipSetParamDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/EquipSet/EquipSetParam.Xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    #region

    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            EquipSetParamDataItem _data = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                _data = NodeList[i];
                int _key = _data.ID;
                // Logging does not skip the item: the Add that follows throws on the repeated key.
                if (EquipSetParamDataItemDic.ContainsKey(_key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + _key);
                }
                EquipSetParamDataItemDic.Add(_key, _data);
            }
        }
    }

    public IEnumerator PreCacheEquipSetParamDataItemXmlItems()
    {
        // Items from either path count as already loaded.
        if (EquipSetParamDataItemDic.Count > 0)
            yield break;

        float startTime = Time.realtimeSinceStartup;
        NKLog.Debug("PreCacheEquipSetParamXmlNodes start...");
        XElement xml = GameGlobal.GetGameResXml(NK_CONFIG_EQUIPSET_FILE);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "EquipSetParam");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        EquipSetParamDataItem equipSetParamDataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            equipSetParamDataItem = new EquipSetParamDataItem();
            equipSetParamDataItem.CopyFrom(xmlNodeList[i]);
            // In this path a later element with the same ID replaces the earlier one instead of
            // throwing.
            EquipSetParamDataItemDic[equipSetParamDataItem.ID] = equipSetParamDataItem;

            // Index 0 also passes this test, so the coroutine yields after the very first item.
            // With a count of 10, yields come after items 0, 10, 20.
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        NKLog.Debug("PreCacheEquipSetParamXmlNodes end, used: "
            + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }
    /// <summary>
    /// Returns null when the ID is missing, including before any load has run.
    /// </summary>
    public EquipSetParamDataItem GetEquipSetParamDataItemById(int id)
    {
        EquipSetParamDataItem node = null;
        if (EquipSetParamDataItemDic.ContainsKey(id))
        {
            node = EquipSetParamDataItemDic[id];
        }
        return node;
    }
    #endregion
}
