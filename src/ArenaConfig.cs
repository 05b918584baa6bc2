/*
 * Loads arena settings (exchange items, shop tabs, roles, named integer parameters, rank tags,
 * reward rank bands and stage balance entries) into a ConfigArena ScriptableObject by two routes.
 * In the editor, InitConfigData reads the first ConfigPublicItem node into serializable lists and
 * then drops NodeList. At play time the same method turns those lists into lookup dictionaries.
 * Separately, PreCacheArenaXmlNodes loads the XML file at run time and caches each section's
 * element list, and GetXmlArenaData then builds the entries a few at a time, yielding between
 * batches. Each small data class fills itself from an XElement and returns itself, so a call can
 * be added straight to a collection.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Util;

public class ConfigArena : ScriptableObject,INodeData<ConfigPublicItem>,IConfigBaseData
{
    #region old
    public bool RuntimeInit { get { return true; } }

    /// <summary>
    /// Raw parsed nodes; InitConfigData reads only element 0 as the root and sets the array to null
    /// once the editor pass is done.
    /// </summary>
    public ConfigPublicItem[] _NodeList;
    public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/ArenaConfig.xml"; }
    }

    public string _pathAsset;
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    // Initialize ScriptableObject
    public void InitConfigData()
    {
        // Outside play mode the nodes are copied into the serialized lists declared below; in play
        // mode, where Unity does not serialize Dictionary fields, the else branch rebuilds the
        // dictionaries from those lists.
        if (!Application.isPlaying)
        {
            // With no nodes there is nothing to parse, and every list keeps whatever it already
            // held.
            if (_NodeList == null || _NodeList.Length == 0) return;
            ConfigPublicItem xml = _NodeList[0];

            // Parse node "ExchangeItems"
            ExChangeItems.Clear();
            // Reused as the out target for every section lookup; a section is skipped when getItem
            // fails or the node has no children.
            ConfigPublicItem xml_fj;
            if (xml.getItem("ExchangeItems", out xml_fj) && xml_fj.isExistChild)
            {
                ArenaExChangeItem item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new ArenaExChangeItem();
                    ConfigPublicItem xml_node = xml_fj.Child[i];
                    item.id = xml_node.GetAttributeValue<int>("ID");
                    item.Name = xml_node.GetAttributeValue<string>("Name");
                    item.ExchangeUpLimit = xml_node.GetAttributeValue<int>("ExchangeUpLimit");
                    item.Detail = xml_node.GetAttributeValue<string>("Detail");
                    // goodid is the first comma-separated field of Detail, e.g. Detail "2001,3"
                    // gives 2001; if that field is not an integer, int.Parse throws and the rest
                    // of this pass does not run.
                    item.goodid = int.Parse(item.Detail.Split(',')[0]);
                    item.price = xml_node.GetAttributeValue<int>("Price");
                    // 处理TabId
                    string tempTabIds = xml_node.GetAttributeValue<string>("TabID");
                    // TabID is split on ',' here, while ArenaExChangeItem.GetDataFromXelement
                    // splits the same attribute on '*'.
                    item.tabIDs = NKConvert.String2IntArray(tempTabIds, ',');
                    ExChangeItems.Add(item);
                }
            }

            // "ShopTab"
            ArenaShopTabs.Clear();
            if (xml.getItem("ShopTab", out xml_fj) && xml_fj.isExistChild)
            {
                ArenaShopTab item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new ArenaShopTab();
                    ConfigPublicItem xml_node = xml_fj.Child[i];

                    item.ID = xml_node.GetAttributeValue<int>("ID");
                    item.TabID = xml_node.GetAttributeValue<int>("TabID");
                    item.TabName = xml_node.GetAttributeValue<string>("TabName");

                    ArenaShopTabs.Add(item);
                }
            }

            // "Roles"
            ArenaRoles.Clear();
            if (xml.getItem("Roles", out xml_fj) && xml_fj.isExistChild)
            {
                ArenaRole item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new ArenaRole();
                    ConfigPublicItem xml_node = xml_fj.Child[i];
                    item.ID = xml_node.GetAttributeValue<int>("ID");
                    item.Describe = xml_node.GetAttributeValue<string>("Describe");
                    item.Insert = xml_node.GetAttributeValue<string>("Insert");
                    ArenaRoles.Add(item);
                }
            }

            // Parse node "Params"
            if (xml.getItem("Params", out xml_fj) && xml_fj.isExistChild)
            {
                ArenaParam item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new ArenaParam();
                    ConfigPublicItem xml_node = xml_fj.Child[i];
                    item.Name = xml_node.GetAttributeValue<string>("Name");
                    string v = xml_node.GetAttributeValue<string>("Value");
                    item.Values = NKConvert.String2IntArray(v, ',');

                    arenaPareList.Add(item);
                }
            }

            // "RankTipLeft"
            if (xml.getItem("RankTipLeft", out xml_fj) && xml_fj.isExistChild)
            {
                ArenaRankLeftTag item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new ArenaRankLeftTag();
                    ConfigPublicItem xml_node = xml_fj.Child[i];
                    item.ID = xml_node.GetAttributeValue<int>("ID");
                    item.Occupation = xml_node.GetAttributeValue<int>("occupation");
                    item.Name = xml_node.GetAttributeValue<string>("name");
                    string v = xml_node.GetAttributeValue<string>("TopType");
                    item.TopType = NKConvert.String2IntArray(v, ',');
                    rankLeftList.Add(item);
                }
            }

            // "RankTopShow"
            if (xml.getItem("RankTopShow", out xml_fj) && xml_fj.isExistChild)
            {
                ArenaRankTopTag item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new ArenaRankTopTag();
                    ConfigPublicItem xml_node = xml_fj.Child[i];
                    item.ID = xml_node.GetAttributeValue<int>("id");
                    item.Name = xml_node.GetAttributeValue<string>("name");
                    item.Min = xml_node.GetAttributeValue<int>("min");
                    item.Max = xml_node.GetAttributeValue<int>("max");
                    RankTopList.Add(item);
                }
            }

            // "RankeLevel"
            ArenaRewardInfos.Clear();
            if (xml.getItem("RankeLevel", out xml_fj) && xml_fj.isExistChild)
            {
                // RankeLevel has two levels: each child i is a group whose own children each
                // become one ArenaRewardInfo tagged with index i and appended to the flat
                // ArenaRewardList; the play-time branch regroups them by that index.
                ConfigPublicItem xml_node_fj;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    // A group that getNode does not return is skipped, so its index gets no
                    // entries.
                    if (xml_fj.getNode(i, out xml_node_fj))
                    {
                        List<ArenaRewardInfo> temp = new List<ArenaRewardInfo>();
                        for (int j = 0; j < xml_node_fj.Child.Length; j++)
                        {
                            ArenaRewardInfo item = new ArenaRewardInfo();
                            ConfigPublicItem xml_node = xml_node_fj.Child[j];
                            item.ID = xml_node.GetAttributeValue<int>("ID");
                            item.MinRank = xml_node.GetAttributeValue<int>("MinRank");
                            item.MaxRank = xml_node.GetAttributeValue<int>("MaxRank");
                            // Example: groups with three and two entries give five items with
                            // index 0,0,0,1,1, which the play-time branch turns into
                            // ArenaRewardInfos[0] with three items and ArenaRewardInfos[1] with
                            // two.
                            item.index = i;
                            temp.Add(item);
                            ArenaRewardList.Add(item);
                        }
                    }
                }
            }

            // Parse node "StagesBalance"
            if (xml.getItem("StagesBalance", out xml_fj) && xml_fj.isExistChild)
            {
                StagesBalance item = null;
                for (int i = 0; i < xml_fj.Child.Length; ++i)
                {
                    item = new StagesBalance();
                    ConfigPublicItem xml_node = xml_fj.Child[i];
                    item.ID = xml_node.GetAttributeValue<int>("id");
                    item.Name = xml_node.GetAttributeValue<string>("name");
                    item.Time = xml_node.GetAttributeValue<string>("time");

                    StagesBalanList.Add(item);
                }
            }

            // Clearing NodeList leaves only the parsed lists in the asset's serialized data.
            NodeList = null;
        }
        else
        {
            // Each dictionary is rebuilt from its serialized list; assigning by indexer means a
            // duplicate key keeps the last list entry instead of throwing.
            ExChangeItemsDic.Clear();
            for (int i = 0; i < ExChangeItems.Count; i++)
            {
                ExChangeItemsDic[ExChangeItems[i].id] = ExChangeItems[i];
            }

            ArenaParems.Clear();
            for (int i = 0; i < arenaPareList.Count; i++)
            {
                ArenaParems[arenaPareList[i].Name] = arenaPareList[i];
            }

            RankLeftTags.Clear();
            for (int i = 0; i < rankLeftList.Count; i++)
            {
                RankLeftTags[rankLeftList[i].ID] = rankLeftList[i];
            }

            RankTopTags.Clear();
            for (int i = 0; i < RankTopList.Count; i++)
            {
                RankTopTags[RankTopList[i].ID] = RankTopList[i];
            }

            StagesBalances.Clear();
            for (int i = 0; i < StagesBalanList.Count; i++)
            {
                StagesBalances[StagesBalanList[i].ID] = StagesBalanList[i];
            }


            // Groups ArenaRewardList by the group index stored in the editor pass, creating each
            // list the first time its index appears and keeping list order within a group.
            for (int i = 0; i < ArenaRewardList.Count; i++)
            {
                if (!ArenaRewardInfos.ContainsKey(ArenaRewardList[i].index))
                {
                    ArenaRewardInfos[ArenaRewardList[i].index] = new List<ArenaRewardInfo>();
                }
                ArenaRewardInfos[ArenaRewardList[i].index].Add(ArenaRewardList[i]);
            }
        }
    }

    #endregion

    #region NO NODE
    //Must using follow names to save XML config file path
    public string NK_CONFIG_ARENA_FILE = "Config/ArenaConfig.xml";

    /// <summary>
    /// ArenaShopTabs and ArenaRoles have no dictionary and are read as lists; the other sections
    /// pair a serialized list with a dictionary filled at play time.
    /// </summary>
    public List<ArenaShopTab> ArenaShopTabs = new List<ArenaShopTab>();

    public List<ArenaExChangeItem> ExChangeItems = new List<ArenaExChangeItem>();
    /// <summary>
    /// Keyed by item id; GetExchangeItemByID searches the list instead, so on a duplicate id the
    /// two can return different items.
    /// </summary>
    public Dictionary<int, ArenaExChangeItem> ExChangeItemsDic = new Dictionary<int, ArenaExChangeItem>();

    public List<ArenaRole> ArenaRoles = new List<ArenaRole>();

    public List<ArenaParam> arenaPareList = new List<ArenaParam>();
    public Dictionary<string, ArenaParam> ArenaParems = new Dictionary<string, ArenaParam>();

    public List<ArenaRankLeftTag> rankLeftList = new List<ArenaRankLeftTag>();
    public Dictionary<int, ArenaRankLeftTag> RankLeftTags = new Dictionary<int, ArenaRankLeftTag>();

    public List<ArenaRankTopTag> RankTopList = new List<ArenaRankTopTag>();
    public Dictionary<int, ArenaRankTopTag> RankTopTags = new Dictionary<int, ArenaRankTopTag>();

    public List<ArenaRewardInfo> ArenaRewardList = new List<ArenaRewardInfo>();
    /// <summary>
    /// Maps a RankeLevel group's position to its reward bands in document order.
    /// </summary>
    public Dictionary<int, List<ArenaRewardInfo>> ArenaRewardInfos = new Dictionary<int, List<ArenaRewardInfo>>();

    public List<StagesBalance> StagesBalanList = new List<StagesBalance>();
    public Dictionary<int, StagesBalance> StagesBalances = new Dictionary<int, StagesBalance>();

    /// <summary> 用于优化加载config的中间变量 </summary>
    private XElement xml = null;
    /// <summary> 用于优化加载ExChangeItem </summary>
    private List<XElement> exchangeItems = null;
    /// <summary> 用于优化加载ArenaShopTab </summary>
    private List<XElement> arenaShopTabs = null;
    /// <summary> 用于优化加载ArenaRole </summary>
    private List<XElement> arenaRoles = null;
    /// <summary> 用于优化加载ArenaParam </summary>
    private List<XElement> arenaParams = null;
    /// <summary> 用于优化加载ArenaRankLeftTag </summary>
    private List<XElement> rankLeftTag = null;
    /// <summary> 用于优化加载ArenaRankTopTag </summary>
    private List<XElement> rankTopTag = null;
    /// <summary> 用于优化加载ArenaRankeLevel </summary>
    private List<XElement> rankLevel = null;
    /// <summary> 用于优化加载StagesBalance </summary>
    private List<XElement> stagesBalance = null;

    /// <summary>
    /// Run-time route: loads the arena XML, caches each section's element list, then hands off to
    /// GetXmlArenaData for parsing.
    /// </summary>
    public IEnumerator PreCacheArenaXmlNodes()
    {
        // A cached root means this already ran, so a repeat call returns without adding entries a
        // second time.
        if (xml != null) yield break;
        xml = GameGlobal.GetGameXml(NK_CONFIG_ARENA_FILE);
        // If GameGlobal.GetGameXml gives no element, the section lists stay null and
        // GetXmlArenaData is not reached.
        if (xml == null) yield break;

        // Each section is first found by its wrapper name and then narrowed to the item elements
        // under the first match, e.g. ExchangeItems then Item; when no wrapper is found the empty
        // list is kept and the matching loop later does nothing.
        exchangeItems = GameGlobal.GetXElementList(xml, "ExchangeItems");
        if (exchangeItems.Count > 0)
            exchangeItems = GameGlobal.GetXElementList(exchangeItems[0], "Item");

        arenaShopTabs = GameGlobal.GetXElementList(xml, "ShopTab");
        if (arenaShopTabs.Count > 0)
            arenaShopTabs = GameGlobal.GetXElementList(arenaShopTabs[0], "Tab");

        arenaRoles = GameGlobal.GetXElementList(xml, "Roles");
        if (arenaRoles.Count > 0)
            arenaRoles = GameGlobal.GetXElementList(arenaRoles[0], "Role");

        arenaParams = GameGlobal.GetXElementList(xml, "Params");
        if (arenaParams.Count > 0)
            arenaParams = GameGlobal.GetXElementList(arenaParams[0], "Param");

        rankLeftTag = GameGlobal.GetXElementList(xml, "RankTipLeft");
        if (rankLeftTag.Count > 0)
            rankLeftTag = GameGlobal.GetXElementList(rankLeftTag[0], "Item");

        rankTopTag = GameGlobal.GetXElementList(xml, "RankTopShow");
        if (rankTopTag.Count > 0)
            rankTopTag = GameGlobal.GetXElementList(rankTopTag[0], "item");

        rankLevel = GameGlobal.GetXElementList(xml, "RankeLevel");
        if (rankLevel.Count > 0)
            rankLevel = GameGlobal.GetXElementList(rankLevel[0], "Level");

        stagesBalance = GameGlobal.GetXElementList(xml, "StagesBalance");
        if (stagesBalance.Count > 0)
            stagesBalance = GameGlobal.GetXElementList(stagesBalance[0], "OverClose");

        // Yields the parsing enumerator so whatever drives this coroutine steps into
        // GetXmlArenaData; under Unity's StartCoroutine the nested enumerator runs to its end
        // before this one finishes.
        yield return GetXmlArenaData();
    }
    /// <summary>
    /// Needs PreCacheArenaXmlNodes to have set every cached list, since a null list would throw at
    /// Count. It yields null at each index where i % Helper.LoadConfgRunCount is 0, so with a value
    /// of 10 the ExchangeItems loop pauses after items 0, 10, 20 and so on, spreading the work
    /// across frames.
    /// </summary>
    private IEnumerator GetXmlArenaData()
    {
        // Parse node "ExchangeItems"
        for (int i = 0; i < exchangeItems.Count; ++i)
        {
            ArenaExChangeItem item = new ArenaExChangeItem();
            // GetDataFromXelement returns the same object, so the list entry and the dictionary
            // value set next are one instance, keyed by the id it has just parsed.
            ExChangeItems.Add(item.GetDataFromXelement(exchangeItems[i]));
            ExChangeItemsDic[item.id] = item;
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        // Parse node "ShopTab"
        for (int i = 0; i < arenaShopTabs.Count; ++i)
        {
            ArenaShopTab item = new ArenaShopTab();
            ArenaShopTabs.Add(item.GetDataFromXelement(arenaShopTabs[i]));
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }


        // Parse node "Roles"
        for (int i = 0; i < arenaRoles.Count; ++i)
        {
            ArenaRole item = new ArenaRole();
            ArenaRoles.Add(item.GetDataFromXelement(arenaRoles[i]));
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        // Parse node "Params"
        for (int i = 0; i < arenaParams.Count; ++i)
        {
            ArenaParam item = new ArenaParam();
            item = item.GetDataFromXelement(arenaParams[i]);
            // This route fills ArenaParems directly and adds nothing to arenaPareList; the same
            // holds for rank tags, reward bands and stage balances, while ExchangeItems fills both
            // its list and its dictionary.
            ArenaParems[item.Name] = item;
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        // Parse node "RankTipLeft"
        for (int i = 0; i < rankLeftTag.Count; ++i)
        {
            ArenaRankLeftTag item = new ArenaRankLeftTag();
            item = item.GetDataFromXelement(rankLeftTag[i]);
            RankLeftTags[item.ID] = item;
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }
        
        // Parse node "RankTopShow"
        for (int i = 0; i < rankTopTag.Count; ++i)
        {
            ArenaRankTopTag item = new ArenaRankTopTag();
            item = item.GetDataFromXelement(rankTopTag[i]);
            RankTopTags[item.ID] = item;
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }


        // Parse node "RankeLevel"
        for (int i = 0; i < rankLevel.Count; ++i)
        {
            List<XElement> tempList = new List<XElement>();
            // Each RankeLevel "Level" element is searched again for "Level", and only the "JingJi"
            // children of the first such element become this group's reward bands.
            tempList = GameGlobal.GetXElementList(rankLevel[i], "Level");
            if (tempList.Count > 0)
            {
                List<ArenaRewardInfo> temp = new List<ArenaRewardInfo>();
                tempList = GameGlobal.GetXElementList(tempList[0], "JingJi");

                for (int j = 0; j < tempList.Count; j++)
                {
                    ArenaRewardInfo item = new ArenaRewardInfo();
                    item.index = i;
                    temp.Add(item.GetDataFromXelement(tempList[j]));
                }
                // The group is stored under its position i, matching the index set on each item; a
                // group without an inner Level gets no key, so lookups must allow for gaps.
                ArenaRewardInfos[i] = temp ;
            }

            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;

        }
        // Parse node "StagesBalance"
        for (int i = 0; i < stagesBalance.Count; ++i)
        {
            StagesBalance item = new StagesBalance();
            item = item.GetDataFromXelement(stagesBalance[i]);
            StagesBalances[item.ID] = item;
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }
    }

    /// <summary>
    /// Scans ExChangeItems in order and returns the first item with that id, or null when none
    /// matches; both loading routes fill this list, so it works with either.
    /// </summary>
    public ArenaExChangeItem GetExchangeItemByID(int id)
    {
        foreach (ArenaExChangeItem it in ExChangeItems)
        {
            if (id == it.id)
                return it;
        }
        return null;
    }
    #endregion
}


/// <summary>
/// One stage balance entry, read from an OverClose element on the run-time route or a StagesBalance
/// child node on the editor route.
/// </summary>
[Serializable]
public class StagesBalance
{
    public int ID;
    public string Name;
    public string Time;

    public StagesBalance()
    {

    }

    /// <summary>
    /// Reads lowercase id, name and time, with -1 or string.Empty supplied as the default, and
    /// returns this so the caller can store the result directly.
    /// </summary>
    public StagesBalance GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "id", -1, false);
        Name = GameGlobal.GetXElementAttributeStr(x, "name", string.Empty, false);
        Time = GameGlobal.GetXElementAttributeStr(x, "time", string.Empty, false);
        return this;
    }

}

/// <summary>
/// One reward rank band; index is not read from XML but set by the caller to the position of the
/// RankeLevel group it belongs to.
/// </summary>
[Serializable]
public class ArenaRewardInfo
{
    public int ID;
    public int MinRank;
    public int MaxRank;
    public int index;

    public ArenaRewardInfo()
    {

    }

    /// <summary>
    /// Sets ID, MinRank and MaxRank with -1 defaults and leaves index as the caller set it, which
    /// is why GetXmlArenaData assigns index before this call.
    /// </summary>
    public ArenaRewardInfo GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "ID", -1, false);
        MinRank = GameGlobal.GetXElementAttributeInt(x, "MinRank", -1, false);
        MaxRank = GameGlobal.GetXElementAttributeInt(x, "MaxRank", -1, false);
        return this;
    }
}

[Serializable]
public class ArenaRankTopTag
{
    public int ID;
    public string Name;
    public int Min;
    public int Max;
    public ArenaRankTopTag()
    {

    }
    /// <summary>
    /// Reads lowercase id, name, min and max; Min and Max default to -1.
    /// </summary>
    public ArenaRankTopTag GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "id", -1, false);
        Name = GameGlobal.GetXElementAttributeStr(x, "name", string.Empty, false);
        Min = GameGlobal.GetXElementAttributeInt(x, "min", -1, false);
        Max = GameGlobal.GetXElementAttributeInt(x, "max", -1, false);
        return this;
    }
}

[Serializable]
public class ArenaRankLeftTag
{
    public int ID;
    public int Occupation;
    public string Name;
    public int[] TopType;

    public ArenaRankLeftTag()
    {

    }
    /// <summary>
    /// TopType is split on '*' here, whereas the editor route splits it on ','; ID is read as
    /// upper-case "ID" while the other attributes are lower-case.
    /// </summary>
    public ArenaRankLeftTag GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "ID", -1, false);
        Occupation = GameGlobal.GetXElementAttributeInt(x, "occupation", -1, false);
        Name = GameGlobal.GetXElementAttributeStr(x, "name", string.Empty, false);
        TopType = GameGlobal.GetXElementAttributeIntArray(x, "TopType", "*");
        return this;
    }
}

[Serializable]
public class ArenaParam
{
    public string Name;
    public int[] Values;
    public ArenaParam()
    {

    }
    /// <summary>
    /// Name becomes the ArenaParems key, so two Param elements with the same Name leave only the
    /// later one.
    /// </summary>
    public ArenaParam GetDataFromXelement(XElement x)
    {
        Name = GameGlobal.GetXElementAttributeStr(x, "Name", string.Empty, false);
        Values = GameGlobal.GetXElementAttributeIntArray(x, "Value", "*");
        return this;
    }
}

[Serializable]
public class ArenaRole
{
    public int ID;
    public string Describe;
    public string Insert;
    public ArenaRole()
    {

    }

    /// <summary>
    /// Reads ID, Describe and Insert with -1 or string.Empty defaults and returns this.
    /// </summary>
    public ArenaRole GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "ID", -1, false);
        Describe = GameGlobal.GetXElementAttributeStr(x, "Describe", string.Empty, false);
        Insert = GameGlobal.GetXElementAttributeStr(x, "Insert", string.Empty, false);
        return this;
    }
}

[Serializable]
public class ArenaShopTab
{
    public int ID;
    public int TabID;
    public string TabName;

    public ArenaShopTab()
    {

    }

    /// <summary>
    /// Reads ID, TabID and TabName with -1 or string.Empty defaults and returns this.
    /// </summary>
    public ArenaShopTab GetDataFromXelement(XElement x)
    {
        ID = GameGlobal.GetXElementAttributeInt(x, "ID", -1, false);
        TabID = GameGlobal.GetXElementAttributeInt(x, "TabID", -1, false);
        TabName = GameGlobal.GetXElementAttributeStr(x, "TabName", string.Empty, false);
        return this;
    }
}

[Serializable]
public class ArenaExChangeItem
{
    public int id;
    public int goodid;
    public string Name;
    public int ExchangeUpLimit;
    public string Detail;
    public int price;
    public int[] tabIDs;
    public ArenaExChangeItem()
    {

    }

    /// <summary>
    /// goodid is derived, not read: it is the first ','-separated field of Detail, e.g. "2001,3"
    /// gives 2001, and if that field is not an integer, int.Parse throws and the item is never
    /// added.
    /// </summary>
    public ArenaExChangeItem GetDataFromXelement(XElement x)
    {
        id = GameGlobal.GetXElementAttributeInt(x, "ID", -1, false);
        Name = GameGlobal.GetXElementAttributeStr(x, "Name", string.Empty, false);
        ExchangeUpLimit = GameGlobal.GetXElementAttributeInt(x, "ExchangeUpLimit", -1, false);
        Detail = GameGlobal.GetXElementAttributeStr(x, "Detail", string.Empty, false);
        goodid = int.Parse(Detail.Split(',')[0]);
        price = GameGlobal.GetXElementAttributeInt(x, "Price", -1, false);
        // TabID is split on '*' here and on ',' in the editor route.
        tabIDs = GameGlobal.GetXElementAttributeIntArray(x, "TabID", "*");

        return this;
    }
}
