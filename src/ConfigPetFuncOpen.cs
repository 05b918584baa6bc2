/*
 * Indexes pet function-unlock rows by ID. In play mode InitConfigData copies the serialized rows
 * into PetFunMgr and clears NodeList, while in the editor it leaves the array untouched.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using UnityEngine;

[Serializable]
public class PetFunConfig
{
    public int ID;
    //对应功能ID
    public int FuncID;
    //需要宠物状态
    public int NeedState;
    //宠物等级
    public int NeedLev;
    //需要玩家等级
    public int NeedPlayerlev;
}

public class ConfigPetFuncOpen : ScriptableObject, INodeData<PetFunConfig>, IConfigBaseData
{
    #region Scriptable的相关配置
    public PetFunConfig[] _nodeList;

    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetFunConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetFuncOpen.xml"; }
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
            // Requires NodeList to be non-null, so this can run only once per loaded asset, before
            // the clear below.
            for (int i = 0; i < NodeList.Length; ++i)
            {
                // If IDs repeat, the last row is kept.
                PetFunMgr[NodeList[i].ID] = NodeList[i];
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
    public Dictionary<int, PetFunConfig> PetFunMgr = new Dictionary<int, PetFunConfig>();
    #endregion
}
