/*
 * Keeps skill, impact, effect and sound data in dictionaries keyed by integer id, plus a second
 * skill map keyed by ResID. Skill data can come from InitConfigData over the serialized _NodeList,
 * from LoadSkillLogicXmlNodes reading XML, or from ReadBinarySkillSerialize reading a
 * BinaryFormatter stream. Impact and effect maps have their own XML loaders. Lookups go through
 * GetSkillLogicData, GetSkillByResID and ExtractData, and all return null for an unknown id. The
 * skill paths treat duplicates differently: the XML loader keeps the last item per key,
 * InitConfigData keeps the first, and the binary loader throws on a repeated SkillId.
 */
#region using
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.DataPool;
using TeldeRia.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using UnityEngine;
#endregion



public class ConfigSkill : ScriptableObject,INodeData<SkillLogicData>,IConfigBaseData
{
    public SkillLogicData[] _NodeList;

    [HideInInspector]
    public string _pathAsset;

    public string NK_CONFIG_SKILL_FILE = "Config/Skill/SkillData.xml";
    public string NK_CONFIG_SKILL_FILE_BINARY = "Config/Skill/SkillData.txt";

    public string NK_CONFIG_SKILL_SDL_FILE_BINARY = "Config/Skill/SkillSDL.txt";
    public string NK_CONFIG_IMPACT_FILE = "Config/Skill/ImpactData.xml";
    public string NK_CONFIG_EFFECT_FILE = "Config/Skill/EffectData.xml";
    public string NK_CONFIG_SOUND_FILE = "Config/Skill/SoundData.xml";


    /// <summary>
    /// 技能逻辑数据Manager 键值为技能ID（此处为原key为技能ID）
    /// </summary>
    public Dictionary<int, SkillLogicData> skillLogicDataMgr = new Dictionary<int, SkillLogicData>();

    /// <summary>
    /// 技能逻辑数据Manager 键值为技能的技能资源ID
    /// </summary>
    private Dictionary<int, SkillLogicData> skillLogicDataList = new Dictionary<int, SkillLogicData>();

    /// <summary>
    /// 特效技能逻辑数据Manager
    /// </summary>
    public Dictionary<int, ImpactLogicData> impactLogicDataMgr = new Dictionary<int, ImpactLogicData>();

    /// <summary>
    /// 特效逻辑数据Manager
    /// </summary>
    public Dictionary<int, EffectLogicData> effectLogicDataMgr = new Dictionary<int, EffectLogicData>();

    /// <summary>
    /// 声音逻辑数据Manager
    /// </summary>
    public Dictionary<int, SoundLogicData> soundLogicDataMgr = new Dictionary<int, SoundLogicData>();

