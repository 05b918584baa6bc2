/*
 * Indexes master-apprentice tuning rows by ID at play time and then releases the serialized array.
 * ConfigMasterApprenticeShop.GetMasterApprenticeValueById reads MasterApprenticeXmlDic, so this
 * config must be initialized in play mode before that call.
 */
using System.Collections.Generic;
using TeldeRia.Util;
using UnityEngine;
using DG.Tweening;


/// <summary>
/// 师徒配置档
/// </summary>
public class ConfigMasterApprentice : ScriptableObject, INodeData<MasterApprenticeNode>, IConfigBaseData
{
    public MasterApprenticeNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public Dictionary<int, MasterApprenticeNode> MasterApprenticeXmlDic = new Dictionary<int, MasterApprenticeNode>();

    public bool RuntimeInit
    {
        get { return true; }
    }

    #region  INodeData

    public MasterApprenticeNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/MasterApprentice/MasterApprentice.xml"; }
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
        if (Application.isPlaying)
        {
            MasterApprenticeNode node = null;
            int key;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                key = node.ID;
                // A duplicate ID is logged, and the later row replaces the earlier one.
                if (MasterApprenticeXmlDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                MasterApprenticeXmlDic[key] = node;
            }
            NodeList = null;
        }
    }
    #endregion
}
