/*
 * Once the skill section reaches its start time and client-side fighting is on, this trigger casts
 * an oriented box in front of the caster and finds enemy characters whose colliders fall inside
 * it. It sends each of them the configured hit impacts and applies damage computed on the client.
 * Load reads the timing, the offsets, the box size and an optional clear flag from the script
 * call, plus nested statements for per-state impacts, a tip and buffs. Execute keeps one
 * SkillDamageManager per skill instance in the instance's custom data, which records the targets
 * already hit and whether any enemy was damaged.
 */
using System;
using System.Collections.Generic;
using ScriptableData;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using GameModule.Skill;
using TeldeRia.Client;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

namespace GameModule.Skill.Trigers
{
    internal class Rectangledamage : SkillSystem.AbstractSkillTriger
    {
        public Rectangledamage() { }

        /// <summary>
        /// The clone shares the m_ImpactList and m_buffs lists with this trigger, because they are
        /// assigned by reference. The state-impact entries are copied into the clone's own
        /// dictionary.
        /// </summary>
        public override SkillSystem.ISkillTriger Clone()
        {
            var clone = new Rectangledamage();
            clone.m_StartTime = m_StartTime;
            clone.m_RelativeCenter = m_RelativeCenter;
            clone.m_OffsetZ = m_OffsetZ;
            clone.m_OffsetY = m_OffsetY;
            clone.m_ImpactList = m_ImpactList;
            clone.m_IsClearWhenFinish = m_IsClearWhenFinish;

            clone.m_IsShowTip = m_IsShowTip;
            clone.m_ShowTime = m_ShowTime;
            clone.m_Color = m_Color;

            clone.m_buffs = m_buffs;
            foreach (var impact in m_StateImpacts.Values)
            {
                clone.m_StateImpacts[impact.m_State] = impact;
            }

            return clone;
        }

        /// <summary>
        /// Walks up from a collider's object and stops at the first object that has an Animation or
        /// Animator component, or whose parent is named "Chars" or "Traps", or that has no parent.
        /// A null input returns null. Example: for a weapon collider under a model with an
        /// Animator, the method returns that model. For an object sitting directly under "Chars",
        /// it returns the object itself.
        /// </summary>
        static public GameObject FindCharRoot(GameObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            while (obj.transform.parent != null && obj.GetComponent<Animation>() == null && obj.GetComponent<Animator>() == null)
            {
                if (obj.transform.parent.gameObject.name == "Chars" ||
                    obj.transform.parent.gameObject.name == "Traps")
                {
                    break;
                }
                obj = obj.transform.parent.gameObject;
            }
            return obj;
        }

