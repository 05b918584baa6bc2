/*
 * Maps each scoring row to a FightingmarkEmun member parsed from its Name field, filling one
 * dictionary by either of two paths. InitConfigData indexes the serialized array in play mode,
 * while the coroutine PreCacheXmlNodes parses the XML file directly and spreads the work over
 * frames. PreCacheXmlNodes skips all work when the dictionary already holds entries, so if
 * InitConfigData filled it first the file is never read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Util;
using UnityEngine;
/// <summary>
/// 记分项的Config数据对象
/// </summary>
public class ConfigFightingmark : ScriptableObject, INodeData<FightingmarkNode>, IConfigBaseData
{
    #region 字段

    public FightingmarkNode[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_Fightingmark_FILE = "Config/Roleattribute/Fightingmark.Xml";

    public Dictionary<FightingmarkEmun, FightingmarkNode> FightingmarkXmlNodeDict = new Dictionary<FightingmarkEmun, FightingmarkNode>();

    #endregion 

    #region 公共方法

    #region INodeData 的实现

    public bool RuntimeInit { get { return true; } }

    public FightingmarkNode[] NodeList
    {
        get { return this._NodeList; }
        set { this._NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Roleattribute/Fightingmark.xml"; }
    }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    /// <summary>
    /// Enum.Parse throws ArgumentException when a Name matches no enum member, which stops the loop
    /// and leaves the remaining rows unindexed; duplicate names are logged and the later row wins.
    /// </summary>
    public void InitConfigData()
    {
        if (Application.isPlaying)
        {
            FightingmarkNode node = null;
            FightingmarkEmun key;
            for (int i = 0; i < this.NodeList.Length; i++)
            {
                node = this.NodeList[i];
                key = (FightingmarkEmun)System.Enum.Parse(typeof(FightingmarkEmun), node.Name);

                if (this.FightingmarkXmlNodeDict.ContainsKey(key))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + key);
                }
                this.FightingmarkXmlNodeDict[key] = node;
            }
        }
    }

    /// <summary>
    /// 异步加载Xml，缓存到内存中
    /// </summary>
    public IEnumerator PreCacheXmlNodes()
    {
        // A non-empty dictionary means the data already arrived by either path, so the coroutine
        // ends without reading the file.
        if (FightingmarkXmlNodeDict.Count > 0)
        {
            yield break;
        }

        float startTime = Time.realtimeSinceStartup;

        //PreCacheFightingmarkXmlNodes start...
        NKLog.Debug("PreCacheFightingmarkXmlNodes start...");

        XElement xml = GameGlobal.GetGameResXml(NK_CONFIG_Fightingmark_FILE);
        if (null == xml)
        {
            yield break;
        }

        // A missing file, or a file with no Value elements, ends the coroutine silently and leaves
        // the dictionary empty.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");
        if (null == xmlNodeList || xmlNodeList.Count <= 0)
        {
            yield break;
        }

        FightingmarkNode node = null;

        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            node = new FightingmarkNode();
            node.CopyFrom(xmlNodeList[i]);
            FightingmarkXmlNodeDict[(FightingmarkEmun)System.Enum.Parse(typeof(FightingmarkEmun), node.Name)] = node;
            
            // Yields a frame after each row whose index is a multiple of Helper.LoadConfgRunCount.
            // Index 0 always qualifies, so the first frame handles one row and each later frame
            // handles up to that many rows.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }

        NKLog.Debug("PreCacheFightingmarkXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", count=" + xmlNodeList.Count);

        DebugTool.Error("Config {0} Loaded. Count={1}", "Fightingmark", this.FightingmarkXmlNodeDict.Count);
    }

    #endregion

    #endregion 
}
