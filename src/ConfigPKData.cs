/*
 * Builds PK logic nodes in two phases. Outside play mode, InitConfigData takes the first
 * ConfigPublicItem, finds its "BiPins" child and turns each of that child's children into a NodePK
 * in the serialized DatasLists, then clears NodeList. In play mode it links each node to its UI
 * node from ConfigPKUIData by type and indexes the nodes by ID in Datas. GetNode and GetAllDatas
 * depend on that second phase having run.
 */
using System.Collections.Generic;

using System.Xml.Linq;

using UnityEngine;

using TeldeRia.Common.Manager;



public class ConfigPKData : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    private string ConfigFileName = "Config/PKConfig/PkConfigLogic.xml";
    private Dictionary<int, NodePK> Datas = new Dictionary<int, NodePK>();
    private XElement RootXElement;
    public List<NodePK> DatasLists = new List<NodePK>();
    /// <summary>
    /// Returns null and logs an error when the ID is absent; Datas is empty until the play-mode
    /// branch of InitConfigData runs.
    /// </summary>
    public NodePK GetNode(int ID)
    {
        NodePK node = null;
        Datas.TryGetValue(ID, out node);
        if(node == null)
        {
            Debug.LogError("Can Not GetNode in PkConfigLogic:" + ID);
        }
        return node;
    }
    public Dictionary<int, NodePK> GetAllDatas()
    {
        return Datas;
    }
    public List<NodePK> GetAllDataList()
    {
        return DatasLists;
    }

    public ConfigPublicItem[] _NodeList;
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/PKConfig/PkConfigLogic.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    public bool RuntimeInit
    {
        get { return true; }
    }
    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            // The editor phase expects _NodeList to hold at least one element.
            ConfigPublicItem item = _NodeList[0];
            if(item == null)
            {
                return;
            }

            ConfigPublicItem data = null;
            if (item.getItem("BiPins", out data))
            {
                if(data.isExistChild)
                {
                    NodePK node = null;
                    foreach (ConfigPublicItem subData in data.Child)
                    {
                        node = new NodePK();
                        node.SetNode(subData);
                        // Appends to DatasLists without clearing it first.
                        DatasLists.Add(node);
                    }
                }
            }
            NodeList = null;
        }else
        {
            for (int i = 0; i < DatasLists.Count; i++)
            {
                // Looks up ConfigPKUIData for every node; when IDs repeat in Datas, the later node
                // replaces the earlier one.
                DatasLists[i].m_UINode = DataTableManager.Get<ConfigPKUIData>().GetNode(DatasLists[i].type);
                Datas[DatasLists[i].ID] = DatasLists[i];
            }
        }
    }
}
