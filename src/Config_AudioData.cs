/*
 * Defines audio cue rows and a ScriptableObject table that indexes them by ID. CopyFrom reads a
 * row from XML and splits its Mp3 field on '|' into Mp3Group. The table has two fill paths.
 * InitConfigData works on the serialized array: outside play mode it only rebuilds Mp3Group, and
 * during play it only indexes rows into _Dict. LoadXmlNodes instead clears _Dict and rebuilds it
 * from the XML file at NK_CONFIG_PATH.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

#region 单个音效配置表数据

[System.Serializable]
public class AE_AudioDataItem
{
    /// <summary>
    /// ID标识
    /// </summary>
    public int ID;
    /// <summary>
    /// 播放音效的时间点
    /// </summary>
    public int StartTime;
    /// <summary>
    /// 音效文件名字
    /// </summary>
    public string Mp3;
    /// <summary>
    /// 音效文件分割组
    /// </summary>
    public string[] Mp3Group;
    /// <summary>
    /// 暂时保留
    /// </summary>
    public int EndTime;
    /// <summary>
    /// 是否1类音效
    /// </summary>
    public bool IsSound;
    /// <summary>
    /// 音效AudioSource名字
    /// </summary>
    public string AudioSourceName = string.Empty;
    /// <summary>
    /// 备用男女加载方式
    /// </summary>
    [System.NonSerialized]
    public Dictionary<string, string> SexSoundDic = new Dictionary<string, string>(); 

    /// <summary>
    /// Mp3 is read before Mp3Group because the split needs it. For example, "a|b" gives ["a","b"],
    /// and a name without '|' gives a one-element array. IsSound and SexSoundDic are not set here.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime");
        Mp3 = GameGlobal.GetXElementAttributeStr(xml, "Mp3");
        Mp3Group = Mp3.Split('|');
        EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime");
        AudioSourceName = GameGlobal.GetXElementAttributeStr(xml, "AudioSourceName");
    }
}
#endregion

public class Config_AE_AudioDataItem : ScriptableObject , INodeData<AE_AudioDataItem>, IConfigBaseData
{
    public AE_AudioDataItem[] _NodeList;

    public AE_AudioDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// Relative path; PathXML prefixes it for the editor asset path, while LoadXmlNodes passes it
    /// unchanged to GameGlobal.GetGameXml.
    /// </summary>
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_Audio.xml";

    public bool RuntimeInit { get { return true; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/" + NK_CONFIG_PATH; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        AE_AudioDataItem node = null;
        for (int i = 0; i < this.NodeList.Length; i++)
        {
            node = this.NodeList[i];
            // Outside play mode Mp3Group is recomputed from Mp3 so the stored array follows the
            // text. During play it is used as serialized and only the index is built.
            if (!Application.isPlaying)
            {
                node.Mp3Group = node.Mp3.Split('|');
            }
            else
            {
                int id = node.ID;
                // Add rejects a repeated ID, whereas the indexer in LoadXmlNodes lets a later row
                // replace an earlier one.
                _Dict.Add(id, node);
            }
        }
    }

    public Dictionary<int, AE_AudioDataItem> _Dict = new Dictionary<int, AE_AudioDataItem>();
    public void LoadXmlNodes()
    {
        // Clearing first means a reload never keeps rows from a previous load; on either early
        // return the dictionary stays empty.
        _Dict.Clear();
        XElement xml = GameGlobal.GetGameXml(NK_CONFIG_PATH);
        if(xml == null)
        {
            NKDebugTool.LogError("配置数据为空");
            return;
        }

        // Only child elements named "Item" become rows.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Item");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            NKDebugTool.LogError("配置数据为空");
            return;
        }

        AE_AudioDataItem dataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            dataItem = new AE_AudioDataItem();
            dataItem.CopyFrom(xmlNodeList[i]);
            _Dict[dataItem.ID] = dataItem;
        }
    }
}
