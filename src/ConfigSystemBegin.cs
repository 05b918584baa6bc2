/*
 * Defines two config types. SystemUnlockDataItem is one unlock row: CopyFrom fills its fields from
 * XML attributes and then, like InitConfigItem, splits the Pic string into a per-occupation icon
 * map. ConfigSystemBegin is a Unity asset. In play mode its InitConfigData indexes the serialized
 * SystemBeginItem array by ID and by Name, so that IsOpenSystemByName can compare the role's level
 * against a row's NeedLevel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;

[Serializable]
public class SystemUnlockDataItem
{
    public int ID;
    public string Name;
    public int NeedLevel;
    public int NeedTaskId;
    public int Param;
    public int types;
    public string btn;
    public string FlyPlace;
    public int place;
    public int IsShow;
    public string Pic;
    public string Atlas;
    public string Title;
    public string Music;

    /// <summary>
    /// Not saved with the asset, so it starts empty after loading and is filled only by
    /// InitConfigItem or CopyFrom.
    /// </summary>
    [NonSerialized]
    public Dictionary<int, string> Icons = new Dictionary<int, string>();

    /// <summary>
    /// Pic is read as entries separated by ';', each of the form occupation,icon. Occupation 99
    /// assigns the icon to keys 0 through 4. For example, '99,a' maps keys 0 to 4 to 'a', and
    /// '1,a;2,b' maps 1 to 'a' and 2 to 'b'.
    /// </summary>
    public void InitConfigItem()
    {
        string[] str = Pic.Split(';');
        foreach (string s in str)
        {
            string[] param = s.Split(',');
            // An entry without a comma ends the whole parse rather than skipping that entry. So in
            // '1,a;;2,b' only key 1 is mapped, and a trailing ';' ends it after the last real
            // entry.
            if (param.Length < 2)
            {
                return;
            }
            // int.Parse throws on a non-numeric occupation. Dictionary.Add throws on a key already
            // present, so a repeated occupation, a 0 to 4 alongside 99, or a second call on the
            // same item raises an exception.
            int occup = int.Parse(param[0]);
            if (occup == 99)
            {
                Icons.Add(0, param[1]);
                Icons.Add(1, param[1]);
                Icons.Add(2, param[1]);
                Icons.Add(3, param[1]);
                Icons.Add(4, param[1]);
            }
            else
            {
                Icons.Add(occup, param[1]);
            }
        }
    }

    public void CopyFrom(XElement xml)
    {
        ID = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "ID");
        Name = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "Name");
        NeedLevel = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "NeedLevel");
        NeedTaskId = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "NeedTaskId");
        Param = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "Param");
        types = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "types");
        btn = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "btn");
        FlyPlace = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "FlyPlace");
        place = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "place");
        IsShow = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xml, "IsShow");
        Pic = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "Pic");
        Atlas = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "Atlas");
        Title = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "Title");
        Music = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeStr(xml, "Music");
        // Same Pic parsing as InitConfigItem, applied to the attribute just read; calling
        // InitConfigItem afterwards would add the same keys again and throw.
        string[] str = Pic.Split(';');
        foreach (string s in str)
        {
            string[] param = s.Split(',');
            if (param.Length < 2)
            {
                return;
            }
            int occup = int.Parse(param[0]);
            if (occup == 99)
            {
                Icons.Add(0, param[1]);
                Icons.Add(1, param[1]);
                Icons.Add(2, param[1]);
                Icons.Add(3, param[1]);
                Icons.Add(4, param[1]);
            }
            else
            {
                Icons.Add(occup, param[1]);
            }
        }
        return;
    }
}

public class ConfigSystemBegin : ScriptableObject, INodeData<SystemBeginItem>, IConfigBaseData
{
    public Dictionary<int, SystemBeginItem> systemDict = new Dictionary<int, SystemBeginItem>();
    public List<SystemBeginItem> systemList = new List<SystemBeginItem>();
    public Dictionary<string, SystemBeginItem> systemNameDict = new Dictionary<string, SystemBeginItem>();

    public SystemBeginItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public SystemBeginItem[] NodeList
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
            return "Assets/assetsbundle/config/gameres/Config/SystemBegin.xml";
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
        if (Application.isPlaying)
        {
            // systemList keeps the array order, while the two dictionaries give lookup by ID and
            // by Name.
            systemList = new List<SystemBeginItem>(_NodeList);
            SystemBeginItem systemItem = null;
            int index;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                systemItem = _NodeList[i];
                index = systemItem.ID;
                // A duplicate ID is logged, but the later row still replaces the earlier one; a
                // duplicate Name is replaced without a log.
                if (systemDict.ContainsKey(index))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + index);
                }
                systemDict[index] = systemItem;
                systemNameDict[systemItem.Name] = systemItem;
            }
        }
    }

    /// <summary>
    /// Returns false for a name not in the table; otherwise true once the role's Level reaches
    /// NeedLevel. For example, Level 20 with NeedLevel 20 is open, and Level 19 is not.
    /// </summary>
    public bool IsOpenSystemByName(string name)
    {
        bool isOpen = false;

        SystemBeginItem sysbegin = null;
        if (systemNameDict.TryGetValue(name, out sysbegin))
        {
            isOpen = GameGlobal.Data.roleData.Level >= sysbegin.NeedLevel;
        }
        return isOpen;
    }
}
