/*
 * Loads the task table into TaskXmlNodeDict and the chapter table into TaskZhangJieXmlNodeDict,
 * both keyed by ID. Tasks can come from serialized assets (InitConfigData), from XML (the PreCache
 * coroutines and an editor variant) or from a binary file, which this class can also write.
 * PreCacheTaskXmlNodesEx is the fullest path: it loads chapters first, then reads tasks in file
 * order and stamps each main-line task with its chapter ID and its position inside that chapter.
 * Side tasks are also indexed in SideTaskNodeDic. The task-class finders fill TaskXmlNodeDict on
 * demand by running PreCacheTaskXmlNodesEx to completion synchronously through RunToEnd.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;  //用于找系统节点
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;

public class ConfigTasks : ScriptableObject, INodeData<TaskNode>,IConfigBaseData
{
    public string NK_CONFIG_TASKS_FILE = "Config/SystemTasks.Xml";
    public string NK_CONFIG_TASKS_NAME = "ConfigSystemTasks";
    public string NK_CONFIG_TASKS_FILE_BINARY = "Config/SystemTasks.txt";
    public string NK_CONFIG_TASKZHANGJIE_FILE = "Config/TaskZhangJie.Xml";
    public string NK_CONFIG_TASKZHANGJIE_NAME = "ConfigSystemTaskZhangJie";
    /// <summary>
    /// xml数据
    /// </summary>
    public TaskNode[] _NodeList;
    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// xml 解卸后信息
    /// </summary>
    public TaskNode[] NodeList
    {

        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {

        get { return "Assets/assetsbundle/config/XmlRes/serverres/1/isolateres/config/SystemTasks.Xml"; }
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
    public Dictionary<int, TaskNode> TaskXmlNodeDict = new Dictionary<int, TaskNode>();
    public Dictionary<int, TaskChapterNode> TaskZhangJieXmlNodeDict = new Dictionary<int, TaskChapterNode>();
    public Dictionary<int, TaskNode> SideTaskNodeDic = new Dictionary<int, TaskNode>();
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            TaskNode item;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                item.InitConfigItem();
                // Dictionary.Add throws on a repeated ID, so a duplicate in the serialized table
                // stops this loop; the XML loaders use indexer writes instead.
                TaskXmlNodeDict.Add(item.ID, item);
                if (item.TaskClass == (int)TaskClasses.SideTask)
                    SideTaskNodeDic[item.ID] = item;
            }

        }
    }

    /// <summary>
    /// Fills only TaskXmlNodeDict, with no chapter data and no SideTaskNodeDic entries. It does not
    /// clear the dictionary first, so a task with an ID already present overwrites the earlier
    /// entry.
    /// </summary>
    public IEnumerator PreCacheTaskXmlNodes()
    {
        float startTime = Time.realtimeSinceStartup;
        NKDebugTool.Log("PreCacheTaskXmlNodes start...");

        XElement xml = GameGlobal.GetIsolateResXml(NK_CONFIG_TASKS_FILE);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Task");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        TaskNode taskVO = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            taskVO = new TaskNode();
            taskVO.CopyFrom(xmlNodeList[i]);
            TaskXmlNodeDict[taskVO.ID] = taskVO;
            // Yields after item 0 and then after every LoadConfgRunCount items.
            if (i % TeldeRia.Util.Helper.LoadConfgRunCount == 0)
                yield return null;
        }

        NKDebugTool.Log("PreCacheTaskXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }

    /// <summary>
    /// Synchronous editor variant with no yields: it clears the dictionary, then reads the task XML
    /// from the project's assets folder path instead of the isolate resource loader.
    /// </summary>
    public void EditorPreCacheTaskXmlNodes()
    {
        TaskXmlNodeDict.Clear();
        float startTime = Time.realtimeSinceStartup;
        NKDebugTool.Log("PreCacheTaskXmlNodes start...");

        XElement xml = GameXmlManager.GetXelement(MimeRio.Utility.PathUtility.AssetsPath +"/assetsbundle/config/XmlRes/serverres/1/isolateres/"+ NK_CONFIG_TASKS_FILE);

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Task");

        TaskNode taskVO = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            taskVO = new TaskNode();
            taskVO.CopyFrom(xmlNodeList[i]);
            TaskXmlNodeDict[taskVO.ID] = taskVO;
        }

        NKDebugTool.Log("PreCacheTaskXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }

    public void WriteBinarySerialize(String path, List<TaskNode> list)
    {
        // FileMode.Create truncates any existing file at path.
        System.IO.Stream stream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
           = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        //序列化
        formatter.Serialize(stream, list);
        stream.Close();
    }

    public void ReadBinarySerialize()
    {
        float startTime = Time.realtimeSinceStartup;
        NKDebugTool.Log("ReadBinarySerialize start...");
        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter
            = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();//声明格式化器
        // The stream must hold a list of TaskNode as written by WriteBinarySerialize. Each element
        // is cast with as, and Add throws if its ID is already in the dictionary, including one
        // loaded by another method.
        object obj = formatter.Deserialize(GameGlobal.GetStream(NK_CONFIG_TASKS_FILE_BINARY));//格式化读取流
        System.Collections.IList taskNodes = obj as System.Collections.IList;
        for (int i = 0; i < taskNodes.Count; i++)
        {
            TaskNode taskNode = taskNodes[i] as TaskNode;
            TaskXmlNodeDict.Add(taskNode.ID, taskNode);
        }
        NKDebugTool.Log("ReadBinarySerialize end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + TaskXmlNodeDict.Count);
    }

    /// <summary>
    /// 主线任务预加载
    /// 加载完毕后已经加载完任务章节节点，要访问时可以直接判断，不用每次都查找
    /// </summary>
    public int MinZhangJieID { get; private set; }
    public int MaxZhangJieID { get; private set; }

    public IEnumerator PreCacheTaskXmlNodesEx()
    {
        float startTime = Time.realtimeSinceStartup;
        NKDebugTool.Log("PreCacheTaskXmlNodes start...");

        // Chapters must be loaded first, because the loop below walks TaskZhangJieXmlNodeDict to
        // assign tasks to chapters.
        yield return PreCacheTaskZhangJieXmlNodes();

        XElement xml = GameGlobal.GetIsolateResXml(NK_CONFIG_TASKS_FILE);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Task");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        TaskNode taskVO = null;
        int index = 0;
        TaskChapterNode taskZhangJieNode = null;
        // index is shared across chapters and only moves forward, so tasks are consumed once, in
        // file order. For each chapter, tasks are read until a main-line task has an ID above the
        // chapter's EndTaskID. This loop does not yield. If the chapter table is empty it is
        // skipped, and every task goes through the loop below without chapter data.
        foreach (KeyValuePair<int, TaskChapterNode> pair in TaskZhangJieXmlNodeDict)
        {
            int zhangJieId = pair.Key;
            taskZhangJieNode = pair.Value;
            for (; index < xmlNodeList.Count; ++index)
            {
                taskVO = new TaskNode();
                taskVO.CopyFrom(xmlNodeList[index]);
                TaskXmlNodeDict[taskVO.ID] = taskVO;

                if (taskVO.TaskClass == (int)TaskClasses.SideTask)
                {
                    SideTaskNodeDic[taskVO.ID] = taskVO;
                }

                if (taskVO.TaskClass != (int)TaskClasses.Main)
                    continue;

                // break leaves index on this task, so the next chapter parses it again and
                // overwrites its entry. Example: chapter 1 ends at 100 and chapter 2 at 200; main
                // task 101 stops chapter 1, then under chapter 2 gets TaskZhangJieID 2 and index
                // 0. The grouping relies on main tasks appearing in ascending ID order and on
                // chapters being enumerated in order of their end IDs.
                if (taskVO.ID > taskZhangJieNode.EndTaskID)
                    break;

                taskVO.TaskZhangJieID = zhangJieId;
                // Post-increment, so the first main task of a chapter gets 0 and the next gets 1.
                // TaskCount ends as the number of main tasks assigned to that chapter in this
                // loop.
                taskVO.TaskIndexOfZhangJie = taskZhangJieNode.TaskCount++;
            }
        }

        // Handles the tasks left after the last chapter. Main-line ones take the last enumerated
        // chapter's ID and its current TaskCount as their index; that count is not incremented, so
        // they share one index.
        for (; index < xmlNodeList.Count; ++index)
        {
            taskVO = new TaskNode();
            taskVO.CopyFrom(xmlNodeList[index]);
            if (index % TeldeRia.Util.Helper.LoadConfgRunCount == 0)
                yield return null;
            if (taskVO.TaskClass == (int)TaskClasses.Main && taskZhangJieNode != null)
            {
                taskVO.TaskIndexOfZhangJie = taskZhangJieNode.TaskCount;
                taskVO.TaskZhangJieID = taskZhangJieNode.ID;
            }
            TaskXmlNodeDict[taskVO.ID] = taskVO;
            if (taskVO.TaskClass == (int)TaskClasses.SideTask)
            {
                SideTaskNodeDic[taskVO.ID] = taskVO;
            }
        }

        NKDebugTool.Log("PreCacheTaskXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }

    /// <summary>
    /// 获取章节信息
    /// </summary>
    /// <param name="taskZhangJieID"></param>
    /// <returns></returns>
    public TaskChapterNode GetTaskZhangJieNode(int taskZhangJieID)
    {
        TaskChapterNode vo = null;
        if (TaskZhangJieXmlNodeDict.TryGetValue(taskZhangJieID, out vo))
        {
            return vo;
        }
        return null;
    }

    /// <summary>
    /// 预加载主线任务通用信息
    /// </summary>
    public IEnumerator PreCacheTaskZhangJieXmlNodes()
    {
        // Clears the chapter dictionary but not MinZhangJieID or MaxZhangJieID, which keep any
        // values from an earlier run.
        TaskZhangJieXmlNodeDict.Clear();

        XElement xml = GameGlobal.GetIsolateResXml(NK_CONFIG_TASKZHANGJIE_FILE);
        if (xml == null)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "ZhangJie");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        TaskChapterNode taskZhangJieVO = null;
        for(int i = 0; i < xmlNodeList.Count; i++)
        {
            taskZhangJieVO = new TaskChapterNode();
            taskZhangJieVO.CopyFrom(xmlNodeList[i]);
            // MinZhangJieID takes the ID of the first chapter read while it is still 0, and
            // MaxZhangJieID keeps the largest ID seen.
            TaskZhangJieXmlNodeDict[taskZhangJieVO.ID] = taskZhangJieVO;

            //更新章节的最小ID和最大ID
            if (MinZhangJieID == 0)
            {
                MinZhangJieID = taskZhangJieVO.ID;
            }
            if (MaxZhangJieID < taskZhangJieVO.ID)
            {
                MaxZhangJieID = taskZhangJieVO.ID;
            }

            if (i % TeldeRia.Util.Helper.LoadConfgRunCount * 3 == 0)
                yield return null;
        }
    }

    /// <summary>
    /// Returns null when the ID is not loaded, because TryGetValue leaves vo null on a miss.
    /// </summary>
    public TaskNode GetTaskXmlNodeByID(int id)
    {
        TaskNode vo = null;
        if(TaskXmlNodeDict.TryGetValue(id, out vo))
            return vo;        

        return vo;
    }

    /// <summary>
    /// Runs a coroutine to completion inside one call on the calling thread. Each step runs at
    /// once, and a step that yields another IEnumerator, such as the chapter preload, is drained
    /// recursively before the outer routine continues. Null yields are skipped, so no frames pass.
    /// </summary>
    private static void RunToEnd(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            IEnumerator nested = routine.Current as IEnumerator;
            if (nested != null)
                RunToEnd(nested);
        }
    }

    //获取配置表中 某个类型的任务
    public TaskNode FindTaskXmlNodeByTaskClass(int taskClass)
    {
        // The coroutine is run to its end here, so the fill completes before the lookup.
        if (TaskXmlNodeDict.Count <= 0)
            RunToEnd(PreCacheTaskXmlNodesEx());
        // Returns the first task of that class in dictionary enumeration order, or null if there
        // is none.
        TaskNode node = null;
        foreach (KeyValuePair<int, TaskNode> pair in TaskXmlNodeDict)
        {
            if (pair.Value.TaskClass == taskClass)
            {
                node = pair.Value;
                break;
            }
        }

        return node;
    }

    public List<TaskNode> FindTaskXmlNodeByTaskClass(int taskClass, int SourceNpcID)
    {
        if (TaskXmlNodeDict.Count <= 0)
            RunToEnd(PreCacheTaskXmlNodesEx());
        List<TaskNode> tempList = new List<TaskNode>();
        foreach (KeyValuePair<int, TaskNode> pair in TaskXmlNodeDict)
        {
            if (pair.Value.TaskClass == taskClass)
            {
                // -1 turns off the NPC filter and returns every task of the class; any other value
                // keeps only tasks whose SourceNPC equals SourceNpcID.
                if (SourceNpcID == -1)
                {
                    tempList.Add(pair.Value);
                }
                else if (SourceNpcID == pair.Value.SourceNPC)
                {
                    tempList.Add(pair.Value);
                }
            }
        }
        return tempList;
    }
}
