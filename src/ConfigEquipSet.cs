/*
 * Keeps EquipSetDataItem records by ID in one dictionary. InitConfigData fills it from the
 * serialized NodeList at play time and logs any repeated key. The coroutine instead parses
 * "EquipSet" elements from the XML file, yielding a frame every so often. The coroutine skips the
 * work when the dictionary already has entries. Lookups return null for an unknown ID.
 */
using UnityEngine;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;

public class ConfigEquipSet : ScriptableObject, INodeData<EquipSetDataItem>, IConfigBaseData
{
    public EquipSetDataItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_EQUIPSET_FILE = "Config/EquipSet/EquipSet.Xml";
    public Dictionary<int, EquipSetDataItem> EquipSetDataItemDic = new Dictionary<int, EquipSetDataItem>();

    #region IConfigBaseData
    //目前需要区分平台的需全部设置为true，以后编译是需要调用这个方法
    public bool RuntimeInit { get { return true; } }

    public EquipSetDataItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/EquipSet/EquipSet.Xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    #endregion

    #region

    public void InitConfigData()
    {
        if (Application.isPlaying == true)
        {
            EquipSetDataItem _data = null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                _data = NodeList[i];
                int _key = _data.ID;
                // The duplicate is only logged; the Add on the next line still throws for it, so
                // loading stops at the first repeat.
                if (EquipSetDataItemDic.ContainsKey(_key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + _key);
                }
                EquipSetDataItemDic.Add(_key, _data);
            }
        }
    }

    public IEnumerator PreCacheEquipSetDataItemXmlItems()
    {
        if (EquipSetDataItemDic.Count > 0)
            yield break;

        float startTime = Time.realtimeSinceStartup;
        NKLog.Debug("PreCacheEquipSetXmlNodes start...");
        XElement xml = GameGlobal.GetGameResXml(NK_CONFIG_EQUIPSET_FILE);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "EquipSet");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        EquipSetDataItem equipSetDataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            equipSetDataItem = new EquipSetDataItem();
            equipSetDataItem.CopyFrom(xmlNodeList[i]);
            // Here a repeated ID just overwrites the earlier item.
            EquipSetDataItemDic[equipSetDataItem.ID] = equipSetDataItem;

            // Index 0 passes this test, so the first yield comes right after the first item. With
            // a count of 20, yields follow items 0, 20, 40 and so on.
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        NKLog.Debug("PreCacheEquipSetXmlNodes end, used: "
            + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }
    /// <summary>
    /// Returns null if the ID was never loaded by either path.
    /// </summary>
    public EquipSetDataItem GetEquipSetItemById(int id)
    {
        EquipSetDataItem node = null;
        if (EquipSetDataItemDic.ContainsKey(id))
        {
            node = EquipSetDataItemDic[id];
        }
        return node;
    }

    #endregion
}
