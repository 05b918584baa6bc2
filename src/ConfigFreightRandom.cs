/*
 * Loads freight reward pools and answers which goods a freight route can offer. Outside play mode
 * InitConfigData parses each FreightRandom element, with its Item children, into a serialized
 * list. In play mode it rebuilds each pool's GoodsID index and keys the pools by ItemType.
 * GetItemDictByFreightID then takes a route's group IDs from ConfigFreightConfiguration and merges
 * the matching pools into one GoodsID map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

public class ConfigFreightRandom : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public List<FreightRandomItem> freightRandomItemList = new List<FreightRandomItem>();
    public string FreightRandomXml = "Config/huoyun/FreightRandom.xml";
    public Dictionary<int, FreightRandomItem> FreightRandomDict = new Dictionary<int, FreightRandomItem>();

    #region INodeData

    public bool RuntimeInit { get { return true; } }

    public ConfigPublicItem[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/huoyun/FreightRandom.xml"; } }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            PreCacheXmlNodes();
            _NodeList = null;
        }
        else
        {
            FreightRandomItem node = null;

            for (int index = 0; index < freightRandomItemList.Count; index++)
            {
                node = freightRandomItemList[index];

                // ItemDict is NonSerialized, so it is empty after the asset loads and must be
                // rebuilt here; a repeated GoodsID within one pool keeps the later Item.
                for (int reachAwardIndex = 0; reachAwardIndex < node.freightRandomItemChildItemList.Count; reachAwardIndex++)
                {
                    var childItem = node.freightRandomItemChildItemList[reachAwardIndex];
                    node.ItemDict[childItem.GoodsID] = childItem;
                }

                // Add throws ArgumentException if two pools share an ItemType, and a second
                // play-mode call would throw on the first pool, which is already present.
                FreightRandomDict.Add(node.ItemType, node);
            }
        }
    }



    public void PreCacheXmlNodes()
    {
        XElement xml = null;

        // Uses the same platform split as the freight configuration loader: GameXmlManager in the
        // Windows editor, GameGlobal elsewhere.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            xml = GameXmlManager.GetGameXml(FreightRandomXml);
        }
        else
        {
            xml = GameGlobal.GetGameResXml(FreightRandomXml);
        }

        if (null == xml)
        {
            Debug.LogError("null == FreightRandom.xml");
        }

        var freightElementList = GameGlobal.GetXElementList(xml, "FreightRandom");

        // RandomType and RandomNum are stored as read; no random pick is made here.
        for (var i = 0; i < freightElementList.Count; i++)
        {
            var node = new FreightRandomItem();

            node.ItemType = GameGlobal.GetXElementAttributeInt(freightElementList[i], "ItemType");
            node.RandomType = GameGlobal.GetXElementAttributeInt(freightElementList[i], "RandomType");
            node.RandomNum = GameGlobal.GetXElementAttributeInt(freightElementList[i], "RandomNum");

            var itemelementChildList = GameGlobal.GetXElementList(freightElementList[i], "Item");
            for (var j = 0; j < itemelementChildList.Count; j++)
            {
                var item = new FreightRandomItemChildItem();
                item.GoodsID = GameGlobal.GetXElementAttributeInt(itemelementChildList[j], "GoodsID");
                item.FillCount = GameGlobal.GetXElementAttributeInt(itemelementChildList[j], "FillCount");

                node.freightRandomItemChildItemList.Add(item);
            }
            

            freightRandomItemList.Add(node);
        }
    }

    #endregion

    /// <summary>
    /// Returns null when the route ID is unknown to ConfigFreightConfiguration, and an empty map
    /// when the route has no groups. For example, a route with groups [2, 7] returns pool 2's goods
    /// plus pool 7's, keyed by GoodsID.
    /// </summary>
    public Dictionary<int, FreightRandomItemChildItem> GetItemDictByFreightID(int freightID)
    {
        if (!DataTableManager.Get<ConfigFreightConfiguration>().FreightConfigurationDict.ContainsKey(freightID))
            return null;

        // A fresh dictionary is built on each call, so callers may change it without touching any
        // pool's ItemDict; the child item objects themselves are shared.
        var returnDict = new Dictionary<int, FreightRandomItemChildItem>();

        var groupIDArr = DataTableManager.Get<ConfigFreightConfiguration>()
            .FreightConfigurationDict[freightID].GroupIdArr;

        if(null == FreightRandomDict || FreightRandomDict.Count <= 0)
        {
            DataTableManager.Get<ConfigFreightRandom>();
        }

        for (int i = 0; i < groupIDArr.Length; i++)
        {
            // When two groups share a GoodsID, the later group's entry wins. A group ID that is missing from
            // FreightRandomDict throws KeyNotFoundException.
            foreach (var kv in FreightRandomDict[groupIDArr[i]].ItemDict)
                returnDict[kv.Key] = kv.Value;
        }

        return returnDict;
    }
}


/// <summary>
/// One reward pool; ItemType is the key that a route's GroupID values refer to.
/// </summary>
[Serializable]
public class FreightRandomItem
{
    public int ItemType;
    public int RandomType;
    public int RandomNum;
    public List<FreightRandomItemChildItem> freightRandomItemChildItemList = new List<FreightRandomItemChildItem>();
    /// <summary>
    /// Filled only by the play-mode branch of InitConfigData.
    /// </summary>
    [NonSerialized]
    public Dictionary<int, FreightRandomItemChildItem> ItemDict = new Dictionary<int, FreightRandomItemChildItem>();
}

[Serializable]
public class FreightRandomItemChildItem
{
    public int GoodsID;
    public int FillCount;
}
