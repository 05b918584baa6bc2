/*
 * Groups base property rows by QualityID so that a quality and an equipment level can be mapped to
 * one row. The groups are filled either by InitConfigData in play mode, from the serialized
 * _NodeList, or by the PreCacheXmlNodes coroutine. That coroutine parses the XML file directly,
 * yields every few rows, and skips loading when any group already exists. GetBasePropertyXmlNode
 * returns the first row in a quality's list whose level range contains the level. CanBaseProperty
 * looks the item up through ConfigGoods and checks whether its quality has any group.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;


public class ConfigBaseProperty : ScriptableObject, INodeData<BasePropertyConfigNode>, IConfigBaseData
{
    [SerializeField]
    public BasePropertyConfigNode[] _NodeList;
    string NK_CONFIG_ACTION_FILE = "Config/BasePropertyConfig/BasePropertyConfig.xml";

    /// <summary>
    /// Maps QualityID to its rows in load order. The order matters because the lookup returns the
    /// first row whose range matches.
    /// </summary>
    private Dictionary<int, List<BasePropertyConfigNode>> configNodes = new Dictionary<int, List<BasePropertyConfigNode>>();

    #region IConfigBaseData 成员

    public bool RuntimeInit
    {
        get
        {
            return true;
        }
    }

    public BasePropertyConfigNode[] NodeList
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
            return "Assets/assetsbundle/config/gameres/Config/BasePropertyConfig/BasePropertyConfig.xml";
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
        // Outside play mode this builds nothing, so the lookups find only groups made by the
        // precache coroutine.
        if (Application.isPlaying)
        {
            BasePropertyConfigNode node = null;
            for (int i = 0; i < _NodeList.Length; i++)
            {
                node = _NodeList[i];
                // Rows whose ID is not positive or whose QualityID is negative are skipped here but
                // not in PreCacheBase; quality 0 is the plain one.
                if (node.ID > 0 && node.QualityID >= 0)
                {
                    List<BasePropertyConfigNode> templst = null;
                    if (configNodes.TryGetValue(node.QualityID, out templst))
                    {
                        templst.Add(node);
                    }
                    else
                    {
                        templst = new List<BasePropertyConfigNode>();
                        templst.Add(node);
                        configNodes.Add(node.QualityID, templst);
                    }
                }
            }
        }
    }

    #endregion


    #region public 接口

    public bool CanBaseProperty(int goodsId)
    {
        // Returns false for an unknown goods ID. Otherwise it returns true when any row exists for
        // the item's quality, whatever the level, so GetBasePropertyXmlNode can still return null
        // afterwards.
        GoodNode goodNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsId);
        if (goodNode == null)
        {
            return false;
        }
        if (configNodes.ContainsKey(goodNode.QualityID))
            return true;
        return false;
    }

    /// <summary>
    /// 根据品质和分解等级 获取道具基础属性配置
    /// </summary>
    /// <param name="qualityid"></param>
    /// <param name="equipLevel"></param>
    /// <returns></returns>
    public BasePropertyConfigNode GetBasePropertyXmlNode(int qualityid, int equipLevel)
    {
        List<BasePropertyConfigNode> configList;
        if (configNodes.TryGetValue(qualityid, out configList))
        {
            for (int i = 0; i < configList.Count; i++)
            {
                // Both bounds are inclusive. With MinLevel 10 and MaxLevel 20, levels 10 and 20
                // match, while 21 moves on to the next row. When no row matches, the method
                // returns null.
                if (equipLevel > configList[i].MaxLevel)
                {
                    continue;
                }
                if (equipLevel < configList[i].MinLevel)
                {
                    continue;
                }
                return configList[i];
            }
        }
        return null;
    }

    #endregion

    #region 资源预加载
    public IEnumerator PreCacheXmlNodes()
    {
        // Yields PreCacheBase's enumerator, so the caller gets the whole load as one coroutine.
        yield return PreCacheBase();
    }

    IEnumerator PreCacheBase()
    {
        // Any existing group, including one built by InitConfigData, stops the load, so rows are
        // not added twice.
        if (configNodes.Count > 0)
            yield break;
        float startTime = Time.realtimeSinceStartup;
        NKLog.Debug("PreCacheActionXmlNodes start...");

        XElement xml = GameGlobal.GetGameResXml(NK_CONFIG_ACTION_FILE);
        if (xml == null)
            yield break;

        // Rows are the elements named Value. A missing file or an empty list ends the coroutine
        // with no groups added.
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xml, "Value");

        if (xmlNodeList == null || xmlNodeList.Count <= 0)
            yield break;

        BasePropertyConfigNode configNode = null;
        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            // Unlike InitConfigData, this keeps every row, including rows with ID 0 or a negative
            // QualityID, which then form groups of their own.
            configNode = new BasePropertyConfigNode();
            configNode.ParseXml(xmlNodeList[i]);
            List<BasePropertyConfigNode> templst = null;
            if (configNodes.TryGetValue(configNode.QualityID, out templst))
            {
                templst.Add(configNode);
            }
            else
            {
                templst = new List<BasePropertyConfigNode>();
                templst.Add(configNode);
                configNodes.Add(configNode.QualityID, templst);
            }
            // Yields on row 0 and on each row whose index is a multiple of
            // Helper.LoadConfgRunCount, which spreads parsing over frames. For example, a value of
            // 50 pauses at rows 0, 50 and 100.
            if (i % Helper.LoadConfgRunCount == 0)
            {
                yield return null;
            }
        }
        NKLog.Debug("PreCacheBasePropertyXmlNodes end, used: " + (Time.realtimeSinceStartup - startTime) + ", Item count=" + xmlNodeList.Count);
    }
    #endregion
}
