/*
 * Indexes the serialized refine-suit rows by ID when InitConfigData runs in play mode;
 * ForgeSuitNode carries each row's level requirements, attribute bonuses and set-effect text.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common;
using System.Xml;
using TeldeRia.Common.Data;
using System;

/// <summary>
/// 装备精炼套装属性数据For Xml
/// </summary>
public class ConfigForgeSuit : ScriptableObject, INodeData<ForgeSuitNode>, IConfigBaseData
{

    public ForgeSuitNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    private string ForgeSuit = "Config/Forge/ForgeSuit.xml";

    public Dictionary<int, ForgeSuitNode> ForgeSuitXmlDic = new Dictionary<int, ForgeSuitNode>();
    #region 公共方法

    #region INodeData 的实现

    public bool RuntimeInit { get { return true; } }

    public ForgeSuitNode[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Forge/ForgeSuit.xml"; } }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    /// <summary>
    /// No duplicate check is made, so a repeated ID silently replaces the earlier row; outside play
    /// mode the dictionary stays empty.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            ForgeSuitNode node = null;

            int key;
            for (int i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                key = node.ID;

                this.ForgeSuitXmlDic[key] = node;
            }
        }
    }

    #endregion

    #endregion 
}

/// <summary>
/// SetEffects, SuitScore and PerfectStar are kept as raw strings, with no parsing in this class.
/// </summary>
[Serializable]
public class ForgeSuitNode
{
    //ID,名称,套装等级	部位所需精炼等级	部位数量	最大部位数量	精炼等级编号	力量	体质	智力	灵巧	设置效果	套装评分
    public int ID;
    public string Name;
    public int SuitLevel;
    public int EquipCount;//几件装备
    public int ForgeLevel;//精粹等级
    public string PerfectStar;//完美属性
    public int Strength;//力量
    public int Intelligence;//智力
    public int Dexterity;//灵巧
    public int Constitution;//体质
    public string SetEffects;//设置效果
    public string SuitScore;//套装评分
}
