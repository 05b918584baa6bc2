/*
 * Holds the polish-name table. Unlike the other tables, it fills PolishNameNodes straight from the
 * XML through GameGlobal.GetGameResXml rather than from NodeList. InitConfigData does this only
 * outside play mode and then drops the ConfigPublicItem array; in play mode it does nothing, and
 * the list holds whatever the asset already carries. GetAffixName picks an affix name from that
 * list by quality and entry count.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common.Data;

[System.Serializable]
public class PolishNameNode
{
    public int ID;
    public int Classification;
    public int TypeID;
    public int[] QualityID;
    public int EntryNumber;
    public string AffixName;
    public string BroadcastSystem;
}

public class ConfigPolishName : ScriptableObject , INodeData<ConfigPublicItem>, IConfigBaseData
{
    public string CONFIG_FILE = "Config/SuccinctEquipment/PolishName.xml";
    public ConfigPublicItem[] _NodeList;
    [HideInInspector]
    public string _pathAsset;

    public List<PolishNameNode> PolishNameNodes = new List<PolishNameNode>();

    #region INodeData
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    #endregion

    #region File
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/gameres/Config/SuccinctEquipment/PolishName.xml";
        }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    public bool RuntimeInit
    {
        get { return false; }
    }
    #endregion

    public void PreCacheXmlNodes()
    {
        // Returns early once the list has entries, so repeated calls do not add the rows twice. A
        // missing file or an XML with no Value elements also leaves the list empty.
        if (PolishNameNodes.Count > 0)
        {
            return;
        }

        XElement rootXElement = GameGlobal.GetGameResXml(CONFIG_FILE);

        if (rootXElement == null)
        {
            return;
        }

        List<XElement> list = GameGlobal.GetXElementList(rootXElement, "Value");
        if (list == null || list.Count <= 0)
        {
            return;
        }

        PolishNameNode node = null;
        for (int i = 0; i < list.Count; i++)
        {
            node = new  PolishNameNode();
            SetValue(node, list[i]);
            PolishNameNodes.Add(node);
        }
    }

    public static void SetValue(PolishNameNode node, XElement xml)
    {
        // Integer readers get -1 as their third argument and string readers get string.Empty.
        // QualityID is read as an int array with "*" passed to the reader.
        node.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        node.Classification = GameGlobal.GetXElementAttributeInt(xml, "Classification", -1);
        node.TypeID = GameGlobal.GetXElementAttributeInt(xml, "TypeID", -1);
        node.QualityID = GameGlobal.GetXElementAttributeIntArray(xml, "QualityID", "*");
        node.EntryNumber = GameGlobal.GetXElementAttributeInt(xml, "EntryNumber", -1);
        node.AffixName = GameGlobal.GetXElementAttributeStr(xml, "AffixName", string.Empty);
        node.BroadcastSystem = GameGlobal.GetXElementAttributeStr(xml, "BroadcastSystem", string.Empty);
    }

    public string GetAffixName(int qualityID, int entryNum)
    {
        string affixName = string.Empty;
        // Rows with a null AffixName or one shorter than two characters are skipped, as are rows
        // whose QualityID lacks qualityID. Every remaining row with EntryNumber <= entryNum
        // overwrites the result, so the last such row in list order wins, not the one with the
        // highest EntryNumber. Example: matching rows with EntryNumber 2 then 4 give the second
        // row's name for entryNum 5 and the first row's for entryNum 3.
        for (int i = 0; i < PolishNameNodes.Count; i++)
        {
            PolishNameNode node = PolishNameNodes[i];
            if (node.AffixName == null || node.AffixName.Length < 2)
            {
                continue;
            }
            if (node.QualityID == null || Array.IndexOf(node.QualityID, qualityID) == -1)
            {
                continue;
            }
            if (entryNum >= node.EntryNumber)
            {
                affixName = node.AffixName;
            }
        }

        // Returns string.Empty when no row qualifies.
        return affixName;
    }

    #region IConfigBaseData
    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            PreCacheXmlNodes();
            _NodeList = null;
        }
    }
    #endregion
}
