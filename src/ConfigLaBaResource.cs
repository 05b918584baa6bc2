/*
 * When the game is playing, copies the LaBaResource rows into a local list and passes it to
 * ConfigOneArmBandit as laBaResourceList. Unlike the other LaBa tables, it keeps no list of its
 * own.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 拉霸资源表
/// </summary>
public class ConfigLaBaResource : ScriptableObject, INodeData<LaBaResource>, IConfigBaseData
{
    #region Xml 数据

    public LaBaResource[] _NodeList = null;
    public LaBaResource[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    private List<LaBaResource> laBaResourceList;
    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/LaBa/Resources.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {

        #region 游戏运行环境下，初始化运行数据
        if (Application.isPlaying)
        {
            // A null _NodeList makes the List constructor throw ArgumentNullException; an empty
            // array gives an empty list.
            List<LaBaResource> list = new List<LaBaResource>(_NodeList);
            //接管数据
            TeldeRia.Common.Manager.DataTableManager.Get<ConfigOneArmBandit>().laBaResourceList = list;
        }
        #endregion
    }
    #endregion
}
