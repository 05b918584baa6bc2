/*
 * Turns serialized ConfigPublicItem nodes into weather and effect audio lists for a Unity
 * ScriptableObject, and searches those lists by sourceID or mapID. Outside play mode,
 * InitConfigData takes the first node's "Weathers" and "Effects" children. It rebuilds each
 * child's keys and values as attributes of a temporary XElement and passes that to the data
 * class's CopyFrom, which appends a new entry to the matching list. In play mode InitConfigData
 * does nothing, so the lists hold only what was serialized with the asset. All lookups are linear
 * scans of those lists.
 */
using System;
using System.Runtime;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using TeldeRia.Common;

public class ConfigAudioSourcePlay : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    [SerializeField]
    public ConfigPublicItem[] _NodeList;
    readonly string fileName = "Config/AudioSourcePlay.xml";

    /// <summary>
    /// 这是为了在编辑模式下，能实时看到数据
    /// </summary>
    public List<WeatherData> weatherList = new List<WeatherData>();
    public List<EffectAudioData> effectAudioList = new List<EffectAudioData>();
    #region IConfigBaseData 成员

    /// <summary>
    /// Returns false. In this document, the classes that return false build their lists only
    /// outside play mode, and the classes that return true build lookups in play mode.
    /// </summary>
    public bool RuntimeInit
    {
        get
        {
            return false;
        }
    }

    public ConfigPublicItem[] NodeList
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

    /// <summary>
    /// 原始路径
    /// </summary>
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/AudioSourcePlay.xml";
        }
    }

    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// 保存配置
    /// </summary>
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
        if (!Application.isPlaying)
        {
            // An empty array throws at this index. A null first element ends the method here,
            // before any list is filled and before _NodeList is cleared.
            ConfigPublicItem node0 = _NodeList[0];

            if (node0 == null)
                return;

            ConfigPublicItem item = null;
            // item is used only when getItem returns true; when no "Weathers" child exists, the
            // weather list is left as it was.
            if (node0.getItem("Weathers", out item))
            {//仅用于编辑读取
                if (item.isExistChild)
                {
                    WeatherData data = null;
                    // One WeatherData is read from each child's attributes.
                    foreach (ConfigPublicItem goodsnode in item.Child)
                    {
                        data = new WeatherData();
                        // Keys and Values are paired by position, so each key needs a value at the
                        // same index. For example, keys sourceID and mapID with values 3 and 7
                        // become an element with sourceID="3" mapID="7". A key repeated within one
                        // child makes the XElement constructor throw.
                        data.CopyFrom(new XElement(goodsnode.Name, goodsnode.Keys.Select((key, i) => new XAttribute(key, goodsnode.Values[i]))));
                        weatherList.Add(data);
                    }
                }
            }

            if (node0.getItem("Effects", out item))
            {//仅用于编辑读取
                if (item.isExistChild)
                {
                    EffectAudioData data = null;
                    foreach (ConfigPublicItem goodsnode in item.Child)
                    {
                        // As with weathers, each entry is read from its child and the list is
                        // appended to, not replaced.
                        data = new EffectAudioData();
                        data.CopyFrom(new XElement(goodsnode.Name, goodsnode.Keys.Select((key, i) => new XAttribute(key, goodsnode.Values[i]))));
                        effectAudioList.Add(data);
                    }
                }
            }
            // Clearing the array after both lists are filled leaves the lists as the only copy of
            // the data.
            _NodeList = null;
        }
    }

    #endregion

    #region public接口

    /// <summary>
    /// 通过SourceID 寻找天气数据
    /// </summary>
    /// <param name="sourceID"></param>
    /// <returns></returns>
    public WeatherData GetWeatherData(int sourceID)
    {
        // Returns the first weather whose sourceID matches, or null when none does. A repeated
        // sourceID hides every later entry with that ID.
        for (int i = 0; i < weatherList.Count; i++)
        {
            if (weatherList[i].sourceID == sourceID)
            {
                return weatherList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 寻找特效数据
    /// </summary>
    /// <param name="mapID"></param>
    /// <returns></returns>
    public List<EffectAudioData> GetEffectAudioDatas(int mapID)
    {
        // Each call builds a new list, which is empty when no effect has that mapID. Changing the
        // returned list leaves effectAudioList alone, though both lists hold the same item
        // objects.
        List<EffectAudioData> result = new List<EffectAudioData>();
        for (int i = 0; i < effectAudioList.Count; i++)
        {
            if (effectAudioList[i].mapID == mapID)
            {
                result.Add(effectAudioList[i]);
            }
        }
        return result;
    }
    /// <summary>
    /// 寻找特效数据
    /// </summary>
    /// <param name="sourceID"></param>
    /// <returns></returns>
    public EffectAudioData GetEffectAudioData(int sourceID)
    {
        // Returns the first match by sourceID, or null. Unlike GetEffectAudioDatas this ignores
        // mapID, so effects on different maps that share a sourceID cannot be told apart.
        for (int i = 0; i < effectAudioList.Count; i++)
        {
            if (effectAudioList[i].sourceID == sourceID)
            {
                return effectAudioList[i];
            }
        }
        return null;
    }
    #endregion


    #region Data define
    /// <summary>
    /// 天气数据
    /// </summary>
    [System.Serializable]
    public class WeatherData
    {
      

        public int sourceID;
        public int mapID;
        public string name;
        public string sound;
        public void CopyFrom(XElement xml)
        {
            sourceID = GameGlobal.GetXElementAttributeInt(xml, "sourceID", -1, false);
            mapID = GameGlobal.GetXElementAttributeInt(xml, "mapID", -1, false);
            name = GameGlobal.GetXElementAttributeStr(xml, "name", string.Empty, false);
            sound = GameGlobal.GetXElementAttributeStr(xml, "sound", string.Empty, false);
        }
    }

    /// <summary>
    /// 特效数据
    /// </summary>
    [System.Serializable]
    public class EffectAudioData
    {
        public int sourceID;
        public int mapID;
        public float intervalTime;
        public float dutaion;
        public Vector3 position;
        public string parent;
        public string ResName;
        public bool isLoopPlay;
        public string sound;
        public int priority;
        public int minDistance;
        public int maxDistance;


        public void CopyFrom(XElement xml)
        {
            sourceID = GameGlobal.GetXElementAttributeInt(xml, "sourceID", -1, false);
            mapID = GameGlobal.GetXElementAttributeInt(xml, "mapID", -1, false);
            intervalTime = GameGlobal.GetXElementAttributeFloat(xml, "intervalTime", -1f, false);
            dutaion = GameGlobal.GetXElementAttributeFloat(xml, "dutaion", -1f, false);
            // position is one comma separated attribute; GetPosition turns "1.5,0,-2" into (1.5,
            // 0, -2).
            position = GetPosition(GameGlobal.GetXElementAttributeStr(xml, "position", string.Empty, false));
            parent = GameGlobal.GetXElementAttributeStr(xml, "parent", string.Empty, false);
            ResName = GameGlobal.GetXElementAttributeStr(xml, "ResName", string.Empty, false);
            // Only the value 1 means looping; 0, any other number and the -1 default all give
            // false.
            isLoopPlay = GameGlobal.GetXElementAttributeInt(xml, "isLoopPlay", -1, false) == 1;
            sound = GameGlobal.GetXElementAttributeStr(xml, "sound", string.Empty, false);
            priority = GameGlobal.GetXElementAttributeInt(xml, "priority", -1, false);
            minDistance = GameGlobal.GetXElementAttributeInt(xml, "minDistance", -1, false);
            maxDistance = GameGlobal.GetXElementAttributeInt(xml, "maxDistance", -1, false);
        }

        /// <summary>
        /// 解释坐标
        /// </summary>
        /// <param name="posStr"></param>
        /// <returns></returns>
        Vector3 GetPosition(string posStr)
        {
            Vector3 result = Vector3.zero;
            string[] tempStr = posStr.Split(',');
            // A string with fewer than three comma separated parts, such as "1,2", yields
            // Vector3.zero. Parts after the third are ignored.
            if (tempStr.Length < 3)
            {
                return result;
            }
            // The parts are read with a dot as the decimal point, whatever the machine's culture; a
            // part that is not a number throws.
            result.x = float.Parse(tempStr[0], CultureInfo.InvariantCulture);
            result.y = float.Parse(tempStr[1], CultureInfo.InvariantCulture);
            result.z = float.Parse(tempStr[2], CultureInfo.InvariantCulture);
            return result;
        }
    }
    #endregion
}
