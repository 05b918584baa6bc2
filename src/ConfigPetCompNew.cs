/*
 * Indexes pet comprehension rows by ID. In play mode InitConfigData copies each serialized row
 * into PetCompNewMgr and then clears NodeList. In the editor it does nothing, so the array is left
 * in place for serialization.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;

[Serializable]
public class PetCompNewConfig
{
    public int ID;
    //悟性
    public float Comprehend;
    //增加力量%
    public float AddStrenghPer;
    //增加智力%
    public float AddIntelliPer;
    //增加耐力%
    public float AddDexterityPer;
    //增加体力%
    public float AddConstituPer;
}

public class ConfigPetComprePNew : ScriptableObject, INodeData<PetCompNewConfig>, IConfigBaseData
{
    #region Scriptable的相关配置
    public PetCompNewConfig[] _nodeList;

    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetCompNewConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetComprePNew.xml"; }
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
            // Needs a non-null NodeList, so once this call has cleared it, a second call throws
            // NullReferenceException.
            for (int i = 0; i < NodeList.Length; ++i)
            {
                // Rows that share an ID overwrite each other silently, so the last one wins.
                PetCompNewMgr[NodeList[i].ID] = NodeList[i];
            }
            //数据已经被读取，所以无论是编辑器还是逻辑运行，其实都可以释放掉老数据了
            NodeList = null;
        }

    }
    #endregion

    #region 本类的自定义属性
    /// <summary>
    /// Unity does not serialize dictionaries, so this stays empty until the play-mode
    /// InitConfigData runs.
    /// </summary>
    public Dictionary<int, PetCompNewConfig> PetCompNewMgr = new Dictionary<int, PetCompNewConfig>();
    #endregion
}
