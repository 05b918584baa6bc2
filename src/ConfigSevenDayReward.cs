/*
 * Reads the seven-day liveness box rewards from SevenDay/Reward.xml into a flat list.
 * InitBoxReward picks the XML loader by platform, then walks LivenessReward, its Day children and
 * each Day's Item children. It builds one NodeSevenBoxReward per Item and stamps it with the
 * parent Day's DayId. InitConfigData is empty and RuntimeInit is false, so the list is filled only
 * when InitBoxReward is called.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using UnityEngine;

/// <summary>
/// 元素名：ConfigSevenBoxReward7日宝箱节点表
/// </summary>
/// 
[System.Serializable]
public class NodeSevenBoxReward
{
    /// <summary>
    /// 字段名：DayId
    /// </summary>
    public int DayId;
    /// <summary>
    /// 字段名：Id
    /// </summary>
    public int ID;
    /// <summary>
    /// 字段名：Liveness
    /// </summary>
    public int Liveness;
    /// <summary>
    /// 字段名：Title
    /// </summary>
    public string Title;
    /// <summary>
    /// 字段名：Description
    /// </summary>
    public string Description;
    /// <summary>
    /// 字段名：IconCode
    /// </summary>
    public string IconCode;
    /// <summary>
    /// 字段名：QualityID
    /// </summary>
    public int QualityID;
    /// <summary>
    /// 主宠 (魔方)
    /// </summary>
    public int goodsid;
    /// <summary>
    /// 字段名：Exp经验 
    /// </summary>
    public int Exp;
    /// <summary>
    /// 字段名：绑定金钱Bindgold 
    /// </summary>
    public int Bindgold;
    /// <summary>
    /// 字段名：金钱gold
    /// </summary>
    public int gold;
    /// <summary>
    /// 灵魄Crystal
    /// </summary>
    public int Crystal;
    /// <summary>
    /// 字段名：绑钻Diamonds
    /// </summary>
    public int Diamonds;
    /// <summary>
    /// 字段名：物品Rewards
    /// </summary>
    public string Rewards;

    /// <summary>
    /// Fills every field except DayId, which lives on the enclosing Day element; InitBoxReward sets
    /// it after this call.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        this.Liveness = GameGlobal.GetXElementAttributeInt(xml, "Liveness");
        this.Title = GameGlobal.GetXElementAttributeStr(xml, "Title", string.Empty, false);
        this.Description = GameGlobal.GetXElementAttributeStr(xml, "Description", string.Empty, false);
        this.IconCode = GameGlobal.GetXElementAttributeStr(xml, "IconCode", string.Empty, false);
        this.QualityID = GameGlobal.GetXElementAttributeInt(xml, "QualityID");
        this.Exp = GameGlobal.GetXElementAttributeInt(xml, "Exp");
        this.Bindgold = GameGlobal.GetXElementAttributeInt(xml, "Bindgold");
        this.gold = GameGlobal.GetXElementAttributeInt(xml, "gold");
        this.Crystal = GameGlobal.GetXElementAttributeInt(xml, "Crystal");
        this.Diamonds = GameGlobal.GetXElementAttributeInt(xml, "Diamonds");
        this.Rewards = GameGlobal.GetXElementAttributeStr(xml, "Rewards", string.Empty, false);
        this.goodsid = GameGlobal.GetXElementAttributeInt(xml, "goodsid");
    }
}

public class ConfigSevenDayReward : ScriptableObject,INodeData<ConfigPublicItem>, IConfigBaseData
{
    public ConfigPublicItem[] _NodeList;
    /// <summary>
    /// Relative path passed to both loaders in InitBoxReward; PathXML names the same file under the
    /// Assets tree.
    /// </summary>
    public string NK_CONFIG_SEVENREWARD_FILE = "Config/SevenDay/Reward.xml";
    /// <summary>
    /// Flat list of the items from every day, in document order; filter it by DayId to get one
    /// day's boxes.
    /// </summary>
    public List<NodeSevenBoxReward> sevenBoxList = new List<NodeSevenBoxReward>();
    public Dictionary<int, List<NodeSevenBoxReward>> sevenBoxDic = new Dictionary<int, List<NodeSevenBoxReward>>();

    #region Config Part
    [HideInInspector]
    public string _pathAsset;
    public bool RuntimeInit
    {
        get { return false; }
    }
    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/SevenDay/Reward.xml"; }
    }
    public void InitConfigData()
    {

    }
    #endregion

    public void InitBoxReward()
    {
        float startTime = Time.realtimeSinceStartup;
        XElement xmlObj;
        // In the Windows editor the file is read through GameXmlManager; on every other platform
        // it goes through the game resource loader.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            xmlObj = GameXmlManager.GetGameXml(NK_CONFIG_SEVENREWARD_FILE);
        }
        else
        {
            xmlObj = GameGlobal.GetGameResXml(NK_CONFIG_SEVENREWARD_FILE);
        }

        // A missing file returns before Clear, so rewards from an earlier call stay in the list.
        if (xmlObj == null)
            return;

        XElement xeDayNode = GameGlobal.GetXElement(xmlObj, "LivenessReward");
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(xeDayNode, "Day");
        // Cleared before parsing, so a repeated call replaces the list rather than appending to
        // it; an empty Day list then leaves it empty.
        sevenBoxList.Clear();
        if (xmlNodeList == null || xmlNodeList.Count <= 0) return;
        for (int i = 0; i < xmlNodeList.Count; ++i)
        {
            NodeSevenBoxReward reward = null;
            int dayId = GameGlobal.GetXElementAttributeInt(xmlNodeList[i], "DayId");
            List<XElement> list = GameGlobal.GetXElementList(xmlNodeList[i], "Item");
            for (int j = 0; j < list.Count; j++)
            {
                reward = new NodeSevenBoxReward();
                reward.CopyFrom(list[j]);
                // Set after CopyFrom because CopyFrom does not touch DayId. Example: a Day with
                // DayId 3 and two Items adds two entries, both with DayId 3.
                reward.DayId = dayId;
                sevenBoxList.Add(reward);
            }
        }
    }
}
