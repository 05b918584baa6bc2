/*
 * Serialized rows of the fighting view table are indexed by ID into Dict when InitConfigData runs
 * in play mode; until then Dict stays empty.
 */
using System.Collections.Generic;
using UnityEngine;
public class ConfigFightingView : ScriptableObject, INodeData<NodeFightingView>, IConfigBaseData
{
    public NodeFightingView[] _NodeList;
    [HideInInspector]
    public string _pathAsset;

    public string FileName = "FightingView";
    public string PATH = "Config/Roleattribute/FightingView.Xml";

    public Dictionary<int, NodeFightingView> Dict = new Dictionary<int, NodeFightingView>();

    #region INodeData

    public bool RuntimeInit { get { return true; } }

    public NodeFightingView[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/FightingView.Xml"; }

    }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    /// <summary>
    /// Reads NodeList, so the serialized array must be set. A duplicate ID logs an error and the
    /// later row overwrites the earlier entry. Calling this twice leaves the same contents, because
    /// indexer assignment replaces rather than adds.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {


            NodeFightingView node = null;
            int key;
            for (int i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                key = node.ID;

                if (this.Dict.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                Dict[key] = node;
            }
        }
    }

    #endregion

}
