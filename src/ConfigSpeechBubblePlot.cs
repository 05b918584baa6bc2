/*
 * Holds speech-bubble talk lines and talk-team settings. BubbleTalk rows are grouped by TalkerTeam
 * into PlotsDict, either from the serialized NodeList in play mode or from the SpeechBubbleTalk
 * XML through the PreCacheXmlNodes coroutine, and each group keeps its rows in input order.
 * ConfigSpeechBubbleTeam indexes its TalkTeam rows by TalkerTeam in play mode. Both InitConfigData
 * methods do nothing outside play mode and expect NodeList to be set when playing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Xml.Linq;
using System.Collections;
using TeldeRia.Util;

#region 气泡对话数据 
[Serializable]
public class BubbleTalk
{
    //ID
    public int ID;
    //对话小队
    public int TalkerTeam;
    //对话者类型（绑定玩家显示）
    public int TalkerType;
    //对话文本ID
    public int TalkID;
    //气泡开始时间
    public float BeginTime;
    //气泡结束时间
    public float EndTime;
    //气泡文本
    public string Bubble;

    public BubbleTalk() { }

    public void GetDataFromXml(XElement x)
    {
        // Each field comes from the attribute of the same name: BeginTime and EndTime as floats,
        // Bubble as text, the rest as ints.
        ID = GameGlobal.GetXElementAttributeInt(x, "ID");
        TalkerTeam = GameGlobal.GetXElementAttributeInt(x, "TalkerTeam");
        TalkerType = GameGlobal.GetXElementAttributeInt(x, "TalkerType");
        TalkID = GameGlobal.GetXElementAttributeInt(x, "TalkID");
        BeginTime = GameGlobal.GetXElementAttributeFloat(x, "BeginTime");
        EndTime = GameGlobal.GetXElementAttributeFloat(x, "EndTime");
        Bubble = GameGlobal.GetXElementAttributeStr(x, "Bubble");
    }
}

public class ConfigSpeechBubbleTalk : ScriptableObject, INodeData<BubbleTalk>, IConfigBaseData
{
    #region NodeManager相关

    public bool RuntimeInit
    {
        get { return true; }
    }

    public BubbleTalk[] _NodeList;
    public BubbleTalk[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    public string NK_Config_SpeechBubbleTalk = "Config/SpeechBubbleTalk.xml";

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SpeechBubbleTalk.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }
    public Dictionary<int, List<BubbleTalk>> PlotsDict = new Dictionary<int, List<BubbleTalk>>();

    public void InitConfigData()
    {
        // Groups rows by TalkerTeam. Example: rows with TalkerTeam 2, 5, 2 give PlotsDict[2] with
        // the first and third rows and PlotsDict[5] with the second.
        if (Application.isPlaying)
        {
            for (int i = 0; i < NodeList.Length; ++i)
            {
                BubbleTalk item = NodeList[i];
                if (PlotsDict.ContainsKey(item.TalkerTeam))
                {
                    PlotsDict[item.TalkerTeam].Add(item);
                }
                else
                {
                    List<BubbleTalk> temp = new List<BubbleTalk>();
                    temp.Add(item);
                    PlotsDict.Add(item.TalkerTeam, temp);
                }
            }
        }
    }

    #endregion
    public IEnumerator PreCacheXmlNodes()
    {
        float beginTime = Time.realtimeSinceStartup;

        NKDebugTool.Log("SpeechBubbleTalk start...");
        XElement xml = GameGlobal.GetGameResXml(NK_Config_SpeechBubbleTalk);

        // A missing BubbleTalk or TalkTeam element skips that section.
        XElement Speechtalk = GameGlobal.GetXElement(xml, "BubbleTalk");
        XElement SpeechSet = GameGlobal.GetXElement(xml, "TalkTeam");
        //加载队伍参数
        if (SpeechSet != null)
        {
            List<XElement> SpeechTemp = GameGlobal.GetXElementList(SpeechSet, "Team");
            for (int i = 0; i < SpeechTemp.Count; ++i)
            {
                TalkTeam temp = new TalkTeam();

                // Yields a frame at i = 0 and every LoadConfgRunCount entries after, so long lists
                // load over several frames.
                if (i % Helper.LoadConfgRunCount == 0)
                    yield return null;
            }
        }

        if (Speechtalk != null)
        {
            List<XElement> SpeechTemp = GameGlobal.GetXElementList(Speechtalk, "Talk");
            for (int i = 0; i < SpeechTemp.Count; ++i)
            {
                BubbleTalk temp = new BubbleTalk();
                temp.GetDataFromXml(SpeechTemp[i]);
                // Same grouping as InitConfigData, appending to PlotsDict as it stands.
                if (PlotsDict.ContainsKey(temp.TalkerTeam))
                {
                    PlotsDict[temp.TalkerTeam].Add(temp);
                }
                else
                {
                    List<BubbleTalk> items = new List<BubbleTalk>();
                    items.Add(temp);
                    PlotsDict.Add(temp.TalkerTeam, items);
                }

                if (i % Helper.LoadConfgRunCount == 0)
                    yield return null;
            }
        }


    }
}
#endregion

#region 气泡组数据
[Serializable]
public class TalkTeam
{
    //组ID
    public int ID;
    //对话表ID
    public int TalkerTeam;
    //播放类型 1：顺序对 2：随机对
    public int PlayType;
    //冷却时间 玩家下一次触发组对话的间隔时间
    public int ColdDown;
    //地图限制  地图列表
    public int TreasureMap;
    public TalkTeam() { }
}

public class ConfigSpeechBubbleTeam : ScriptableObject, INodeData<TalkTeam>, IConfigBaseData
{
    /// <summary>
    /// Keyed by TalkerTeam, not ID, and holds nothing until the play-mode InitConfigData runs.
    /// </summary>
    public Dictionary<int, TalkTeam> TalkTeamsDict = new Dictionary<int, TalkTeam>();

    #region NodeManager相关

    public bool RuntimeInit
    {
        get { return true; }
    }

    public TalkTeam[] _NodeList;
    public TalkTeam[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SpeechBubbleTeam.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            for (int i = 0; i < NodeList.Length; ++i)
            {
                TalkTeam item = NodeList[i];
                // Add throws ArgumentException when two rows share a TalkerTeam.
                TalkTeamsDict.Add(item.TalkerTeam, item);
            }
        }
    }
    #endregion

}
#endregion
