/*
 * Loads the system task list as a Unity asset: in play mode InitConfigData indexes the serialized
 * SystemTasksListNode rows by ID into SystemTasksListXmlDic. Each node holds an ID, two TypeList
 * strings and an integer key, and can also fill itself from an XML element through CopyFrom.
 * Unlike the other configs here, PathXML points into the server resource folder rather than
 * gameres.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using TeldeRia.Common.Data;

public class ConfigSystemTasksList : ScriptableObject, INodeData<SystemTasksListNode>, IConfigBaseData
{
    private string SystemTasksList = "Config/SystemTasksList.xml";

    public Dictionary<int, SystemTasksListNode> SystemTasksListXmlDic = new Dictionary<int, SystemTasksListNode>();

    public SystemTasksListNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public SystemTasksListNode[] NodeList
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

    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/serverres/1/isolateres/config/SystemTasksList.xml";
        }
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

    public void InitConfigData()
    {
        // Outside play mode the method does nothing.
        if (Application.isPlaying)
        {
            SystemTasksListNode item = null;
            int index;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                item = _NodeList[i];
                index = item.ID;
                // A repeated ID is logged, and the later row overwrites the earlier one.
                if (SystemTasksListXmlDic.ContainsKey(index))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + index);
                }
                SystemTasksListXmlDic[index] = item;
            }
        }
    }
}

[Serializable]
public class SystemTasksListNode
{
    public int ID;
    public string TypeList1;
    public int TypeListKey1;
    public string TypeList2;

    /// <summary>
    /// Reads the four attributes by name through the GameGlobal helpers, replacing any values
    /// already set on this node.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "ID");
        TypeList1 = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "TypeList1");
        TypeListKey1 = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "TypeListKey1");
        TypeList2 = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "TypeList2");
    }
}
