/*
 * Loads dungeon entries (DailyFuBenData) and their filter groups (DailyDropDownData), either from
 * nodes serialized in an asset or by parsing XML directly, and indexes them for lookup.
 * ConfigFuBen.InitConfigData builds its dictionaries from _NodeList at play time.
 * PreCacheDailyFuBenXmlNodes fills the same dictionaries from XML and returns early once
 * DailyFB_Dic has entries. ConfigFubenlvopen groups its filter nodes by Type and assigns that same
 * dictionary instance to the ConfigFuBen held by DataTableManager, so PreCacheDailyFilterXmlNodes
 * then finds Filter_Dic non-empty and skips. Each DailyFuBenData looks up its boss and task names
 * in the monster and task tables, so those tables must be reachable through DataTableManager when
 * entries are built.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using System.Xml.Serialization;


/// <summary>
/// Holds the dungeon table: raw nodes in _NodeList, plus indexes by map code and ID, and per-tab
/// lists that are filled during loading.
/// </summary>
public class ConfigFuBen : ScriptableObject, INodeData<DailyFuBenData>, IConfigBaseData
{
    /// <summary>
    /// Increments in step with commonCopy.Add, so it equals commonCopy.Count after a single load.
    /// </summary>
    public int comm_count = 0;
    /// <summary>
    /// Increments in step with heroCopy.Add, so it equals heroCopy.Count after a single load.
    /// </summary>
    public int hero_count = 0;
    public DailyFuBenData[] _NodeList;
    /// <summary>
    /// Relative path given to GameGlobal.GetGameResXml. PathXML below names the same file by its
    /// full asset path.
    /// </summary>
    public string NK_CONFIG_FUBEN_FILE = "Config/FuBen.xml";
    public string NK_CONFIG_FUBENLVOPEN_FILE = "Config/Fubenlvopen.xml";
    //所有加载的 副本列表
    public Dictionary<int, DailyFuBenData> DailyFBAll_Dic = new Dictionary<int, DailyFuBenData>();
    //日常副本列表
    public Dictionary<int, DailyFuBenData> DailyFB_Dic = new Dictionary<int, DailyFuBenData>();
    //日常副本列表,以mapcode为key
    public Dictionary<int, DailyFuBenData> DailyFB_MapCodeDic = new Dictionary<int, DailyFuBenData>();
    //下拉筛选列表
    public Dictionary<int, List<DailyDropDownData>> Filter_Dic = new Dictionary<int, List<DailyDropDownData>>();

    /// <summary>
    /// Tab 1 entries, in the order they were loaded. heroCopy holds tab 2 entries the same way.
    /// </summary>
    public List<DailyFuBenData> commonCopy = new List<DailyFuBenData>();
    public List<DailyFuBenData> heroCopy = new List<DailyFuBenData>();
    #region 属性
    //运行时初始化
    public bool RuntimeInit
    {
        get { return true; }
    }

    public DailyFuBenData[] NodeList
    {
        get
        {
            return _NodeList;
        }
        set
        {
            _NodeList = value;
        }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/FuBen.xml"; }
    }

    [HideInInspector]
    public String _pathAsset;

    public String PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    #endregion
	
	/// <summary>
	/// Builds the runtime indexes from the serialized node list, and only while playing. Every node
	/// with a new MapCode goes into DailyFBAll_Dic by MapCode. Only tab 1 and tab 2 nodes are counted and indexed by
	/// ID.
	/// </summary>
	public void InitConfigData()
	{
        // In edit mode nothing is indexed, so the dictionaries and counts stay empty until play
        // starts.
        if (Application.isPlaying)
        {
            DailyFuBenData node = null;
            int tempKey;
            int tabId = -10;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                // FuBenEnterInto, the boss names and the task name are NonSerialized, so they are
                // lost when the asset is stored and must be rebuilt here before use.
                node.InitConfigItem();
                tempKey = node.MapCode;
                if (DailyFBAll_Dic.ContainsKey(tempKey))
                {
                    // A repeated map code is logged and that node is skipped, so the first node
                    // with the map code is kept and the rest of the load goes on.
                    NKDebugTool.LogError("存在相同键值，key:" + tempKey);
                    continue;
                }
                DailyFBAll_Dic.Add(tempKey, node);
                tabId = node.TabID;
                // Execution only reaches this point for a map code that was new to DailyFBAll_Dic,
                // and DailyFB_MapCodeDic only gets entries that went there too, so its Add cannot
                // meet a repeated key. Nodes on any other tab stay only in DailyFBAll_Dic.
                if (tabId == 1 || tabId == 2)
                {
                    //只添加日常副本
                    DailyFB_MapCodeDic.Add(node.MapCode, node);
                    // A tab 1 or 2 node whose ID was already taken still stays in
                    // DailyFB_MapCodeDic under its own map code, but it is not counted or listed.
                    // This keeps comm_count + hero_count equal to DailyFB_Dic.Count.
                    if (!DailyFB_Dic.ContainsKey(node.ID))
                    {
                        if (tabId == 1)
                        {
                            comm_count++;
                            commonCopy.Add(node);
                        }
                        else if (tabId == 2)
                        {
                            hero_count++;
                            heroCopy.Add(node);
                        }
                        DailyFB_Dic.Add(node.ID, node);
                    }
                }
            }
        }
	}


    #region 预加载日常副本信息

    /// <summary>
    /// Parses the FuBen XML into the same indexes with the same tab 1/2 rules as InitConfigData.
    /// Here, map codes in the file must be unique, because DailyFBAll_Dic.Add throws on a repeated
    /// key instead of skipping it.
    /// </summary>
    public void PreCacheDailyFuBenXmlNodes()
    {
        // A non-empty DailyFB_Dic means InitConfigData or an earlier call has already loaded the
        // table.
        if (DailyFB_Dic.Count > 0)
        {
            return;
        }

        // Start time in real seconds. The log line at the end prints the elapsed seconds and the
        // number of elements read.
        float t = Time.realtimeSinceStartup;

        XElement xelement = GameGlobal.GetGameResXml(NK_CONFIG_FUBEN_FILE);
        // If the file is missing or has no elements, the method returns before changing any state.
        if (xelement == null) return;

        List<XElement> xElements = GameGlobal.GetXElementList(xelement, "*");
        if (xElements == null || xElements.Count <= 0) return;
        XElement oneNode = null;
        int tabId = -10;

        for (int nodeindex = 0; nodeindex < xElements.Count; nodeindex++)
        {
            oneNode = xElements[nodeindex];
            DailyFuBenData data = new DailyFuBenData();
            // ParseXml also runs InitConfigItem, so the boss and task names are filled before
            // indexing.
            data.ParseXml(oneNode);
            tabId = data.TabID;
            DailyFBAll_Dic.Add(data.MapCode, data);
            if (tabId == 1 || tabId == 2)
            {
                //只添加日常副本
                DailyFB_MapCodeDic.Add(data.MapCode, data);
                if (!DailyFB_Dic.ContainsKey(data.ID))
                {
                    if (tabId == 1)
                    {
                        comm_count++;
                        commonCopy.Add(data);
                    }
                    else if (tabId == 2)
                    {
                        hero_count++;
                        heroCopy.Add(data);
                    }
                    DailyFB_Dic.Add(data.ID, data);
                }
            }
        }
        NKLog.Debug("PreCacheDailyFuBenXmlNodes end, used: " + (Time.realtimeSinceStartup - t) + ", Value count=" + xElements.Count);
    }

    /// <summary>
    /// Builds an entry straight from XML attributes. It computes FuBenEnterInto directly, without
    /// storing MinZhuanSheng or MinLevel, and leaves QuickTeamID at 0. For example, MinZhuanSheng 2
    /// and MinLevel 35 give 235. If both attributes are missing, the -1 defaults give -1*100 + -1 =
    /// -101.
    /// </summary>
    private static DailyFuBenData NewDailyFubenNode(XElement FuBen)
    {
        DailyFuBenData dfd = new DailyFuBenData();
        dfd.ID = GameGlobal.GetXElementAttributeInt(FuBen, "ID", -1);
        dfd.TabID = GameGlobal.GetXElementAttributeInt(FuBen, "TabID", -1);
        dfd.BossID = GameGlobal.GetXElementAttributeInt(FuBen, "BossID", -1);
        dfd.QuestNeed = GameGlobal.GetXElementAttributeInt(FuBen, "QuestNeed", -1);
        dfd.MapCode = GameGlobal.GetXElementAttributeInt(FuBen, "MapCode", -1);
        dfd.NeedPlayerNum = GameGlobal.GetXElementAttributeInt(FuBen, "NeedPlayerNum", -1);
        dfd.FuBenEnterInto = GameGlobal.GetXElementAttributeInt(FuBen, "MinZhuanSheng", -1) * 100 + GameGlobal.GetXElementAttributeInt(FuBen, "MinLevel", -1);
        dfd.ZhanLi = GameGlobal.GetXElementAttributeInt(FuBen, "ZhanLi", -1);
        dfd.CopyName = GameGlobal.GetXElementAttributeStr(FuBen, "CopyName", string.Empty);
        dfd.FuBenDes = GameGlobal.GetXElementAttributeStr(FuBen, "FubenDes", string.Empty);
        dfd.SetBossName(dfd.BossID);
        dfd.SetTaskName(dfd.QuestNeed);
        return dfd;
    }

    /// <summary>
    /// Groups every filter row by its Type. Within each group, rows keep their file order.
    /// </summary>
    public void PreCacheDailyFilterXmlNodes()
    {
        if (Filter_Dic.Count > 0)
        {
            return;
        }

        float t = Time.realtimeSinceStartup;

        XElement xelement = GameGlobal.GetGameResXml(NK_CONFIG_FUBENLVOPEN_FILE);
        if (xelement == null) return;

        List<XElement> xElements = GameGlobal.GetXElementList(xelement, "*");
        if (xElements == null || xElements.Count <= 0) return;
        List<DailyDropDownData> ddList = null;
        XElement oneNode = null;
        string strtemp = string.Empty;

        for (int nodeindex = 0; nodeindex < xElements.Count; nodeindex++)
        {
            oneNode = xElements[nodeindex];
            DailyDropDownData ddd = new DailyDropDownData();
            ddd.ParseXml(oneNode);
            // The first row of a Type creates that Type's list. Later rows of the same Type append
            // to it.
            if (!Filter_Dic.TryGetValue(ddd.Type, out ddList))
            {
                ddList = new List<DailyDropDownData>();
                Filter_Dic.Add(ddd.Type, ddList);
            }
            ddList.Add(ddd);
        }
        NKLog.Debug("PreCacheDailyFuBenXmlNodes end, used: " + (Time.realtimeSinceStartup - t) + ", Value count=" + xElements.Count);
    }

    /// <summary>
    /// Splits an underscore-separated string and writes each number into the caller's array by
    /// position. For example, "3_7" sets [0]=3 and [1]=7. A null or empty value leaves the array
    /// untouched. The array needs at least as many slots as there are pieces, and int.Parse throws
    /// on a piece that is not a number.
    /// </summary>
    private void PraseInt(string value, ref int[] Fubenid)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        string[] fubentemp = value.Split('_');
        for (int i = 0; i < fubentemp.Length; i++)
        {
            Fubenid[i] = int.Parse(fubentemp[i]);
        }
    }
    #endregion
}

/// <summary>
/// 副本数据结构
/// </summary>
[Serializable]
public class DailyFuBenData
{
    //0 编号
    public int ID;
    //1 副本选项卡
    public int TabID;
    //2 ,BOSS,0表示无；
    public int BossID;
    //3 任务,0表示无；
    public int QuestNeed;
    // 快速组队ID
    public int QuickTeamID;
    //4副本需求人数
    public int NeedPlayerNum;
    //5 进入等级,转生次数*100 + 等级 
    [NonSerialized]
    public int FuBenEnterInto;
    //6 推荐战力
    public int ZhanLi;
    //7 小地图编号
    public int MapCode;
    //32
    public int MinZhuanSheng;//进入最低转转生次数
    //33
    public int MinLevel;//进入最低等级
    // 副本类型
    public int CopyType;
    //8 副本名字 中文
    public string CopyName = string.Empty;
    //9 副本描述
    public string FuBenDes = string.Empty;
    /// <summary>
    /// Set only when SetTaskName finds the task. Otherwise it stays null.
    /// </summary>
    [NonSerialized]
    public TaskNode TNode;


    //冗余数据
    //BOSS名字
    [NonSerialized]
    public string BossName = string.Empty;
    /// <summary>
    /// Set together with BossName, and only when the monster lookup succeeds.
    /// </summary>
    [NonSerialized]
    public string BossIcon = string.Empty;
    //任务名字
    [NonSerialized]
    public string TaskName = string.Empty;
    /// <summary>
    /// Missing numeric attributes become -1 and missing strings become empty. CopyType is not read
    /// here.
    /// </summary>
    public void ParseXml(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        TabID = GameGlobal.GetXElementAttributeInt(xml, "TabID", -1);
        BossID = GameGlobal.GetXElementAttributeInt(xml, "BossID", -1);
        QuestNeed = GameGlobal.GetXElementAttributeInt(xml, "QuestNeed", -1);
        QuickTeamID = GameGlobal.GetXElementAttributeInt(xml, "QuickTeamID", -1);
        MapCode = GameGlobal.GetXElementAttributeInt(xml, "MapCode", -1);
        NeedPlayerNum = GameGlobal.GetXElementAttributeInt(xml, "NeedPlayerNum", -1);
        MinZhuanSheng = GameGlobal.GetXElementAttributeInt(xml, "MinZhuanSheng", -1);
        MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1);
        ZhanLi = GameGlobal.GetXElementAttributeInt(xml, "ZhanLi", -1);
        CopyName = GameGlobal.GetXElementAttributeStr(xml, "CopyName", string.Empty);
        FuBenDes = GameGlobal.GetXElementAttributeStr(xml, "FubenDes", string.Empty);
        InitConfigItem();
    }

    /// <summary>
    /// Rebuilds the NonSerialized derived fields. For example, MinZhuanSheng 1 and MinLevel 60 give
    /// FuBenEnterInto 160.
    /// </summary>
    public void InitConfigItem()
    {
        FuBenEnterInto = MinZhuanSheng * 100 + MinLevel;
        //BossName
        SetBossName(BossID);
        SetTaskName(QuestNeed);
    }

    /// <summary>
    /// If no monster matches bossId, BossName and BossIcon keep their current values, which are
    /// empty strings on a new entry.
    /// </summary>
    public void SetBossName(int bossId)
    {
        MonsterNode monsternode = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(bossId);
        if (monsternode != null)
        {
            BossName = monsternode.SName;
            BossIcon = monsternode.Bossicon;
        }
    }

    /// <summary>
    /// If no task matches taskid, TaskName and TNode keep their current values.
    /// </summary>
    public void SetTaskName(int taskid)
    {
        TaskNode tn = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskid);
        if (tn != null)
        {
            TaskName = tn.Title;
            TNode = tn;
        }
    }

    /// <summary>
    /// Releases the text fields. The numeric fields and TNode are left unchanged.
    /// </summary>
    public void Destroy()
    {
        CopyName = null;//副本名字 中文
        FuBenDes = null;//副本描述
        BossName = null;//BOSS名字
        TaskName = null;//任务名字
    }
}

/// <summary>
/// One filter row. FubenId lists dungeon IDs joined by '_', and FubenIds holds the same IDs parsed
/// into numbers.
/// </summary>
[Serializable]
public class DailyDropDownData
{
    public int ID;
    public int Type;
    public string FubenId;
    /// <summary>
    /// Has 30 fixed slots. Slots beyond the listed IDs stay 0, so FubenId must list no more than 30
    /// IDs.
    /// </summary>
    public int[] FubenIds = new int[30];
    public string LvStr = string.Empty;
    /// <summary>
    /// For example, "101_102_105" sets FubenIds[0..2] to 101, 102 and 105 and leaves the rest at 0.
    /// A null or empty FubenId leaves the array as it was.
    /// </summary>
    public void InitConfigItem()
    {
        if (string.IsNullOrEmpty(FubenId))
        {
            return;
        }
        string[] fubentemp = FubenId.Split('_');
        for (int i = 0; i < fubentemp.Length; i++)
        {
            FubenIds[i] = int.Parse(fubentemp[i]);
        }
    }
    /// <summary>
    /// FubenId must be read before InitConfigItem runs, because InitConfigItem parses it.
    /// </summary>
    public void ParseXml(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        LvStr = GameGlobal.GetXElementAttributeStr(xml, "Lvstr", string.Empty);
        FubenId = GameGlobal.GetXElementAttributeStr(xml, "FubenId", string.Empty);
        InitConfigItem();
    }
}

/// <summary>
/// Filter-row table. At play time it supplies ConfigFuBen.Filter_Dic instead of ConfigFuBen parsing
/// the filter XML itself.
/// </summary>
public class ConfigFubenlvopen : ScriptableObject, INodeData<DailyDropDownData>, IConfigBaseData
{
    public DailyDropDownData[] _NodeList;
    /// <summary>
    /// Private grouping by Type. At play time it is shared by reference with ConfigFuBen.
    /// </summary>
    Dictionary<int, List<DailyDropDownData>> Filter_Dic = new Dictionary<int, List<DailyDropDownData>>();
    public bool RuntimeInit
    {
        get { return true; }
    }

    public DailyDropDownData[] NodeList
    {
        get
        {
            return _NodeList;
        }
        set
        {
            _NodeList = value;
        }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Fubenlvopen.xml"; }
    }

    [HideInInspector]
    public String _pathAsset;

    public String PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        DailyDropDownData node = null;
        int tempKey;

        // In edit mode only FubenIds is filled, so the parsed IDs are stored in the asset as a
        // public serialized array. The play-time branch relies on that stored array and does not
        // parse again.
        if (!Application.isPlaying)
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                node.InitConfigItem();
            }
        }
        else
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                tempKey = node.Type;
                List<DailyDropDownData> ddList = null;
                if (!Filter_Dic.TryGetValue(node.Type, out ddList))
                {
                    ddList = new List<DailyDropDownData>();
                    Filter_Dic.Add(node.Type, ddList);
                }
                ddList.Add(node);
            }

            // Assigns the same dictionary instance, so later changes to either reference are
            // visible through both.
            DataTableManager.Get<ConfigFuBen>().Filter_Dic = this.Filter_Dic;
        }

    }
}
