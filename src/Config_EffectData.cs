/*
 * Describes effect rows, each with an asset path, timing, parent node and position, rotation and
 * scale groups, and keeps them in a ScriptableObject table indexed by ID. The IsAttach text is
 * turned into the NonSerialized bool _IsAttach, which is true only for the exact string "1".
 * CopyFrom does this when reading XML. InitConfigData does it for the serialized array, during
 * play only. LoadXmlNodes rebuilds _Dict from the XML file.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using UnityEngine;

#region 单个特效连接表

[System.Serializable]
public class AE_EffectDataItem
{
    /// <summary>
    /// 特效控制表ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 播放特效的时间点
    /// </summary>
    public int StartTime;
    /// <summary>
    /// 特效播放的结束时间点
    /// </summary>
    public int EndTime;
    /// <summary>
    /// 特效文件所在的位置
    /// </summary>
    public string Path;
    /// <summary>
    /// 回收延迟时间
    /// </summary>
    public float RecycleTime;
    /// <summary>
    /// 根据父物体节点挂载
    /// </summary>
    public string Parent;
    /// <summary>
    /// 位置的设置
    /// </summary>
    public int[] Position;
    /// <summary>
    /// 方向的设置
    /// </summary>
    public int[] Rotation;
    /// <summary>
    /// 大小的设置
    /// </summary>
    public int[] Scale;
    /// <summary>
    /// 添加的时候是否为父类的节点
    /// </summary>
    public string IsAttach;
    /// <summary>
    /// Not serialized, so it reads false after the asset loads until InitConfigData or CopyFrom
    /// derives it from IsAttach.
    /// </summary>
    [System.NonSerialized]
    public bool _IsAttach;

    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        StartTime = GameGlobal.GetXElementAttributeInt(xml, "StartTime");
        EndTime = GameGlobal.GetXElementAttributeInt(xml, "EndTime");
        Path = GameGlobal.GetXElementAttributeStr(xml, "Path");
        RecycleTime = GameGlobal.GetXElementAttributeFloat(xml, "RecycleTime");
        Parent = GameGlobal.GetXElementAttributeStr(xml, "Parent");
        // The three int groups come from GameGlobal.StrToIntGroup, given the row, its parent
        // element's XML text and the attribute name. xml.Parent is dereferenced, so the row must
        // sit inside a parent element.
        Position = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "Position");
        Rotation = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "Rotation");
        Scale = GameGlobal.StrToIntGroup(xml, xml.Parent.ToString(), "Scale");
        IsAttach = GameGlobal.GetXElementAttributeStr(xml, "IsAttach");
        // Only the exact text "1" counts as attached; "true", "0" or an empty value all give
        // false.
        if (IsAttach == "1")
        {
            _IsAttach = true;
        }
        else
        {
            _IsAttach = false;
        }
    }
}

#endregion

public class Config_AE_EffectDataItem : ScriptableObject, INodeData<AE_EffectDataItem>, IConfigBaseData
{
    public AE_EffectDataItem[] _NodeList;

    public AE_EffectDataItem[] NodeList { get { return _NodeList; } set { _NodeList = value; } }
    [HideInInspector]
    public string _pathAsset;
    public string NK_CONFIG_PATH = "Config/AnimationEffect/AE_Effect.xml";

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
        // Outside play mode nothing is done; during play each row gets _IsAttach restored and is
        // indexed by ID.
        if (Application.isPlaying)
        {
            AE_EffectDataItem node = null;
            for (int i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                int id = node.ID;
                if (node.IsAttach == "1")
                {
                    node._IsAttach = true;
                }
                else
                {
                    node._IsAttach = false;
                }

                // Add rejects a repeated ID, unlike the indexer in LoadXmlNodes.
                _Dict.Add(id, node);
            }
        }
    }

    public Dictionary<int, AE_EffectDataItem> _Dict = new Dictionary<int, AE_EffectDataItem>();
    public void LoadXmlNodes()
    {
        // Clearing first means a reload drops old rows; on either early return the dictionary
        // stays empty.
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

        AE_EffectDataItem dataItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            dataItem = new AE_EffectDataItem();
            dataItem.CopyFrom(xmlNodeList[i]);
            _Dict[dataItem.ID] = dataItem;
        }
    }
}