    public void InitConfigData()
    {
        // Outside play mode each node prepares itself through InitConfigItem and the array is
        // kept. In play mode the array is indexed into the two skill maps and then released.
        // _NodeList must not be null in either branch.
        if (!Application.isPlaying)
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                SkillLogicData node = _NodeList[i];
                node.InitConfigItem();
            }
        }

        else
        {
            for (int i = 0; i < _NodeList.Length; i++)
            {
                SkillLogicData node = _NodeList[i];
                // A repeated SkillId or ResID keeps the first node. This path fills both
                // skillLogicDataMgr and skillLogicDataList.
                if (!skillLogicDataMgr.ContainsKey(node.SkillId))
                {
                    skillLogicDataMgr.Add(node.SkillId, node);
                }
                if (!skillLogicDataList.ContainsKey(node.ResID))
                {
                    skillLogicDataList.Add(node.ResID, node);
                }
            }
            // Released after indexing; later lookups read the dictionaries only.
            this._NodeList = null;

        }
    }
    /// <summary>
    /// 获取 SkillLogicData
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public SkillLogicData GetSkillLogicData(int ID)
    {
        // Reads skillLogicDataMgr only, so it finds nothing until a skill loader or the play-mode
        // InitConfigData has run.
        SkillLogicData ret = null;
        skillLogicDataMgr.TryGetValue(ID, out ret);

        return ret;
    }

    public bool RuntimeInit
    {
        get { return true; }
    }

    public SkillLogicData[] NodeList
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
        get { return "Assets/assetsbundle/config/XmlRes/gameres/Config/Skill/SkillData.xml"; }
    }

    public string PathAsset
    {
        get { return this._pathAsset; }
        set { this._pathAsset = value; }
    }

    #region 预缓存技能相关数据
    /// <summary>
    /// 预缓存技能相关数据
    /// </summary>
    /// <returns></returns>
    public void LoadSkillLogicXmlNodes()
    {
        //清空Manager
        skillLogicDataMgr.Clear();

        // Start time for the duration written to the debug log at the end.
        float beginTime = Time.realtimeSinceStartup;
        //加载并读取SkillData.xml
        XElement gameXml = GameXmlManager.GetXmlResXml(NK_CONFIG_SKILL_FILE);
        //是否成功读取xml
        if (gameXml == null)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }


        //取出所有的Item结点
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(gameXml, "Value");
        // A null document or an empty Value list logs an error and leaves the SkillId map cleared.
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            NKDebugTool.LogError("表数据为空");
            return;

        }

        // Only skillLogicDataMgr was cleared above. skillLogicDataList keeps older ResID entries,
        // and each item here overwrites its own ResID slot. In both maps a repeated key keeps the
        // last item read.
        SkillLogicData item = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            item = new SkillLogicData();
            item.CopyFrom(xmlNodeList[i]);
            skillLogicDataMgr[item.SkillId] = item;
            skillLogicDataList[item.ResID] = item;
        }

        NKLog.Debug("PreCacheSkillLogicDataXmlNodes end, used: " + (Time.realtimeSinceStartup - beginTime) + ", Value count=" + xmlNodeList.Count);

    }


    /// <summary>
    /// 读取二进制技能表
    /// </summary>
    public void ReadBinarySkillSerialize()
    {
        float beginTime = Time.realtimeSinceStartup;
        NKDebugTool.Log("ReadBinarySkillSerialize start...");
        // Expects the whole stream to deserialize to an ArrayList of SkillLogicData. Neither map
        // is cleared first.
        BinaryFormatter bf = new BinaryFormatter();
        object objNew = bf.Deserialize(GameGlobal.GetGameStream(NK_CONFIG_SKILL_FILE_BINARY));
        ArrayList arrayNew = objNew as ArrayList;
        for (int i = 0; i < arrayNew.Count; i++)
        {
            SkillLogicData item = (arrayNew[i] as SkillLogicData);
            // Add throws ArgumentException if the SkillId is already present, whether from this
            // stream or from an earlier load; the ResID map simply overwrites.
            skillLogicDataMgr.Add(item.SkillId, item);
            skillLogicDataList[item.ResID] = item;
        }
        NKDebugTool.Log("ReadBinarySkillSerialize end, used: " + (Time.realtimeSinceStartup - beginTime) + ", Item count=" + skillLogicDataMgr.Count);

    }


    /// <summary>
    /// 预缓存技能Impactbiao
    /// </summary>
    /// <returns></returns>
    public void LoadImpactLogicXmlNodes()
    {
        //清空Manager
        impactLogicDataMgr.Clear();

        //加载并读取ImpactData.xml
        XElement gameXml = GameGlobal.GetGameXml(NK_CONFIG_IMPACT_FILE);
        //是否成功读取xml
        if (gameXml == null)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }


        //取出所有的Item结点
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(gameXml, "Item");
        // Impact items are Item elements keyed by Id, and a repeated Id keeps the last one read; a
        // null document or no items logs an error and leaves the map empty.
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            NKDebugTool.LogError("表数据为空");
            return;

        }

        ImpactLogicData impactItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {

            impactItem = new ImpactLogicData();
            impactItem.CopyFrom(xmlNodeList[i]);

            impactLogicDataMgr[impactItem.Id] = impactItem;

        }


    }


    /// <summary>
    /// 预缓存技能EffectLogic
    /// </summary>
    /// <returns></returns>
    public void LoadEffectLogicXmlNodes()
    {
        //清空Manager
        effectLogicDataMgr.Clear();

        //加载并读取EffectData.xml
        XElement gameXml = GameGlobal.GetGameXml(NK_CONFIG_EFFECT_FILE);
        //是否成功读取xml
        if (gameXml == null)
        {
            NKDebugTool.LogError("表数据为空");
            return;
        }


        //取出所有的Item结点
        List<XElement> xmlNodeList = GameGlobal.GetXElementList(gameXml, "Item");
        // The same rules as the impact loader apply: Item elements keyed by Id, the last one wins,
        // and an empty result logs an error.
        if (xmlNodeList == null || xmlNodeList.Count <= 0)
        {
            NKDebugTool.LogError("表数据为空");
            return;

        }

        EffectLogicData effectItem = null;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {

            effectItem = new EffectLogicData();
            effectItem.CopyFrom(xmlNodeList[i]);

            effectLogicDataMgr[effectItem.Id] = effectItem;

        }


    }

    

    #endregion

    /// <summary>
    /// 提取数据(目前只有效果数据会用到)
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    public IData ExtractData(SkillConfigType type, int id)
    {
        // Example: ExtractData(SCT_SKILL, 1001) returns the skillLogicDataMgr entry for 1001 or
        // null; any type not listed also yields null.
        IData retData = null;
        switch (type)
        {
            case SkillConfigType.SCT_SKILL://技能
                SkillLogicData skillData = null;
                skillLogicDataMgr.TryGetValue(id, out skillData);
                retData = skillData;
                break;

            case SkillConfigType.SCT_IMPACT://效果
                // When the impact map is empty, DataTableManager.Get<ConfigImpactData>() is called
                // first and its result ignored. The lookup then reads impactLogicDataMgr as it
                // stands after that call.
                if (impactLogicDataMgr == null || impactLogicDataMgr.Count == 0)
                {
                    DataTableManager.Get<ConfigImpactData>();
                }
                ImpactLogicData impactData = null;
                impactLogicDataMgr.TryGetValue(id, out impactData);
                retData = impactData;
                break;

            case SkillConfigType.SCT_EFFECT:  //特效
                // The same empty-map step as the impact case, using ConfigEffectData before
                // reading effectLogicDataMgr.
                if (effectLogicDataMgr == null || effectLogicDataMgr.Count == 0)
                {
                    DataTableManager.Get<ConfigEffectData>();
                }
                EffectLogicData effectData;
                effectLogicDataMgr.TryGetValue(id, out effectData);
                retData = effectData;
                break;

            case SkillConfigType.SCT_SOUND:  //声音
                SoundLogicData soundData = null;
                soundLogicDataMgr.TryGetValue(id, out soundData);
                retData = soundData;
                break;

            default:
                retData = null;
                break;
        }
        return retData;
    }


    /// <summary>
    /// 通过资源ID查询技能数据
    /// </summary>
    /// <param name="resID"></param>
    /// <returns></returns>
    public SkillLogicData GetSkillByResID(int resID)
    {
        SkillLogicData ret = null;
        // Filled by the XML and binary loaders and by InitConfigData in play mode.
        skillLogicDataList.TryGetValue(resID, out ret);

        return ret;
    }

}
