/*
 * Holds item merge recipes. In the editor, InitConfigData has each MergeItemNode split its
 * OrigGoodsIDs string into one or two ID arrays, which are serialized with the asset. At play time
 * it only indexes the nodes by ID, so the arrays come from the editor pass.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;

[Serializable]
public class MergeItemNode
{
    public int ID;
    public int NewGoodsID;
    public string OrigGoodsIDs;
    /// <summary>
    /// 第一个参与制作的道具ID集合
    /// </summary>
    public int[] OrigGoodsIDsList;
    /// <summary>
    /// 第二个参与制作的道具ID集合
    /// </summary>
    public int[] matGoodsId2;

    public void InitConfigItem()
    {
        // OrigGoodsIDs uses '|' to separate two material groups. For "1,2|3,4", the segment "1,2"
        // feeds OrigGoodsIDsList and "3,4" feeds matGoodsId2; any segment after a second '|' is
        // ignored. Without '|', matGoodsId2 keeps its previous value. A null OrigGoodsIDs throws.
        if (OrigGoodsIDs.Contains("|"))
        {
            string[] goodsStr = OrigGoodsIDs.Split('|');
            OrigGoodsIDsList = NKConvert.String2IntArray(goodsStr[0], ',');
            matGoodsId2 = NKConvert.String2IntArray(goodsStr[1], ',');
        }
        else
        {
            OrigGoodsIDsList = NKConvert.String2IntArray(OrigGoodsIDs, ',');
        }
    }
}

public class ConfigMerge : ScriptableObject, INodeData<MergeItemNode>, IConfigBaseData
{
    public MergeItemNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    private string NK_CONFIG_FILE = "Config/GoodsMergeItems.xml";

    public Dictionary<int, MergeItemNode> ConfigMergeDict = new Dictionary<int, MergeItemNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    #region INodeData

    public MergeItemNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/serverres/1/isolateres/config/GoodsMergeItems.xml"; }
    }

    public string PathAsset
    {
        get
        {
            return _pathAsset;
        }
        set
        {
            _pathAsset = value;
        }
    }

    public void InitConfigData()
    {
        MergeItemNode config = null;
        int key;
        if (Application.isPlaying)
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                config = _NodeList[i];
                key = config.ID;
                // A later duplicate ID replaces the earlier node, and the array is not released
                // afterwards.
                ConfigMergeDict[key] = config;
            }
        }
        else
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                config = _NodeList[i];
                key = config.ID;
                config.InitConfigItem();
            }
        }
        return;
    }

    #endregion
}
