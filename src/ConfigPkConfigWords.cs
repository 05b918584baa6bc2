/*
 * Holds the PK words table as an asset of NodeBuffWords rows. In play mode InitConfigData copies
 * the rows into BuffXmlNodeDict, which is a List despite its name, and clears NodeList;
 * GetNodeByID then scans that list for a matching ID.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;

public class ConfigPkConfigWords : ScriptableObject, INodeData<NodeBuffWords>, IConfigBaseData
{
    public NodeBuffWords[] _NodeList;

    //文件路径
    public string NK_CONFIG_BUFF_FILE = "Config/PKConfig/PkConfigWords.xml";

    public List<NodeBuffWords> BuffXmlNodeDict = new List<NodeBuffWords>();

    #region INodeData<NodeBuffWords> 成员

    public bool RuntimeInit
    {
        get
        {
            return false;
        }
    }

    public NodeBuffWords[] NodeList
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
        get
        { return "Assets/assetsbundle/config/gameres/Config/PKConfig/PkConfigWords.xml"; }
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
    #endregion

    #region IScriptableObjectData 成员

    public void InitConfigData()
    {
        if (!Application.isPlaying)
            return;
        // The list is built from the array before NodeList is cleared, so it keeps the rows in
        // their original order.
        BuffXmlNodeDict = new List<NodeBuffWords>(this._NodeList);
        NodeList = null;
    }

    #endregion

    /// <summary>
    /// 根据ID获取BUFF配置表
    /// </summary>
    public NodeBuffWords GetNodeByID(int buffID)
    {
        // Walks every entry without stopping at the first hit, so with repeated IDs the last
        // matching row is returned. It returns null when no row has buffID.
        NodeBuffWords Node = null;
        foreach (NodeBuffWords item in BuffXmlNodeDict)
        {
            if (item.ID == buffID)
            { Node = item; }
        }
        return Node;
    }


}
