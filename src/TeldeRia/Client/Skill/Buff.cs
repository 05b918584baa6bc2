/*
 * Tracks one timed buff on a character on the client: its timing taken from BufferData, its effect
 * category, and a visual effect attached to the character's model. The full constructor copies
 * identity from the NodeBuff and owner, calls Active to set the timing and the extracted
 * multiplier, then calls AddEffect to start an asynchronous effect load. The load's callback,
 * EffectLoadComplete, stores the spawned object. Tick drives CheckEnd, which calls DisActive once
 * start plus duration has passed. DisActive clears m_bActive and destroys the effect, and the
 * callback checks that same flag so a load that finishes late is thrown away.
 */
using System;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

namespace TeldeRia.Client.Skill
{
    using UnityEngine;

    public class Buff
    {
        public int id;
        public EffectType m_effectType;
        public BufferData bufferData;
        /// <summary>
        /// startTime and durationTime are in the same unit, since durationTime is BufferSecs *
        /// 1000; CheckEnd compares their sum against the current local tick.
        /// </summary>
        public long startTime;
        public long durationTime;
        /// <summary>
        /// Despite its name, this holds the end time that BuffLeftTime counts down to, not a start
        /// time.
        /// </summary>
        public long newStartTime;
        public int m_RoleID;
        /// <summary>
        /// Set by Active and cleared by DisActive; EffectLoadComplete reads it to decide whether to
        /// keep a freshly loaded effect.
        /// </summary>
        public bool m_bActive = false;

        public NodeBuff node;
        public NKCharacterInfo m_owner;
        public GameObject m_effect;
        EffectInfo effectInfo;
        /// <summary>
        /// Asset path of the loaded effect, set in EffectLoadComplete even when the load returns no
        /// object, so DisActive can drop the load request in low-memory mode.
        /// </summary>
        public string ABPatch = null;

        public bool m_AddEffectToPlayer;
        public bool _AddEffectToPlayer;
        int _demageMultiple;

        /// <summary>
        /// Read-only value recomputed by getDemageMultiple on every Active call; it stays 0 for
        /// buffs of any effect type other than 74.
        /// </summary>
        public int DemageMultiple
        {
            get { return _demageMultiple; }
        }

        /// <summary>
        /// Active must run before AddEffect so that m_bActive is already true when the effect load
        /// completes. The raw nodebuff.effectType integer is cast directly, so a value with no
        /// named member is still stored.
        /// </summary>
        public Buff(BufferData buffData, NodeBuff nodebuff, NKCharacterInfo owner)
        {
            id = buffData.BufferID;
            node = nodebuff;
            m_owner = owner;
            m_RoleID = owner.Id;
            m_effectType = (EffectType) nodebuff.effectType;

            Active(buffData);
            AddEffect(node.Effect);
        }

        /// <summary>
        /// Light constructor: node, owner and bufferData stay null and m_bActive stays false, so
        /// CheckEnd returns at once and no effect is loaded.
        /// </summary>
        public Buff(int id, int roleID)
        {
            this.id = id;
            m_RoleID = roleID;
        }

        /// <summary>
        /// Remaining time is newStartTime minus the current corrected tick, clamped at 0. For
        /// example, an end of 15000 at tick 12000 gives 3000, and at tick 16000 it gives 0.
        /// </summary>
        public float BuffLeftTime()
        {
            float fLeftTime = newStartTime - TimeManager.GetCorrectLocalTimeTick();
            return Mathf.Max(0f, fLeftTime);
        }

