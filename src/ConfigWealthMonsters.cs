/*
 * Describes the wealth dungeon monster spawn points. Outside play mode, InitConfigData reads the
 * "Monsters" children of the first ConfigPublicItem into CaiFuBossData entries in datas. It also
 * sorts their IDs by type into caifuList (28), goldList (29) and expList (30), then drops
 * NodeList. In play mode, the same method only indexes datas by ID into WealthDic, so runtime
 * lookups depend on datas having been filled by the editor pass. The two getter methods read
 * single attributes by name from CaiDuBossInfo.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Xml.Linq;
using TeldeRia.Common;
using System;
using TeldeRia.Common.Data;
using TeldeRia.Util;

/*
 * 财富副本怪物生成表，
 * 这个Bosss只是怪的生成点
 */
[Serializable]
public class CaiFuBossData
{
    /// <summary>
    /// Key of WealthDic and the value stored in the per-type ID lists.
    /// </summary>
    public int ID;

    /// <summary>
    /// 类型id 27.存钱罐  28.聚宝盆(暴财)  29.藏宝图(暴金) 30.招财神龙(暴经验)
    /// </summary>
    public int types;

    /// <summary>
    /// 地图ID
    /// </summary>
    public int mapID;

    /// <summary>
    /// 怪物类型ID
    /// </summary>
    public int monsterID;

    /// <summary>
    /// 刷新怪的X坐标
    /// </summary>
    public int X;

    /// <summary>
    /// 刷新的Y坐标
    /// </summary>
    public int Y;

    /// <summary>
    /// 刷新范围
    /// </summary>
    public int Radius;

    public int PursuitRadius;
    /// <summary>
    /// 刷新时间点
    /// </summary>
    public int TimePoints;

    /// <summary>
    /// 刷新几率
    /// </summary>
    public int BirthRate;

    /// <summary>
    /// 野外怪巡逻范围
    /// </summary>
    public int PatrolRadius;

    /// <summary>
    /// 开区x天后开始刷 0：为开区直接刷
    /// </summary>
    public int AfterDayBirth;

    /// <summary>
    /// NPCID 为290304时 代表招财神龙细节里的副本NPC
    /// </summary>
    public int NpcID;

    /// <summary>
    /// 怪物出生后朝 向
    /// </summary>
    public float Dir;

    /// <summary>
    /// 周几开启 配0代表每天
    /// </summary>
    public int weekday;

    /// <summary>
    /// 活动开始时间
    /// </summary>
    public string startTime;

    /// <summary>
    /// 结束时间
    /// </summary>
    public string End;

    public void ParseXml(XElement xml)
    {
    }
}

/// <summary>
/// 财富副本设置
/// </summary>
public class ConfigWealthMonsters : ScriptableObject, INodeData<ConfigPublicItem>, IConfigBaseData
{
    /// <summary>
    /// IDs of entries whose types is 28.
    /// </summary>
    public List<int> caifuList;
    /// <summary>
    /// IDs of entries whose types is 30.
    /// </summary>
    public List<int> expList;
    /// <summary>
    /// IDs of entries whose types is 29.
    /// </summary>
    public List<int> goldList;

    // 属性声明------------------------------
    public string NK_CONFIG_WEALTHMONSTER = "Config/WealthMonsters.xml";

    XElement CaiDuBossInfo;

    public ConfigPublicItem[] _NodeList;

    [HideInInspector]
    public string _pathAsset;
    /// <summary>
    /// Filled only in play mode, from datas.
    /// </summary>
    public Dictionary<int, CaiFuBossData> WealthDic = new Dictionary<int, CaiFuBossData>();
    /// <summary>
    /// Every parsed entry, whatever its type, in child order.
    /// </summary>
    public List<CaiFuBossData> datas = new List<CaiFuBossData>();

    public ConfigPublicItem[] NodeList
    {
        get { return _NodeList; }
        set { _NodeList = value; }
    }

    public string PathXML
    {
        get { return "Assets/assetsbundle/config/gameres/Config/WealthMonsters.xml"; }
    }

