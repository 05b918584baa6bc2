/*
 * Maps audio resource paths to their configured data and lifetime type. Outside play mode
 * InitConfigData reads the XML at ConfigFileName, copies each "Config" element into an
 * AudioResourceConfigDataItem in the serialized datas list, and clears _NodeList. In play mode it
 * indexes datas by Path into S_Datas, which GetData and GetAudioType read. Lookups therefore find
 * nothing until the play-mode InitConfigData has run.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;
using System;
/// <summary>
/// 音频资源配置文件
/// </summary>
public class ConfigAudioResourceData : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{

    /// <summary> 音频生命周期类型 </summary>
    public enum AudioLifeTimeType
    {
        /// <summary> 跟随场景生命周期 </summary>
        WithScene = 0,
        /// <summary> 播放完之后删除 </summary>
        Once = 1,
        /// <summary> 永远不删除 </summary>
        Dontdestroy = 2
    }
    /// <summary> 音频生命周期类型转换 </summary>
    private AudioLifeTimeType ConvertConfigToCode(int holdeTimeType)
    {
        // The known values map as -1 to WithScene, 0 to Once and 1 to Dontdestroy.
        // An unknown value is logged and gives WithScene.
        AudioLifeTimeType type = AudioLifeTimeType.WithScene;
        if (holdeTimeType == -1)
        {
            type = AudioLifeTimeType.WithScene;
        }
        else if (holdeTimeType == 0)
        {
            type = AudioLifeTimeType.Once;
        }
        else if (holdeTimeType == 1)
        {
            type = AudioLifeTimeType.Dontdestroy;
        }
        else
        {
            NKDebugTool.LogError("not found holdeTimeType:" + holdeTimeType);
        }
        return type;
    }


    /// <summary> 获取一个音频的数据 </summary>
    public AudioResourceConfigDataItem GetData(string path)
    {
        // TryGetValue leaves data null on a miss, so an unknown path gives null.
        AudioResourceConfigDataItem data = null;
        S_Datas.TryGetValue(path, out data);
        return data;
    }

    /// <summary> 获取一个音频的生命周期类型 （根据Config表格找 如果找不到，就跟随场景） </summary>
    public AudioLifeTimeType GetAudioType(string path)
    {
        AudioResourceConfigDataItem data = null;
        data = GetData(path);
        // A path with no entry falls through to WithScene, the same result an unrecognised
        // HoldType gets from ConvertConfigToCode.
        if (data == null)
        {
        }
        else
        {
            AudioLifeTimeType type = ConvertConfigToCode(data.HoldType);
            return type;
        }
        return AudioLifeTimeType.WithScene;
    }

    #region OLD

    /// <summary>  配置的文件路径 </summary>
    public string ConfigFileName = "Config/ResourseManager/AudioResourceConfig.xml";

    /// <summary> 配置文件 保存的数据 S_Data </summary>
    private Dictionary<string, AudioResourceConfigDataItem> S_Datas = new Dictionary<string, AudioResourceConfigDataItem>();

    /// <summary>
    /// Serialized copy of the parsed entries; S_Datas is a Dictionary, which Unity does not
    /// serialize, so it is rebuilt from this list at play time.
    /// </summary>
    public List<AudioResourceConfigDataItem> datas = new List<AudioResourceConfigDataItem>();

    #endregion

    #region NEW

    /// <summary> 是否在游戏运行时初始化 </summary>
    public bool RuntimeInit { get { return true; } }

    /// <summary> 配置节点列表 </summary>
    public ConfigPublicItem[] _NodeList;
    public ConfigPublicItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    /// <summary> 配置文件的路径 </summary>
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/ResourseManager/AudioResourceConfig.xml"; } }

    /// <summary> SO配置文件的路径 </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    [HideInInspector]
    /// <summary> SO配置文件的保存路径 </summary>
    public string _pathAsset;

    /// <summary> SO的初始化 </summary>
    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            XElement xml = GameGlobal.GetGameXml(ConfigFileName);
            // A missing file or an empty "Config" list returns before _NodeList is cleared,
            // leaving datas unchanged.
            if (xml == null)
            {
                return;
            }
            List<XElement> xmlNodes = GameGlobal.GetXElementList(xml, "Config");
            if (xmlNodes == null || xmlNodes.Count <= 0)
            {
                return;
            }
            AudioResourceConfigDataItem data = null;
            for (int i = 0; i < xmlNodes.Count; i++)
            {
                data = new AudioResourceConfigDataItem();
                data.CopyFrom(xmlNodes[i]);
                datas.Add(data);

            }
            _NodeList = null;
        }
        else
        {
            for (int i = 0; i < datas.Count; i++)
            {
                // Indexer assignment means two entries with the same Path keep the later one.
                S_Datas[datas[i].Path] = datas[i];
            }
        }
    }
    #endregion
}
