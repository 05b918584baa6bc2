/*
 * Holds the random-name table. Outside play mode InitConfigData copies the four columns of each
 * nameDataItem row into four parallel string lists and clears NodeList. In play mode it does
 * nothing, so the lists hold whatever the asset carries. GetRandomName joins a random entry of
 * lastNameList with a random entry of the male or female list.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ConfigRandomName : ScriptableObject, INodeData<nameDataItem>, IConfigBaseData
{
    public nameDataItem[] _NodeList;

    //文件路径
    string RandomNameFile = "Config/name.Xml";

    public List<string> lastNameList = new List<string>();
    public List<string> maleList = new List<string>();
    public List<string> femaleList = new List<string>();
    public List<string> surmaleList = new List<string>();

    [HideInInspector]
    public string _pathAsset;
    #region INodeData<nameDataItem> 成员

    public bool RuntimeInit
    {
        get
        {
            return false;
        }
    }

    public nameDataItem[] NodeList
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
        get { return "Assets/assetsbundle/config/gameres/Config/name.xml"; }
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
            nameDataItem nameData = null;
            for (int Index = 0; Index < NodeList.Length; Index++)
            {
                nameData = NodeList[Index];
                // Null rows are skipped for all four lists together, so the lists stay the same
                // length and aligned by row.
                if (nameData == null) { continue; }
                maleList.Add(nameData.nan);
                femaleList.Add(nameData.nv);
                surmaleList.Add(nameData.xing);
                lastNameList.Add(nameData.qianzhui);
            }
            NodeList = null;
        }
    }

    #endregion

    public string GetRandomName(int sex)
    {
        List<string> nameList = new List<string>();
        // 0 selects maleList; any other value, including a negative one, selects femaleList.
        if (sex == 0)
            nameList = maleList;
        else
            nameList = femaleList;
        string name = string.Empty;
        // Redraws until it finds a non-empty entry, so empty cells in the column are never used.
        // Random.Range with int bounds excludes the upper bound. Each list needs at least one
        // non-empty entry, or the loop never ends.
        while (name == string.Empty || name == null)
        {
            int i = Random.Range(0, lastNameList.Count);
            if (i < lastNameList.Count)
                name = lastNameList[i];

        }
        string sunName = string.Empty;
        while (sunName == string.Empty || sunName == null)
        {
            int i = Random.Range(0, nameList.Count);
            if (i < nameList.Count)
                sunName = nameList[i];
        }
        // No separator is put between the two parts.
        name = name + sunName;

        return name;
    }

    #region XML 节点
    private class NameEntry
    {
        public string lastName;
        public string maleName;
        public string femalName;
        public string surname;
    }
    #endregion
}
