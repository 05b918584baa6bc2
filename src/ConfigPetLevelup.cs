/*
 * Indexes pet level-up rows by level and pet type rather than by ID. In play mode InitConfigData
 * builds a string key for each row, stores the row in PetLevelMgr and clears NodeList. In the
 * editor nothing happens.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;

[Serializable]
public class PetLevelConfig
{
    public int ID;
    //等级
    public int PetLev;
    //类型
    public int PetType;
    //第一阶段升级所需经验
    public long Stage1Exp;
    //第一阶段升级提升的体力
    public int Stage1Consti;
    //第二阶段升级所需经验
    public long Stage2Exp;
    //第二阶段升级提升的体力
    public int Stage2Consti;
    //第三阶段升级所需经验
    public long Stage3Exp;
    //第三阶段升级提升的体力
    public int Stage3Consti;
    //第四阶段升级所需经验
    public long Stage4Exp;
    //第四阶段升级提升的体力
    public int Stage4Consti;
}

public class ConfigPetLevelUp : ScriptableObject, INodeData<PetLevelConfig>, IConfigBaseData
{
    #region Scriptable的相关配置
    public PetLevelConfig[] _nodeList;

    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetLevelConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetLevelup.xml"; }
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
                // The key is the level, an underscore, then the type: PetLev 12 and PetType 3 give
                // "12_3". Lookups must build the same text. Rows that share both values overwrite
                // each other, and ID plays no part in the key.
                string key = NodeList[i].PetLev.ToString() + "_" + NodeList[i].PetType.ToString();
                PetLevelMgr[key] = NodeList[i];
            }
            //数据已经被读取，所以无论是编辑器还是逻辑运行，其实都可以释放掉老数据了
            NodeList = null;
        }

    }
    #endregion

    #region 本类的自定义属性
    /// <summary>
    /// Keyed by the "level_type" string built in InitConfigData; it stays empty until that
    /// play-mode call.
    /// </summary>
    public Dictionary<string, PetLevelConfig> PetLevelMgr = new Dictionary<string, PetLevelConfig>();
    #endregion
}
