/*
 * Drives one timed step of a skill: once the section time reaches m_StartTime, it can spawn an
 * effect that flies from the caster toward the target's hit point, and it can glide the caster
 * onto the target. In client-fight mode it also applies damage once, after m_StartTime plus
 * m_duration. Execute is called repeatedly with the growing section time, and the flight state
 * lives in fields between calls. Load reads the timing and statement data from script. Clone
 * copies that configuration into a fresh trigger, and Reset stops any agent on the remembered
 * sender.
 */
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using ScriptableData;
using System.Collections.Generic;
using UnityEngine;
using SkillSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Resource;
namespace GameModule.Skill.Trigers
{
    class TargetDamageTriger : AbstractSkillTriger
    {
        /// <summary>
        /// Clone assigns this list by reference, so every clone shares the same list instance.
        /// </summary>
        private List<int> m_ImpactList = new List<int>();
        GameObject m_TargetGameObj = null;
        Vector3 m_TargetPos;
        /// <summary>
        /// Keyed by hit state, so a later stateimpact statement for the same state replaces an
        /// earlier one.
        /// </summary>
        Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState, StateImpact>();//受击的效果

        bool m_IsShowTip = false;// 显示伤害提示
        bool m_MoveToTarget = false;// 是否移动到目标
        /// <summary>
        /// Also caps m_EffectDeleteTime in Load. Execute turns it into seconds for the smooth-move
        /// time and the blur event.
        /// </summary>
        long m_duration = 0;// 移动到目标的用时（单位毫秒）

        long m_ShowTime = 0;
        Color m_Color = new Color(0.5f, 1.0f, 0.5f);

        #region effect
        private bool m_IsEffect = false;
        /// <summary>
        /// True when no effect is in flight. Execute sets it false when it spawns an effect and
        /// true when the effect arrives or its window ends, so one effect flies at a time.
        /// </summary>
        private bool isOver = true;
        private GameObject effectObj;
        private string m_EffectPath;
        private float m_EffectDeleteTime;
        /// <summary>
        /// SmoothDamp velocity that must persist between calls. Clone does not copy it.
        /// </summary>
        Vector3 m_currentVelocity = Vector3.zero;
        Vector3 m_currentEffectVelocity = Vector3.zero;
        /// <summary>
        /// Makes the blur event fire only once per approach. It is cleared again only in the
        /// client-fight branch while waiting for the damage time.
        /// </summary>
        bool isBlur = false;

        private string m_EffectAttachPath;
        private bool m_EffectIsAttach;

        /// <summary>
        /// 这种buff是判定时代码加的，加的比较快。伤害不要加它加的buff
        /// </summary>
        List<BuffNeedAdd> m_buffs = new List<BuffNeedAdd>();

        #endregion

        /// <summary>
        /// Remembered so Reset can stop the sender's Agent after the trigger has run.
        /// </summary>
        GameObject senderObj;


