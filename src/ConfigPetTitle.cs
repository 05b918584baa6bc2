/*
 * Loads pet title rows into the shared PetTitleMgr reached through ConfigRolePet, rather than into
 * a dictionary of its own. In play mode InitConfigData copies each row there by ID, logs
 * duplicates and clears NodeList. In the editor it leaves the array alone.
 */
using System;
using TeldeRia.Common.Config;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

[Serializable]
public class PetTitleConfig
{
    public int ID;
    //称号
    public string Title;
    //绿色称号最小值
    public float MinValue;
    //绿色称号最大值
    public float MaxValue;
}

public class ConfigPetTitle : ScriptableObject, INodeData<PetTitleConfig>, IConfigBaseData
{
    #region Scriptable的相关配置
    public PetTitleConfig[] _nodeList;

    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetTitleConfig[] NodeList
    {
        set { _nodeList = value; }
        get { return _nodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetTitle.xml"; }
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
                // A duplicate ID is logged, but the next line still stores the row, so the later
                // row wins; any entry already in PetTitleMgr with that ID is overwritten too.
                if (ConfigRolePet.PetTitleMgr.ContainsKey(NodeList[i].ID))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + NodeList[i].ID);
                }
                ConfigRolePet.PetTitleMgr[NodeList[i].ID] = NodeList[i];
            }
            //数据已经被读取，所以无论是编辑器还是逻辑运行，其实都可以释放掉老数据了
            NodeList = null;
        }

    }
    #endregion
}
