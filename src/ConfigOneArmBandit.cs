/*
 * Holds the slot-machine ("LaBa") config tables as a ScriptableObject and answers lookups against
 * them. InitConfigData copies the serialized _NodeList into labaDataList, and the ID, BuffID and
 * zone queries scan that list in order. The resource, trigger, hint and gift lookups first call
 * DataTableManager.Get for a related config type when their list is null or empty. They then
 * filter by reel index (Type), time type (Type2) and TypeValue. GetReelResource and
 * GetReelResourceData pad their results to nine entries by cycling the unfiltered reel list. The
 * reward-spend list is parsed lazily from a comma-separated parameter and then cached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public class ConfigOneArmBandit : ScriptableObject, INodeData<LaBaData>, IConfigBaseData
{
    /// <summary>
    /// Minimum number of entries GetReelResource and GetReelResourceData return; a shorter filtered
    /// list is padded up to this count.
    /// </summary>
    private const int ShowReeResourceMaxCnt = 9;

    //config table node list.
    public LaBaData[] _NodeList;
    /// <summary>
    /// Exposes _NodeList for INodeData; the lookups do not read it directly but use the
    /// labaDataList copy made by InitConfigData.
    /// </summary>
    public LaBaData[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    //config record which xml file .
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/LaBa/LaBa.xml"; }
    }

    //use this to store *.asset file path .
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    //use slow init or not .
    public bool RuntimeInit
    {
        // Returns false, while the other config classes shown here return true.
        get { return false; }
    }

    /// <summary>
    /// Stays empty until InitConfigData runs, so until then the ID and BuffID lookups return null
    /// and the zone lookups return empty lists.
    /// </summary>
    public List<LaBaData> labaDataList = new List<LaBaData>();

    public List<ConfigLaPaTrigger> laPaTriggerList = new List<ConfigLaPaTrigger>();

    /// <summary>
    /// Parameter table keyed by name and read by GetParamValueByName; nothing in this class adds
    /// entries to it.
    /// </summary>
    public Dictionary<string, NodeSystemParams> Dict = new Dictionary<string, NodeSystemParams>();

    //老虎机资源配置列表
    public List<LaBaResource> laBaResourceList = new List<LaBaResource>();

    //拉霸提示
    public List<LaBaHint> laBaHintList = new List<LaBaHint>();

    //拉霸转盘图标大礼包配置列表
    public List<LaBaGiftResource> laBaBigGiftResourceList = new List<LaBaGiftResource>();

    private List<List<string>> labaAllResource = new List<List<string>>();

    /// <summary>
    /// Cache of the parsed "LaPaRewardSpend" values, filled on first demand by PreLaPaRewardSpend.
    /// </summary>
    private List<int> labaRewardSpendList = new List<int>();
    /// <summary>
    /// Relative config paths under Config/LaBa; this one matches the tail of PathXML.
    /// </summary>
    public string NK_CONFIG_LABA_FILE = "Config/LaBa/LaBa.xml";

    public string NK_CONFIG_LAPAT_FILE = "Config/LaBa/LaBaTrigger.xml";

    //拉霸寻宝系统随机幸运奖励/ 水晶 权重随机方式配置
    public string NK_CONFIG_LAPA_PARAM_FILE = "Config/LaBa/LaBaParam.xml";

    //老虎机资源配置文件
    public string NK_CONFIG_LAPA_RESOURCES_FILE = "Config/LaBa/Resources.xml";

    //拉霸提示文件
    public string NK_CONFIG_LAPA_HINT_FILE = "Config/LaBa/LaBaHint.xml";

    //拉霸转盘图标大礼包资源文件
    public string NK_CONFIG_LAPA_BIGGIFT_FILE = "Config/LaBa/LaBaBigGiftResources.xml";

    //init node data
    public void InitConfigData()
    {
        // Builds a new list from the array, so later reassigning _NodeList leaves labaDataList
        // unchanged; _NodeList must be non-null here or the List constructor throws.
        labaDataList = new List<LaBaData>(_NodeList);
    }

    //设置老虎机参数
    public string GetParamValueByName(string name)
    {
        // When Dict is empty, asks DataTableManager for ConfigLaBaParam first; the lookup below
        // still reads Dict, and a missing name yields string.Empty.
        if (Dict == null || Dict.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaParam>();
        }
        string value = string.Empty;
        NodeSystemParams data = null;
        Dict.TryGetValue(name, out data);
        if (data != null)
        {
            value = data.Value;
        }

        return value;
    }

    /// <summary>
    /// Linear scan that returns the first entry with a matching ID; returns null for an empty list
    /// or when nothing matches.
    /// </summary>
    public LaBaData GetLaBaDataByID(int ID)
    {
        if (labaDataList == null || labaDataList.Count <= 0)
        {
            return null;
        }
        for (int i = 0; i < labaDataList.Count; i++)
        {
            if (labaDataList[i].ID == ID)
            {
                return labaDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Both BuffID and Zone must match; the first such entry wins.
    /// </summary>
    public LaBaData GetLaBaDataByBuffID(int BuffID, int zoneID)
    {
        if (labaDataList == null || labaDataList.Count <= 0)
        {
            return null;
        }
        for (int i = 0; i < labaDataList.Count; i++)
        {
            if (labaDataList[i].BuffID == BuffID && labaDataList[i].Zone == zoneID)
            {
                return labaDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list on each call, possibly empty, in labaDataList order.
    /// </summary>
    public List<LaBaData> GetLaBaData(int ZoneID)
    {
        List<LaBaData> data = new List<LaBaData>();
        foreach(LaBaData laba in labaDataList)
        {
            if(ZoneID == laba.Zone)
            {
                data.Add(laba);
            }
        }
        return data;
    }

    /// <summary>
    /// Yields BuffIDs in the same order as GetLaBaData(ZoneID), with duplicates kept.
    /// </summary>
    public List<int> GetLaBaDataBuffID(int ZoneID)
    {
        List<int> data = new List<int>();

        foreach (LaBaData laba in labaDataList)
        {
            if (ZoneID == laba.Zone)
            {
                data.Add(laba.BuffID);
            }
        }
        return data;
    }
    /// <summary>
    /// 获取转盘的全部图标
    /// </summary>
    public List<string> GetLaBaResources(int reelIndex)
    {
        // Matches on Type alone, so rows of every Type2 are included.
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        List<string> resName = new List<string>();
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type)
            {
                resName.Add(laBaResourceList[i].Resources);
            }
        }
        return resName;
    }

    public List<string> GetLaBaResources(int reelIndex, int timetype)
    {
        // Like the one-argument overload but also requires Type2 to equal timetype.
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        List<string> resName = new List<string>();
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type && timetype == laBaResourceList[i].Type2)
            {
                resName.Add(laBaResourceList[i].Resources);
            }
        }
        return resName;
    }

    /// <summary>
    /// Uses the same filter as GetLaBaResources(reelIndex, timetype) but returns the records, so
    /// index k here is the row whose Resources is element k there.
    /// </summary>
    public List<LaBaResource> GetLaBaResourcesData(int reelIndex, int timetype)
    {
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        List<LaBaResource> dataList = new List<LaBaResource>();
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type && timetype == laBaResourceList[i].Type2)
            {
                dataList.Add(laBaResourceList[i]);
            }
        }
        return dataList;
    }
    /// <summary>
    /// Keeps rows of this reel and time type whose TypeValue appears in typeValues. The default
    /// timetype of -1 matches rows whose Type2 attribute was missing, since CopyFrom stores -1 for
    /// a missing attribute.
    /// </summary>
    public List<string> GetReelResource(int reelIndex, List<int> typeValues, int timetype = -1)
    {
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        List<string> resName = new List<string>();
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type && timetype == laBaResourceList[i].Type2
                && typeValues.IndexOf(laBaResourceList[i].TypeValue) != -1)
            {
                resName.Add(laBaResourceList[i].Resources);
            }
        }
        // Padding starts at the current count and cycles the unfiltered reel list. Example: 3
        // matches and 5 origin names give i = 3..8, which appends origin[3], origin[4], origin[0],
        // origin[1], origin[2], origin[3], for 9 names in total.
        if (resName.Count < ShowReeResourceMaxCnt)
        {
            var origin = GetLaBaResources(reelIndex, timetype);
            int i = resName.Count;
            for (; i < ShowReeResourceMaxCnt; ++i)
            {
                resName.Add(origin[i % origin.Count]);
            }
        }
        return resName;
    }

    /// <summary>
    /// Record version of GetReelResource, with the same filter and padding to ShowReeResourceMaxCnt
    /// using GetLaBaResourcesData.
    /// </summary>
    public List<LaBaResource> GetReelResourceData(int reelIndex, List<int> typeValues, int timetype = -1)
    {
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        List<LaBaResource> dataList = new List<LaBaResource>();
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type && timetype == laBaResourceList[i].Type2
                && typeValues.IndexOf(laBaResourceList[i].TypeValue) != -1)
            {
                dataList.Add(laBaResourceList[i]);
            }
        }
        if (dataList.Count < ShowReeResourceMaxCnt)
        {
            var origin = GetLaBaResourcesData(reelIndex, timetype);
            int i = dataList.Count;
            for (; i < ShowReeResourceMaxCnt; ++i)
            {
                dataList.Add(origin[i % origin.Count]);
            }
        }
        return dataList;
    }
    /// <summary>
    /// Returns the Name field instead of Resources, with no padding.
    /// </summary>
    public List<string> GetReelName(int reelIndex, int timetype = -1)
    {
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        List<string> resName = new List<string>();
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type && timetype == laBaResourceList[i].Type2)
            {
                resName.Add(laBaResourceList[i].Name);
            }
        }
        return resName;
    }

    /// <summary>
    /// 获取老虎机转动图标
    /// </summary>
    /// <returns></returns>
    public LaBaResource GetLaBaResource(int reelIndex, int buffID, int timetype = -1)
    {
        if (laBaResourceList == null || laBaResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaResource>();
        }
        for (int i = 0; i < laBaResourceList.Count; ++i)
        {
            if (reelIndex == laBaResourceList[i].Type && buffID == laBaResourceList[i].TypeValue && timetype == laBaResourceList[i].Type2)
            {
                return laBaResourceList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the Trigger field only; Zone is not checked.
    /// </summary>
    public ConfigLaPaTrigger GetLaPaTriggerByID(int i_ID)
    {
        if (laPaTriggerList == null || laPaTriggerList.Count == 0)
        {
            var data = DataTableManager.Get<ConfigLaBaTrigger>();
        }
        for (int i = 0; i < laPaTriggerList.Count; ++i)
        {
            if (laPaTriggerList[i].Trigger == i_ID)
            {
                return laPaTriggerList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first hint whose TriggerType and LaBaZone both match, or null.
    /// </summary>
    public LaBaHint GetLaBaHint(int TriggerType, int ZoneID)
    {
        if (laBaHintList == null || laBaHintList.Count == 0)
        {
            var data = DataTableManager.Get<ConfigLaBaHint>();
        }

        for (int i = 0; i < laBaHintList.Count; ++i)
        {
            if (laBaHintList[i].TriggerType == TriggerType && laBaHintList[i].LaBaZone == ZoneID)
            {
                return laBaHintList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Filters gift rows by Type only and returns the records.
    /// </summary>
    public List<LaBaGiftResource> GetLaBaBigGiftResourceData(int reelIndex)
    {
        if (laBaBigGiftResourceList == null || laBaBigGiftResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaBigGiftResources>();
        }
        List<LaBaGiftResource> dataList = new List<LaBaGiftResource>();
        for (int i = 0; i < laBaBigGiftResourceList.Count; ++i)
        {
            if (reelIndex == laBaBigGiftResourceList[i].Type)
            {
                dataList.Add(laBaBigGiftResourceList[i]);
            }
        }
        return dataList;
    }

    /// <summary>
    /// Same filter as GetLaBaBigGiftResourceData, returning only the Resources strings in the same
    /// order.
    /// </summary>
    public List<string> GetLaBaBigGiftResource(int reelIndex)
    {
        if (laBaBigGiftResourceList == null || laBaBigGiftResourceList.Count == 0)
        {
            DataTableManager.Get<ConfigLaBaBigGiftResources>();
        }
        List<string> dataList = new List<string>();
        for (int i = 0; i < laBaBigGiftResourceList.Count; ++i)
        {
            if (reelIndex == laBaBigGiftResourceList[i].Type)
            {
                dataList.Add(laBaBigGiftResourceList[i].Resources);
            }
        }
        return dataList;
    }

    /// <summary>
    /// Returns the cached list itself, so every caller shares one instance. While it stays empty,
    /// each call tries to parse again.
    /// </summary>
    public List<int> GetLaPaRewardSpend()
    {
        if (labaRewardSpendList.Count == 0)
        {
            PreLaPaRewardSpend();
        }
        return labaRewardSpendList;
    }

    private void PreLaPaRewardSpend()
    {
        // Example: a value of "10,20,50" fills the list with 10, 20, 50. An empty or non-numeric
        // segment makes int.Parse throw a FormatException.
        string paramValue = GetParamValueByName("LaPaRewardSpend");
        if (string.IsNullOrEmpty(paramValue))
        {
            return;
        }
        string[] valueArray = paramValue.Split(',');
        if (valueArray == null || valueArray.Length <= 0)
        {
            return;
        }
        // Clearing before adding keeps a repeat parse from duplicating values.
        labaRewardSpendList.Clear();
        for (int i = 0; i < valueArray.Length; ++i)
        {
            labaRewardSpendList.Add(int.Parse(valueArray[i]));
        }
    }
}

/// <summary>
/// One row of the trigger table. CopyFrom reads XML attributes, storing -1 for a missing int and an
/// empty string for a missing string; RollGoodsID and Weight are kept as raw strings.
/// </summary>
[System.Serializable]
public class ConfigLaPaTrigger
{
    public int Trigger;
    public int Zone;
    public string RollGoodsID;
    public string Weight;
    public string Subject;
    public string Content;
    public string TipsWords;


    public void CopyFrom(XElement xml)
    {
        this.Trigger = GameGlobal.GetXElementAttributeInt(xml, "Trigger", -1);
        this.Zone = GameGlobal.GetXElementAttributeInt(xml, "Zone", -1);
        this.RollGoodsID = GameGlobal.GetXElementAttributeStr(xml, "RollGoodsID", string.Empty);
        this.Weight = GameGlobal.GetXElementAttributeStr(xml, "Weight", string.Empty);
        this.Subject = GameGlobal.GetXElementAttributeStr(xml, "Subject", string.Empty);
        this.Content = GameGlobal.GetXElementAttributeStr(xml, "Content", string.Empty);
        this.TipsWords = GameGlobal.GetXElementAttributeStr(xml, "TipsWords", string.Empty);
    }
}
/// <summary>
/// One reel icon row. The lookups above treat Type as the reel index, Type2 as the time type and
/// TypeValue as the value matched against buff IDs or typeValues; missing ints become -1.
/// </summary>
[System.Serializable]
public class LaBaResource
{
    public int ID;

    public int Type;

    public int Type2;

    public int TypeValue;

    public string Name;

    public string NameShow;

    public string Details;

    public string Resources;

    public string TipsName;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        this.Type2 = GameGlobal.GetXElementAttributeInt(xml, "Type2", -1);
        this.TypeValue = GameGlobal.GetXElementAttributeInt(xml, "TypeValue", -1);
        this.Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        this.NameShow = GameGlobal.GetXElementAttributeStr(xml, "NameShow", string.Empty);
        this.Resources = GameGlobal.GetXElementAttributeStr(xml, "Resources", string.Empty);
        this.TipsName = GameGlobal.GetXElementAttributeStr(xml, "TipsName", string.Empty);
        this.Details = GameGlobal.GetXElementAttributeStr(xml, "Details", string.Empty);
    }
}
/// <summary>
/// Big-gift icon row, selected by Type in the gift lookups; missing attributes become -1 or an
/// empty string.
/// </summary>
[System.Serializable]
public class LaBaGiftResource
{
    public int ID;

    public int Type;

    public string Name;

    public string Resources;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        this.Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        this.Resources = GameGlobal.GetXElementAttributeStr(xml, "Resources", string.Empty);
    }
}
/// <summary>
/// Hint row, looked up by TriggerType together with LaBaZone.
/// </summary>
[System.Serializable]
public class LaBaHint
{
    public int ID;

    public int TriggerType;

    public int LaBaZone;

    public string Name;

    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        this.TriggerType = GameGlobal.GetXElementAttributeInt(xml, "TriggerType", -1);
        this.LaBaZone = GameGlobal.GetXElementAttributeInt(xml, "LaBaZone", -1);
        this.Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
    }
}