        public TargetDamageTriger()
        {
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override ISkillTriger Clone()
        {
            // Copies only the configuration parsed by Load. Runtime fields such as velocities,
            // isBlur and senderObj start at their defaults in the new trigger.
            var triger = new TargetDamageTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_MoveToTarget = m_MoveToTarget;
            triger.m_duration = m_duration;
            triger.m_ImpactList = m_ImpactList;
            triger.m_IsShowTip = m_IsShowTip;
            triger.m_ShowTime = m_ShowTime;
            triger.m_Color = m_Color;
            triger.m_buffs = m_buffs;

            triger.m_IsEffect = m_IsEffect;
            triger.m_EffectAttachPath = m_EffectAttachPath;
            triger.m_EffectDeleteTime = m_EffectDeleteTime;
            triger.m_EffectPath = m_EffectPath;
            triger.m_EffectIsAttach = m_EffectIsAttach;
            triger.isOver = true;
            effectObj = null;

            // Copies entries rather than the dictionary, so the clone has its own map that holds
            // the same StateImpact objects.
            foreach (StateImpact statImpact in m_StateImpacts.Values)
            {
                triger.m_StateImpacts[statImpact.m_State] = statImpact;
            }

            return triger;
        }

        public override void Reset()
        {
            base.Reset();
            isOver = true;
            effectObj = null;

            if (senderObj != null)
            {
                // Stops a movement agent that may still be driving the sender when the skill is
                // reset.
                Agent agent = senderObj.GetComponent<Agent>();
                if (agent != null)
                {
                    agent.Stop(true, false);
                }

                senderObj = null;
            }
        }

        /// <summary>
        /// 开始执行时触发器内容
        /// </summary>
        /// <param name="instance">技能效果</param>
        /// <param name="delta">时间间隔</param>
        /// <param name="curSectionTime">该段技能执行的时间（运行的时间）</param>
        /// <returns></returns>
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // 提前算出目标点位置
            NKCharacterInfo info = WorldSystem.Instance.GetCharacterById(instance.TargetId);
            // Runs before the start-time check. A missing target character aborts the trigger even
            // before it is due.
            if (info == null) return false;
            m_TargetGameObj = info.GameObj;
            if (m_TargetGameObj != null)
            {
                // A child named "Hiteffect" serves as the aim point when present; otherwise the
                // target's root position is used. The point is refreshed every call, so a moving
                // target is tracked.
                var obj = m_TargetGameObj.transform.Find("Hiteffect");
                if (obj != null)
                {
                    m_TargetPos = obj.position;
                }
                else
                {
                    m_TargetPos = m_TargetGameObj.transform.position;
                }
            }

            // Effect and movement only happen from the start time onward. The damage check below
            // has its own later threshold.
            if (curSectionTime >= m_StartTime)
            {
                GameObject senderObject = sender as GameObject;
                senderObj = senderObject;
                if (null == senderObject)
                {
                    m_TargetGameObj = null;
                    return false;
                }

                #region effect
                if (m_IsEffect)
                {
                    #region effect
                    string resPath = this.m_EffectPath;
                    var offset = Vector3.zero;
                    // The effect manager is shared through the skill instance's custom data, so
                    // the first trigger that needs it creates it and later triggers reuse it.
                    EffectManager effMgr = instance.CustomDatas.GetData<EffectManager>();

                    if (effMgr == null)
                    {
                        effMgr = new EffectManager();
                        instance.CustomDatas.AddData(effMgr);
                    }

                    // Spawns only when no effect exists, the effect window (m_StartTime +
                    // m_EffectDeleteTime) is still open, and no earlier flight is active. For
                    // example, with start 200 and delete time 500, spawning is allowed for section
                    // times 200 to 700.
                    if (effectObj == null && curSectionTime <= m_StartTime + m_EffectDeleteTime && isOver)
                    {
                        isOver = false;
                        effectObj = ResourceSystem.NewObject(resPath, this.m_EffectDeleteTime) as GameObject;
                        TriggerUtil.SetObjVisible(effectObj, true);
                        // Kept inactive until it is positioned; the flight code or the attach
                        // branch activates it later.
                        effectObj.SetActive(false);
                        // If the attach node is not found, the effect object exists but is neither
                        // parented nor registered with the effect manager.
                        Transform attachNode = GameSystem.FindChildRecursive(senderObject.transform, m_EffectAttachPath);
                        if (null != attachNode)
                        {
                            effectObj.transform.parent = attachNode;
                            effectObj.transform.localPosition = offset;
                            effectObj.transform.localRotation = Quaternion.identity;
                            effectObj.transform.localScale = Vector3.one;
                            GameUtility.ReplaceTagInChildren(effectObj, senderObject.tag);
                            GameUtility.ReplaceLayerInChildren(effectObj, senderObject.layer);
                            // Placed at the attach node first and then detached, so a free-flying
                            // effect starts at the node's world position and no longer follows the
                            // caster.
                            if (!m_EffectIsAttach)
                                effectObj.transform.parent = null;
                            //特效管理
                            effMgr.AddEffect(effectObj);
                            effMgr.SetParticleSpeed(instance.EffectScale);
                        }
                    }

                    if (null != effectObj)
                    {
                        // An attached effect just rides the caster and is shown on every call. It
                        // is not moved toward the target and is not recycled here.
                        if (m_EffectIsAttach)    //是否是附在人物身上
                        {
                            effectObj.SetActive(true);
                        }
                        else if (curSectionTime <= m_StartTime + m_EffectDeleteTime)
                        {
                            //先判断特效是否已经打击到到目标点,是否方向已到达终点（并非到达终点位置）
                            if (isOver == false)
                            {
                                // Both vectors point back from the target: one toward the caster,
                                // one toward the effect. A negative dot product means the effect
                                // has passed the target.
                                Vector3 objDir1 = -(m_TargetPos - senderObject.transform.position).normalized;  //targetDir
                                Vector3 objDir2 = -(m_TargetPos - effectObj.transform.position).normalized;     //effectDir
                                // The flight ends on overshoot or when within about 0.03 units,
                                // since a squared distance of 0.001 is roughly 0.0316 units. The
                                // effect is then hidden but kept until the window closes.
                                if (Vector3.Dot(objDir2, objDir1) < 0 || (m_TargetPos - effectObj.transform.position).sqrMagnitude < 0.001f)//总体上是要靠近的
                                {
                                    isOver = true;
                                    if (effectObj != null)
                                    {
                                        effectObj.SetActive(false);
                                    }
                                }
                                else
                                {
                                    //靠近一步
                                    if (!effectObj.activeInHierarchy)
                                    {
                                        effectObj.SetActive(true);
                                    }
                                    // Moves a fixed 0.3 world units per call, so flight speed
                                    // depends on how often Execute runs, not on delta. Tag and
                                    // layer are copied again each step to match the sender.
                                    effectObj.transform.Translate((m_TargetPos - effectObj.transform.position).normalized * 0.3f, Space.World);
                                    GameUtility.ReplaceTagInChildren(effectObj, senderObject.tag);
                                    GameUtility.ReplaceLayerInChildren(effectObj, senderObject.layer);

                                    float yAngle = Geometry.GetYAngle(new ScriptRuntime.Vector2(effectObj.transform.position.x, effectObj.transform.position.z), new ScriptRuntime.Vector2(this.m_TargetPos.x, this.m_TargetPos.z));
                                    // Eases 10% of the way toward the ground-plane yaw from the
                                    // effect to the target on each call, instead of snapping.
                                    effectObj.transform.rotation = Quaternion.Lerp(effectObj.transform.rotation, Quaternion.Euler(0, GameSystem.RadianToDegree(yAngle), 0),0.1f);
                                }
                            }
                        }
                        else
                        {
                            // Once the window has passed, a detached effect is hidden and returned
                            // to the resource pool, and the state is reset so a later call could
                            // spawn again.
                            isOver = true;
                            //重置特效
                            if (null != effectObj)
                            {
                                effectObj.SetActive(false);
                                ResourceSystem.RecycleObject(effectObj);
                            }
                            effectObj = null;
                        }
                    }
                    #endregion
                }
                #endregion
                #region move
                if (m_MoveToTarget)
                {
                    // Only the local player's object triggers the blur event, with the move
                    // duration in seconds, for example 500 ms gives 0.5.
                    if (!isBlur && senderObject == WorldSystem.Instance.GetPlayerObj())
                    {
                        LogicEvnetSystem.Publish("Blur", LogicEventName.GROUP_LOBBY, m_duration / 1000.0f);
                        isBlur = true;
                    }
                    if (NDKSporeMgr.Instance.m_bUseClientFight)
                    {
                        m_TargetPos = new Vector3(128.71f, 70.495f, 122.98f);
                    }

                    float targetHeight = GameSystem.Instance.SampleTerrainHeight(m_TargetPos.x, m_TargetPos.z);
                    // Keeps the target's x and z and uses the sampled terrain height, so the
                    // caster lands on the ground rather than at the hit-point height. The smooth
                    // time is m_duration in seconds.
                    senderObject.transform.position = Vector3.SmoothDamp(senderObject.transform.position, new Vector3(m_TargetPos.x, targetHeight, m_TargetPos.z), ref m_currentVelocity, m_duration / 1000.0f);
                }
                #endregion
            }
            // Damage is computed locally only in client-fight mode; otherwise the trigger keeps
            // returning true.
            if (NDKSporeMgr.Instance.m_bUseClientFight)
            {
                // 到达后开始造成伤害
                if (curSectionTime >= m_StartTime + m_duration)
                {
                    GameObject senderObject = sender as GameObject;
                    if (null == senderObject)
                    {
                        m_TargetGameObj = null;
                        return false;
                    }

                    //本触发器效果已過期
                    if (!instance.IsDamageEnable)
                    {
                        m_TargetGameObj = null;
                        return false;
                    }

                    // Stored in the instance data like the effect manager, so all damage triggers
                    // of one skill instance share which targets were hit.
                    SkillDamageManager damageMgr = instance.CustomDatas.GetData<SkillDamageManager>();

                    if (damageMgr == null)
                    {
                        damageMgr = new SkillDamageManager(senderObject);
                        instance.CustomDatas.AddData(damageMgr);
                    }

                    GameObject target = m_TargetGameObj;

                    // Non-enemies and targets that IsUserStandUp reports end the trigger with no
                    // damage.
                    if (!SkillDamageManager.IsEnemy(senderObject, target))
                    {
                        m_TargetGameObj = null;
                        return false;
                    }

                    if (SkillDamageManager.IsUserStandUp(target))
                    {
                        m_TargetGameObj = null;
                        return false;
                    }

                    // Targets the shared manager already reports as contained get no second impact
                    // or client damage from this instance.
                    if (!damageMgr.IsContainObject(target))
                    {
                        string extraImpact = null;
                        damageMgr.IsDamagedEnemy = true;

                        //发送伤害消息
                        damageMgr.SendImpactToObject(senderObject, target, m_StateImpacts, instance.SkillId, TriggerUtil.NextHitCountId(), extraImpact, curSectionTime);


                        NKCharacterInfo ci = WorldSystem.Instance.GetCharInfoByObj(target);
                        NKCharacterInfo ciAtk = WorldSystem.Instance.GetCharInfoByObj(senderObject);
                        setDemage(ci, ciAtk, instance.SkillId);

                        // The loop only rolls each buff's chance against m_Rand and, on success,
                        // may swap the attacker to the summon's owner when SummonOwnerId is not
                        // -1.
                        if (ci != null)
                        {
                            foreach (var va in m_buffs)
                            {
                                if (UnityEngine.Random.value < va.m_Rand)
                                {
                                    if (ciAtk != null && ciAtk.CastNpcInfo() != null && ciAtk.CastNpcInfo().SummonOwnerId != -1)
                                    {
                                        ciAtk = WorldSystem.Instance.GetCharacterById(ciAtk.CastNpcInfo().SummonOwnerId);
                                    }
                                }
                            }
                        }
                    }

                    if (damageMgr.IsDamagedEnemy)
                    {
                        // Sent whenever the manager's flag is set, including when this trigger
                        // skipped an already-contained target that an earlier hit had flagged.
                        instance.SendMessage("oncollide");//发送完消息给动画端播放受击动画
                    }

                    m_TargetGameObj = null;
                    return false;
                }
                else
                {
                    // Re-arms the blur event while the damage time has not yet been reached.
                    isBlur = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rolls client-side damage from the skill's configured range and applies it to either the
        /// local role data or the target character. Nothing happens when the skill id has no logic
        /// data.
        /// </summary>
        private void setDemage(NKCharacterInfo ci, NKCharacterInfo ciAtk, int skillId)
        {
            bool isSelf;
            SkillLogicData skillLogicData;
            isSelf = ci.Id == GameGlobal.Data.RoleID;
            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillId, out skillLogicData))
            {
                // Unity's integer Random.Range excludes the maximum, so a range of 10 to 20 yields
                // 10 through 19.
                int demage = UnityEngine.Random.Range(skillLogicData.ClientAtkMin, skillLogicData.ClientAtkMax);
                if (isSelf)
                {
                    // The local role only takes damage while LifeV is at least 100, and the result
                    // is clamped to no less than 100. For example, 150 minus 80 gives 70, which
                    // becomes 100.
                    if (GameGlobal.Data.roleData.LifeV >= 100)
                    {
                        GameGlobal.Data.roleData.LifeV -= demage;
                        GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.LifeV > 100 ? GameGlobal.Data.roleData.LifeV : 100;
                        LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
                    }
                }
                else
                {
                    ci.Hp -= demage;
                    // Selects the damaged character and raises a monster-HP event. A boss event
                    // follows only for NPCs with a monster node.
                    WorldSystem.Instance.SelectTargetCharInfo(ci, false);
                    LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, ci.Id);
                    NpcInfo ni = ci.CastNpcInfo();
                    if (ni != null && ni.m_monsterNode != null)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EvE_BossHPChange, LogicEventName.GROUP_UI, ci.Id);
                    }
                }
                //飄血
                LogicEvnetSystem.Publish(LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI, ci.GameObj, 0, demage.ToString(), isSelf);
            }
        }

        /// <summary>
        /// 载入技能解析类数据
        /// </summary>
        /// <param name="callData"></param>
        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            // The parameters are start time, move-to-target flag, and an optional duration in
            // milliseconds. With fewer than two, all three keep their defaults.
            if (paramNum >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));//触发器开始执行时间
                m_MoveToTarget = bool.Parse(callData.GetParamId(1));
                if (paramNum >= 3)
                    m_duration = long.Parse(callData.GetParamId(2));
            }
        }

        /// <summary>
        ///  载入技能解析类数据
        /// </summary>
        /// <param name="funcData"></param>
        protected override void Load(FunctionData funcData)
        {
            CallData cd = funcData.Call;
            if (cd != null)
            {
                // The call parameters load first so that m_duration is known when charactereffect
                // clamps the delete time below.
                Load(cd);
                for (int i = 0; i < funcData.Statements.Count; ++i)
                {
                    CallData right = funcData.Statements[i] as CallData;
                    if (right != null)
                    {
                        string id = right.GetId();
                        if (id == "stateimpact")
                        {
                            StateImpact stateImpact = TriggerUtil.ParseStateImpact(right);
                            m_StateImpacts[stateImpact.m_State] = stateImpact;
                        }
                        if (id == "addbuff2target")
                        {
                            // The buff is added to the list before its fields are parsed, so a
                            // failing parse still leaves a partly filled entry in the list.
                            if (right.GetParamNum() >= 1)
                            {
                                var addBuff = new BuffNeedAdd();
                                m_buffs.Add(addBuff);
                                addBuff.m_BuffId = int.Parse(right.GetParamId(0));
                                if (right.GetParamNum() >= 2)
                                {
                                    addBuff.m_Rand = float.Parse(right.GetParamId(1));
                                }

                                if (right.GetParamNum() >= 3)
                                {
                                    addBuff.m_RemainTime = float.Parse(right.GetParamId(2));
                                }
                            }
                        }
                        if (id == "charactereffect")
                        {
                            this.m_IsEffect = true;
                            int paraNum = right.GetParamNum();
                            if (paraNum > 0)
                                this.m_EffectPath = right.GetParamId(0);
                            if (paraNum > 1)
                                this.m_EffectDeleteTime = Mathf.Min(float.Parse(right.GetParamId(1)),m_duration);
                            if (paraNum > 2)
                                this.m_EffectAttachPath = right.GetParamId(2);
                            if (paraNum > 3)
                                this.m_EffectIsAttach = bool.Parse(right.GetParamId(3));
                        }
                    }
                }
            }
        }

    }
}
