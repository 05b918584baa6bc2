/*
 * At play time, copies the LaBaGiftResource rows into a new list and hands that list to the
 * ConfigOneArmBandit table through DataTableManager. Outside play mode nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

/// <summary>
/// 拉霸五车礼物资源
/// </summary>
public class ConfigLaBaBigGiftResources : ScriptableObject, INodeData<LaBaGiftResource>, IConfigBaseData
{
    #region Xml 数据

    public LaBaGiftResource[] _NodeList = null;
    public LaBaGiftResource[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    private List<LaBaGiftResource> laBaBigGiftResourceList;
    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/LaBa/LaBaBigGiftResources.xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {

        #region 游戏运行环境下，初始化运行数据            
        if (Application.isPlaying)
        {
            // The List constructor copies the array's elements, so later changes to _NodeList
            // slots don't reach this list; a null _NodeList makes it throw ArgumentNullException.
            laBaBigGiftResourceList = new List<LaBaGiftResource>(_NodeList);
            //接管数据
            TeldeRia.Common.Manager.DataTableManager.Get<ConfigOneArmBandit>().laBaBigGiftResourceList = laBaBigGiftResourceList;
        }
        #endregion
    }
    #endregion
}
