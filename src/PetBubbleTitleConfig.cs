/*
 * Holds pet bubble title strings keyed by ID. In play mode InitConfigData copies each serialized
 * row into PetBubbleTitleDataItemDic and clears NodeList; in the editor it leaves the array for
 * the asset. GetPetBubbleTitleItemById then returns the row for an ID, or null when none exists.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

/// <summary>
/// 宠物称号数据表的结构体数据
/// </summary>
[Serializable]
public class PetBubbleTitleDataItem
{
    public int ID;
    //称号字符串
    public string Title;

    public PetBubbleTitleDataItem()
    { }
}

//宠物表提示
public class ConfigPetBubbleTitle : ScriptableObject, INodeData<PetBubbleTitleDataItem>, IConfigBaseData
{
    #region Scriptable的相关配置
    /// <summary>
    /// Serialized rows. They are read only by the play-mode InitConfigData, which releases the
    /// array.
    /// </summary>
    public PetBubbleTitleDataItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    #endregion

    #region INodeData成员
    public bool RuntimeInit { get { return true; } }

    public PetBubbleTitleDataItem[] NodeList
    {
        set { _NodeList = value; }
        get { return _NodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetBubbleTitle.Xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        PetBubbleTitleDataItem item = null;
        if (!Application.isPlaying)
        {
            return;
        }
        else
        {
            // NodeList must be non-null here; after the clear below, calling again throws
            // NullReferenceException.
            for (int i = 0; i < NodeList.Length; ++i)
            {
                item = NodeList[i];
                int id = item.ID;
                // A duplicate ID overwrites the earlier row without a log.
                PetBubbleTitleDataItemDic[id] = item;
            }
            NodeList = null;
        }
    }
    #endregion

    #region 本类的自定义属性
    public string NK_CONFIG_PETBUBBLE_FILE = "Config/Pet/PetBubbleTitle.Xml";

    //数据字典
    public Dictionary<int, PetBubbleTitleDataItem> PetBubbleTitleDataItemDic = new Dictionary<int, PetBubbleTitleDataItem>();
    #endregion

    #region 本地model的api

    /// <summary>
    /// 根据ID获取对应的item
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PetBubbleTitleDataItem GetPetBubbleTitleItemById(int id)
    {
        PetBubbleTitleDataItem node = null;
        // Checks the key first, so an unknown ID yields null instead of the KeyNotFoundException
        // the indexer would throw.
        if (PetBubbleTitleDataItemDic.ContainsKey(id))
        {
            node = PetBubbleTitleDataItemDic[id];
        }

        return node;
    }
    #endregion
}
