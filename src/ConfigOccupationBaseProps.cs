/*
 * Indexes base property rows by occupation. In play mode, InitConfigData fills
 * OccupationBasePropsXmlNodeDict from NodeList. GetNodeByOccupation reads that dictionary and
 * returns null for an occupation with no row.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;



public class ConfigOccupationBaseProps : UnityEngine.ScriptableObject, INodeData<OccupationBasePropsNode>, IConfigBaseData
{
    public string NK_CONFIG_OCCUPATION_BASE_PROPS_FILE = "Config/OccupationBaseProps.xml";
    public Dictionary<int, OccupationBasePropsNode> OccupationBasePropsXmlNodeDict = new Dictionary<int, OccupationBasePropsNode>();

    public OccupationBasePropsNode[] _NodeList;
    public OccupationBasePropsNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get { return true; }
    }

    public string PathXML
    {
        get
        {
            // Resolves under Config/Player, not to the Config/OccupationBaseProps.xml held in
            // NK_CONFIG_OCCUPATION_BASE_PROPS_FILE.
            return
                "Assets/assetsbundle/config/gameres/" + "Config/Player/OccupationBaseProps.xml";
        }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        OccupationBasePropsNode item = null;

        if (Application.isPlaying)
        {
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                // Keyed by Occupation rather than by a row ID. Two rows for the same occupation
                // are logged, and the later one wins.
                int key = item.Occupation;
                if (OccupationBasePropsXmlNodeDict.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                OccupationBasePropsXmlNodeDict[key] = item;
            }
        }
    }

    public OccupationBasePropsNode GetNodeByOccupation(int Occupation)
    {
        OccupationBasePropsNode node;
        if (OccupationBasePropsXmlNodeDict.TryGetValue(Occupation, out node))
        {
            return node;
        }
        return null;
    }
}
