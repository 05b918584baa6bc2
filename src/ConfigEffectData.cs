/*
 * Loads effect logic rows and shares them with the skill table. Outside play mode, InitConfigData
 * runs InitConfigItem on every row. In play mode it indexes the rows by Id and passes that
 * dictionary to ConfigSkill through DataTableManager.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

public class ConfigEffectData : ScriptableObject, INodeData<EffectLogicData>, IConfigBaseData
{
    public EffectLogicData[] _NodeList;
    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// //效果数据
    /// </summary>
    private Dictionary<int, EffectLogicData> effectLogicDataMgr=new Dictionary<int, EffectLogicData>();


    /// <summary>
    /// 是否能够刷新运行时数据
    /// </summary>
    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// 节点数据对象
    /// </summary>
    public EffectLogicData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    /// <summary>
    /// 存储路径
    /// </summary>
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Skill/EffectData.xml"; }
    }
    /// <summary>
    /// 获取当前路径.prefab路径
    /// </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    /// <summary>
    /// Runtime 和 Asset反序列化进来的方法
    /// </summary>
    public void InitConfigData()
    {
        if (!Application.isPlaying)//unity编辑器直播顺序加载
        {
            EffectLogicData node = null;
            int key;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = NodeList[i];
                // This per-row preparation runs only outside play mode, so its results must be
                // stored in the asset for runtime use.
                node.InitConfigItem();
                key = node.Id;
                if (effectLogicDataMgr.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
            }
        }
        else
        {
            EffectLogicData node = null;
            int key;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = NodeList[i];
                key = node.Id;
                if (effectLogicDataMgr.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                // Add still throws ArgumentException on a repeated Id, right after the error is
                // logged.
                effectLogicDataMgr.Add(key, node);
            }
            // Hands over the same dictionary instance, so ConfigSkill sees these rows directly.
            // ConfigSkill must be available from DataTableManager when this runs.
            DataTableManager.Get<ConfigSkill>().effectLogicDataMgr = effectLogicDataMgr;
        }
    }
}
