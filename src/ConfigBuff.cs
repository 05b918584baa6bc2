/*
 * Keeps buff rows in a list and finds one by id with a linear scan. Rows come either from the
 * serialized _NodeList, which InitConfigData copies into the list outside play mode, or from
 * LoadBuffXmlNodes, which clears the list and rebuilds it from the buff elements of the XML file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// buff配置表
/// </summary>
public class ConfigBuff : ScriptableObject, INodeData<NodeBuff>, IConfigBaseData
{
    [SerializeField]
    public  NodeBuff[] _NodeList;
    public string NK_CONFIG_BUFF_FILE = "Config/buff.xml";
    public string NK_CONFIG_BUFF_FILE_BINARY = "Config/buff.txt";
    public  List<NodeBuff> BuffXmlNodeDict = new List<NodeBuff>();

    #region IConfigBaseData 成员

    public bool RuntimeInit
    {
        get
        {
            return false;
        }
    }

    public NodeBuff[] NodeList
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

    /// <summary>
    /// 原始路径
    /// </summary>
    public string PathXML
    {
        get
        {
            return "Assets/assetsbundle/config/XmlRes/gameres/Config/buff.xml";
        }
    }
    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// 保存配置
    /// </summary>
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
        if (!Application.isPlaying)
        {
            BuffXmlNodeDict = new List<NodeBuff>(_NodeList);
            // Clearing the array after the copy leaves BuffXmlNodeDict as the only holder of the
            // rows.
            _NodeList = null;
        }
    }
    #endregion

    /// <summary>
    /// 获取buff配置表信息
    /// </summary>
    /// <param name="buffID"></param>
    /// <returns></returns>
    public  NodeBuff GetNodeByID(int buffID)
    {
        NodeBuff node = null;
        // The loop does not stop at a match, so when ids repeat it returns the last row with that
        // id; when none matches, it returns null.
        foreach (NodeBuff _node in BuffXmlNodeDict)
        {
            if (_node.id == buffID)
            {
                node = _node;
            }
        }
        return node;
    }

    /// <summary>
    /// 加载xml文件
    /// </summary>
    public  void LoadBuffXmlNodes()
    {
        // Clearing first means a missing or empty file, both of which are logged, leaves the list
        // empty rather than holding old rows.
        BuffXmlNodeDict.Clear();
        XElement xml = GameXmlManager.GetXmlResXml(NK_CONFIG_BUFF_FILE);
        if (xml == null)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }
        List<XElement> xmlList = GameGlobal.GetXElementList(xml, "buff");
        if (xmlList == null || xmlList.Count <= 0)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }
        NodeBuff node = null;
        for (int i = 0; i < xmlList.Count; ++i)
        {
            node = new NodeBuff();
            node.CopyFrom(xmlList[i]);
            BuffXmlNodeDict.Add(node);
        }
    }
}
