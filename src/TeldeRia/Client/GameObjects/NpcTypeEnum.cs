using UnityEngine;
using ScriptRuntime;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Network;
using TeldeRia.Client.Entity;
using GameModule.Skill;
using ImpactSystem;
using GameModule.Impact;
using TeldeRia.Common.Act_Move;
using MimeRio.ResKernel;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// The codes are sparse: most end in 01 and are spaced by 100, while XianFactionGuard and
    /// MoFactionGuard sit next to each other at 1301 and 1302, and entries from WealthBoss on use
    /// round hundreds and skip 2400, 2600 and 2700. Keep every number explicit when adding a type,
    /// because the codes do not follow from the position of an entry.
    /// </summary>
    public enum NpcTypeEnum
    {
        /// <summary>
        /// NPC = 1 is a different entry from Normal = 101, and 0 has no entry, so a default value
        /// names no NPC type.
        /// </summary>
        NPC = 1,

        /// <summary>
        /// 自动获取第一个可以拾取的物品 用于地图上的物品拾取
        /// </summary>
        AutoPickItem = 6,
        /// <summary>
        /// 场景物体
        /// </summary>
        SceneObject = 10,
        /// <summary> 游走怪物 </summary>
        Trip = 13,
        /// <summary> 剧情NPC </summary>
        StoryObject = 14,
        /// <summary> 可飞行的怪物 </summary>
        Flyable = 15,
        /// <summary> 普通型NPC </summary>
        Normal = 101,
        /// <summary> 任务型NPC..头像上有一个任务标记 </summary>
        Task = 201,
        /// <summary> 稀有怪物 </summary>
        Rarity = 301,
        /// <summary> BOSS型NPC(可强化和赠属) </summary>
        Boss = 401,
        /// <summary> 打刀NPC(专指打刀场...走随机路线 说话冒泡 )</summary>
        DaDao = 501,
        /// <summary> 气宝Npc(说话冒泡)</summary>
        QiBao = 601,
        /// <summary> 无攻击型NPC </summary>
        NoAttack = 701,
        /// <summary> 镖车 </summary>
        BiaoChe = 801,
        /// <summary> 生肖运程</summary>
        ShengXiaoYunCheng = 901,
        /// <summary> 打土豪怪物(可以飞行的) </summary>
        DSPetMonster = 1001,
        /// <summary> 打土豪采集怪物 </summary>
        CaiJi = 1101,
        /// <summary> 王城警卫</summary>
        CityGuard = 1201,
        /// <summary> 仙盟大门卫</summary>
        XianFactionGuard = 1301,
        /// <summary> 兽盟大门</summary>
        MoFactionGuard = 1302,
        /// <summary>平民怪..新手地图走动型NPC</summary>
        CivilianMonster = 1401,
        /// <summary> 镜界中移动的对象-无战斗</summary>
        JUSTMOVE = 1501,
        /// <summary> 按时采集的类型 </summary>
        CollectByTime = 1601,
        /// <summary> 血色城堡城门和水晶  </summary>
        BloodCastleGateAndCrystal = 1701,
        /// <summary> 竞技场机器人(组队等待交互,点击开启PVE战斗)  </summary>
        JingJiChangRobot = 1801,
        /// <summary> 摧毁怪 </summary>
        DestroyMonster = 1901,
        /// <summary> 分身怪 </summary>
        Replication = 2001,
        /// <summary> 财宝Boss（需打动态血条） </summary>
        WealthBoss = 2100,

        /// <summary>
        ///  世界Boss采集点
        /// </summary>
        WorldBossCaiJi = 2200,

        /// <summary>
        /// 古域旗帜
        /// </summary>
        AncientBattleFlag = 2300,

        /// <summary>
        /// 世界地图宝箱
        /// </summary>
        WorldMapBox = 2500,

        /// <summary>
        /// 岗哨 战场 2800
        /// </summary>
        StandGuard = 2800,
        /// <summary>
        /// 主城礼包
        /// </summary>
        MainCityLibao = 2900,
    }
}
