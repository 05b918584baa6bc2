/*
 * Prepares the forge level table in two stages. Outside play mode InitConfigData copies the
 * serialized array into the list field and clears the array. In play mode it groups that list by
 * EquipType and sorts each group by ascending Level, so EquipForgeConfigs gives an ordered level
 * ladder per equipment type. CopyFrom fills one row from XML attributes.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 熔炉等级属性xml
/// </summary>
public class ConfigForgeLevel : ScriptableObject, INodeData<EquipForgeConfig>, IConfigBaseData
{

    public EquipForgeConfig[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    /// <summary>
    /// Filled in the editor stage; the play-mode grouping reads only this list, not _NodeList.
    /// </summary>
    public List<EquipForgeConfig> list = new List<EquipForgeConfig>();

    #region 增加功能
    /// <summary>
    /// 把一个装备类型下的数据都取出来存到一起
    /// </summary>
    public Dictionary<int,List<EquipForgeConfig>>  EquipForgeConfigs = new Dictionary<int, List<EquipForgeConfig>>();
    #endregion
    #region 公共方法

    #region INodeData 的实现

    public bool RuntimeInit { get { return true; } }

    public EquipForgeConfig[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Forge/ForgeLevel.xml"; } }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            // Requires _NodeList to be non-null, because the List constructor throws
            // ArgumentNullException otherwise.
            list = new List<EquipForgeConfig>(_NodeList);
            _NodeList = null;//释放内存
        }
        else
        {
            EquipForgeConfig node = null;
            for (int i = 0; i < this.list.Count; i++)
            {
                node = this.list[i];
                List<EquipForgeConfig> res;
                // Rows of an existing EquipType are appended, and the first row of a type creates
                // its list. Calling this twice in play mode appends every row again, doubling each
                // group.
                if (EquipForgeConfigs.TryGetValue(node.EquipType, out res))
                {
                    res.Add(node);
                }
                else
                {
                    res = new List<EquipForgeConfig>();
                    res.Add(node);
                    EquipForgeConfigs.Add(node.EquipType, res);
                }
            }
            // Sorting happens once, after all rows are grouped, so the order of rows in the source
            // list does not affect the result.
            foreach (var item in EquipForgeConfigs.Values)
            {
                item.Sort(this.configCompare);
            }
        }
    }
    /// <summary>
    /// Returns a negative, zero or positive difference, so Levels 3, 1, 2 sort to 1, 2, 3.
    /// </summary>
    int configCompare(EquipForgeConfig c1, EquipForgeConfig c2)
    {
        return c1.Level - c2.Level;
    }
    #endregion

    #endregion 
}
[System.Serializable]
public class EquipForgeConfig
{
    public int ID;
    public int EquipType;
    public int Level;
    public int NeedGoods;

    public int NeedGoodsNum;

    public int MinAddPercent;
    public int MaxAddPercent;

    public void CopyFrom(System.Xml.Linq.XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        this.EquipType = GameGlobal.GetXElementAttributeInt(xml, "EquipType");
        this.Level = GameGlobal.GetXElementAttributeInt(xml, "Level");
        this.NeedGoods = GameGlobal.GetXElementAttributeInt(xml, "NeedGoods"); ;//GoodsInfo.xml中的物品ID
        this.NeedGoodsNum = GameGlobal.GetXElementAttributeInt(xml, "NeedGoodsNum");

        this.MinAddPercent = GameGlobal.GetXElementAttributeInt(xml, "MinAddPercent");
        this.MaxAddPercent = GameGlobal.GetXElementAttributeInt(xml, "MaxAddPercent");
    }

}
