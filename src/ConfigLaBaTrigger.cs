/*
 * In play mode, builds a list of ConfigLaPaTrigger rows from the array loaded from
 * LaBaTrigger.xml. It hands that list to ConfigOneArmBandit's laPaTriggerList and also keeps a
 * reference in its own private field.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 拉霸转动表
/// </summary>
public class ConfigLaBaTrigger : ScriptableObject, INodeData<ConfigLaPaTrigger>, IConfigBaseData
{
    #region Xml 数据

    public ConfigLaPaTrigger[] _NodeList = null;
    public ConfigLaPaTrigger[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    private List<ConfigLaPaTrigger> laPaTriggerList;
    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/LaBa/LaBaTrigger.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {

        #region 游戏运行环境下，初始化运行数据            
        if (Application.isPlaying)
        {
            // The list is a fresh copy of the array's slots, so it no longer follows _NodeList; a
            // null _NodeList throws ArgumentNullException here.
            laPaTriggerList = new List<ConfigLaPaTrigger>(_NodeList);            
            //接管数据
            TeldeRia.Common.Manager.DataTableManager.Get<ConfigOneArmBandit>().laPaTriggerList = laPaTriggerList;
        }
        #endregion
    }
    #endregion
}