        /// <summary>
        /// Values are assigned explicitly and not in order: ZhongDu is 1, SlowDown through
        /// DefenseDown are 4 to 7, and Invincible (10) is declared after Numb (19).
        /// </summary>
        public enum EffectType
        {
            HuDun = 0, //减伤
            ZhongDu,
            SlowDown = 4,
            HitDown,
            AttackDown,
            DefenseDown,
            NoMove = 18,
            Numb = 19, //麻痹
            Invincible = 10, //无敌
            Taunt = 11, //嘲讽
            Immortal = 12, //不死
            DongJie = 41, //冰冻
            Silent = 42, //沉默
            LaPa_KillMonster_Exp = 73, //击杀怪物获得的经验(拉霸机Buff)
            LaPa_SkillMonster_Injure = 74, //技能伤害(拉霸机Buff)
            LaPa_Luck = 75, //幸运超出(拉霸机Buff)
            LaPa_Buy_Rebate = 76, //购买X元宝或绑元(拉霸机Buff)
            LaPa_Buy_Discount_Rebate = 77, //商店参与折扣打折(拉霸机Buff)
            LaPa_ExamGoodsID_Exp = 78, //对货物ID简单的经验(拉霸机Buff)
            LaPa_Base_Property_Rebate = 79, //获得英雄力量，敏捷，体力属性(拉霸机Buff)
            LaPa_Entry_Property_Rebate = 80, //获得对应进阶属性(拉霸机Buff)
            LaPa_ForgeProps_Rebate = 81, //锻造装备成功后获得材料(拉霸机Buff)
            LaPa_ForgeProps_Level_Rebate = 82, //使用X材料锻造Y成功后获得材料(拉霸机Buff)
            LaPa_PalaeoidJiFen = 83, //获取古树酒变成的积分(拉霸机Buff)
            LaPa_WorldBoss_Exp = 84, //杀死世界BOSS获得的经验(拉霸机Buff)
            LaPa_All_Exp = 85, //任意击杀怪物的经验(拉霸机Buff)
            LaPa_Recharge_Rebate = 86, //充值奖励(拉霸机Buff)
            LaPa_RedPacket_Rebate = 87, //领取红包奖励(拉霸机Buff)
            LaPa_SoloMonster_Exp = 88, //获取单人组队挂机经验奖励(拉霸机Buff)
            LaPa_BangBangTang_Rebate = 89, //棒棒糖奖励(拉霸机Buff)
            Immune_DotMove = 90, // 免疫DOT的位移
            Immune_Vertigo = 91, // 免疫眩晕
            Immune_Frozen = 92, // 免疫冰冻
            Immune_Silent = 93, // 免疫沉默
            Immune_Shackles = 94, // 免疫禁锢
            Immune_Unseen = 95, // 免疫隐身
            Immune_SlowDown = 102, // 免疫减速

            Resist_DotMove = 96, //抵抗DOT位移
            Resist_Vertigo = 97, //抵抗眩晕
            Resist_Frozen = 98, //抵抗冰冻
            Resist_Silent = 99, //抵抗沉默
            Resist_Shackles = 100, //抵抗禁锢
            Resist_Unseen = 101, //抵抗隐身
            Resist_SlowDown = 103, // 抵抗减速
            ReplayTargetInjure = 104, // 对目标的技能伤害转化成对玩家技能伤害
            Invisible = 105, //隐身

            Pet_HatredV = 106, //宠物仇恨影响值
            Pet_HatredP = 107, //宠物仇恨影响的百分比

            Stigmata = 108, // 烙印

            DingHun = 109, // 定魂
            TianFa = 110, // 天怯

            AddPosSustainedHPV = 111, // 增加持续加血的值

            Strongvertigo = 112, // 强眩晕
            Strongfreeze = 113, // 强冰冻
            Strongslowdown = 114, // 强减速

            IgnoreDefElementDam = 115, // 无视对方属性减伤
            
            Transfiguration1 = 116, //变身的buff,有些效果对变身是无效的

            Recover_EffectP = 117, // 回复效果% 
            Recover_EffectV = 118, // 回复效果值 
            MAX = 119,
        }

        public void Tick()
        {
            CheckEnd();
        }

        /// <summary>
        /// 检查buff是否过期
        /// </summary>
        public void CheckEnd()
        {
            if (!IsRealActive())
                return;
            if (durationTime <= 0)
                return;
            if ((startTime + durationTime) < TimeManager.GetCorrectLocalTimeTick())
            {
                DisActive();
            }
        }

        public bool IsRealActive()
        {
            return m_bActive;
        }

        /// <summary>
        /// Safe to call more than once, because m_effect is nulled after it is destroyed.
        /// </summary>
        public void DisActive()
        {
            m_bActive = false;
            if (m_effect != null)
            {
                UnityEngine.Object.Destroy(m_effect);
                m_effect = null;
            }
            // Only in low-memory mode is the pending or cached asset-bundle request for the effect
            // path released as well.
            if (GameGlobal.ISLowMemory)
            {
                if (!string.IsNullOrEmpty(ABPatch))
                    Common.Resource.NKAssetBundleLoadMgr.Instance.RemoveLoadRequestByDic(ABPatch);
            }
        }

