/*
 * Defines the daily discount gift pack row and its table. DayGiftPack.CopyFrom reads one XML
 * element into a row. ConfigDayGiftPack indexes the serialized rows by ID at runtime, and
 * GetDayGiftPackById reads from that index.
 */
using TeldeRia.Common.Data;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// 每日特惠礼包
/// </summary>
[Serializable]
public class DayGiftPack
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 最小等级
    /// </summary>
    public int MinLevel;
    /// <summary>
    /// 最大等级
    /// </summary>
    public int MaxLevel;
    /// <summary>
    /// Charge amount bounds, parsed as floats. They are -1 when the attribute is absent.
    /// </summary>
    public float MinChargeMoney;
    public float MaxChargeMoney;

    /// <summary>
    /// Price pair, also -1 when the attribute is absent.
    /// </summary>
    public float OriginalPrice;
    public float PresentPrice;

    /// <summary>
    /// Kept as raw strings; nothing in this file splits or parses them.
    /// </summary>
    public string Level;
    public string RechargeID;

    public string Title;//标题
    public string TitlePicture; //标题图片
    public string Describe;//描述宣扬
    public string RewardItem;//奖励道具
    public string Picture;//背景图
    public string CurrencySymbol;//通用货币

    /// <summary>
    /// The four numeric attributes fall back to -1. The text fields are copied through
    /// GetXElementAttributeStr without a default argument.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1);
        MinLevel = GameGlobal.GetXElementAttributeInt(xml, "MinLevel", -1);
        MaxLevel = GameGlobal.GetXElementAttributeInt(xml, "MaxLevel", -1);
        MinChargeMoney = GameGlobal.GetXElementAttributeFloat(xml, "MinChargeMoney", -1f);
        MaxChargeMoney = GameGlobal.GetXElementAttributeFloat(xml, "MaxChargeMoney", -1f);
        OriginalPrice = GameGlobal.GetXElementAttributeFloat(xml, "OriginalPrice", -1f);
        PresentPrice = GameGlobal.GetXElementAttributeFloat(xml, "PresentPrice", -1f);
        Level = GameGlobal.GetXElementAttributeStr(xml, "Level");
        RechargeID = GameGlobal.GetXElementAttributeStr(xml, "RechargeID");

        Title = GameGlobal.GetXElementAttributeStr(xml, "Title");
        TitlePicture = GameGlobal.GetXElementAttributeStr(xml, "TitlePicture");
        Describe = GameGlobal.GetXElementAttributeStr(xml, "Describe");
        RewardItem = GameGlobal.GetXElementAttributeStr(xml, "RewardItem");
        Picture = GameGlobal.GetXElementAttributeStr(xml, "Picture");
        CurrencySymbol = GameGlobal.GetXElementAttributeStr(xml, "CurrencySymbol");
    }
}

namespace TeldeRia.Common.Config
{
    /// <summary>
    /// 每日特惠礼包
    /// </summary>
    public class ConfigDayGiftPack : ScriptableObject, INodeData<DayGiftPack>, IConfigBaseData
    {
        public DayGiftPack[] _NodeList;
        [HideInInspector]
        public string _pathAsset;
        /// <summary>
        /// Relative table path; PathXML is the full asset path of the same file.
        /// </summary>
        public string ConfigFileName = "Config/DayGiftPack.Xml";

        public Dictionary<int, DayGiftPack> DayGiftPackDic = new Dictionary<int, DayGiftPack>();

        public bool RuntimeInit
        {
            get { return true; }
        }

        public DayGiftPack[] NodeList
        {
            get { return _NodeList; }
            set { _NodeList = value; }
        }

        public string PathXML
        {
            get { return "Assets/assetsbundle/config/gameres/Config/DayGiftPack.Xml"; }
        }

        public string PathAsset
        {
            get { return _pathAsset; }
            set { _pathAsset = value; }
        }

        public void InitConfigData()
        {
            // Outside play mode nothing is indexed, so GetDayGiftPackById always returns null
            // there.
            if (Application.isPlaying)
            {
                DayGiftPack node = null;
                int key;
                for (int i = 0; i < NodeList.Length; i++)
                {
                    node = NodeList[i];
                    key = node.ID;
                    if (DayGiftPackDic.ContainsKey(key))
                    {
                        NKDebugTool.LogError("存在相同键值，key:" + key);
                    }
                    // Add throws ArgumentException on a repeated ID right after the log. That
                    // stops the loop and leaves the remaining rows unindexed.
                    DayGiftPackDic.Add(key, node);
                }
            }
        }

        /// <summary>
        /// Returns null for an ID that is not indexed, including every ID before InitConfigData has
        /// run in play mode.
        /// </summary>
        public DayGiftPack GetDayGiftPackById(int id)
        {
            DayGiftPack dayGiftPack = null;
            if (DayGiftPackDic.ContainsKey(id))
            {
                dayGiftPack = DayGiftPackDic[id];
            }

            return dayGiftPack;
        }



    }

}
