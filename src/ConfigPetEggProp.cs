/*
 * Indexes pet egg probability display rows by ID. In play mode InitConfigData moves each
 * serialized row into PetEggProbabilityMgr and then clears NodeList. In the editor it returns at
 * once, so the array stays with the asset.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;

[Serializable]
public class PetEggProbabilityConfig
{
    public int ID;
    //积分类型
    public int Type;
    //概率类型
    public int UseStage;
    //型系数
    public int Stage;
    //描述
    public string Display;
    //颜色
    public string TextColor;
    //最小概率
    public float MinProbability;
    //最大概率
    public float MaxProbability;
}

public class ConfigPetEggPropDisplay : ScriptableObject, INodeData<PetEggProbabilityConfig>, IConfigBaseData
{
    #region Scriptable的相关配置
    public PetEggProbabilityConfig[] _nodeList;

    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetEggProbabilityConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetEggProbabilityDisplay.xml"; }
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
            // Needs a non-null NodeList; once this call has cleared it, a repeat call throws
            // NullReferenceException.
            for (int i = 0; i < NodeList.Length; ++i)
            {
                // A repeated ID overwrites the earlier row without notice.
                PetEggProbabilityMgr[NodeList[i].ID] = NodeList[i];
            }
            //数据已经被读取，所以无论是编辑器还是逻辑运行，其实都可以释放掉老数据了
            NodeList = null;
        }

    }
    #endregion

    #region 本类的自定义属性
    /// <summary>
    /// Unity does not serialize dictionaries, so this stays empty until the play-mode
    /// InitConfigData has run.
    /// </summary>
    public Dictionary<int, PetEggProbabilityConfig> PetEggProbabilityMgr = new Dictionary<int, PetEggProbabilityConfig>();
    #endregion
}
