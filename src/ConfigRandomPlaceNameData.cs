/*
 * Holds the random place-name table. At play time InitConfigData indexes the NodeRandomPlaceName
 * rows by ID in Datas and clears NodeList. GetRandomPlaceName then picks one name among the rows
 * whose level the current role has reached.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;

[System.Serializable]
public class NodeRandomPlaceName
{
    public int ID;
    public string Name;
    public int LevelMin;
}

public class ConfigRandomPlaceNameData : ScriptableObject, INodeData<NodeRandomPlaceName>, IConfigBaseData
{
    private XElement RootXElement;
    public NodeRandomPlaceName[] _NodeList;
    [HideInInspector]
    public string _pathAsset;

    private string ConfigFileName = "Config/PlaceName/PKSpecial.xml";
    private Dictionary<int, NodeRandomPlaceName> Datas = new Dictionary<int, NodeRandomPlaceName>();

    private List<string> PalaceNames = new List<string>();

    #region INodeData<NodeRandomPlaceName> 成员

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public NodeRandomPlaceName[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    #endregion

    #region file
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/PlaceName/PKSpecial.xml"; }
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
    #endregion

    #region IScriptableObjectData 成员

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
           return;
        }
        NodeRandomPlaceName Item = null;
        for (int i = 0; i < NodeList.Length; i++)
        {
            Item = NodeList[i];
            int key = Item.ID;
            // A repeated ID is logged as an error, and the later row still replaces the earlier
            // one.
            if (Datas.ContainsKey(key))
            {
                NKDebugTool.LogError("存在相同键值，key:" + key);
            }
            Datas[key] = Item;
        }
        NodeList = null;
    }
    #endregion
    /// <summary>
    /// 生成按等级范围过滤后的随机名字
    /// </summary>
    public string GetRandomPlaceName()
    {
        // The candidate list is rebuilt on every call, so a change in level shows up at once.
        FilterPlaceName();
        if (PalaceNames.Count <= 0)
        {
            return string.Empty;
        }
        // Random.Range with int bounds excludes the upper bound, so rand is always a valid index,
        // and an empty candidate list has already returned string.Empty.
        int rand = Random.Range(0, PalaceNames.Count);
        return PalaceNames[rand];
    }

    public void FilterPlaceName()
    {
        PalaceNames.Clear();
        foreach(NodeRandomPlaceName item in Datas.Values)
        {
            // A row qualifies when LevelMin is at or below the role level; for example, LevelMin
            // 20 qualifies at level 20. roleData must be set, since it is read here without a null
            // check.
            if(item.LevelMin <= GameGlobal.Data.roleData.Level)
            {
                PalaceNames.Add(item.Name);
            }
        }
    }
}
