/*
 * Holds pet skill rows and serves them three ways: by row ID, by SkillID, and by the first entry
 * of CostItem. The play-mode InitConfigData can fill the three dictionaries from the serialized
 * NodeList and then clears NodeList. LoadPetSkillXmlNodes can instead fill them straight from the
 * XML file: it clears them first and builds each row with CopyFrom. All three getters return null
 * for an unknown key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
/// <summary>
/// 宠物技能配表
/// </summary>
public class ConfigPetSkillData : ScriptableObject, INodeData<PetSkillDataItem>, IConfigBaseData
{
    public PetSkillDataItem[] _NodeList;

    //路径
    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_Pet_PetSkill_FILE = "Config/Pet/PetSkill.Xml";
    public string NK_CONFIG_Pet_PetSkill_BINARY = "Config/Pet/PetSkill.txt";

    //技能字典
    public Dictionary<int, PetSkillDataItem> petSkillDict = new Dictionary<int, PetSkillDataItem>();
    /// <summary>
    /// Keyed by CostItem[0], so every row needs at least one cost entry; rows that share that entry
    /// overwrite each other.
    /// </summary>
    private Dictionary<int, PetSkillDataItem> petSkillDictGood = new Dictionary<int, PetSkillDataItem>();
    private Dictionary<int, PetSkillDataItem> petSkillDictBuSkill = new Dictionary<int, PetSkillDataItem>();

    public bool RuntimeInit { get { return true; } }

    #region INodeData成员
    public PetSkillDataItem[] NodeList
    {
        set { _NodeList = value; }
        get { return _NodeList; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/Pet/PetSkill.Xml"; }
    }

    /// <summary>
    /// 设置或读取asset对象页面的路径
    /// </summary>
    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public void InitConfigData()
    {
        PetSkillDataItem item = null;
        if (!Application.isPlaying)
        {
            return;
        }
        else
        {
            for (int i = 0; i < NodeList.Length; ++i)
            {
                item = NodeList[i];
                int id = item.ID;
                // A duplicate ID is only logged. The assignment below still runs, so the later row
                // replaces the earlier one. Duplicate SkillID or cost-item keys are overwritten
                // without a log.
                if (petSkillDict.ContainsKey(id))
                {
                    NKDebugTool.LogError("存在相同键值，key:" + id);
                }
                petSkillDict[id] = item;
                petSkillDictBuSkill[item.SkillID] = item;
                petSkillDictGood[item.CostItem[0]] = item;
            }
            NodeList = null;
        }
    }
    #endregion

    /// <summary>
    /// 加载宠物技能从xml配置
    /// </summary>
    public void LoadPetSkillXmlNodes()
    {
        // Clearing first lets a reload drop rows that are no longer in the file. InitConfigData
        // does not clear, so its rows are added to whatever is already present.
        petSkillDict.Clear();
        petSkillDictBuSkill.Clear();
        petSkillDictGood.Clear();

        XElement xmlRoot = null;
        xmlRoot = GameGlobal.GetGameXml(NK_CONFIG_Pet_PetSkill_FILE);
        if (xmlRoot == null)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }

        // Takes every child element of the root as one skill row.
        List<XElement> eleNodes = GameGlobal.GetXElementList(xmlRoot, "*");
        // On an empty table the dictionaries stay cleared after the log.
        if (eleNodes == null || eleNodes.Count <= 0)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }
        PetSkillDataItem cfg = null;

        for (int i = 0; i < eleNodes.Count; ++i)
        {

            cfg = new PetSkillDataItem();
            cfg.CopyFrom(eleNodes[i]);
            // This path has no duplicate check; the last element with a given ID wins.
            petSkillDict[cfg.ID] = cfg;
            petSkillDictBuSkill[cfg.SkillID] = cfg;
            petSkillDictGood[cfg.CostItem[0]] = cfg;
        }
    }

    #region 本表的自定义api
    public PetSkillDataItem GetPetSkillItem(int id)
    {
        PetSkillDataItem skillItem = null;
        petSkillDict.TryGetValue(id, out skillItem);
        return skillItem;
    }

    /// <summary>
    /// 获取技能道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PetSkillDataItem GetPetSkillItemByGood(int id)
    {
        PetSkillDataItem skillItem = null;
        petSkillDictGood.TryGetValue(id, out skillItem);
        return skillItem;
    }

    /// <summary>
    /// 根据SkillID获取技能道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PetSkillDataItem GetPetSkillItemBySkillID(int id)
    {
        PetSkillDataItem skillItem = null;
        petSkillDictBuSkill.TryGetValue(id, out skillItem);
        return skillItem;
    }
    #endregion
}
