/*
 * At play time, indexes the NodeSystemParams rows by their Name string and hands the finished
 * dictionary to ConfigOneArmBandit through DataTableManager.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 拉霸参数表
/// </summary>
public class ConfigLaBaParam : ScriptableObject, INodeData<NodeSystemParams>, IConfigBaseData
{
    #region Xml 数据

    public NodeSystemParams[] _NodeList = null;
    public NodeSystemParams[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    private Dictionary<string, NodeSystemParams> Dict = new Dictionary<string, NodeSystemParams>();
    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/LaBa/LaBaParam.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        #region 游戏运行环境下，初始化运行数据            
        if (Application.isPlaying)
        {
            {
                NodeSystemParams node = null;
                // NodeList must be set; a null array throws on Length.
                for (int i = 0; i < NodeList.Length; i++)
                {
                    node = NodeList[i];
                    string key = node.Name;
                    // A repeated Name is logged, then Dictionary.Add throws ArgumentException. A
                    // null Name also throws, since dictionary keys can't be null.
                    if (Dict.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    Dict.Add(key, node);
                }
            }

            // Assigned after the loop, so ConfigOneArmBandit receives every parameter at once.
            TeldeRia.Common.Manager.DataTableManager.Get<ConfigOneArmBandit>().Dict = Dict;
        }
        #endregion
    }
    #endregion
}
