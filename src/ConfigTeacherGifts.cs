/*
 * Indexes graduation gifts by ID in SystemTasksListXmlDic. The index is built either from the
 * serialized NodeList in play mode or by a coroutine from the gifts XML. InitConfigData releases
 * NodeList after indexing, and the coroutine does nothing once the dictionary holds entries, so
 * whichever source runs first fills the table.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Util;

/// <summary>
/// 出师贺礼
/// </summary>
[Serializable]
public class TeacherGiftsNode
{
    public int ID;
    public int Type;
    public int GoodsLevel;
    public string Name;
    public int Picture;
    public string Describe;
    public int ConsumptionType;
    public int ConsumptionQuantity;
    public string ItemID;

    /// <summary>
    /// An absent integer attribute falls back to -1 and an absent string attribute to empty; ItemID
    /// stays a string.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1);
        GoodsLevel = GameGlobal.GetXElementAttributeInt(xml, "GoodsLevel", -1);
        Name = GameGlobal.GetXElementAttributeStr(xml, "Name", string.Empty);
        Picture = GameGlobal.GetXElementAttributeInt(xml, "Picture", -1);
        Describe = GameGlobal.GetXElementAttributeStr(xml, "Describe", string.Empty);
        ConsumptionType = GameGlobal.GetXElementAttributeInt(xml, "ConsumptionType", -1);
        ItemID = GameGlobal.GetXElementAttributeStr(xml, "ItemID", string.Empty);
        ConsumptionQuantity = GameGlobal.GetXElementAttributeInt(xml, "ConsumptionQuantity", -1);
    }
}

/// <summary>
/// 出师贺礼
/// </summary>
public class ConfigTeacherGifts : ScriptableObject, INodeData<TeacherGiftsNode>,IConfigBaseData
{
    /// <summary>
    /// Relative path handed to GetGameResXml; PathXML names the same file under the asset folder.
    /// </summary>
    private readonly string TeacherGifts = "Config/MasterApprentice/TeacherGifts.xml";
    public TeacherGiftsNode[] _NodeList;
    /// <summary>
    /// xml 解卸后信息
    /// </summary>
    public TeacherGiftsNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    public Dictionary<int, TeacherGiftsNode> SystemTasksListXmlDic = new Dictionary<int, TeacherGiftsNode>();
    public bool RuntimeInit
    {
        get { return true; }
    }
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/MasterApprentice/TeacherGifts.xml"; }
    }
    /// <summary>
    /// assets 信息
    /// </summary>
    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        set { _pathAsset = value; }
        get { return _pathAsset; }
    }
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            int id;
            TeacherGiftsNode item=null;
            for (int i = 0; i < NodeList.Length; i++)
            {
                item = NodeList[i];
                id = item.ID;
                if (SystemTasksListXmlDic.ContainsKey(id))
                {
                    // A repeated ID is logged and the later gift replaces the earlier one.
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                }
                SystemTasksListXmlDic[id] = item;
            }

            // Sets the array to null once it is indexed; from then on the gifts are reached
            // through the dictionary.
            NodeList = null;
        }
    }
    
    public IEnumerator PreCacheMasterApprenticeXmlNodes()
    {
        // Skips loading when InitConfigData or an earlier run has already filled the dictionary.
        if (SystemTasksListXmlDic.Count > 0)
            yield break;

        float startTime = Time.realtimeSinceStartup;
        XElement xml = GameGlobal.GetGameResXml(TeacherGifts);
        if (xml == null)
            yield break;

        // Reads every Gifts element. A missing file or an empty element list ends the coroutine
        // with the dictionary still empty.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Gifts");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        TeacherGiftsNode teacherGiftsNode = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            teacherGiftsNode = new TeacherGiftsNode();
            teacherGiftsNode.CopyFrom(xmlNodeList[i]);
            SystemTasksListXmlDic[teacherGiftsNode.ID] = teacherGiftsNode;
            // Yields after the first gift and then after every Helper.LoadConfgRunCount gifts.
            if (i % Helper.LoadConfgRunCount == 0)
                yield return null;
        }
    }
}
