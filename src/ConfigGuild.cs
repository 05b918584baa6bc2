/*
 * Guild configuration tables are held here as a Unity asset: permissions, permission tabs,
 * building upgrades and attributes, exchange items, buffs and buff types, params, activities,
 * number gifts, shop tabs and maintenance costs. Two routes fill them. In the editor outside play
 * mode, InitConfigData copies each table from the first node of NodeList into serialized lists and
 * then drops the node tree; in play mode the same method only rebuilds the lookup dictionaries
 * from those lists. PreCacheGoodsXmlNodes instead loads the XML file, caches the relevant elements
 * in private lists, then runs GetXmlFaimlyData, which fills lists and dictionaries together while
 * yielding frames. GetMaxMemberBybuildLevel and GetBuildingConsum read the filled tables, so one
 * route must have run first.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;

/// <summary>
/// Public lists are the serialized data; the dictionaries are lookup views that Unity does not
/// serialize, which is why the play-mode branch of InitConfigData rebuilds them from the lists on
/// each run.
/// </summary>
[Serializable]
public class ConfigGuild : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    /// <summary>
    /// Relative path handed to GameGlobal's XML loaders in PreCacheGoodsXmlNodes; it is separate
    /// from the asset-database path returned by PathXML.
    /// </summary>
    private string NK_CONFIG_GOUILD_FILE = "Config/GuildConfig.xml";
    
    /// <summary>
    /// 缓存职位数据的List
    /// </summary>
    private List<XElement> Permission;

    /// <summary>
    /// 缓存职位分页数据的List
    /// </summary>
    private List<XElement> PermissionTab;

    /// <summary>
    /// 缓存建筑数据的List
    /// </summary>
    private List<XElement> BuildingLevelup;

    /// <summary>
    /// Like the other private XElement lists, this only carries elements from PreCacheGoodsXmlNodes
    /// to GetXmlFaimlyData; Unity does not serialize private fields without an attribute, so these
    /// are not kept in the asset. Holds the "Build" children of the first "BuildingAttr" element.
    /// </summary>
    private List<XElement> BuildingAttr; 

    /// <summary>
    /// 缓存兑换数据的list
    /// </summary>
    private List<XElement> ExchangeItems;

    /// <summary>
    /// "Param" children of "Params", in file order; the order matters because
    /// GetMaxMemberBybuildLevel reads the fourth entry by index.
    /// </summary>
    private List<XElement> Params;

    /// <summary>
    /// 缓存家族的List
    /// </summary>
    private List<XElement> FamilySkill;

    /// <summary>
    /// 缓存家族加成类型的List
    /// </summary>
    private List<XElement> SkillType;

    /// <summary>
    /// "number" children of "Activity"; numberGift uses the same child name, so the two tables are
    /// told apart only by their parent element.
    /// </summary>
    private List<XElement> Activity;

    /// <summary>
    /// "number" children of the first "NumberGift" element.
    /// </summary>
    private List<XElement> numberGift;

    /// <summary>
    /// "Tab" children of the first "ShopTab" element.
    /// </summary>
    private List<XElement> guildShopTabs;

    /// <summary>
    /// "Build" children of the first "MaintainConsume" element.
    /// </summary>
    private List<XElement> maintainConsume;

    /// <summary>
    /// 缓存职位数据的List
    /// </summary>
    public List<Permiss> permission;

    /// <summary>
    /// Keyed by Position and filled by the indexer, so when two records share a Position the later
    /// one replaces the earlier.
    /// </summary>
    public Dictionary<int, Permiss> permissionDic = new Dictionary<int, Permiss>();

    /// <summary>
    /// 缓存职位分页数据的List
    /// </summary>
    public List<PermissTab> permissionTab;

    /// <summary>
    /// Keyed by TabID with the same last-one-wins rule as permissionDic.
    /// </summary>
    public Dictionary<int, PermissTab> permissionTabDic = new Dictionary<int, PermissTab>();

    /// <summary>
    /// 缓存建筑数据的List
    /// </summary>
    public List<BuildLevelup> buildLevelup;

    /// <summary>
    /// Has no dictionary view; any lookup by building has to scan this list.
    /// </summary>
    public List<BuildingAttr> buildingAttr;

    /// <summary>
    /// 缓存兑换数据的list
    /// </summary>
    public List<ExChangeItem> exChangeItems;
    /// <summary>
    /// Keyed by each ExChangeItem's id; a repeated id keeps the later record.
    /// </summary>
    public Dictionary<int, ExChangeItem> exChangeItemsDic = new Dictionary<int, ExChangeItem>();

    /// <summary>
    /// Params in file order; entry 3 carries the level-to-member-cap table parsed by
    /// GetMaxMemberBybuildLevel.
    /// </summary>
    public List<Param> GuildConfig; 

    /// <summary>
    /// 缓存家族数据的List
    /// </summary>
    public List<FamilyBuffer> familyList = new List<FamilyBuffer>();
    /// <summary>
    /// Outer key SkillID, inner key Level. In play mode it is grouped from familyList; the XML
    /// route builds it straight from elements and leaves familyList untouched.
    /// </summary>
    public Dictionary<int, Dictionary<int, FamilyBuffer>> familyBuffers = new Dictionary<int, Dictionary<int, FamilyBuffer>>();

    /// <summary>
    /// 缓存家族加成类型的List
    /// </summary>
    public List<GuildBuffersType> guildBuffersList = new List<GuildBuffersType>();
    /// <summary>
    /// Keyed by Type. It comes from guildBuffersList in play mode, or directly from XML, in which
    /// case guildBuffersList keeps whatever it held.
    /// </summary>
    public Dictionary<int, GuildBuffersType> guildBuffersType = new Dictionary<int, GuildBuffersType>();

    public List<GuidActivity> GuidActivities; 

    public List<NumberGift> GiftGonfig; 

    public List<GuildShopTab> GuildShopTabs;

    /// <summary>
    /// Scanned linearly by GetBuildingConsum.
    /// </summary>
    public List<MaintainConsume> MaintainConsumeList;

    /// <summary>
    /// Returns true unconditionally.
    /// </summary>
    public bool RuntimeInit { get { return true; } }

    /// <summary>
    /// Node tree read by the editor branch of InitConfigData; only index 0 is used, and that branch
    /// sets it to null once the tables are copied.
    /// </summary>
    public ConfigPublicItem[] _NodeList;

    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    /// <summary>
    /// Fixed asset-database path of the source XML.
    /// </summary>
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/GuildConfig.xml";
        }
    }

    /// <summary>
    /// Hidden from the inspector but still serialized, since the field is public.
    /// </summary>
    [HideInInspector]
    public string _pathAsset;

    public string PathAsset
    {
        get
        {
            return _pathAsset;
        }
        set
        {
            _pathAsset = value;
        }
    }

    /// <summary>
    /// Outside play mode NodeList must be non-null with at least one element, because _NodeList[0]
    /// is indexed; since the branch ends by nulling NodeList, running it again needs NodeList
    /// reassigned. In play mode it expects the serialized lists to exist, as a null list makes its
    /// foreach throw.
    /// </summary>
    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            // Fresh containers make a rebuild replace the tables instead of appending; the
            // dictionaries stay empty in this branch and are filled only by the play-mode branch.
            permission = new List<Permiss>();
            permissionDic = new Dictionary<int, Permiss>();
            permissionTab = new List<PermissTab>();
            permissionTabDic = new Dictionary<int, PermissTab>();
            buildLevelup = new List<BuildLevelup>();
            buildingAttr = new List<BuildingAttr>();
            exChangeItems = new List<ExChangeItem>();
            exChangeItemsDic = new Dictionary<int, ExChangeItem>();
            familyBuffers = new Dictionary<int, Dictionary<int, FamilyBuffer>>();
            guildBuffersType = new Dictionary<int, GuildBuffersType>();
            GuildConfig = new List<Param>();
            GuidActivities = new List<GuidActivity>();
            GiftGonfig = new List<NumberGift>();
            GuildShopTabs = new List<GuildShopTab>();
            MaintainConsumeList = new List<MaintainConsume>();

            ConfigPublicItem root = _NodeList[0];
            // A null root returns with every table just emptied and NodeList still set.
            if (root == null) return;
            // item is reused as the out target for every section; each section is skipped when
            // getItem fails or the node has no children, so a missing table leaves an empty list
            // rather than raising an error.
            ConfigPublicItem item;
            //职位权限
            if (root.getItem("Permission", out item) && item.isExistChild)
            {
                permission = new List<Permiss>();
                Permiss data;
                foreach (ConfigPublicItem e in item.Child)
                {
                    data = new Permiss();
                    data.SetNode(e);
                    permission.Add(data);
                }
            }
            //职位分页
            if (root.getItem("PermissionTab", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    PermissTab data = new PermissTab();
                    data.SetNode(e);
                    permissionTab.Add(data);
                }
            }
            //建筑物等级上限
            if (root.getItem("BuildingLeveup", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    BuildLevelup data = new BuildLevelup();
                    data.SetNode(e);
                    buildLevelup.Add(data);
                }
            }

            //家族兑换物品
            if (root.getItem("ExchangeItems", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    ExChangeItem data = new ExChangeItem();
                    data.SetNode(e);
                    exChangeItems.Add(data);
                }
            }

            if (root.getItem("BuildingAttr", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    BuildingAttr data = new BuildingAttr();
                    data.SetNode(e);
                    buildingAttr.Add(data);
                }
            }

            //家族技能加成Buff
            if (root.getItem("Buffers", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    FamilyBuffer data = new FamilyBuffer();
                    data.SetNode(e);

                    // Only collected here; grouping into familyBuffers by SkillID and Level
                    // happens in the play-mode branch.
                    familyList.Add(data);
                }
            }

            //家族技能类型加成
            if (root.getItem("BuffersType", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    GuildBuffersType data = new GuildBuffersType();
                    data.SetNode(e);
                    guildBuffersList.Add(data);
                }
            }

            if (root.getItem("Params", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    Param data = new Param();
                    data.SetNode(e);
                    GuildConfig.Add(data);
                }
            }

            if (root.getItem("Activity", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    GuidActivity data = new GuidActivity();
                    data.SetNode(e);
					GuidActivities.Add(data);
                }
            }

            if (root.getItem("NumberGift", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    NumberGift data = new NumberGift();
                    data.SetNode(e);
                    GiftGonfig.Add(data);
                }
            }

            if (root.getItem("ShopTab", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    GuildShopTab data = new GuildShopTab();
                    data.SetNode(e);
                    GuildShopTabs.Add(data);
                }
            }

            if (root.getItem("MaintainConsume", out item) && item.isExistChild)
            {
                foreach (ConfigPublicItem e in item.Child)
                {
                    MaintainConsume data = new MaintainConsume();
                    data.SetNode(e);
                    MaintainConsumeList.Add(data);
                }
            }
            // Drops the node tree once copied, so the asset keeps only the typed lists.
            NodeList = null;
        }
        else
        {
            // Rebuilds the lookup views that Unity did not serialize; the indexer overwrites, so a
            // duplicate key keeps the last list entry.
            foreach (var value in permission)
            {
                permissionDic[value.Position] = value;
            }

            foreach (var value in permissionTab)
            {
                permissionTabDic[value.TabID] = value;
            }

            foreach (var value in exChangeItems)
            {
                exChangeItemsDic[value.id] = value;
            }

            foreach (var value in familyList)
            {
                // Creates the inner dictionary on first sight of a SkillID; entries (SkillID 5,
                // Level 1) and (5, 2) end up as familyBuffers[5][1] and familyBuffers[5][2], and a
                // repeated pair keeps the later entry.
                if (!familyBuffers.ContainsKey(value.SkillID))
                {
                    familyBuffers.Add(value.SkillID, new Dictionary<int, FamilyBuffer>());
                }
                familyBuffers[value.SkillID][value.Level] = value;
            }

            foreach (var value in guildBuffersList)
            {
                guildBuffersType[value.Type] = value;
            }
        }
    }

    /// <summary>
    /// Coroutine route. For each table it looks up elements with the container name; when at least
    /// one exists, the list is replaced by the named children of the first one only, otherwise it
    /// stays the empty lookup result. Once all element lists are cached it runs the conversion
    /// step.
    /// </summary>
    public IEnumerator PreCacheGoodsXmlNodes()
    {
        XElement xml = null;

        // Only the Windows editor uses GetGameXml; every other platform goes through
        // GetGameResXml.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            xml = GameGlobal.GetGameXml(NK_CONFIG_GOUILD_FILE);
        }
        else
        {
            xml = GameGlobal.GetGameResXml(NK_CONFIG_GOUILD_FILE);
        }
        // yield break ends the coroutine before GetXmlFaimlyData, so the public tables keep
        // whatever they held before.
        if (xml == null)
        { 

            yield break;
        }

        //职位权限
        Permission = GameGlobal.GetXElementList(xml, "Permission");
        // Containers after the first with the same name are ignored.
        if (Permission.Count > 0)
            Permission = GameGlobal.GetXElementList(Permission[0], "Item");

        //职位分页
        PermissionTab = GameGlobal.GetXElementList(xml, "PermissionTab");
        if (PermissionTab.Count > 0)
            PermissionTab = GameGlobal.GetXElementList(PermissionTab[0], "Tab");

        //家族建筑等级相关配置
        BuildingLevelup = GameGlobal.GetXElementList(xml, "BuildingLeveup");
        if (BuildingLevelup.Count > 0)
            BuildingLevelup = GameGlobal.GetXElementList(BuildingLevelup[0], "Build");

        //家族兑换物品的相关配置
        ExchangeItems = GameGlobal.GetXElementList(xml, "ExchangeItems");
        if (ExchangeItems.Count > 0)
            ExchangeItems = GameGlobal.GetXElementList(ExchangeItems[0], "Item");

        BuildingAttr = GameGlobal.GetXElementList(xml, "BuildingAttr");

        if (BuildingAttr.Count > 0)
            BuildingAttr = GameGlobal.GetXElementList(BuildingAttr[0], "Build");

        //家族技能列表相关配置
        FamilySkill = GameGlobal.GetXElementList(xml, "Buffers");
        if (FamilySkill.Count > 0)
            FamilySkill = GameGlobal.GetXElementList(FamilySkill[0], "Buffer");

        //家族技能类型相关配置
        SkillType = GameGlobal.GetXElementList(xml, "BuffersType");
        if (SkillType.Count > 0)
            SkillType = GameGlobal.GetXElementList(SkillType[0], "BufferType");

        Params = GameGlobal.GetXElementList(xml, "Params");
        if (Params.Count > 0)
            Params = Params = GameGlobal.GetXElementList(Params[0], "Param");

        Activity = GameGlobal.GetXElementList(xml, "Activity");
        if (Activity.Count > 0)
            Activity = GameGlobal.GetXElementList(Activity[0], "number");

        numberGift = GameGlobal.GetXElementList(xml, "NumberGift");
        if (numberGift.Count > 0)
            numberGift = GameGlobal.GetXElementList(numberGift[0], "number");

        guildShopTabs = GameGlobal.GetXElementList(xml, "ShopTab");
        if (guildShopTabs.Count > 0)
            guildShopTabs = GameGlobal.GetXElementList(guildShopTabs[0], "Tab");
        
        maintainConsume = GameGlobal.GetXElementList(xml, "MaintainConsume");
        if (maintainConsume.Count > 0)
            maintainConsume = GameGlobal.GetXElementList(maintainConsume[0], "Build");


        // Yielding the nested IEnumerator makes Unity run GetXmlFaimlyData to completion before
        // this coroutine finishes, so a caller waiting on this coroutine sees filled tables.
        yield return GetXmlFaimlyData();
    }

    /// <summary>
    /// Needs every cached element list set by PreCacheGoodsXmlNodes, since each loop reads Count.
    /// Lists and dictionaries are filled together here, so this route does not depend on the
    /// play-mode branch of InitConfigData.
    /// </summary>
    IEnumerator GetXmlFaimlyData()
    {
        // Fresh containers make repeated loads replace rather than append; familyList and
        // guildBuffersList are not reset by this route.
        permission = new List<Permiss>();
        permissionDic = new Dictionary<int, Permiss>();
        permissionTab = new List<PermissTab>();
        permissionTabDic = new Dictionary<int, PermissTab>();
        buildLevelup = new List<BuildLevelup>();
        buildingAttr = new List<BuildingAttr>();
        exChangeItems = new List<ExChangeItem>();
        exChangeItemsDic = new Dictionary<int, ExChangeItem>();
        familyBuffers = new Dictionary<int, Dictionary<int, FamilyBuffer>>();
        guildBuffersType = new Dictionary<int, GuildBuffersType>();
        GuildConfig = new List<Param>();
        GuidActivities = new List<GuidActivity>();
        GiftGonfig = new List<NumberGift>();
        GuildShopTabs = new List<GuildShopTab>();
        MaintainConsumeList = new List<MaintainConsume>();

        //职位权限
        for (int i = 0; i < Permission.Count; i++)
        {
            Permiss data = new Permiss();
            // The reader fills data and returns it; the returned value is what goes into both the
            // list and the dictionary.
            data = data.GetDateFormxelement(Permission[i]);
            permission.Add(data);
            permissionDic[data.Position] = data;

            // i % LoadConfgRunCount is 0 at i = 0, so every non-empty table yields at least once;
            // with 10 elements and a count of 4, frames are yielded after elements 0, 4 and 8. A
            // count of 0 would throw DivideByZeroException.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
        //职位分页
        for (int i = 0; i < PermissionTab.Count; i++)
        {
            PermissTab data = new PermissTab();
            data = data.GetDateFormxelement(PermissionTab[i]);
            permissionTab.Add(data);
            permissionTabDic[data.TabID] = data;

            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < Activity.Count; i++)
        {
            GuidActivity data = new GuidActivity();
            GuidActivities.Add(data.GetDataFromXelement(Activity[i]));
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

         

        //家族建筑等级相关配置
        for (int i = 0; i < BuildingLevelup.Count; i++)
        {
            BuildLevelup data = new BuildLevelup();
            buildLevelup.Add(data.getDataFormxelement(BuildingLevelup[i]));

            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < BuildingAttr.Count; i++)
        {
            BuildingAttr data = new BuildingAttr();
            buildingAttr.Add(data.GetDataFromXelement(BuildingAttr[i]));

            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        //家族兑换物品的相关配置
        for (int i = 0; i < ExchangeItems.Count; i++)
        {
            ExChangeItem data = new ExChangeItem();
            exChangeItems.Add(data.GetDataFromXelement(ExchangeItems[i]));
            // Reads data.id after the call, so the key depends on GetDataFromXelement having
            // filled data itself, not only its return value.
            exChangeItemsDic[data.id] = data;

            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < FamilySkill.Count; ++i)
        {
            FamilyBuffer data = new FamilyBuffer();
            XElement xml = FamilySkill[i];
            // SkillID and Level come straight from the element with -1 as default, so elements
            // lacking either attribute are grouped under key -1.
            int skillid = xml.GetXElementAttributeInt("SkillID", -1, false);
            int skillLv = xml.GetXElementAttributeInt("Level", -1, false);

            if (!familyBuffers.ContainsKey(skillid))
            {
                familyBuffers.Add(skillid, new Dictionary<int, FamilyBuffer>());
            }
            // A later element with the same SkillID and Level overwrites the earlier one.
            familyBuffers[skillid][skillLv] = data.GetDataFromXelement(xml);

            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < SkillType.Count; ++i)
        {
            GuildBuffersType data = new GuildBuffersType();
            // The return value is discarded and Type is read from data afterwards, so this relies
            // on the call filling data in place.
            data.GetDataFromXelement(SkillType[i]);
            guildBuffersType[data.Type] = data;
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < Params.Count; ++i)
        {
            Param data = new Param();
            // Appended in file order, which keeps the index-based read in GetMaxMemberBybuildLevel
            // aligned with the XML.
            GuildConfig.Add(data.GetDataFromXelement(Params[i]));
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < numberGift.Count; ++i)
        {
            NumberGift data = new NumberGift();
            GiftGonfig.Add(data.GetDataFormXelement(numberGift[i]));
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < guildShopTabs.Count; ++i)
        {
            GuildShopTab data = new GuildShopTab();
            GuildShopTabs.Add(data.GetDataFromXelement(guildShopTabs[i]));
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        for (int i = 0; i < maintainConsume.Count; ++i)
        {
            MaintainConsume data = new MaintainConsume();
            MaintainConsumeList.Add(data.GetDateFromxelement(maintainConsume[i]));
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Returns -1 when fewer than four params exist or no entry matches the level; int.Parse throws
    /// FormatException on a non-numeric field, and a matching entry without a second '|' field
    /// throws IndexOutOfRangeException.
    /// </summary>
    public int GetMaxMemberBybuildLevel(int level)
    {
        /// (建筑等级|最大人数数量|（上限）或（0和-1）,（以及建筑到下级所需要金乞丐进度）)
        if (GuildConfig.Count > 3)
        {
            Param param = GuildConfig[3];
            // With Value "1|20|0,2|30|50" and level 2, the first entry's data[0] is 1 and is
            // skipped, the second's is 2 and matches, so 30 is returned; level 3 gives -1.
            string[] levelArray = param.Value.Split(',');
            foreach (var value in levelArray)
            {
                string[] data = value.Split('|');
                if (int.Parse(data[0]) == level)
                {
                    return int.Parse(data[1]);
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 获取建筑消耗
    /// </summary>
    /// <param name="data">建筑数据</param>
    public int GetBuildingConsum(BangHuiBuildingItemData data)
    {
        // Returns the Money of the first row matching both BuildingId and BuildingLevel, or 0 when
        // none match, so a missing row reads as no cost; rows read from XML without a Money
        // attribute hold -1.
        foreach (var value in MaintainConsumeList)
        {
            if (value.BuildingID == data.BuildingId && value.BuildingLevel == data.BuildingLevel)
            {
                return value.Money;
            }
        }
        return 0;
    }
}

/// <summary>
/// One maintenance-cost row per building and level. The XML reader defaults missing ints to -1 and
/// a missing name to an empty string, while SetNode takes whatever ConfigPublicItem's accessors
/// return.
/// </summary>
[Serializable]
public struct MaintainConsume
{

    public int ID;

    public int BuildingID;

    public string BuingdingName;

    public int BuildingLevel;

    public int Money;  

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        BuildingID = configPublicItem.GetAttributeValue<int>("BuildingId");
        // The name is read through the item's indexer rather than GetAttributeValue<string>.
        BuingdingName = configPublicItem["BuildingName"];
        BuildingLevel = configPublicItem.GetAttributeValue<int>("BuildingLevel");        
        Money = configPublicItem.GetAttributeValue<int>("Money");
    }

    public MaintainConsume GetDateFromxelement(XElement x)
    {
        ID = x.GetXElementAttributeInt("ID", -1, false);
        BuildingID = x.GetXElementAttributeInt("BuildingId", -1, false);
        BuingdingName = x.GetXElementAttributeStr("BuildingName", string.Empty, false);
        BuildingLevel = x.GetXElementAttributeInt("BuildingLevel", -1, false);      
        Money = x.GetXElementAttributeInt("Money", -1, false);
        // Being a struct, returning this hands back a copy, so callers must keep either the return
        // value or the local they called it on.
        return this;
    }
}

/// <summary>
/// One permission tab; TabID is its key in permissionTabDic and IncludeID holds an int list read
/// from the IncludeID attribute.
/// </summary>
[Serializable]
public struct PermissTab
{

    public int ID;

    public int TabID;

    public string TabName;

    public int[] IncludeID;

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        TabID = configPublicItem.GetAttributeValue<int>("TabID");
        TabName = configPublicItem.GetAttributeValue<string>("TabName");
        IncludeID = configPublicItem.GetAttributeValueToArray<int>("IncludeID");
    }

    public PermissTab GetDateFormxelement(XElement x)
    {
        ID = x.GetXElementAttributeInt("ID", -1, false);
        TabID = x.GetXElementAttributeInt("TabID", -1, false);
        TabName = x.GetXElementAttributeStr("TabName", string.Empty, false);
        // The XML route passes "*" to the int-array reader, while SetNode uses
        // GetAttributeValueToArray without that argument.
        IncludeID = x.GetXElementAttributeIntArray("IncludeID", "*");

        return this;
    }

}

/// <summary>
/// One position's permission row; Position is its key in permissionDic, and each permission
/// attribute is an int, -1 when absent on the XML route.
/// </summary>
[Serializable]
public struct Permiss
{
    public int id;

    public int Position;

    public int dissolution;

    public int approveEnter;

    public int FireMember;

    public int ManageBuilding;

    public int ModifiIsVerify;

    public int Changenotice;

    public string name;

    public int MaxLimit;

    public int[] changPosition;

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        id = configPublicItem.GetAttributeValue<int>("ID");
        Position = configPublicItem.GetAttributeValue<int>("Position");
        dissolution = configPublicItem.GetAttributeValue<int>("Dissolution");
        approveEnter = configPublicItem.GetAttributeValue<int>("ApproveEnter");
        FireMember = configPublicItem.GetAttributeValue<int>("FireMember");
        ManageBuilding = configPublicItem.GetAttributeValue<int>("ManageBuilding");
        ModifiIsVerify = configPublicItem.GetAttributeValue<int>("ModifiIsVerify");
        name = configPublicItem.GetAttributeValue<string>("name");
        // changPosition is read as an int array; the XML route passes "*" to its array reader.
        changPosition = configPublicItem.GetAttributeValueToArray<int>("changPosition");
        MaxLimit = configPublicItem.GetAttributeValue<int>("MaxLimit");
        Changenotice = configPublicItem.GetAttributeValue<int>("Changenotice");
    }

    public Permiss GetDateFormxelement(XElement x)
    {
        id = x.GetXElementAttributeInt("ID", -1, false);
        Position = x.GetXElementAttributeInt("Position", -1, false);
        dissolution = x.GetXElementAttributeInt("Dissolution", -1, false);
        approveEnter = x.GetXElementAttributeInt("ApproveEnter", -1, false);
        FireMember = x.GetXElementAttributeInt("FireMember", -1, false);
        ManageBuilding = x.GetXElementAttributeInt("ManageBuilding", -1, false);
        ModifiIsVerify = x.GetXElementAttributeInt("ModifiIsVerify", -1, false);
        name = x.GetXElementAttributeStr("name", string.Empty, false);
        changPosition = x.GetXElementAttributeIntArray("changPosition", "*");
        MaxLimit = x.GetXElementAttributeInt("MaxLimit", -1, false);
        Changenotice = x.GetXElementAttributeInt("Changenotice", -1, false);
        return this;
    }
}

/// <summary>
/// One building-level row with its prerequisite building and level and a Money amount; attribute
/// "BuildingId" feeds BuildingID and "NeedBuildLevel" feeds NeedBuldLevel.
/// </summary>
[Serializable]
public struct BuildLevelup
{
    public int ID;

    public int BuildingID;

    public string BuildingName;

    public string BuildingIcon;

    public int BuildingLevel;

    public int NeedBuildId;

    public int NeedBuldLevel;

    public int Money;

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        BuildingID = configPublicItem.GetAttributeValue<int>("BuildingId");
        // Name and icon are read through the item's indexer, the ints through GetAttributeValue.
        BuildingName = configPublicItem["BuildingName"];
        BuildingIcon = configPublicItem["BuildingIcon"];
        BuildingLevel = configPublicItem.GetAttributeValue<int>("BuildingLevel");
        NeedBuildId = configPublicItem.GetAttributeValue<int>("NeedBuildId");
        NeedBuldLevel = configPublicItem.GetAttributeValue<int>("NeedBuildLevel");
        Money = configPublicItem.GetAttributeValue<int>("Money");
    }

    public BuildLevelup getDataFormxelement(XElement x)
    {
        ID = x.GetXElementAttributeInt("ID", -1, false);
        BuildingID = x.GetXElementAttributeInt("BuildingId", -1, false);
        BuildingName = x.GetXElementAttributeStr("BuildingName", string.Empty, false);
        BuildingIcon = x.GetXElementAttributeStr("BuildingIcon", string.Empty, false);
        BuildingLevel = x.GetXElementAttributeInt("BuildingLevel", -1, false);
        NeedBuildId = x.GetXElementAttributeInt("NeedBuildId", -1, false);
        NeedBuldLevel = x.GetXElementAttributeInt("NeedBuildLevel", -1, false);
        Money = x.GetXElementAttributeInt("Money", -1, false);
        return this;
    }
}

/// <summary>
/// Attribute row per building; buildInfo is read from the "describe" attribute on both routes.
/// </summary>
[Serializable]
public struct BuildingAttr
{
    public int id;

    public int BuildingId;

    public int Nature;

    public int BornLevel;

    public string buildInfo;

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        id = configPublicItem.GetAttributeValue<int>("ID");
        BuildingId = configPublicItem.GetAttributeValue<int>("BuildingId");
        Nature = configPublicItem.GetAttributeValue<int>("Nature");
        BornLevel = configPublicItem.GetAttributeValue<int>("BornLevel");
        buildInfo = configPublicItem["describe"];
    }

    public BuildingAttr GetDataFromXelement(XElement x)
    {
        id = x.GetXElementAttributeInt("ID", -1, false);
        BuildingId = x.GetXElementAttributeInt("BuildingId", -1, false);
        Nature = x.GetXElementAttributeInt("Nature", -1, false);
        BornLevel = x.GetXElementAttributeInt("BornLevel", -1, false);
        buildInfo = x.GetXElementAttributeStr("describe", string.Empty, false);
        return this;
    }
}
