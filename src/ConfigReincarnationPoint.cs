/*
 * Indexes reincarnation-point records by ZhuanShengLevel at play time. InitConfigData walks
 * NodeList, stores each node in Dict under its level, then clears NodeList, leaving Dict as the
 * only lookup. Outside play mode it returns with Dict empty.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;

public class ConfigReincarnationPoint : UnityEngine.ScriptableObject, INodeData<NodeReincarnationPoint>, IConfigBaseData
{
    public string FileName = "ReincarnationPoint";
    public string PATH = "Config/Player/ReincarnationPoint.Xml";
    /// <summary>
    /// Keyed by ZhuanShengLevel, not by any ID field; empty until InitConfigData runs in play mode.
    /// </summary>
    public Dictionary<int, NodeReincarnationPoint> Dict = new Dictionary<int, NodeReincarnationPoint>();

    public NodeReincarnationPoint[] _NodeList = null;




    // INodeData chufashuju
    public bool RuntimeInit
    {
        get { return true; }

    }

    public NodeReincarnationPoint[] NodeList
    {
        get
        {
            return _NodeList;


        }
        set
        {
            _NodeList = value;
        }

    }
    // INodeData chufashuju end
    
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/Player/ReincarnationPoint.Xml";
        }
    }
    [HideInInspector]
    public string _pathAsset;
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
        if (!Application.isPlaying)
        {
            return;
        }

        NodeReincarnationPoint node = null; ;
        int key;
        for (int i = 0; i < NodeList.Length; i++)
        {
            node = NodeList[i];
            key = node.ZhuanShengLevel;
            
            // A repeated level only logs an error, and the indexer assignment below then
            // overwrites. With levels 3, 5, 3, the last level-3 node wins.
            if (Dict.ContainsKey(key))
            {
                NKDebugTool.LogError("存在相同键值，key:" + key);
            }
            Dict[key] = node;
            
        }
      
        NodeList = null;
    }
}
