/*
 * Indexes AttributeIntegralNode entries by ID for play-time lookup: InitConfigData, in play mode
 * only, walks the serialized NodeList and fills AttributeIntegralXmlDic, which Unity does not
 * serialize and so must be rebuilt each run.
 */
using System.Collections.Generic;
using TeldeRia;
using UnityEngine;

public class ConfigAttributeIntegral : ScriptableObject, INodeData<AttributeIntegralNode>, IConfigBaseData
{
    public bool RuntimeInit { get { return true; } }

    // List all of AttributeIntegralNode
    public AttributeIntegralNode[] _NodeList;
    public AttributeIntegralNode[] NodeList { get { return _NodeList; } set { _NodeList = value; } }


    // The XML file path
    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/AttributeIntegral.xml"; } }

    // The ScriptableObject asset file path
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset { get { return _pathAsset; } set { _pathAsset = value; } }


    // Initialize ScriptableObject
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            AttributeIntegralNode _node = null;
            int nKey;
            // NodeList must be set at this point; a null array would throw at Length.
            for (int i = 0, imax = NodeList.Length; i < imax; ++i)
            {
                _node = NodeList[i];
                nKey = _node.ID;
                // A duplicate ID is logged but still overwrites, so the last node with that key
                // wins.
                if (AttributeIntegralXmlDic.ContainsKey(nKey))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + nKey);
                }
                AttributeIntegralXmlDic[nKey] = _node;
            }
        }
    }

    public Dictionary<int, AttributeIntegralNode> AttributeIntegralXmlDic = new Dictionary<int, AttributeIntegralNode>();
}
