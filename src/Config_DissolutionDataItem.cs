/*
 * Maps an ID to two dissolution effect kinds, one near-death and one death. Each is stored as a
 * raw int for serialization and as a DissolutionEffectType value for use. The enum copies are
 * NonSerialized, so they are recomputed from the ints: by CopyFrom when reading XML, and by
 * InitConfigData during play. Outside play mode InitConfigData does nothing, and LoadXmlNodes
 * rebuilds _Dict from the XML file instead.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

#region 单个溶解系数连接表
[System.Serializable]
public class AE_DissolutionDataItem
{
    public int ID;
    public int NearDeathEffectType;
    /// <summary>
    /// Not serialized, so after the asset loads this holds the enum default until InitConfigData or
    /// CopyFrom sets it from the int.
    /// </summary>
    [System.NonSerialized]
    public DissolutionEffectType _NearDeathEffectType;
    public int DeathEffectType;
    [System.NonSerialized]
    public DissolutionEffectType _DeathEffectType;

    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        NearDeathEffectType = GameGlobal.GetXElementAttributeInt(xml, "NearDeathEffectType");
        // The cast does not check the value; an int with no matching enum member is carried
        // through unchanged.
        _NearDeathEffectType = (DissolutionEffectType)NearDeathEffectType;
        DeathEffectType = GameGlobal.GetXElementAttributeInt(xml, "DeathEffectType");
        _DeathEffectType = (DissolutionEffectType)DeathEffectType;
    }
}
#endregion

public class Config_AE_DissolutionDataItem : ScriptableObject, INodeData<AE_DissolutionDataItem>, IConfigBaseData
{
    public AE_DissolutionDataItem[] _NodeList;

    public AE_DissolutionDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_Dissolution.xml";

    public bool RuntimeInit { get { return true; } }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/" + NK_CONFIG_PATH; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        // Only runs during play, where the enum copies must be restored from the serialized ints
        // before rows are indexed.
        if (Application.isPlaying)
        {
            AE_DissolutionDataItem node = null;
            for (int i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                int id = node.ID;

                node._NearDeathEffectType = (DissolutionEffectType)node.NearDeathEffectType;
                node._DeathEffectType = (DissolutionEffectType)node.DeathEffectType;

                // Add rejects a repeated ID; the LoadXmlNodes path below overwrites instead.
                _Dict.Add(id, node);
            }
        }
    }

    public Dictionary<int, AE_DissolutionDataItem> _Dict = new Dictionary<int, AE_DissolutionDataItem>();
    public void LoadXmlNodes()
    {
        _Dict.Clear();
        XElement xml = GameGlobal.GetGameXml(NK_CONFIG_PATH);
        if (xml == null)
        {
            NKDebugTool.LogError("配置数据为空");
            return;
        }

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Item");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            NKDebugTool.LogError("配置数据为空");
            return;
        }

        AE_DissolutionDataItem dataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            dataItem = new AE_DissolutionDataItem();
            dataItem.CopyFrom(xmlNodeList[i]);
            // Indexer assignment lets a later row with the same ID replace an earlier one.
            _Dict[dataItem.ID] = dataItem;
        }
    }
}
