/*
 * Indexes pet handbook rows by a number built from the pet ID and the maximum star stage. In play
 * mode InitConfigData stores each row in PetManualMgr under that number and clears NodeList. In
 * the editor it returns without touching the array.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;

[Serializable]
public class PetManualConfig
{
    public int ID;
    //宠物ID
    public int PetId;
    //宠物类型ID
    public int PetTypeID;
    //宠物名字
    public string PetName;
    //出生系数
    public int Order;
    //宠物蛋品质
    public int QualityID;
    //宠物星级
    public int MaxStage;
    //携带等级
    public int CarryLev;
    //下限成长率
    public string MinGrowth;
    //上限成长率
    public string MaxGrowth;
    //出生主资质
    public int MainApt;
    //下限主资质
    public int MinMainApt;
    //上限主资质
    public string MaxMainApt;
    //展示携带技能数
    public int ShowInitSkill;
    //成长率获得范围显示
    public string ShowGain;
}

public class ConfigPetManual : ScriptableObject, INodeData<PetManualConfig>, IConfigBaseData
{
    #region Scriptable的相关配置
    public PetManualConfig[] _nodeList;

    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetManualConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetManual.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        else
        {
            for (int i = 0; i < NodeList.Length; ++i)
            {
                // Key = PetId * 100 + MaxStage, so PetId 1005 with MaxStage 3 gives 100503. Keys
                // stay distinct only while MaxStage is between 0 and 99. For example, MaxStage 100
                // on pet 1005 equals pet 1006 at stage 0, and the later row overwrites.
                int key = NodeList[i].PetId * 100 + NodeList[i].MaxStage;
                PetManualMgr[key] = NodeList[i];
            }
            //数据已经被读取，所以无论是编辑器还是逻辑运行，其实都可以释放掉老数据了
            NodeList = null;
        }

    }
    #endregion

    #region 本类的自定义属性
    /// <summary>
    /// Lookups must use the same PetId * 100 + MaxStage key; the row's ID is not used.
    /// </summary>
    public Dictionary<int, PetManualConfig> PetManualMgr = new Dictionary<int, PetManualConfig>();
    #endregion
}