        /// <summary>
        /// A null argument leaves every field unchanged, including m_bActive.
        /// </summary>
        public void Active(BufferData buff)
        {
            if (buff == null)
                return;

            bufferData = buff;
            m_bActive = true;

            long specialLasts = 0;
            //特殊处理 依赖开始时间和持续时间
            if (bufferData.BufferID == 2400001)
            {
                specialLasts = bufferData.BufferSecs * 1000;
            }

            // A StartTime of 0 means the buff starts locally now. NKDateTime ticks are divided by
            // 10000 to match the millisecond scale of BufferSecs * 1000. Example: BufferSecs 5
            // gives durationTime 5000 and an end of now + 5000.
            if (bufferData.StartTime == 0)
            {
                startTime = (NKDateTime.Now().Ticks / 10000);
                durationTime = bufferData.BufferSecs * 1000;

                newStartTime = specialLasts != 0
                    ? (NKDateTime.Now().Ticks / 10000) + specialLasts
                    : (NKDateTime.Now().Ticks / 10000) + durationTime;
            }
            else
            {
                // Otherwise the given StartTime is used as the anchor, so a buff that started
                // earlier keeps its original end time.
                startTime = bufferData.StartTime;
                durationTime = bufferData.BufferSecs * 1000;

                newStartTime = specialLasts != 0
                    ? bufferData.StartTime + specialLasts
                    : bufferData.StartTime + durationTime;

            }

            // Called last, because getDemageMultiple reads the bufferData just assigned.
            _demageMultiple = getDemageMultiple();
        }


        /// <summary>
        /// Numb and DongJie appear in both this check and IsNoSkillBuff, so they block movement and
        /// skills alike.
        /// </summary>
        public bool IsNoMoveBuff()
        {
            return m_effectType == EffectType.NoMove || m_effectType == EffectType.Numb ||
                   m_effectType == EffectType.DongJie;
        }

        public bool IsNoSkillBuff()
        {
            return m_effectType == EffectType.Numb || m_effectType == EffectType.Silent ||
                   m_effectType == EffectType.DongJie;
        }

        /// <summary>
        /// The listed members are exactly the values 73 through 89, all 17 of them.
        /// </summary>
        public bool IsLaBaBuff()
        {
            if (m_effectType == EffectType.LaPa_KillMonster_Exp ||
                m_effectType == EffectType.LaPa_SkillMonster_Injure
                || m_effectType == EffectType.LaPa_Luck
                || m_effectType == EffectType.LaPa_Buy_Rebate
                || m_effectType == EffectType.LaPa_Buy_Discount_Rebate
                || m_effectType == EffectType.LaPa_ExamGoodsID_Exp
                || m_effectType == EffectType.LaPa_Base_Property_Rebate
                || m_effectType == EffectType.LaPa_Entry_Property_Rebate
                || m_effectType == EffectType.LaPa_ForgeProps_Rebate
                || m_effectType == EffectType.LaPa_ForgeProps_Level_Rebate
                || m_effectType == EffectType.LaPa_PalaeoidJiFen
                || m_effectType == EffectType.LaPa_WorldBoss_Exp
                || m_effectType == EffectType.LaPa_All_Exp
                || m_effectType == EffectType.LaPa_Recharge_Rebate
                || m_effectType == EffectType.LaPa_RedPacket_Rebate
                || m_effectType == EffectType.LaPa_SoloMonster_Exp
                || m_effectType == EffectType.LaPa_BangBangTang_Rebate)
            {
                return true;
            }
            return false;
        }

