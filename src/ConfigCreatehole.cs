/*
 * Loads the gem-hole table and answers how many holes an equipment category may have. Each
 * CreateholeNode is filled from one XML element by CopyFrom. ConfigCreatehole indexes every row
 * twice, by ID and by Categoriy. Both dictionaries are filled either from the serialized NodeList
 * at runtime or by the AnalysisCreatehole coroutine. GetHoleCount reads Holelimit through the
 * category dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;

[System.Serializable]
public class CreateholeNode
{
    public int ID; //宝石孔位生存代表
    public int Categoriy; //部位
    public int Holelimit; //孔位上限总数
    /// <summary>
    /// Kept as raw attribute strings; nothing in this class parses them.
    /// </summary>
    public string QualityID0; //品质1-6抽孔概率
    public string QualityID1;
    public string QualityID2;
    public string QualityID3;
    public string QualityID4;
    public string QualityID5;
    /// <summary>
    /// Missing integer attributes become -1, and missing quality strings become string.Empty.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        Categoriy = GameGlobal.GetXElementAttributeInt(xml, "Categoriy", -1); ;
        Holelimit = GameGlobal.GetXElementAttributeInt(xml, "Holelimit", -1); ;
        QualityID0 = GameGlobal.GetXElementAttributeStr(xml, "QualityID0", string.Empty);
        QualityID1 = GameGlobal.GetXElementAttributeStr(xml, "QualityID1", string.Empty);
        QualityID2 = GameGlobal.GetXElementAttributeStr(xml, "QualityID2", string.Empty);
        QualityID3 = GameGlobal.GetXElementAttributeStr(xml, "QualityID3", string.Empty); ;
        QualityID4 = GameGlobal.GetXElementAttributeStr(xml, "QualityID4", string.Empty); ;
        QualityID5 = GameGlobal.GetXElementAttributeStr(xml, "QualityID5", string.Empty); ;
    }
}

public class ConfigCreatehole : ScriptableObject, INodeData<CreateholeNode>, IConfigBaseData
{
    public CreateholeNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_Createhole = "Config/GemHole/Createhole.xml";
    /// <summary>
    /// XMl 表数据
    /// </summary>
    public Dictionary<int, CreateholeNode> CreateholeXmlDic = new Dictionary<int, CreateholeNode>();

    /// <summary>
    /// Keyed by Categoriy. If several rows share a category, the last one read replaces the earlier
    /// ones without any log.
    /// </summary>
    public Dictionary<int, CreateholeNode> CreateholeDic = new Dictionary<int, CreateholeNode>();

    /// <summary>
    /// 是否能够刷新运行时数据
    /// </summary>
    public bool RuntimeInit
    {
        get { return true; }
    }
    /// <summary>
    /// 节点数据对象
    /// </summary>
    public CreateholeNode[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }
    /// <summary>
    /// 存储路径
    /// </summary>
    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/GemHole/Createhole.xml"; }
    }
    /// <summary>
    /// 获取当前路径.prefab路径
    /// </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }
    /// <summary>
    /// Runtime 和 Asset反序列化进来的方法
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)//运行时解析
        {
            CreateholeNode node = null;
            int key;
            for (int i = 0; i < NodeList.Length; i++)
            {
                node = NodeList[i];
                key = node.ID;
                // A duplicate ID is only logged. The indexer below still stores the later row over
                // the earlier one.
                if (CreateholeXmlDic.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                CreateholeXmlDic[key] = node;
                CreateholeDic[node.Categoriy] = node;
            }
        }
    }

    public IEnumerator PreCacheCreateholeXmlNodes()
    {
        // Yielding the inner IEnumerator makes a Unity coroutine run AnalysisCreatehole to
        // completion before this one ends.
        yield return AnalysisCreatehole();
    }

    IEnumerator AnalysisCreatehole()
    {
        //首次解析
        if (CreateholeXmlDic.Count > 0) yield break;
        float startTime = Time.realtimeSinceStartup;
        XElement xml = GameGlobal.GetGameResXml(NK_CONFIG_Createhole);
        if (null == xml) yield break;
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (null == xmlNodeList || xmlNodeList.Count <= 0) yield break;
        CreateholeNode createholeNode = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            createholeNode = new CreateholeNode();
            createholeNode.CopyFrom(xmlNodeList[i]);
            // Uses the indexer, so a repeated ID here overwrites silently rather than throwing.
            CreateholeXmlDic[createholeNode.ID] = createholeNode;
            CreateholeDic[createholeNode.Categoriy] = createholeNode;
            // Hands control back to Unity on row 0 and on every multiple of
            // Helper.LoadConfgRunCount, so a large table is spread over several frames.
            if (i % Helper.LoadConfgRunCount == 0) yield return null;
        }
    }

    /// <summary>
    /// 宝石孔
    /// </summary>
    /// <param name="catagoriyId"></param>
    public int GetHoleCount(int catagoriyId)
    {
        // Stays 0 for a category with no row.
        int holeCount = 0;
        CreateholeNode node = null;
        if (CreateholeDic.TryGetValue(catagoriyId, out node))
        {
            holeCount = node.Holelimit;
        }
        return holeCount;
    }
}
