/*
 * Indexes break level rows by BreakID. It also keeps each row's Limitlevel cap and ManualLevelup
 * level in lists, in row order, so that a character level can be turned into a break step.
 * InitConfigData fills BreakLevelDic in both modes, but fills the two lists only outside play
 * mode. ReadBreakLevel loads the XML file directly and appends to breakLevels only. Several
 * lookups use a list index plus one as a BreakID and expect breakLevels to rise, so rows should be
 * ordered by rising Limitlevel with BreakIDs 1, 2, 3 and so on.
 */
using System;
using System.Xml.Linq;
using TeldeRia.Common;
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Util;
using TeldeRia.Common.Data;

/// <summary>
/// 突破配置
/// </summary>
public class ConfigBreakLevel : ScriptableObject, INodeData<BreakLevelNode>, IConfigBaseData
{
    [SerializeField]
    public BreakLevelNode[] _NodeList;
    #region IConfigBaseData 成员
    string BreakLevel = "Config/Player/BreakLevel.xml";
    public Dictionary<int, BreakLevelNode> BreakLevelDic = new Dictionary<int, BreakLevelNode>(); //突破配置字段
    public List<int> breakLevels = new List<int>(); //突破配置段（用于人物卡等级显示上限）
    /// <summary>
    /// The ManualLevelup of each row, in row order. GetBackManualLevelupToId maps a value back to
    /// its position plus one.
    /// </summary>
    public List<int> ManualLevelups = new List<int>();

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public BreakLevelNode[] NodeList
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
            return "Assets/assetsbundle/config/gameres/Config/Player/BreakLevel.xml";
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
            BreakLevelNode nodedata = null;
            // A repeated BreakID is logged and the later row replaces the earlier one in the
            // dictionary. Both rows still add entries to the two lists, so list positions follow
            // rows, not keys.
            for (int i = 0; i < _NodeList.Length; i++)
            {
                nodedata = _NodeList[i];
                int key = nodedata.BreakID;
                if (BreakLevelDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                BreakLevelDic[key] = nodedata;
                breakLevels.Add(nodedata.Limitlevel);
                ManualLevelups.Add(nodedata.ManualLevelup);
            }
        }
        else
        {
            BreakLevelNode nodedata = null;
            // In play mode only the dictionary is filled; breakLevels and ManualLevelups keep
            // whatever they already hold.
            for (int i = 0; i < _NodeList.Length; i++)
            {
                nodedata = _NodeList[i];
                int key = nodedata.BreakID;
                if (BreakLevelDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                BreakLevelDic[key] = nodedata;
            }
        }
    }
    #endregion

    //读取表现
    public void ReadBreakLevel()
    {
        XElement xml = GameGlobal.GetGameResXml(BreakLevel);
        if (null == xml)
        {
            Debug.LogError("null==xml");
            return;
        }
        // Rows are the Break elements under a Breaks element. Each call appends every cap to
        // breakLevels again, while the dictionary entry for a BreakID is simply replaced.
        XElement breaksxml = GameGlobal.GetXElement(xml, "Breaks");
        List<XElement> breakLevelList = GameGlobal.GetXElementList(breaksxml, "Break");
        for (int i = 0; i < breakLevelList.Count; i++)
        {
            BreakLevelNode breakLevelNode = new BreakLevelNode();
            breakLevelNode.ParseXml(breakLevelList[i]);

            breakLevels.Add(breakLevelNode.Limitlevel);

            if (BreakLevelDic.ContainsKey(breakLevelNode.BreakID))
            {
                BreakLevelDic[breakLevelNode.BreakID] = breakLevelNode;
            }
            else
            {
                BreakLevelDic.Add(breakLevelNode.BreakID, breakLevelNode);
            }
        }
    }

    /// <summary>
    /// 公开接口，按id查询当前突破节点
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public BreakLevelNode GetBackBreakLevelNode(int id)
    {
        BreakLevelNode breakLevelNode;
        // Returns null when the id is absent, because TryGetValue then leaves the out value at its
        // default.
        BreakLevelDic.TryGetValue(id, out breakLevelNode);
        return breakLevelNode;
    }

    public int GetBackBreakLevelToId(int level)
    {
        int index = 0;
        // Returns the 1-based position of the first exact match in breakLevels, or 0 when the
        // level is not a cap. For example, caps [20, 40, 60] give 2 for level 40 and 0 for level
        // 45.
        if (breakLevels.Contains(level))
        {
            int id = breakLevels.IndexOf(level);
            index = 1 + id;
        }
        return index;
    }
    public int GetBackManualLevelupToId(int level)
    {
        int index = 0;
        // Works the same way over ManualLevelups: values [10, 30] give 2 for 30 and 0 for 11.
        if (ManualLevelups.Contains(level))
        {
            int id = ManualLevelups.IndexOf(level);
            index = 1 + id;
        }
        return index;
    }
    public BreakLevelNode GetBackBreakLevelNodeBylevel(int level)
    {
        BreakLevelNode breakLevelNode = null;
        // The loop does not stop at a match. When several rows share the ManualLevelup, it returns
        // the one met last while enumerating; when none matches, it returns null.
        foreach (KeyValuePair<int, BreakLevelNode> key in BreakLevelDic)
        {
            if (key.Value.ManualLevelup == level)
            {
                breakLevelNode = key.Value;
            }
        }
        return breakLevelNode;
    }

    public int GetBackBreakLevel(int level)
    {
        int _id = 0;
        // Returns a cap value, not an index: the first cap strictly above the level. Caps [20, 40,
        // 60] give 40 for level 20 and 20 for level 5. Level 60 or above gives 0.
        for (int i = 0; i < breakLevels.Count; i++)
        {
            if (level < breakLevels[i])
            {
                _id = breakLevels[i];
                break;
            }
        }
        return _id;
    }

    /// <summary>
    /// 获取上一等级
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public BreakLevelNode GetBackBreakLevelnode(int level)
    {
        BreakLevelNode breakLevelNode = null;
        // Returns the first row met in the dictionary whose Limitlevel is at least the level. That
        // is the lowest such cap only when rows were added with rising Limitlevel.
        foreach (KeyValuePair<int, BreakLevelNode> key in BreakLevelDic)
        {
            if (level <= key.Value.Limitlevel)
            {
                breakLevelNode = key.Value;
                break;
            }
        }
        return breakLevelNode;
    }

    public BreakLevelNode GetBackFrutCountData(int level)
    {
        BreakLevelNode breakLevelNode;
        int _id = 0;
        int Int1 = 0;
        // Needs at least one cap: with none, len is -1 and the indexer below throws.
        int len = breakLevels.Count - 1;
        // Above the last cap, the step is the cap count: caps [20, 40, 60] give 3 for level 61,
        // the same as for level 60.
        if (breakLevels[len] < level)
        {
            _id = breakLevels.Count;
        }
        else
        {
            for (int i = 0; i < breakLevels.Count; i++)
            {
                // Finds the range (previous cap, cap] that holds the level. With caps [20, 40,
                // 60], level 21 or 40 gives 2 and level 1 gives 1. A level of 0 or below matches
                // no range, so _id stays 0 and the lookup finds only a row with BreakID 0.
                if (level > Int1 && level <= breakLevels[i])
                {
                    _id = i + 1;
                    break;
                }
                Int1 = breakLevels[i];
            }
        }
        BreakLevelDic.TryGetValue(_id, out breakLevelNode);
        return breakLevelNode;
    }
}
