/*
 * Holds rows of three XML-backed tables (targets, diamond reward tiers and target types) as plain
 * serializable classes whose data sits in public fields. Each class is built empty by its
 * parameterless constructor and then filled by CopyFrom. CopyFrom reads one attribute per field
 * from a single element through the GameGlobal helpers, passing -1 as the default argument for
 * numbers and string.Empty for text. The classes don't refer to one another. Fields that share a
 * name across classes, such as ID, Desc and Diamonds, are read separately for each element.
 */
using TeldeRia.Common.Data;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

[Serializable]
public class NodeSevenTarget
{
    public int ID;
    public string Desc;
    public int Type;
    public string TypeGoto;
    public int MaxCount;
    public int DayId;
    public int Liveness;
    public string Rewards;
    public int Exp;
    public int Bindgold;
    public int gold;
    public int Crystal;
    public int Diamonds;
    public string Icon;
    public int SortID;
    /// <summary>
    /// 属性Title,活动标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 属性Description,活动描述
    /// </summary>
    public string Description;
    /// <summary>
    /// 属性ImageCode,背景图片
    /// </summary>
    public string ImageCode;
    /// <summary>
    /// 属性IconColor,活动图标颜色
    /// </summary>
    public string IconColor;
    /// <summary>
    /// 属性Radar,1跳转面板0显示雷达
    /// </summary>
    public int Radar;
    /// <summary>
    /// 属性SkipSwitch,右侧活动文本跳转开关：1待扩展0按钮绑定参数byte[](type, mapid) 第一参数 0跳转任务栏 参数a1=1主线2日常任务3悬赏 参数a2=npcid, 第一参数1 使用 条目id 非 int64，跳转地图 参数a1=mapid, 第一参数2系统跳转参数a1=0经验补偿
    /// </summary>
    public int SkipSwitch;
    /// <summary>
    /// 属性SkipType,活动点击跳转内容，纯文本，内置关键字使用[]包裹， 1待扩展[宠物孵化]，[远征副本]，[组队远征]，[壕门边境]， [紫色装备]： 六阶前置装备及非套装紫色装备， [绿色装备]，[蓝色装备]，[蓝套装装备]，[紫套装装备]， [魔书]
    /// </summary>
    public string SkipType;
    /// <summary>
    /// 属性SkipTypeRatio,活动点击跳转内容数量，关键词跳转修改为0，待使用，任务类跳转导致任务栏出现问题
    /// </summary>
    public int SkipTypeRatio;
    public NodeSevenTarget()
    {

    }
    /// <summary>
    /// Copies the fifteen fields from ID to SortID. Title, Description, ImageCode, IconColor,
    /// Radar, SkipSwitch, SkipType and SkipTypeRatio are not read here, so they stay null or 0
    /// after construction followed by CopyFrom.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        // The string keys decide what is read, not the field names, so a renamed field keeps
        // loading only if its key still matches the XML attribute.
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc", string.Empty, false);
        this.TypeGoto = GameGlobal.GetXElementAttributeStr(xml, "TypeGoto", string.Empty, false);
        this.Type = GameGlobal.GetXElementAttributeInt(xml, "Type", -1, false);
        this.MaxCount = GameGlobal.GetXElementAttributeInt(xml, "MaxCount", -1, false);
        this.DayId = GameGlobal.GetXElementAttributeInt(xml, "DayId", -1, false);
        this.Liveness = GameGlobal.GetXElementAttributeInt(xml, "Liveness", -1, false);
        this.Rewards = GameGlobal.GetXElementAttributeStr(xml, "Rewards", string.Empty, false);
        this.Exp = GameGlobal.GetXElementAttributeInt(xml, "Exp", -1, false);
        this.Bindgold = GameGlobal.GetXElementAttributeInt(xml, "Bindgold", -1, false);
        // The key is the lower-case "gold", kept apart from "Bindgold", so its casing must match
        // the XML exactly.
        this.gold = GameGlobal.GetXElementAttributeInt(xml, "gold", -1, false);
        this.Crystal = GameGlobal.GetXElementAttributeInt(xml, "Crystal", -1, false);
        this.Diamonds = GameGlobal.GetXElementAttributeInt(xml, "Diamonds", -1, false);
        this.Icon = GameGlobal.GetXElementAttributeStr(xml, "Icon", string.Empty, false);
        this.SortID = GameGlobal.GetXElementAttributeInt(xml, "SortID", -1, false);
    }
}


[Serializable]
public class NodeSevenDiamondReward
{
    public int ID;
    public int RewardLevel;
    public int Diamonds;
    public NodeSevenDiamondReward()
    {

    }
    /// <summary>
    /// Reads ID, RewardLevel and Diamonds as integers with -1 as the default argument; nothing here
    /// checks that tiers are ordered or that IDs are unique.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.RewardLevel = GameGlobal.GetXElementAttributeInt(xml, "RewardLevel", -1, false);
        this.Diamonds = GameGlobal.GetXElementAttributeInt(xml, "Diamonds", -1, false);
    }
}


[Serializable]
public class NodeSevenType
{
    public int ID;
    public string Desc;
    public int Minlevel;
    public string Hint;
    public NodeSevenType()
    {

    }
    /// <summary>
    /// Minlevel is the only number besides ID; Desc and Hint are text read with string.Empty as the
    /// default argument.
    /// </summary>
    public void CopyFrom(XElement xml)
    {
        this.ID = GameGlobal.GetXElementAttributeInt(xml, "ID", -1, false);
        this.Desc = GameGlobal.GetXElementAttributeStr(xml, "Desc", string.Empty, false);
        this.Minlevel = GameGlobal.GetXElementAttributeInt(xml, "Minlevel", -1, false);
        this.Hint = GameGlobal.GetXElementAttributeStr(xml, "Hint", string.Empty, false);
    }
}
