/*
 * Holds missed daily task entries keyed by TaskType rather than by a separate ID field. At play
 * time InitConfigData indexes the serialized rows and releases the array. GetTaskMeetName and
 * GetMissedDailyTaskNode then read that index, which is empty before the play-mode pass.
 */
using System.Collections.Generic;
using System;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 错过的日常任务配置档
/// </summary>
public class ConfigMissedDailyTask : ScriptableObject, INodeData<MissedDailyTaskNode>, IConfigBaseData
{
    public MissedDailyTaskNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    private string MissedDailyTask = "Config/MissedDailyTask.xml";

    public Dictionary<int, MissedDailyTaskNode> MissedDailyTaskXmlDic = new Dictionary<int, MissedDailyTaskNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    #region  INodeData

    public MissedDailyTaskNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/MissedDailyTask.xml"; }
    }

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

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            MissedDailyTaskNode node = null;
            int key;
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                key = node.TaskType;
                // A duplicate TaskType is logged, and the later row replaces the earlier one.
                if (MissedDailyTaskXmlDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                MissedDailyTaskXmlDic[key] = node;
            }
            NodeList = null;
        }
    }
    #endregion

    /// <param name="id">活动ID.</param>
    /// <param name="title">是否有标题.</param>
    public string GetTaskMeetName(int id, string title = "")
    {
        MissedDailyTaskNode node;
        // The id is matched against TaskType. With title "A: " and TaskName "B", the result is "A:
        // B". An unknown id returns an empty string without the title.
        if (MissedDailyTaskXmlDic.TryGetValue(id, out node))
        {
            return title + node.TaskName;
        }
        return string.Empty;
    }

    public bool GetMissedDailyTaskNode(int id, out MissedDailyTaskNode node)
    {
        bool isSucess = false;
        node = null;
        // Follows the TryGetValue pattern: it returns false, with node null, when the id is
        // unknown.
        isSucess = MissedDailyTaskXmlDic.TryGetValue(id, out node);
        return isSucess;
    }
}

[System.Serializable]
public class MissedDailyTaskNode
{
    public int TaskType;

    public string TaskName;

    public int PerMaxTime;

    public string Describe1;

    public string Describe2;
}
