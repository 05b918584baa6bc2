/*
 * Turns PK UI configuration rows into NodePKUIData objects and serves them by ID. In the editor,
 * InitConfigData builds one node for each child of the first item's "PKClass" entry, appends it to
 * the serialized datasList and drops NodeList. In play mode it copies datasList into the Datas
 * dictionary, which GetNode reads. Each node keeps its raw animation strings and also splits the
 * in-progress and end strings on ':' into lists. Index 0 of each list is an empty placeholder, so
 * index 1 holds the first name. SetNode fills the same fields from a ConfigPublicItem, and
 * CopyFrom fills them from an XElement.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

#region 公共Node(模块总Node)
[Serializable]
public class NodePKUIData : IConfigNode
{
    //名字
    public string Name;
    //备注
    public string Des;
    //进行中
    public string IngAnimationName;
    //结束时
    public string EndAnimation;
    //VSEnd
    public string VSEndAnimation;
    //VS
    public string VSAnimation;
    //提示语
    public string HintDes;

    /// <summary>
    /// Built by PraseIngAniamtion from IngAnimationName: element 0 is string.Empty and the
    /// ':'-separated names follow it.
    /// </summary>
    public List<string> IngAnimations;
    /// <summary>
    /// Same layout as IngAnimations, built from EndAnimation.
    /// </summary>
    public List<string> EndAnimations;

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        Name = configPublicItem["Name"];
        Des = configPublicItem["Des"];

        IngAnimationName = configPublicItem["IngAnimationName"];
        EndAnimation = configPublicItem["EndAnimation"];
        VSEndAnimation = configPublicItem["VSEndAnimation"];
        VSAnimation = configPublicItem["VSAnimation"];
        HintDes = configPublicItem["HintDes"];

        // Parsing reads the fields assigned just above, so it must stay after them; reassigning
        // those public fields later does not rebuild the lists.
        PraseEndAnimation(EndAnimation);
        PraseIngAniamtion(IngAnimationName);
    }

    public override void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        Des = GameGlobal.GetXElementAttributeStr(xml, "Des");

        IngAnimationName = GameGlobal.GetXElementAttributeStr(xml, "IngAnimationName");
        EndAnimation = GameGlobal.GetXElementAttributeStr(xml, "EndAnimation");
        VSEndAnimation = GameGlobal.GetXElementAttributeStr(xml, "VSEndAnimation");
        VSAnimation = GameGlobal.GetXElementAttributeStr(xml, "VSAnimation");
        HintDes = GameGlobal.GetXElementAttributeStr(xml, "HintDes");
        PraseEndAnimation(EndAnimation);
        PraseIngAniamtion(IngAnimationName);
    }

    public string GetIngAnimation(int index)
    {
        // Returns empty when the list is missing or the index is past the end. Example:
        // IngAnimationName "run:jump" gives ["", "run", "jump"]; index 2 returns "jump", index 3
        // returns string.Empty, and index 0 returns the placeholder.
        if(null == IngAnimations || index > IngAnimations.Count - 1)
        {
            return string.Empty;
        }
        return IngAnimations[index];
    }

    public string GetEndAnimation(int index)
    {
        if (null == EndAnimations || index > EndAnimations.Count - 1)
        {
            return string.Empty;
        }
        return EndAnimations[index];
    }

    void PraseIngAniamtion(string ingAnimations)
    {
        // A new list is made on every call, so reloading a node replaces the old entries instead
        // of appending to them.
        IngAnimations = new List<string>();
        //第一个填空字符串，不要去left与right
        IngAnimations.Add(string.Empty);
        // An empty source string still yields one element, so the list becomes ["", ""].
        IngAnimations.AddRange(ingAnimations.Split(':'));
    }

    void PraseEndAnimation(string endAnimations)
    {
        EndAnimations = new List<string>();
        //第一个填空字符串，不要去left与right
        EndAnimations.Add(string.Empty);
        EndAnimations.AddRange(endAnimations.Split(':'));
    }
}
#endregion
public class ConfigPKUIData : ScriptableObject, INodeData<ConfigPublicItem>,IConfigBaseData
{
    System.Xml.Linq.XElement RootXElement;
    public ConfigPublicItem[] _NodeList;

    string ConfigFileName = "Config/PKConfig/PKConfigUI.xml";

    //路径
    [HideInInspector]
    public string _pathAsset;

    //列表
    public List<NodePKUIData> datasList = new List<NodePKUIData>();
    //键值表
    Dictionary<int, NodePKUIData> Datas = new Dictionary<int, NodePKUIData>();

    public bool RuntimeInit { get { return true; } }
    /// <summary>
    /// Returns null when the ID is absent, which includes any call made before the play-mode
    /// InitConfigData has filled Datas.
    /// </summary>
    public NodePKUIData GetNode(int pkClassID)
    {
        NodePKUIData node = null;
        Datas.TryGetValue(pkClassID, out node);
        return node;
    }

    #region INodeData成员
    public ConfigPublicItem[] NodeList
    {
        set { _NodeList = value; }
        get { return _NodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/" + ConfigFileName; }
    }

    /// <summary>
    /// 设置或读取asset对象页面的路径
    /// </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        if (!Application.isPlaying)
        {
            ConfigPublicItem item = _NodeList[0];
            if (item == null)
                return;

            ConfigPublicItem itemXml;
            if (item.getItem("PKClass", out itemXml) && itemXml.isExistChild)
            {
                NodePKUIData node;
                ConfigPublicItem publicItem;
                for (int i = 0; i < itemXml.Child.Length; i++)
                {
                    publicItem = itemXml.Child[i];
                    node = new NodePKUIData();
                    node.SetNode(publicItem);
                    // This appends, so running InitConfigData again in the editor adds the same
                    // rows a second time.
                    datasList.Add(node);
                }
            }
            NodeList = null;
        }
        else
        {
            for (int i = 0; i < datasList.Count; i++)
            {
                // If two rows share an ID, the one later in datasList wins.
                Datas[datasList[i].ID] = datasList[i];
            }
        }
    }
    #endregion
}