    public string PathAsset
    {
        get { return _pathAsset; }
        set { _pathAsset = value; }
    }

    public bool RuntimeInit
    {
        get { return true; }
    }

    public IEnumerator ReadConfigWelthMonster()
    {
        yield return null;
    }

    /// <summary>
    /// Returns an empty string when the attribute is absent.
    /// </summary>
    public string GetBackStringCaiDuBossByConfig(string xmlNumber)
    {
        return GameGlobal.GetXElementAttributeStr(CaiDuBossInfo, xmlNumber, string.Empty);
    }
    /// <summary>
    /// Returns -1 when the attribute is absent.
    /// </summary>
    public int GetBackIntCaiDuBossByConfig(string xmlNumber)
    {
        return GameGlobal.GetXElementAttributeInt(CaiDuBossInfo, xmlNumber, -1);
    }
    public void InitConfigData()
    {
        // This branch runs only outside play mode.
        if (!Application.isPlaying)
        {
            // The three ID lists are recreated on each run, so their old contents are discarded.
            caifuList = new List<int>();
            expList = new List<int>();
            goldList = new List<int>();
            // Only the first node is read. An empty _NodeList throws IndexOutOfRangeException, and
            // so does a null one (as NullReferenceException), which is the state left behind once
            // this branch has run.
            ConfigPublicItem item = _NodeList[0];
            if (item == null) return;
            ConfigPublicItem WildBossCoolDown;
            // Without a "Monsters" item that has children, no entries are added and the three ID
            // lists stay empty.
            if (item.getItem("Monsters", out WildBossCoolDown) && WildBossCoolDown.isExistChild)
            {
                CaiFuBossData caifuData;
                ConfigPublicItem child;
                for (int i = 0; i < WildBossCoolDown.Child.Length; i++)
                {
                    caifuData = new CaiFuBossData();
                    child = WildBossCoolDown.Child[i];
                    caifuData.ID = child.GetAttributeValue<int>("ID");
                    caifuData.types = child.GetAttributeValue<int>("types");
                    caifuData.mapID = child.GetAttributeValue<int>("mapID");
                    caifuData.monsterID = child.GetAttributeValue<int>("monsterID");
                    caifuData.X = child.GetAttributeValue<int>("X");
                    caifuData.Y = child.GetAttributeValue<int>("Y");
                    caifuData.Radius = child.GetAttributeValue<int>("Radius");

                    caifuData.PursuitRadius = child.GetAttributeValue<int>("PursuitRadius");
                    caifuData.TimePoints = child.GetAttributeValue<int>("TimePoints");
                    caifuData.BirthRate = child.GetAttributeValue<int>("BirthRate");

                    caifuData.PatrolRadius = child.GetAttributeValue<int>("PatrolRadius");
                    caifuData.AfterDayBirth = child.GetAttributeValue<int>("AfterDayBirth");
                    caifuData.NpcID = child.GetAttributeValue<int>("NpcID");
                    caifuData.Dir = child.GetAttributeValue<float>("Dir");
                    caifuData.weekday = child.GetAttributeValue<int>("weekday");
                    caifuData.startTime = child.GetAttributeValue<string>("startTime");
                    caifuData.End = child.GetAttributeValue<string>("End");
                    // Other types, such as 27, go into datas only and into none of the three ID
                    // lists.
                    if (caifuData.types == 28)
                    {
                        caifuList.Add(caifuData.ID);

                    }
                    else if (caifuData.types == 29)
                    {
                        goldList.Add(caifuData.ID);

                    }
                    else if (caifuData.types == 30)
                    {
                        expList.Add(caifuData.ID);
                    }
                    datas.Add(caifuData);
                }
            }
            // Releases the source nodes once they have been parsed; from here on, datas and the ID
            // lists hold the data.
            NodeList = null; // 复用完毕，释放内存
        }
        else
        {
            // Writes through the indexer, so a repeated ID keeps the later entry.
            for (int i = 0; i < datas.Count; i++)
            {
                WealthDic[datas[i].ID] = datas[i];
            }
        }
    }
}
