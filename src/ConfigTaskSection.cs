/*
 * Holds task chapters keyed by chapter ID in m_Cache, each covering an inclusive range of task IDs
 * from BeginTaskID to EndTaskID. The cache is filled either by InitConfigData from the serialized
 * NodeList in play mode, or by the PreCacheXmlNodes coroutine from the chapter XML. The coroutine
 * does nothing once the cache holds entries. Lookups then map a task ID to its chapter, and
 * GetTaskCount combines a chapter's first and last tasks with the ConfigTasks table to count the
 * chapters they span.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

/// <summary>
/// 任务章节
/// </summary>
[Serializable]
public class TaskSectionNode
{
    public int ID;
    public string Name;
    public string TextName;
    public string IconCode;
    public int BeginTaskID;
    public int EndTaskID;
    public string ExpAwards;
    public string GlodAwards;
    public string TextDetails;
    public string Audio;

    /// <summary>
    /// A missing integer attribute becomes -1 and a missing string attribute becomes empty.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        TextName = GameGlobal.GetXElementAttributeStr(xml, "TextName", string.Empty);
        IconCode = GameGlobal.GetXElementAttributeStr(xml, "IconCode", string.Empty);
        BeginTaskID = GameGlobal.GetXElementAttributeInt(xml, "BeginTaskID", -1);
        EndTaskID = GameGlobal.GetXElementAttributeInt(xml, "EndTaskID", -1);
        ExpAwards = GameGlobal.GetXElementAttributeStr(xml, "ExpAwards", string.Empty);
        GlodAwards = GameGlobal.GetXElementAttributeStr(xml, "GlodAwards", string.Empty);
        TextDetails = GameGlobal.GetXElementAttributeStr(xml, "TextDetails", string.Empty);
        Audio = GameGlobal.GetXElementAttributeStr(xml, "Audio", string.Empty);
    }
}

/// <summary>
/// 任务章节
/// </summary>
public class ConfigTaskSection : ScriptableObject, INodeData<TaskSectionNode>,IConfigBaseData
{
    private readonly string configPath = "config/TaskSection.xml";
    public TaskSectionNode[] _NodeList;
    /// <summary>
    /// xml 解卸后信息
    /// </summary>
    public TaskSectionNode[] NodeList
    {

        get { return _NodeList; }
        set { _NodeList = value; }
    }
    
    public Dictionary<int, TaskSectionNode> m_Cache = new Dictionary<int, TaskSectionNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/serverres/1/isolateres/config/TaskSection.xml"; }
    }
    /// <summary>
    /// assets 信息
    /// </summary>
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        set { _pathAsset = value; }
        get { return _pathAsset; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            int id;
            TaskSectionNode item=null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                id = item.ID;
                // A repeated ID is logged and the later node overwrites the earlier one.
                if (m_Cache.ContainsKey(id))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                }
                m_Cache[id] = item;
            }

        }
    }
    public IEnumerator PreCacheXmlNodes()
    {
        // Returns at once when InitConfigData or an earlier run has already filled the cache, so
        // the XML is parsed only while the cache is empty.
        if (m_Cache.Count > 0)
            yield break;

        XElement _xml = GameGlobal.GetGameIsoXml(configPath);
        if (_xml == null)
            yield break;

        List<XElement> _xmlNodeList = GameGlobal.GetXElementList(_xml, "ZhangJie");
        if (_xmlNodeList == null || _xmlNodeList.Count <= 0)
            yield break;

        TaskSectionNode node = null;

        for (int i = 0; i < _xmlNodeList.Count; i++)
        {
            node = new TaskSectionNode();
            node.CopyFrom(_xmlNodeList[i]);
            // Nodes with the same ID overwrite each other here without a log, unlike in
            // InitConfigData.
            m_Cache[node.ID] = node;

            // Since 0 % n is 0, the first yield comes right after the first node. With a run count
            // of 50 it yields after nodes 0, 50, 100 and so on, which spreads the parse over
            // frames.
            if (i % TeldeRia.Util.Helper.LoadConfgRunCount == 0)
                yield return null;
        }
    }

    /// <summary>
    /// 根据章节起止任务计算跨越的章节数
    /// </summary>
    /// <param name="section"></param>
    /// <returns></returns>
    public int GetTaskCount(TaskSectionNode section)
    {
        if (section == null)
        {
            return 0;
        }
        int count = 0;
        // Both task IDs must be loaded in ConfigTasks, since GetTaskXmlNodeByID returns null for
        // an unknown ID.
        int begin = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(section.BeginTaskID).ZhangJieID;
        int end = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(section.EndTaskID).ZhangJieID;
        // Abs makes the order of begin and end irrelevant: chapters 3 and 5 give 2 + 1 = 3, and
        // the same chapter at both ends gives 1.
        count = Mathf.Abs(end - begin);
        return count + 1;
    }

    /// <summary>
    /// 根据任务ID获取章节节点
    /// 任务端、表现端使用的是与服务端不一致的节点ID，章节信息是读取的章节表
    /// </summary>
    public TaskSectionNode GetNodeByTaskId(int taskId)
    {
        // Linear scan with inclusive bounds, so a section spanning 100 to 150 matches task 150. If
        // ranges overlap, the first match in dictionary enumeration order wins. Returns null when
        // no range contains the ID.
        foreach (TaskSectionNode sectionNode in m_Cache.Values)
        {
            if (taskId >= sectionNode.BeginTaskID && taskId <= sectionNode.EndTaskID)
            {
                return sectionNode;
            }
        }
        return null;
    }
}
