/*
 * Keeps NodeValuetoprobality rows keyed by ID in Dict, and there are two ways to fill it. In play
 * mode, InitConfigData copies the serialized NodeList. Alternatively, the PreCacheXmlNodes
 * coroutine parses the "Value" elements of the XML file directly and pauses for a frame at
 * intervals. Both paths write through the dictionary indexer, so when IDs repeat the later row
 * wins. PreCacheXmlNodes returns at once when Dict already holds entries, so whichever path fills
 * it first decides the contents.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Collections;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Util;

/// <summary>
/// 定义配置数据的存储属性
/// </summary>
public class ConfigValuetoprobality : ScriptableObject, INodeData<NodeValuetoprobality>, IConfigBaseData
{
    public NodeValuetoprobality[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    //配置文件-----------------------------
    public string FileName = "valuetoprobality";
    /// <summary>
    /// Relative path passed to GameGlobal.GetGameResXml; PathXML holds the full asset path of the
    /// same file.
    /// </summary>
    public string PATH = "Config/Roleattribute/valuetoprobality.Xml";

    //属性声明------------------------------
    /// <summary>
    /// 检测是否要转换为Xml文件
    /// </summary>
    public bool RuntimeInit
    {
        get { return true; }
    }
    public Dictionary<int, NodeValuetoprobality> Dict = new Dictionary<int, NodeValuetoprobality>();

    #region INodesData

    public NodeValuetoprobality[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/valuetoprobality.Xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    /// <summary>
    /// A repeated ID is logged as an error but not skipped; the later row overwrites the earlier
    /// one.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            // 运行时逻辑
            NodeValuetoprobality item = null;
            int len = NodeList.Length;
            for (int i = 0; i < len; i++)
            {
                item = NodeList[i];
                int ID = item.ID;
                if (Dict.ContainsKey(ID))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + ID);
                }
                Dict[ID] = item;
            }
        }
    }

    #endregion

    #region PreCache All Data

    /// <summary>
    /// A coroutine: nothing loads until the caller iterates it, for example through StartCoroutine.
    /// </summary>
    public System.Collections.IEnumerator PreCacheXmlNodes()
    {
        // A non-empty Dict counts as already loaded, whether it was filled by this coroutine or by
        // InitConfigData.
        if (this.Dict.Count > 0)
        {
            yield break;
        }
        float timeStart = Time.realtimeSinceStartup;
        NKDebugTool.Log("Load Config " + FileName + " Start...");

        var xml = GameGlobal.GetGameResXml(this.PATH);
        // A missing file or a file without "Value" elements ends the coroutine silently. Dict
        // stays empty, so a later call tries again.
        if (xml == null) yield break;

        var xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (xmlNodeList == null || xmlNodeList.Count <= 0) yield break;

        NodeValuetoprobality node = null;
        
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            node = new NodeValuetoprobality();

            node.CopyFrom(xmlNodeList[i]);

            this.Dict[node.ID] = node;

            // The check is true at i = 0 as well. If LoadConfgRunCount were 50, 120 rows would
            // pause one frame after rows 0, 50 and 100.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
        // realtimeSinceStartup keeps advancing during the yielded frames, so the logged time
        // includes those waits.
        NKDebugTool.Log("Load Config " + FileName + " End, used: " + (Time.realtimeSinceStartup - timeStart) +", Item count=" + xmlNodeList.Count);


        // Dict.Count can be lower than the logged item count when rows share an ID.
        DebugTool.Error("Config {0} Loaded. Count={1}", FileName, this.Dict.Count);
    }

    #endregion
}
