/*
 * Loads freight route settings in two stages. Outside play mode InitConfigData parses the XML
 * through PreCacheXmlNodes into FreightConfigurationList, a serialized field, and clears the
 * array. In play mode it indexes that list by ID into FreightConfigurationDict, which the freight
 * random table reads to find a route's group IDs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
public class ConfigFreightConfiguration : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    public const string FreightConfigurationXml = "Config/huoyun/FreightConfiguration.xml";
    
    public Dictionary<int, FreightConfigurationItem> FreightConfigurationDict = new Dictionary<int, FreightConfigurationItem>();
    public List<FreightConfigurationItem> FreightConfigurationList = new List<FreightConfigurationItem>();

    #region INodeData

    public bool RuntimeInit { get { return true; } }

    public ConfigPublicItem[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML { get { return "Assets/assetsbundle/config/gameres/" + FreightConfigurationXml; } }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            PreCacheXmlNodes();
            _NodeList = null;
        }
        else
        {
            FreightConfigurationItem node = null;

            for (int index = 0; index < FreightConfigurationList.Count; index++)
            {
                node = FreightConfigurationList[index];

                FreightConfigurationDict[node.ID] = node;
            }
        }
    }

    public void PreCacheXmlNodes()
    {
        XElement xml = null;

        // In the Windows editor the file is read through GameXmlManager; every other platform uses
        // the game resource loader in GameGlobal.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            xml = GameXmlManager.GetGameXml(FreightConfigurationXml);
        }
        else
        {
            xml = GameGlobal.GetGameResXml(FreightConfigurationXml);
        }

        // A null document is only logged, and parsing goes on with it.
        if (null == xml)
        {
            Debug.LogError("null == FreightConfiguration.xml");
        }

        var freightElementList = GameGlobal.GetXElementList(xml, "Freight");

        for (var i = 0; i < freightElementList.Count; i++)
        {
            var node = new FreightConfigurationItem();

            node.ID = GameGlobal.GetXElementAttributeInt(freightElementList[i], "ID");

            node.GroupIdArr = GameGlobal.GetXElementAttributeIntArray(freightElementList[i], "GroupID", ",");

            // ReachAwardFour must contain a '|'. The text after the first '|' is split on '_', so
            // "x|101_5" gives ["101", "5"]; an empty or missing attribute makes index 1 throw
            // IndexOutOfRangeException.
            var reachAwardFour = GameGlobal.GetXElementAttributeStr(freightElementList[i], "ReachAwardFour", string.Empty).Split('|')[1];
            node.ReachAwardFourArr = reachAwardFour.Split('_');

            FreightConfigurationList.Add(node);
        }
    }

    #endregion
}

[Serializable]
public class FreightConfigurationItem
{
    public int ID;
    /// <summary>
    /// MinLevel and MaxLevel are not set by PreCacheXmlNodes and keep their default of 0.
    /// </summary>
    public int MinLevel;
    public int MaxLevel;
    public int[] GroupIdArr;
    public string[] ReachAwardFourArr;
}
