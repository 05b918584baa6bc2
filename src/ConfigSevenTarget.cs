/*
 * Holds seven-day event state: target and limit rows, task progress counts in taskInfoDic, box
 * states in livenessInfoDic, plus dates and text buffers. No XML is parsed here. Callers fill the
 * dictionaries, GetAllData then snapshots their keys into keyList and boxStateList, and the two
 * Refsh methods update single entries by id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TeldeRia.Common.Data;
using UnityEngine;

// NodeSevenTarget (a seven-day target row) is in DailyTask.cs.

public class ConfigSevenTarget : ScriptableObject,INodeData<ConfigPublicItem>, IConfigBaseData
{
    public int currLiveness = 0;
    public int openState = 0;
    public int myMoney = 0;
    public ConfigPublicItem[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_SEVENTARGET_FILE = "Config/SevenDay/LivenessTask.xml";

    public List<NodeSevenTarget> sevenRewardXmlList = new List<NodeSevenTarget>();
    public Dictionary<int, NodeSevenTarget> sevenRewardXmlDic = new Dictionary<int, NodeSevenTarget>();

    public List<NodeSevenType> sevenLimitList = new List<NodeSevenType>();
    public Dictionary<int, NodeSevenType> sevenLimitDic = new Dictionary<int, NodeSevenType>();
    public List<int> keyList = new List<int>();
    public List<int> boxStateList = new List<int>();
    /// <summary>
    /// Maps a task id to its progress count; RefshLivenessData increments entries here.
    /// </summary>
    public Dictionary<int, int> taskInfoDic = new Dictionary<int, int>();
    /// <summary>
    /// Maps a box id to its state value; RefshBoxData sets an entry to 2.
    /// </summary>
    public Dictionary<int, int> livenessInfoDic = new Dictionary<int, int>();
    public string startData = string.Empty; //7天活动开始日期
    public string endData = string.Empty;   //7天活动结束日期
    public int currDay = 1;
    public List<string> getMoneyContentList = new List<string>();
    public StringBuilder getMoneyContent = new StringBuilder();
    public List<string> exchangeContentList = new List<string>();
    public StringBuilder exchangeContent = new StringBuilder();
    public List<string> mianZeContentList = new List<string>();
    public StringBuilder mianZeContent = new StringBuilder();
    #region Config Part
    public bool RuntimeInit
    {
        get { return false; }
    }
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SevenDay/LivenessTask.xml"; }
    }
    public void InitConfigData()
    {

    }
    #endregion
    /// <summary>
    /// Both lists are cleared first, so each call gives a fresh snapshot of the current keys; the
    /// values are not copied.
    /// </summary>
    public void GetAllData()
    {
        keyList.Clear();
        boxStateList.Clear();
        foreach (KeyValuePair<int, int> pair in taskInfoDic)
        {
            keyList.Add(pair.Key);
        }
        foreach (KeyValuePair<int, int> pair in livenessInfoDic)
        {
            boxStateList.Add(pair.Key);
        }
    }

    public void RefshLivenessData(int id)
    {
        // The keys are copied into a list before the loop, so writing to taskInfoDic inside it
        // does not disturb an enumeration of the dictionary.
        List<int> listKeys = new List<int>(taskInfoDic.Keys);

        for (int i = 0; i < listKeys.Count; i++)
        {
            // Only an id that is already present is incremented; an unknown id leaves the
            // dictionary unchanged rather than being added. Example: with {4: 1}, id 4 gives {4:
            // 2}, and id 9 changes nothing.
            if (id == listKeys[i])
            {
                taskInfoDic[id]++;
                break;
            }
        }
    }
    public void RefshBoxData(int id)
    {
        List<int> listKeys = new List<int>(livenessInfoDic.Keys);
        for (int i = 0; i < listKeys.Count; i++)
        {
            // As in RefshLivenessData, an absent id is ignored; a present one is overwritten with
            // 2 whatever its previous value was.
            if (id == listKeys[i])
            {
                livenessInfoDic[id]=2;
                break;
            }
        }
    }
}
