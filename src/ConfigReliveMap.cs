/*
 * Keeps relive-map records in a list and finds them by ID, dead-map code or relive-map code. In
 * play mode InitConfigData copies _NodeList into ReliveMapXmlNodeList and clears NodeList. Each
 * finder then scans that list linearly and returns the first match, or null.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;


public class ConfigReliveMap : UnityEngine.ScriptableObject, INodeData<NodeReliveMap>, IConfigBaseData
{
    public string NK_CONFIG_RELIVEMAP_FILE = "Config/ReliveMap.Xml";
    public NodeReliveMap[] _NodeList = null;

    public bool RuntimeInit { get { return true; } }
    public NodeReliveMap[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/ReliveMap.Xml"; } }
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            ReliveMapXmlNodeList = new List<NodeReliveMap>(_NodeList);

            NodeList = null;
        }
    }
    /// <summary>
    /// Starts empty, so every finder returns null until InitConfigData has run in play mode.
    /// </summary>
    public List<NodeReliveMap> ReliveMapXmlNodeList = new List<NodeReliveMap>();
    public NodeReliveMap GetReliveMapNodeByID(int val)
    {
        foreach (NodeReliveMap node in ReliveMapXmlNodeList)
        {
            if (node.ID == val)
            {
                return node;
            }
        }
        return null;
    }
    /// <summary>
    /// When several records share a DeadMapCode, the one earliest in the original array is
    /// returned.
    /// </summary>
    public NodeReliveMap GetReliveMapNodeByDeadMapCode(int val)
    {
        foreach (NodeReliveMap node in ReliveMapXmlNodeList)
        {
            if (node.DeadMapCode == val)
            {
                return node;
            }
        }
        return null;
    }
    /// <summary>
    /// Same first-match scan, keyed on ReliveMapCode.
    /// </summary>
    public NodeReliveMap GetReliveMapNodeByReliveMapCode(int val)
    {
        foreach (NodeReliveMap node in ReliveMapXmlNodeList)
        {
            if (node.ReliveMapCode == val)
            {
                return node;
            }
        }
        return null;
    }
}
