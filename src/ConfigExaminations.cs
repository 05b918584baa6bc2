/*
 * Static lookup tables for several quiz modes, each mapping a row ID to its node, kept next to the
 * relative XML paths of those modes. The tables start as empty dictionaries. The shown
 * InitConfigData methods of ConfigExaminationsItem, National, Palace, Provincial and Team replace
 * the matching static field with their own filled dictionary. Every getter follows the same steps:
 * it rejects ids of zero or below, requests the owning config from DataTableManager while its
 * table is empty, then returns the node for the id or null on a miss.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

public class ConfigExaminations
{
    public static int SelectLevel = 0;

    public const string GAME_CONFIG_EXAMINATIONS_PROVINCIAL = "Config/ExaminationsProvincial.xml"; // 省试
    /// <summary>
    /// Starts as this empty instance, which GetProvincialXmlNodeByID treats as not yet loaded.
    /// ConfigExaminationsProvincial.InitConfigData later swaps in its own dictionary.
    /// </summary>
    public static Dictionary<int, ExaminationsNode> ProvincialXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public const string GAME_CONFIG_EXAMINATIONS_NATIONAL = "Config/ExaminationsNational.xml"; // 国试
    public static Dictionary<int, ExaminationsNode> NationalXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public const string GAME_CONFIG_EXAMINATIONS_PALACE = "Config/ExaminationsPalace.xml"; // 殿试
    public static Dictionary<int, ExaminationsNode> PalaceXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public const string GAME_CONFIG_EXAMINATIONS_TEAM = "Config/ExaminationsTeam.xml"; // 结对竞答
    public static Dictionary<int, TeamAnswerNode> TeamXmlNodeDict = new Dictionary<int, TeamAnswerNode>();
    public const string GAME_CONFIG_EXAMINATIONS_ITEM = "Config/ExaminationsItem.xml"; // 道具关
    public static Dictionary<int, ExaminationsNode> ItemXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public const string GAME_CONFIG_GuildAnswerQuestion = "Config/GuildAnswerQuestion.xml"; // 帮会答题
    public static Dictionary<int, ExaminationsNode> GuildAnswerXmlNodeDict = new Dictionary<int, ExaminationsNode>();
    public const string GAME_CONFIG_WorldAnswerQuestion = "Config/WorldAnswerQuestion.xml"; // 大乱斗
    public const string GAME_CONFIG_WorldAnswer = "Config/WorldAnswer.xml"; // 大乱斗
    public const string GAME_CONFIG_TeacherAnswer = "Config/ExaminationsIused.xml"; // 师徒问答
    /// <summary>
    /// GetTeacherAnswerXmlNodeByID requests ConfigTeacherAnswerQuestion from DataTableManager
    /// whenever this table is empty.
    /// </summary>
    public static Dictionary<int, TeacherAnswerNode> TeacherAnswerXmlNodeDict = new Dictionary<int, TeacherAnswerNode>();
    /// <summary>
    /// 根据词条ID获取TeacherAnswerNode
    /// </summary>
    public static TeacherAnswerNode GetTeacherAnswerXmlNodeByID(int id)
    {
        // IDs are expected to be positive. Zero or a negative id returns null without touching the
        // table.
        if (id <= 0) { return null; }
        TeacherAnswerNode xmlNode = null;
        // The Get call is made only for its side effect; its return value is discarded and the
        // static field is read again afterwards. While the table stays empty, every call repeats
        // the request and then returns null.
        if (TeacherAnswerXmlNodeDict == null || TeacherAnswerXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigTeacherAnswerQuestion>();
        if (TeacherAnswerXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }

    /// <summary>
    /// 根据ID获取XmlNode
    /// </summary>
    public static ExaminationsNode GetGuildAnswerXmlNodeByID(int id)
    {
        if (id <= 0) { return null; }
        ExaminationsNode xmlNode = null;
        // The request for ConfigGuildAnswerQuestion is repeated on each call for as long as
        // GuildAnswerXmlNodeDict has no entries.
        if (GuildAnswerXmlNodeDict == null || GuildAnswerXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigGuildAnswerQuestion>();
        if (GuildAnswerXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }
    /// <summary>
    /// 根据ID获取XmlNode
    /// </summary>
    public static ExaminationsNode GetItemXmlNodeByID(int id)
    {
        if (id <= 0) { return null; }
        ExaminationsNode xmlNode = null;
        // Requests ConfigExaminationsItem, whose InitConfigData assigns ItemXmlNodeDict when it
        // runs in play mode.
        if (ItemXmlNodeDict == null || ItemXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigExaminationsItem>();
        if (ItemXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }

    /// <summary>
    /// 根据ID获取XmlNode
    /// </summary>
    public static TeamAnswerNode GetTeamXmlNodeByID(int id)
    {
        if (id <= 0) { return null; }
        TeamAnswerNode xmlNode = null;
        // Requests ConfigExaminationsTeam, whose InitConfigData assigns TeamXmlNodeDict in play
        // mode.
        if (TeamXmlNodeDict == null || TeamXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigExaminationsTeam>();
        if (TeamXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }

    /// <summary>
    /// 根据ID获取XmlNode
    /// </summary>
    public static ExaminationsNode GetProvincialXmlNodeByID(int id)
    {
        if (id <= 0) { return null; }
        ExaminationsNode xmlNode = null;
        // Requests ConfigExaminationsProvincial, whose InitConfigData assigns
        // ProvincialXmlNodeDict in play mode.
        if (ProvincialXmlNodeDict == null || ProvincialXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigExaminationsProvincial>();
        if (ProvincialXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }

    /// <summary>
    /// 根据ID获取XmlNode
    /// </summary>
    public static ExaminationsNode GetPalaceXmlNodeByID(int id)
    {
        if (id <= 0) { return null; }
        ExaminationsNode xmlNode = null;
        // Requests ConfigExaminationsPalace, whose InitConfigData assigns PalaceXmlNodeDict in
        // play mode.
        if (PalaceXmlNodeDict == null || PalaceXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigExaminationsPalace>();
        if (PalaceXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }

    /// <summary>
    /// 根据ID获取XmlNode
    /// </summary>
    public static ExaminationsNode GetNationalXmlNodeByID(int id)
    {
        if (id <= 0) { return null; }
        ExaminationsNode xmlNode = null;
        // Requests ConfigExaminationsNational, whose InitConfigData assigns NationalXmlNodeDict in
        // play mode.
        if (NationalXmlNodeDict == null || NationalXmlNodeDict.Count <= 0) DataTableManager.Get<ConfigExaminationsNational>();
        if (NationalXmlNodeDict.TryGetValue(id, out xmlNode)) { return xmlNode; }
        return null;
    }
}
