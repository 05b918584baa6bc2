/*
 * During play, wraps the LaBaHint rows in a list and gives it to ConfigOneArmBandit's laBaHintList
 * through DataTableManager, which takes the data over. Calls to InitConfigData outside play mode
 * do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 拉霸提示表
/// </summary>
public class ConfigLaBaHint : ScriptableObject, INodeData<LaBaHint>, IConfigBaseData
{
    #region Xml 数据

    public LaBaHint[] _NodeList = null;
    public LaBaHint[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    private List<LaBaHint> laBaHintList;
    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/LaBa/LaBaHint.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {

        #region 游戏运行环境下，初始化运行数据            
        if (Application.isPlaying)
        {
            // _NodeList must be non-null, or the List constructor throws; the new list holds its
            // own slots, copied from the array.
            laBaHintList = new List<LaBaHint>(_NodeList);
            //接管数据
            TeldeRia.Common.Manager.DataTableManager.Get<ConfigOneArmBandit>().laBaHintList = laBaHintList;
        }
        #endregion
    }
    #endregion
}
