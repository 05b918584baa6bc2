/*
 * Stores the JunQINode rows from JunQi.Xml and, at play time, indexes them by ID in the public
 * dict for other code to look up. JunQINode is a plain serializable row of integer codes and two
 * strings, so Unity can save the array in the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common;

public class ConfigJunQi : ScriptableObject
    , INodeData<JunQINode>
    , IConfigBaseData
{
    #region Xml 数据
    public JunQINode[] _NodeList = null;
    public JunQINode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }

    /// <summary>
    /// JunQINode字典
    /// </summary>
    public Dictionary<int, JunQINode> dict = new Dictionary<int, JunQINode>();

    #endregion

    #region IConfigBaseData 接口定义
    [HideInInspector]
    public string _pathAsset;
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/JunQi.Xml"; } }

    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }

    public bool RuntimeInit { get { return true; } }

    public void InitConfigData()
    {
        #region 游戏运行环境下，初始化运行数据
        if (Application.isPlaying)
        {
            {
                JunQINode node = null;
                for (int i = 0; i < _NodeList.Length; i++)
                {
                    node = _NodeList[i];
                    int key = node.ID;
                    // Unlike Add, the indexer below replaces an earlier entry, so for a repeated
                    // ID the error is logged and the last node with that ID wins.
                    if (dict.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    dict[key] = node;
                }
            }

        }
        #endregion
    }
    #endregion
}

/// <summary>
/// Serializable lets arrays of JunQINode be stored in the ScriptableObject asset.
/// </summary>
[Serializable]
public class JunQINode
{
    public int ID;
    public int BodyCode;
    /// <summary>
    /// 图片ID
    /// </summary>
    public int PicCode;
    public int Lifev;
    public int CutLifeV;
    /// <summary>
    /// 模型资源名称
    /// </summary>
    public string ResName;
    public string Collide;
}
