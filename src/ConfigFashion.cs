using System;
using System.Collections.Generic;
using UnityEngine;
/**
 *时装
 */
public class ConfigFashion : ScriptableObject, INodeData<NodeFashionData>, IConfigBaseData
{
    public NodeFashionData[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    string fileName = "Fashion.xml";
    private List<NodeFashionData> Datas = new List<NodeFashionData>();
    #region INodeData

    public bool RuntimeInit { get { return true; } }

    public NodeFashionData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/Config/Fashion.xml"; } }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            // Guards against a second call appending the rows again. Because NodeList is then set
            // to null, calling this again after the first run returns once the array is gone.
            if (_NodeList == null || Datas.Count == _NodeList.Length) { return; }
            NodeFashionData node = null;

            for (int i = 0; i < _NodeList.Length; ++i)
            {
                Datas.Add(_NodeList[i]);
            }
            // The array is dropped after copying, so from here on getDatas() is the only source of
            // rows.
            NodeList = null;
        }
    }
    /// <summary>
    /// Returns the live list, so any change a caller makes to it is seen by every other caller.
    /// </summary>
    public List<NodeFashionData> getDatas()
    {
        return Datas;
    }

    #endregion
}

[Serializable]
public class NodeFashionData
{
    public int ID;
    public string Tab;
    public string Name;
    public int Goods;
    public int Type;
    public int Time;
}
