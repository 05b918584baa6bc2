/*
 * Holds map slide entries, each with trigger and start positions, camera start and end positions,
 * letterbox width, effect names, duration, a hide-UI flag and a player animation. Entries arrive
 * as a serialized array. At play time InitConfigData indexes them by ID and drops the array, and
 * GetMapSlideItemById reads that index. The editor pass does nothing.
 */
using System.Collections.Generic;
using System;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;


[Serializable]
public class MapSlideDataItem
{
    /** 物品id */
    public int ID;

    /** 地图代码ID */
    public int MapCodeId;

    /** 触发坐标 */
    public int[] TriggerPos;

    /** 起始坐标 */
    public int[] StartPos;
    
    /** 摄像机起始坐标 */
    public String Position;

    /** 摄像机结束坐标 */
    public String EndPos;

    /** 剧情条黑边的宽度 */
    public float Width;

    /** 剧情特效 */
    public string Effect;

    /** 剧情特效集合 */
    public string EffectSet;

    /** 剧情条坐标系 */
    public String TeldeRiaRootValue;

    /** 剧情持续时间 */
    public float Timelen;

    /** 是否隐藏ui */
    public int HideUi;

    /** 剧情过程中操作角色动画 */
    public string PlayerAnim;

    /** 描述 */
    public String Desc;
    public MapSlideDataItem()
    {
    }
}

public class ConfigMapSlide : ScriptableObject, INodeData<MapSlideDataItem>, IConfigBaseData
{
    public MapSlideDataItem[] _NodeList;

	[HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_MAPSLIDE_FILE = "Config/MapSlide.Xml";

    public Dictionary<int, MapSlideDataItem> MapSlideDataItemDic = new Dictionary<int, MapSlideDataItem>();

    public bool RuntimeInit
    {
        get { return true; }
    }
    #region INodeData
    /// <summary>
    /// 用于从XML初始化时存储的数据
    /// </summary>
    public MapSlideDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/MapSlide.Xml";}
    }

    /// <summary>
    /// 配置数据路径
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
        if (Application.isPlaying)
        {
            MapSlideDataItem node = null;
            int id;
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                id = node.ID;
                // Dictionary.Add throws ArgumentException on a duplicate ID, which stops indexing
                // of every later entry.
                MapSlideDataItemDic.Add(id, node);
            }
            NodeList = null;
        }
    }

    #endregion

    public MapSlideDataItem GetMapSlideItemById(int id)
    {
        MapSlideDataItem itemNode = null;
        // Returns null for an unknown ID or before the play-mode index is built.
        if (MapSlideDataItemDic.ContainsKey(id))
        {
            itemNode = MapSlideDataItemDic[id];
        }
        return itemNode;
    }
}
