/*
 * Describes one PK activity row: level and charge ranges, schedule dates and times, trigger
 * delays, prize and task values, and a link to its UI data. SetNode fills it from a
 * ConfigPublicItem and CopyFrom fills it from an XElement. Both end by parsing StartDay and EndDay
 * into DateTime fields. Only CopyFrom attaches m_UINode, looking it up in ConfigPKUIData by the
 * row's type, so that table must be initialized first.
 */
using System.Xml.Linq;
using System;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;


#region 公共Node(模块总Node)
[Serializable]
public class NodePK : IConfigNode
{
    /// <summary>
    /// These fields are public so that Unity serializes them with the [Serializable] class. Their
    /// names differ in case from the attributes they come from; for example, name comes from
    /// "Name".
    /// </summary>
    public string name;
    public string desc;
    public int type;
    public int levelMin;
    public int levelMax;
    public int onlineTime;
    public int chargeNumMin;
    public int chargeNumMax;

    //活动开启/结束日期
    public string startDay;
    /// <summary>
    /// startDay and endDay stay as text. ParseDayTimeSlot turns both into the DateTime fields, so
    /// both must be parseable for a load to finish.
    /// </summary>
    public string endDay;
    //循环开启
    public int circleType;
    public int circleValue;
    /// <summary>
    /// 开始秒
    /// </summary>
    public string startSecond;
    /// <summary>
    /// 结束秒
    /// </summary>
    public string end_Second;

    public string hintDes2;
    public int triggerDelayMin;
    public int triggerDelayMax;
    public int preId;

    public int prizeWin;
    public int prizeLose;
    public int prizeDraw;
    public int delayClose;
    public int typeTrigerOnce;
    public int differentDay;

    public int acceptTask;
    public int completeTask;

    //开始日期
    public DateTime m_StartDayDateTime;
    //结束日期
    public DateTime m_EndDayDateTime;

    //UI数据
    public NodePKUIData m_UINode;

    /// <summary>
    /// These are read-only wrappers with no setters, so the values change only through SetNode or
    /// CopyFrom.
    /// </summary>
    public string Name { get { return name; } }
    public string Desc { get { return desc; } }
    public string HintDesc2 { get { return hintDes2; } }
    public int Type { get { return type; } }

    public int LevelMin { get { return levelMin; } }
    public int LevelMax { get { return levelMax; } }
    public int OnlineTime { get { return onlineTime; } }
    public int ChargeNumMin { get { return chargeNumMin; } }
    public int ChargeNumMax { get { return chargeNumMax; } }

    /// <summary>
    /// 循环开启类型
    /// </summary>
    public int CircleType { get { return circleType; } }
    /// <summary>
    /// 循环开启值
    /// </summary>
    public int CircleValue { get { return circleValue; } }

    /// <summary>
    /// 开始 hh:mm:ss
    /// </summary>
    public string StartSecond { get { return startSecond; } }
    /// <summary>
    /// 结束 hh:mm:ss
    /// </summary>
    public string EndSecond { get { return end_Second; } }

    public int TriggerDelayMin { get { return triggerDelayMin; } }
    public int TriggerDelayMax { get { return triggerDelayMax; } }

    public int PreId { get { return preId; } }

    public int PrizeWin { get { return prizeWin; } }
    public int PrizeLose { get { return prizeLose; } }
    public int PrizeDraw { get { return prizeDraw; } }
    //只触发一次
    public int PKOnceID { get { return typeTrigerOnce; } }

    /// <summary>
    /// 距离
    /// </summary>
    public int DifferentDay { get { return differentDay; } }

    /// <summary>
    /// 延迟多少时间关闭ui
    /// </summary>
    public int DelayClose { get { return delayClose; } }

    public int CompleteTask { get { return completeTask; } }
    public int AcceptTask { get { return acceptTask; } }
    //起始
    public DateTime GetStarDayDateTime { get { return m_StartDayDateTime; } }
    /// <summary>
    /// Like GetStarDayDateTime, this returns the value parsed by ParseDayTimeSlot, not the raw
    /// endDay text.
    /// </summary>
    public DateTime GetEndDayDateTime { get { return m_EndDayDateTime; } }

    /// <summary>
    /// Null unless CopyFrom found a UI row for this node's type; SetNode never sets it.
    /// </summary>
    public NodePKUIData NodeUIData { get { return m_UINode; } }