        public void AddEffect(int id)
        {
            // Without the world system or the local role data there is no way to tell whether the
            // owner is the local player, so nothing is loaded.
            if (WorldSystem.Instance == null || GameGlobal.Data.roleData == null)
            {
                return;
            }
            // In low-memory mode, only the local player's buffs get visual effects.
            if (GameGlobal.ISLowMemory && m_RoleID != WorldSystem.Instance.PlayerSelfId)
            {
                return;
            }
            // Effect 600001 is shown only on the local player.
            if (m_RoleID != WorldSystem.Instance.PlayerSelfId && id == 600001)
            {
                return;
            }
            
            EffectLogicData logicData =
                DataTableManager.Get<ConfigSkill>().ExtractData(SkillConfigType.SCT_EFFECT, id) as EffectLogicData;
            if (logicData != null)
            {
                if (m_owner == null)
                {
                    return;
                }
                if (m_owner.GameObj == null)
                {
                    return;
                }
                String mountPointPath = logicData.MountPoint;
                // A role with HorseDbID above 0 is mounted, so the effect goes on the mount's
                // mount point. The local player's mount state comes from roleData and other roles'
                // from OtherRoles; a role missing from OtherRoles keeps the configured point.
                if (m_RoleID == WorldSystem.Instance.PlayerSelfId && GameGlobal.Data.roleData.HorseDbID > 0)
                {
                    mountPointPath = "zuoqi/Dummy001/MountPoint";
                }
                else
                {
                    RoleData roleData = null;
                    if (GameGlobal.Data.OtherRoles != null)
                    {
                        GameGlobal.Data.OtherRoles.TryGetValue(m_RoleID, out roleData);
                        if (roleData != null)
                        {
                            if (roleData.HorseDbID > 0)
                            {
                                mountPointPath = "zuoqi/Dummy001/MountPoint";
                            }
                        }
                    }
                }

                // If the path is not found under the owner, the effect is attached to the owner's
                // root object.
                Transform mp = m_owner.GameObj.transform.Find(mountPointPath);

                GameObject fatherObj = m_owner.GameObj;
                if (null != mp)
                {
                    fatherObj = mp.gameObject;
                }
                if (null != fatherObj)
                {
                    string poolName = "CommonObjPool";
                    // Prefabs whose names contain either of these substrings are drawn from a
                    // separate pool; every other prefab uses the common pool.
                    if (logicData.Prefab.Contains("eff_shiyi") || logicData.Prefab.Contains("cg_hengrendadi"))
                    {
                        poolName = "BuffEffect";
                    }
                    // The load is asynchronous, so m_effect stays null until EffectLoadComplete
                    // runs.
                    NKEffectLoadMgr.Instance.OnCreateSingleEffect(logicData.Prefab, fatherObj, null,
                        logicData.m_vRelativePos.x, logicData.m_vRelativePos.y, logicData.m_vRelativePos.z,
                        logicData.PlayTime, poolName, EffectLoadComplete);
                }
            }
        }

        private void EffectLoadComplete(NKEffectLoadRequest loader, GameObject go, int id)
        {
            ABPatch = loader.m_path;

            if (go == null)
            {
                return;
            }

            // The buff may have been deactivated while the load was in flight; the object is
            // destroyed rather than kept on a buff that has already ended.
            if (!m_bActive)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }
            m_effect = go;
            if (m_owner != null)
            {
                // Copying the owner's tag and layer to every child makes the effect render and get
                // filtered like the character it is attached to.
                GameUtility.ReplaceTagInChildren(m_effect, m_owner.GameObj.tag);
                GameUtility.ReplaceLayerInChildren(m_effect, m_owner.GameObj.layer);
            }
            go.name += "_buff";
        }

        /// <summary>
        /// Requests the effect again only while no effect object is held, for example after
        /// DisActive or after a load that returned nothing.
        /// </summary>
        public void CheckEffect(int id)
        {
            if (m_effect == null)
            {
                AddEffect(id);
            }
        }

        /// <summary>
        /// Effect type 74 (LaPa_SkillMonster_Injure) packs the multiplier into BufferVal. Shifting
        /// right by 42 and masking with 0x1FFFFF keeps 21 bits, bits 42 to 62. Example: a BufferVal
        /// of 3 &lt;&lt; 42 gives 3. Any other type, or a null node, gives 0.
        /// </summary>
        int getDemageMultiple()
        {
            int result = 0;
            if (node != null)
            {
                if (this.node.effectType == 74)
                {
                    long tmp = bufferData.BufferVal;
                    tmp = tmp >> 42;
                    tmp = tmp & 0x1FFFFF;
                    result = (int) tmp;
                }
            }
            return result;
        }

    }
}
