/*
 * Turns the serialized occupation rows into a list. RuntimeInit is false here. InitConfigData acts
 * only outside play mode, where it moves the array into dataList, which GetDataList returns.
 */
using System.Collections.Generic;
using TeldeRia.Common;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 通过excel生成的文件
/// </summary>
public class ConfigOccupation : UnityEngine.ScriptableObject, INodeData<OccupationData>, IConfigBaseData
{
    private string fileName = "occupation.xml";
    public List<OccupationData> dataList = new List<OccupationData>();

    public OccupationData[] _NodeList;
    public OccupationData[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get { return false; }
    }

    public string PathXML
    {
        get
        {
            return
                "Assets/assetsbundle/config/gameres/" + "Config/occupation.xml";
        }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            // Copies the row references into a new list and drops the array. In play mode nothing
            // changes, so dataList holds whatever was stored with the asset.
            dataList = new List<OccupationData>(_NodeList);
            _NodeList = null;
        }
    }

    public List<OccupationData> GetDataList()
    {
        // Returns the live list, so edits by a caller are shared with every other user.
        return dataList;
    }
}

[System.Serializable]
public class OccupationData
{
    //转职到Id 
    public int ToOccupation;

    //转职商名称
    public string goodsname;
}
