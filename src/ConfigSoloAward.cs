/*
 * Loads the SoloAward config: message-gift option lists and three parameters.
 * SoloAwardSystemOptionsNode reads an ID and a Value string from either a config node or an XML
 * element, then splits Value on '|' into Options. Outside play mode, ConfigSoloAward fills
 * SoloAwardMessageList and the parameters from the node tree; in play mode it indexes that list by
 * ID for GetSystemOption. PreCacheWholeSoloAwardXml is a coroutine path that reads the XML
 * directly into the same dictionary and parameters, spreading the work across frames.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using System.Collections;
using System.Xml.Linq;


#region 队长悬赏书
//队长悬赏书
[Serializable]
public class SoloAwardSystemOptionsNode
{
    //消息Id  
    public int ID;
    //求助消息
    public string Value;
    //求助消息富文本类型
    public List<string> Options;

    public SoloAwardSystemOptionsNode() { }

    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        Value = configPublicItem["Value"];
        ParseValue(Value);
    }

    public void CopyFrom(System.Xml.Linq.XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        Value = GameGlobal.GetXElementAttributeStr(xml, "Value");
        ParseValue(Value);
    }

    private void ParseValue(string value)
    {
        // A null or empty Value leaves Options as it was, which is null on a new node. Example:
        // "3|5" gives ["3", "5"], and "3||5" keeps an empty middle entry.
        if (string.IsNullOrEmpty(value))
            return;
        Options = new List<string>(value.Split('|'));
    }
}

public class ConfigSoloAward : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    public int LeaderUseSoloAwardMaxTimes = 0;
    public int LeaderUseSoloAwardMaxDay = 0;

    private XElement m_SoloAwardConfigXml;

    private XElement m_ParamsConfigXml;

    private string NK_CONFIG_SOLO_Award_FILE = "Config/SoloAward.xml";

    public string ConsumeContent = string.Empty;

    /// <summary>
    /// 队长悬赏书是啊停15分钟
    /// </summary>
    public int LeaderOpenSoloAwardMaxTime = 15;

    //服务器下发的唯一求助消息ID
    public List<SoloAwardSystemOptionsNode> SoloAwardMessageList = new List<SoloAwardSystemOptionsNode>();

    public Dictionary<int, SoloAwardSystemOptionsNode> SoloAwardMessageGiftOption = new Dictionary<int, SoloAwardSystemOptionsNode>();

    #region NodeManager相关

    public bool RuntimeInit
    {
        get { return true; }
    }

    public ConfigPublicItem[] _NodeList;

    public ConfigPublicItem[] NodeList
    {
        get
        {
            return this._NodeList;
        }
        set
        {
            this._NodeList = value;
        }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SoloAward.xml"; }
    }

    [HideInInspector]
    public string _pathAsset;
    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }


    public void InitConfigData()
    {
        // The editor branch needs _NodeList with the root at index 0 and releases it when done.
        // The play branch rebuilds SoloAwardMessageGiftOption from the serialized list, and a
        // later duplicate ID replaces an earlier one.
        if (!Application.isPlaying)
        {
            ConfigPublicItem root = this._NodeList[0];
            if (root == null)
            {
                return;
            }

            ConfigPublicItem itemNodeSystemParams;

            if (root.getItem("MessageGifts", out itemNodeSystemParams) && itemNodeSystemParams.isExistChild)
            {
                for (int i = 0; i < itemNodeSystemParams.Child.Length; i++)
                {
                    ConfigPublicItem data = itemNodeSystemParams.Child[i];

                    SoloAwardSystemOptionsNode helpMessage = new SoloAwardSystemOptionsNode();
                    helpMessage.SetNode(data);
                    SoloAwardMessageList.Add(helpMessage);
                }
            }

            // Each named parameter is read only if present; a missing one keeps its current value,
            // 0 or empty by default.
            if (root.getItem("Params", out itemNodeSystemParams))
            {
                ConfigPublicItem configItem;
                if (itemNodeSystemParams.getItem("LeaderUseSoloAwardMaxTimes", out configItem))
                {
                    LeaderUseSoloAwardMaxTimes = configItem.GetAttributeValue<int>("Value");
                }

                if (itemNodeSystemParams.getItem("ConsumeContent", out configItem))
                {
                    ConsumeContent = configItem["Value"];
                }

                if (itemNodeSystemParams.getItem("LeaderUseSoloAwardMaxDay", out configItem))
                {
                    LeaderUseSoloAwardMaxDay = configItem.GetAttributeValue<int>("Value");
                }
            }
            this._NodeList = null;
        }
        else
        {
            SoloAwardMessageGiftOption.Clear();
            for (int i = 0; i < SoloAwardMessageList.Count; i++)
            {
                SoloAwardMessageGiftOption[SoloAwardMessageList[i].ID] = SoloAwardMessageList[i];
            }
        }

    }

    /// <summary>
    /// 处理数据
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    private void initconfigData(SoloAwardSystemOptionsNode node)
    {
        if (string.IsNullOrEmpty(node.Value))
            return;

        // ["|" 1|7|8|9|10|11|14|15|16|17]
        //按"|"符号分割
        node.Options = new List<string>(node.Value.Split('|'));
    }
    #endregion

    #region 数据初始化缓存

    public SoloAwardSystemOptionsNode GetSystemOption(int id = 1)
    {
        // The default id is 1. Returns null when the dictionary has no such ID, including before
        // it is filled.
        SoloAwardSystemOptionsNode helpItem = null;
        SoloAwardMessageGiftOption.TryGetValue(id, out helpItem);
        return helpItem;
    }

    public IEnumerator PreCacheWholeSoloAwardXml()
    {
        m_SoloAwardConfigXml = GameGlobal.GetGameResXml(NK_CONFIG_SOLO_Award_FILE);
        // Stops without touching any data if the XML cannot be loaded; otherwise options are
        // parsed before parameters.
        if (m_SoloAwardConfigXml == null)
            yield break;

        yield return PreCacheSoloAwardOptionXmlNodes();
        yield return PreCacheConfigParams();
    }
    

    private IEnumerator PreCacheSoloAwardOptionXmlNodes()
    {
        // Skips parsing when the dictionary already has entries, for example from the play-mode
        // InitConfigData.
        if (SoloAwardMessageGiftOption.Count > 0)
            yield break;

        List<XElement> xmlNodeList = GameGlobal.GetXElementList(m_SoloAwardConfigXml, "MessageGift");
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            yield break;
        }

        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            SoloAwardSystemOptionsNode node = new SoloAwardSystemOptionsNode();
            node.CopyFrom(xmlNodeList[i]);
            // A repeated ID keeps the last element read.
            SoloAwardMessageGiftOption[node.ID] = node;

            // Yields a frame at i = 0 and then every LoadConfgRunCount items; with a count of 10
            // that is at i = 0, 10, 20 and so on.
            if (i % TeldeRia.Util.Helper.LoadConfgRunCount == 0)
                yield return null;
        }
    }
    private IEnumerator PreCacheConfigParams()
    {
        //获取Params节点,params计算中
        yield return null;
        // Parameters are read one frame after the option pass; a missing Params element leaves all
        // three unchanged.
        m_ParamsConfigXml = GameGlobal.GetXElement(m_SoloAwardConfigXml, "Params");
        if (m_ParamsConfigXml == null)
            yield break;
        XElement nodeMaxTime = GameGlobal.GetXElement(m_ParamsConfigXml, "LeaderUseSoloAwardMaxTimes");
        LeaderUseSoloAwardMaxTimes = GameGlobal.GetXElementAttributeInt(nodeMaxTime, "Value");

        XElement nodeContent = GameGlobal.GetXElement(m_ParamsConfigXml, "ConsumeContent");
        ConsumeContent = GameGlobal.GetXElementAttributeStr(nodeContent, "Value");

        XElement maxDayNode = GameGlobal.GetXElement(m_ParamsConfigXml, "LeaderUseSoloAwardMaxDay");
        LeaderUseSoloAwardMaxDay = GameGlobal.GetXElementAttributeInt(maxDayNode, "Value");
    }
    #endregion
}
#endregion