    /// <summary>
    /// Reads the same attributes as CopyFrom through ConfigPublicItem's indexer and
    /// GetAttributeValue, but does not resolve m_UINode, so nodes built this way have no UI data.
    /// </summary>
    public void SetNode(ConfigPublicItem configPublicItem)
    {
        ID = configPublicItem.GetAttributeValue<int>("ID");
        name = configPublicItem["Name"];
        desc = configPublicItem["Desc"];

        type = configPublicItem.GetAttributeValue<int>("Type");
        levelMin = configPublicItem.GetAttributeValue<int>("LevelMin");
        levelMax = configPublicItem.GetAttributeValue<int>("LevelMax");
        onlineTime = configPublicItem.GetAttributeValue<int>("OnlineTime");
        chargeNumMin = configPublicItem.GetAttributeValue<int>("ChargeNumMin");
        chargeNumMax = configPublicItem.GetAttributeValue<int>("ChargeNumMax");

        startDay = configPublicItem["StartDay"];
        endDay = configPublicItem["EndDay"];

        circleType = configPublicItem.GetAttributeValue<int>("CircleType");
        circleValue = configPublicItem.GetAttributeValue<int>("CircleValue");
        startSecond = configPublicItem["StartSecond"];
        // The attribute is named "End_Second" in the data, unlike the plain CamelCase names of the
        // other attributes.
        end_Second = configPublicItem["End_Second"];
        triggerDelayMin = configPublicItem.GetAttributeValue<int>("TriggerDelayMin");
        triggerDelayMax = configPublicItem.GetAttributeValue<int>("TriggerDelayMax");
        preId = configPublicItem.GetAttributeValue<int>("PreId");

        prizeWin = configPublicItem.GetAttributeValue<int>("PrizeWin");
        prizeLose = configPublicItem.GetAttributeValue<int>("PrizeLose");
        prizeDraw = configPublicItem.GetAttributeValue<int>("PrizeDraw");
        delayClose = configPublicItem.GetAttributeValue<int>("DelayClose");

        differentDay = configPublicItem.GetAttributeValue<int>("DifferentDay");
        // Stored in typeTrigerOnce and exposed as PKOnceID.
        typeTrigerOnce = configPublicItem.GetAttributeValue<int>("TypeTrigerOnce");

        hintDes2 = configPublicItem["HintDes2"];

        acceptTask = configPublicItem.GetAttributeValue<int>("AcceptTask");
        completeTask = configPublicItem.GetAttributeValue<int>("CompleteTask");

        // Runs last so that the date strings read above are in place; a parse failure throws after
        // every other field has been set.
        ParseDayTimeSlot();
    }

    /// <summary>
    /// Reads each attribute through GameGlobal helpers, then links the UI node, then parses the
    /// dates. A bad date therefore throws after m_UINode is already linked.
    /// </summary>
    public override void CopyFrom(XElement xml)
    {
        ID = GameGlobal.GetXElementAttributeInt(xml, "ID");
        name = GameGlobal.GetXElementAttributeStr(xml, "Name");
        desc = GameGlobal.GetXElementAttributeStr(xml, "Desc");
        type = GameGlobal.GetXElementAttributeInt(xml, "Type");

        levelMin = GameGlobal.GetXElementAttributeInt(xml, "LevelMin");
        levelMax = GameGlobal.GetXElementAttributeInt(xml, "LevelMax");
        onlineTime = GameGlobal.GetXElementAttributeInt(xml, "OnlineTime");
        chargeNumMin = GameGlobal.GetXElementAttributeInt(xml, "ChargeNumMin");
        chargeNumMax = GameGlobal.GetXElementAttributeInt(xml, "ChargeNumMax");

        startDay = GameGlobal.GetXElementAttributeStr(xml, "StartDay");
        endDay = GameGlobal.GetXElementAttributeStr(xml, "EndDay");

        circleType = GameGlobal.GetXElementAttributeInt(xml, "CircleType");
        circleValue = GameGlobal.GetXElementAttributeInt(xml, "CircleValue");

        startSecond = GameGlobal.GetXElementAttributeStr(xml, "StartSecond");
        end_Second = GameGlobal.GetXElementAttributeStr(xml, "End_Second");

        triggerDelayMin = GameGlobal.GetXElementAttributeInt(xml, "TriggerDelayMin");
        triggerDelayMax = GameGlobal.GetXElementAttributeInt(xml, "TriggerDelayMax");
        preId = GameGlobal.GetXElementAttributeInt(xml, "PreId");

        prizeWin = GameGlobal.GetXElementAttributeInt(xml, "PrizeWin");
        prizeLose = GameGlobal.GetXElementAttributeInt(xml, "PrizeLose");
        prizeDraw = GameGlobal.GetXElementAttributeInt(xml, "PrizeDraw");
        delayClose = GameGlobal.GetXElementAttributeInt(xml, "DelayClose");

        differentDay = GameGlobal.GetXElementAttributeInt(xml, "DifferentDay");

        typeTrigerOnce = GameGlobal.GetXElementAttributeInt(xml, "TypeTrigerOnce");

        hintDes2 = GameGlobal.GetXElementAttributeStr(xml, "HintDes2");

        acceptTask = GameGlobal.GetXElementAttributeInt(xml, "AcceptTask");
        completeTask = GameGlobal.GetXElementAttributeInt(xml, "CompleteTask");

        // The UI row is looked up with type, not ID, as the key into ConfigPKUIData's Datas. The
        // result is null if that table has not run its play-mode InitConfigData or has no such
        // row.
        m_UINode = DataTableManager.Get<ConfigPKUIData>().GetNode(type);

        ParseDayTimeSlot();
    }

    /// <summary>
    /// Parses both date strings with a fresh DateTimeFormatInfo, which carries culture-independent
    /// defaults, instead of the current culture. Text that DateTime.Parse cannot read throws
    /// FormatException.
    /// </summary>
    void ParseDayTimeSlot()
    {
        System.Globalization.DateTimeFormatInfo dtfi = new System.Globalization.DateTimeFormatInfo();
        dtfi.ShortDatePattern = "yyy-MM-dd" + " " + "00:00:00";

        m_StartDayDateTime = DateTime.Parse(startDay, dtfi);
        m_EndDayDateTime = DateTime.Parse(endDay, dtfi);
    }
}
#endregion