        /// <summary>
        /// Returns true only while curSectionTime is still before m_StartTime. Every other path
        /// returns false: client fighting off, a sender that is not a GameObject, damage disabled,
        /// or a completed pass.
        /// </summary>
        public override bool Execute(object sender, SkillSystem.SkillInstance instance, long delta, long curSectionTime)
        {
            if (NDKSporeMgr.Instance.m_bUseClientFight)
            {
                if (curSectionTime >= m_StartTime)
                {
                    GameObject gameObj = sender as GameObject;
                    if (null == gameObj)
                    {
                        return false;
                    }
                    // One skill id sends SetRadialBlurEffect to the caster before the damage
                    // check, so the effect happens even when damage is disabled.
                    if (instance.SkillId == 1888001)
                    {
                        gameObj.SendMessage("SetRadialBlurEffect");
                    }

                    if (!instance.IsDamageEnable)
                    {
                        return false;
                    }
                    // The box center is the caster position moved m_OffsetZ along its forward axis
                    // and m_OffsetY along its up axis. Example: a caster at the origin facing +Z,
                    // with OffsetZ 2 and OffsetY 1, gives a center of (0,1,2).
                    Vector3 center = gameObj.transform.position + m_OffsetZ * gameObj.transform.forward;
                    center += m_OffsetY * gameObj.transform.up;
                    int mask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("Leader");
                    // m_RelativeCenter is passed as the half extents, so a loaded 1,1,3 makes a
                    // box 2 wide, 2 tall and 6 deep, rotated with the caster. Only colliders on
                    // the Player, Monster and Leader layers are returned.
                    Collider[] cs = Physics.OverlapBox(center, m_RelativeCenter, gameObj.transform.rotation, mask);

                    // The manager is created on the first firing and stored in the instance, so
                    // later lookups through the same instance get the same hit record and
                    // IsDamagedEnemy flag.
                    SkillDamageManager dmgm = instance.CustomDatas.GetData<SkillDamageManager>();
                    Debug.DrawLine(gameObj.transform.position, center, Color.cyan, 5f);
                    if (dmgm == null)
                    {
                        dmgm = new SkillDamageManager(gameObj);
                        instance.CustomDatas.AddData<SkillDamageManager>(dmgm);
                    }
                    for (int i = 0; i < cs.Length; i++)
                    {
                        // Mapping each collider to its character root lets several colliders of
                        // one character be checked against the same entry in the manager.
                        GameObject attackedGo = FindCharRoot(cs[i].gameObject);

                        if (!SkillDamageManager.IsEnemy(gameObj, attackedGo))
                            continue;

                        if (SkillDamageManager.IsUserStandUp(attackedGo))
                            continue;

                        if (!dmgm.IsContainObject(attackedGo))
                        {
                            // A collider on a child object passes its own name as the hit part. A
                            // collider on the root passes null.
                            string attachedPart = null;
                            if (attackedGo != cs[i].gameObject)
                            {
                                attachedPart = cs[i].gameObject.name;
                            }
                            // This flag is set before the target's state is checked, so a hit on a
                            // dead target still leads to oncollide.
                            dmgm.IsDamagedEnemy = true;

                            // Each hit gets a fresh hit-count id from TriggerUtil.
                            dmgm.SendImpactToObject(gameObj, attackedGo, m_StateImpacts,
                                instance.SkillId, TriggerUtil.NextHitCountId(), attachedPart, curSectionTime);

                            var next = WorldSystem.Instance.GetCharInfoByObj(attackedGo);
                            var atk = WorldSystem.Instance.GetCharInfoByObj(gameObj);
                            if (next != null)
                            {
                                // A dead target takes no further damage. It is recorded like any
                                // other hit and the pass moves on to the next collider.
                                if (next.IsDead())
                                {
                                    if (!m_IsClearWhenFinish)
                                    {
                                        dmgm.AddDamagedObject(attackedGo);
                                    }
                                    continue;
                                }
                                // Damage is applied only to a live target that has character info.
                                // A target without info still receives the impacts.
                                setDemage(next, atk, instance.SkillId);
                                // The monster AI is told about the fight only when the attacker is
                                // the local player.
                                if (atk != null && atk.Id == WorldSystem.Instance.PlayerSelfId)
                                {
                                    AIMonsterMachineMgr.Instance.OnFightTarget(next, atk);
                                }
                                foreach(var buff in m_buffs){
                                    if(UnityEngine.Random.value < buff.m_Rand &&  atk!=null &&atk.CastNpcInfo() != null && atk.CastNpcInfo().SummonOwnerId != -1){
                                        atk = WorldSystem.Instance.GetCharacterById(atk.CastNpcInfo().SummonOwnerId);
                                    }
                                }
                            }

                            // When m_IsClearWhenFinish is false, the target is recorded so later
                            // passes of this instance skip it. When it is true, nothing is
                            // recorded here, so the target stays eligible.
                            if (!m_IsClearWhenFinish)
                            {
                                dmgm.AddDamagedObject(attackedGo);
                            }
                        }
                    }
                    // The flag lives on the shared manager, so it may also have been set by an
                    // earlier pass of the same instance.
                    if (dmgm.IsDamagedEnemy)
                    {
                        instance.SendMessage("oncollide");
                    }
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// The damage amount is drawn with UnityEngine.Random.Range between the skill's
        /// ClientAtkMin and ClientAtkMax from the skill table. A skill id missing from the table
        /// changes nothing. For the local role, damage lands only when LifeV is at least 100, and
        /// the result is raised back to 100 if it falls below. Example: LifeV 150 hit for 80 drops
        /// to 70, which is then set to 100. Other targets lose Hp with no floor, are selected, and
        /// trigger HP-change events, plus a boss event when the NPC has a monster node. The damage
        /// number UI event is published in both cases.
        /// </summary>
        void setDemage(NKCharacterInfo ci, NKCharacterInfo ciAtk, int skillId)
        {
            var isSelf = ci.Id == GameGlobal.Data.RoleID;
            SkillLogicData skillBaseData;
            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillId, out skillBaseData))
            {
                var atkValue = UnityEngine.Random.Range(skillBaseData.ClientAtkMin, skillBaseData.ClientAtkMax);
                if (isSelf)
                {
                    if (GameGlobal.Data.roleData.LifeV >= 100)
                    {
                        GameGlobal.Data.roleData.LifeV -= atkValue;
                        GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.LifeV > 100 ? GameGlobal.Data.roleData.LifeV : 100;
                        LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
                    }
                }
                else
                {
                    ci.Hp -= atkValue;
                    WorldSystem.Instance.SelectTargetCharInfo(ci, false);
                    LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, ci.Id);
                    var npc = ci.CastNpcInfo();
                    if (npc != null && npc.m_monsterNode != null)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EvE_BossHPChange, LogicEventName.GROUP_UI, ci.Id);
                    }
                }
                LogicEvnetSystem.Publish(LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI, ci.GameObj, 0, atkValue.ToString(), isSelf);
            }
        }

        /// <summary>
        /// Parameter order: 0 start time, 1 Y offset, 2 Z offset, 3 to 5 box half extents, and an
        /// optional 6 for the clear flag. With fewer than six parameters every field keeps its
        /// default. Malformed text makes the Parse calls throw.
        /// </summary>
        protected override void Load(CallData callData)
        {
            int n_param = callData.GetParamNum();
            if (n_param >= 6)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_OffsetY = float.Parse(callData.GetParamId(1));
                m_OffsetZ = float.Parse(callData.GetParamId(2));
                m_RelativeCenter.x = float.Parse(callData.GetParamId(3));
                m_RelativeCenter.y = float.Parse(callData.GetParamId(4));
                m_RelativeCenter.z = float.Parse(callData.GetParamId(5));
                if (n_param >= 7)
                {
                    m_IsClearWhenFinish = bool.Parse(callData.GetParamId(6));
                }
            }
        }

        /// <summary>
        /// Nested statements are read only when the function has a call. A stateimpact statement
        /// replaces any earlier impact for the same state. A showtip statement sets the tip time
        /// and, when four or more parameters are given, an RGB color with alpha 1. An
        /// addbuff2target statement appends a buff with an id and an optional chance and remaining
        /// time. Unknown statement ids are ignored.
        /// </summary>
        protected override void Load(FunctionData funcData)
        {
            CallData callData = funcData.Call;

            if (callData != null)
            {
                Load(callData);
                for (int i = 0; i < funcData.Statements.Count; ++i)
                {
                    var statementData = funcData.Statements[i] as CallData;
                    if (statementData != null)
                    {
                        var id = statementData.GetId();
                        if (id == "stateimpact")
                        {
                            var impact = TriggerUtil.ParseStateImpact(statementData);
                            m_StateImpacts[impact.m_State] = impact;
                        }
                        else if (id == "showtip")
                        {
                            m_IsShowTip = true;
                            m_ShowTime = long.Parse(statementData.GetParamId(0));
                            if (statementData.GetParamNum() >= 4)
                            {
                                float r = float.Parse(statementData.GetParamId(1));
                                float g = float.Parse(statementData.GetParamId(2));
                                float b = float.Parse(statementData.GetParamId(3));

                                m_Color = new Color(r, g, b, 1);
                            }
                        }
                        else if (id == "addbuff2target")
                        {
                            if (statementData.GetParamNum() >= 1)
                            {
                                var buff = new BuffNeedAdd();
                                m_buffs.Add(buff);
                                buff.m_BuffId = int.Parse(statementData.GetParamId(0));
                                if (statementData.GetParamNum() >= 2)
                                {
                                    buff.m_Rand = float.Parse(statementData.GetParamId(1));
                                }
                                if (statementData.GetParamNum() >= 3)
                                {
                                    buff.m_RemainTime = float.Parse(statementData.GetParamId(2));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Distance along the caster's forward axis to the box center.
        /// </summary>
        float m_OffsetZ = 0;
        float m_OffsetY = 0;
        /// <summary>
        /// Used as the box half extents in Physics.OverlapBox, not as a position.
        /// </summary>
        Vector3 m_RelativeCenter = Vector3.zero;
        List<int> m_ImpactList = new List<int>();
        bool m_IsClearWhenFinish = false;
        /// <summary>
        /// Keyed by hit state. A later stateimpact statement for the same state overwrites the
        /// earlier one.
        /// </summary>
        Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState,StateImpact>();
        bool m_IsShowTip = false;
        long m_ShowTime = 0;
        /// <summary>
        /// This color is used when a showtip statement gives fewer than four parameters.
        /// </summary>
        Color m_Color = new Color(0.5f, 1, 0.5f);

        /// <summary>
        /// Each entry carries a buff id and an optional chance and remaining time from an
        /// addbuff2target statement.
        /// </summary>
        List<BuffNeedAdd> m_buffs = new List<BuffNeedAdd>();
    }
}
