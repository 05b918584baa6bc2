/*
 * Defines three skill triggers that a skill instance drives through repeated Execute calls, where
 * returning true keeps a trigger alive and false ends it. TargetDamage3Triger starts at its start
 * time and then runs one pass per interval. Each pass centres a sphere on the selected or
 * searched-for target and sends impacts to enemies inside it through a SkillDamageManager stored
 * on the skill instance. It also applies client-side HP loss, raises UI events and spawns a pooled
 * effect once per run. Its settings come from Load, which reads positional script parameters and
 * nested statements, and Clone carries them to a new instance. The other two triggers wait for
 * their start time, ask GameSystem to destroy the sender or its summon, and finish.
 */
using System;
using TeldeRia.Client.Kernel;
using System.Collections.Generic;
using ScriptableData;
using SkillSystem;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;
using TeldeRia.Common.Resource;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Enum;
using TeldeRia.Client.Scene;
namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Client-side area damage anchored on a target rather than on the caster; does nothing unless
    /// client fighting is enabled.
    /// </summary>
    internal class TargetDamage3Triger : AbstractSkillTriger
    {
        /// <summary>
        /// Read from parameter 1 and carried over by Clone.
        /// </summary>
        private long m_totleTime = 0;
        /// <summary>
        /// Configured gap between damage passes, in the same time units as curSectionTime.
        /// </summary>
        private long m_intervalTime = 0;
        private float m_Range = 0f;
        /// <summary>
        /// Running offset for the next pass: a pass fires once curSectionTime reaches m_StartTime +
        /// _intervalTime, and each pass adds m_intervalTime. With start 100 and interval 500,
        /// passes run at 100, 600, 1100 and so on.
        /// </summary>
        private long _intervalTime = 0;
        private List<int> m_ImpactList = new List<int>();
        /// <summary>
        /// Keyed by hit state, so a later stateimpact statement for the same state replaces the
        /// earlier one.
        /// </summary>
        private Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState, StateImpact>();
        /// <summary>
        /// Default tip colour; a showtip statement with at least four parameters replaces it with
        /// its r, g, b values and alpha 1.
        /// </summary>
        private Color m_Color = new Color(0.5f, 1f, 0.5f); //颜色
        private int effectId = 0;
        /// <summary>
        /// Null means the effect has not been spawned in the current run; it is cached after the
        /// first pass and cleared when the section ends.
        /// </summary>
        private EffectLogicData effect = null;
        private bool m_IsShowTip = false;
        private long m_ShowTime = 0;
        /// <summary>
        /// Filled by addbuff2target statements in script order.
        /// </summary>
        private List<BuffNeedAdd> m_buffs = new List<BuffNeedAdd>();
        public TargetDamage3Triger()
        {
        }

        /// <summary>
        /// m_ImpactList and m_buffs are assigned by reference, so the clone and this trigger share
        /// those list objects. The clone gets its own state-impact dictionary holding the same
        /// entries.
        /// </summary>
        public override ISkillTriger Clone()
        {
            TargetDamage3Triger triger = new TargetDamage3Triger();
            triger.m_StartTime = this.m_StartTime;
            triger.m_totleTime = this.m_totleTime;
            triger.m_intervalTime = this.m_intervalTime;
            triger.m_Range = this.m_Range;
            triger.m_ImpactList = this.m_ImpactList;
            triger.effectId = effectId;
            triger.m_IsShowTip = m_IsShowTip;
            triger.m_ShowTime = m_ShowTime;
            triger.m_Color = m_Color;
            triger.m_buffs = m_buffs;
            effect = null;
            _intervalTime = 0;
            foreach (var imp in m_StateImpacts.Values)
            {
                triger.m_StateImpacts[imp.m_State] = imp;
            }
            return triger;
        }
        /// <summary>
        /// Climbs from a collider's object to the character root. It stops at the first object with
        /// an Animation or Animator, at an object with no parent, or at a direct child of a
        /// container named "Chars" or "Traps". A collider on an animator-less part under a
        /// character under "Chars" therefore resolves to that character. A null input returns null.
        /// </summary>
        public static GameObject FindCharRoot(GameObject obj)
        {
            if (null == obj)
            {
                return null;
            }
            while (null != obj.transform.parent
                    && null == obj.GetComponent<Animation>()
                    && null == obj.GetComponent<Animator>())
            {
                if (obj.transform.parent.gameObject.name == "Chars" || obj.transform.parent.gameObject.name == "Traps")
                {
                    break;
                }
                obj = obj.transform.parent.gameObject;
            }
            return obj;
        }
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {

            // With client fighting disabled, the trigger ends at once without any pass.
            if (NDKSporeMgr.Instance.m_bUseClientFight == false)
            {
                return false;
            }
            // Timing gate: between passes, only the end-of-section check below runs.
            if (curSectionTime >= m_StartTime + _intervalTime)
            {
                GameObject self = sender as GameObject;
                if (null == self)
                {
                    return false;
                }

                // A skill instance with damage disabled ends the trigger rather than skipping a
                // pass.
                if (!instance.IsDamageEnable)
                {
                    return false;
                }

                // The selected target is preferred. The search is used only when nothing is
                // selected.
                NKCharacterInfo tciClient = WorldSystem.Instance.TragetCharInfo;
                if (null == tciClient)
                {
                    tciClient = WorldSystem.Instance.FindTargetCharInfo(self, true);
                }
                // A missing target or one without a scene object skips this pass but keeps the
                // trigger running, so the check repeats on the next frame.
                if (null == tciClient || null == tciClient.GameObj)
                {
                    return true;
                }
                Vector3 center = tciClient.GameObj.transform.position;
                // For the monster whose node ID is 10010, the sphere centre is raised by 5.5
                // units.
                if (tciClient.CastNpcInfo() != null && tciClient.CastNpcInfo().m_monsterNode != null
                    && tciClient.CastNpcInfo().m_monsterNode.ID == 10010)
                {
                    center = new Vector3(center.x, center.y + 5.5f, center.z);
                }

                NKCharacterInfo ci = WorldSystem.Instance.GetCharInfoByObj(self);

                // The effect is spawned only on the first pass of a run, at the first centre. The
                // recycle time passed on is the skill's CD times 0.001.
                if (effect == null)
                {
                    SkillLogicData sld = DataTableManager.Get<ConfigSkill>().ExtractData(SkillConfigType.SCT_SKILL, instance.SkillId) as SkillLogicData;
                    effect = DataTableManager.Get<ConfigSkill>().ExtractData(SkillConfigType.SCT_EFFECT, effectId) as EffectLogicData;
                    StartSkillEffect(self, ci, effect.Prefab, sld.CD * 0.001f, center);
                }


                // Bitwise OR of the Player, Monster and Leader layers, so the overlap test ignores
                // every other layer.
                int layermask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("Leader");
                Collider[] cols = Physics.OverlapSphere(center, m_Range, layermask);
                // The damage manager is kept in the skill instance's custom data. Every pass, and
                // any other code reading that data, shares one manager, which is created on first
                // use.
                SkillDamageManager damageMan = instance.CustomDatas.GetData<SkillDamageManager>();
                if (damageMan == null)
                {
                    damageMan = new SkillDamageManager(
                        self
                        );
                    instance.CustomDatas.AddData<SkillDamageManager>(damageMan);
                }
                // The offset is advanced before targets are processed, so an early return on a
                // dead target still schedules the next pass.
                _intervalTime += m_intervalTime;
                for (int iCol = 0; iCol < cols.Length; iCol++)
                {
                    // Colliders on body parts are mapped to their character root before the enemy
                    // and stand-up checks.
                    GameObject otherObj = FindCharRoot(cols[iCol].gameObject);
                    if (!SkillDamageManager.IsEnemy(self, otherObj))
                    {
                        continue;
                    }

                    if (SkillDamageManager.IsUserStandUp(otherObj))
                    {
                        continue;
                    }

                    // Objects the damage manager already reports as contained are skipped.
                    if (!damageMan.IsContainObject(otherObj))
                    {

                        // 这地方算出来的内容就是传到服务器去的根据技能id和影响点算出来的血量变化
                        string impactName = null;
                        // The collider's own name is sent as the impact point only when the
                        // collider sits on a child part; a hit on the root sends null.
                        if (otherObj != cols[iCol].gameObject)
                        {
                            impactName = cols[iCol].gameObject.name;
                        }
                        damageMan.IsDamagedEnemy = true;
                        damageMan.SendImpactToObject(self, otherObj, m_StateImpacts, instance.SkillId, TriggerUtil.NextHitCountId(), impactName, curSectionTime);

                        NKCharacterInfo otherCharInfo = WorldSystem.Instance.GetCharInfoByObj(otherObj);
                        if (otherCharInfo != null)
                        {
                            // Meeting a dead target ends this pass early, leaving the remaining
                            // colliders unprocessed and skipping the oncollide message, while the
                            // trigger keeps running.
                            if (otherCharInfo.IsDead())
                            {
                                // 到目标死亡时
                                return true;
                            }
                            else
                            {
                                // 结算掉血
                                setDemage(otherCharInfo, ci, instance.SkillId);

                                // Only when the attacker is the local player is the monster AI
                                // told about the fight.
                                if (ci.Id == WorldSystem.Instance.PlayerSelfId)
                                {
                                    AIMonsterMachineMgr.Instance.OnFightTarget(otherCharInfo, ci);
                                }
                                foreach (var buff in m_buffs)
                                {
                                    // Random.value lies in [0, 1], so a buff with m_Rand 0.3
                                    // passes this roll about 30% of the time. On a pass, an
                                    // attacker that is a summon with an owner is switched to that
                                    // owner.
                                    if (UnityEngine.Random.value < buff.m_Rand)
                                    {
                                        // 卡面写的非常不清楚 先这样随着主人加效果 目前只有宠物
                                            if (ci != null 
                                                && ci.CastNpcInfo() != null
                                                && ci.CastNpcInfo().SummonOwnerId != -1)
                                            {
                                            ci =
                                                WorldSystem.Instance.GetCharacterById(ci.CastNpcInfo().SummonOwnerId); // 引导为主人加载

                                            }
                                    }
                                }
                            }
                        }
                    }
                }
                // The flag lives on the shared manager and is set whenever an impact is sent
                // above.
                if (damageMan.IsDamagedEnemy)
                {
                    // 击中时显示内容
                    instance.SendMessage("oncollide");
                }

            }
            // When curSectionTime times 1000 exceeds the section duration, the cached effect and
            // the interval offset are cleared so the next run starts fresh, and false ends the
            // trigger.
            if (curSectionTime * 1000L > instance.CurSectionDuration)
            {
                effect = null;
                _intervalTime = 0;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Plays the effect at once if the loader already has a request for the resource. Otherwise
        /// it registers a load callback with the actor, character, resource name, recycle time and
        /// centre packed as user data.
        /// </summary>
        public void StartSkillEffect(GameObject actor, NKCharacterInfo chara, string res, float timeToRecycle, Vector3 center)
        {
            if (NKEffectLoadMgr.Instance.IsHaveRequest(res))
            {
                onPlaySkillEffect(actor, chara, res, timeToRecycle, center);
            }
            else
            {
                NKEffectLoadMgr.Instance.OnRegistCallBack(res, SkillEffectDoneCallBack,
                    true,
                    actor,
                    chara,
                    res,
                    timeToRecycle,
                    center,
                    null,
                    null,
                    true);
            }
        }
        /// <summary>
        /// The casts unpack the user data in the order StartSkillEffect registered it, so the two
        /// argument lists must stay in step.
        /// </summary>
        void SkillEffectDoneCallBack(NKAssetBundleLoadRequest req)
        {
            GameObject sysUser = (GameObject)req.m_sysUser;
            NKCharacterInfo sysUser1 = (NKCharacterInfo)req.m_sysUser1;
            string sysUser2 = (string)req.m_sysUser2;
            float sysUser3 = (float)req.m_sysUser3;
            Vector3 sysUser4 = (Vector3)req.m_sysUser4;
            onPlaySkillEffect(sysUser, sysUser1, sysUser2, sysUser3, sysUser4);
        }
        /// <summary>
        /// Does nothing if the actor is null or the asset is not yet loaded. The effect goes to the
        /// given centre, not to the actor.
        /// </summary>
        private void onPlaySkillEffect(GameObject actor, NKCharacterInfo chara, string res, float timeToRecycle, Vector3 center)
        {
            if (null == actor)
            {
                return;
            }
            UnityEngine.Object asset = NKEffectLoadMgr.Instance.GetExistAssetObject(res);
            if (null != asset)
            {
                GameObject effectObj = null;
                NKPoolObject pool = null;
                // Actors whose name contains "Leader", and pets owned by the local player, draw
                // from the LeaderSkill pool. Everything else uses the MonsterSkill pool with the
                // flag false and logs an error. chara is read only when the name lacks "Leader".
                if (actor.name.Contains("Leader")
                    )
                {
                    pool = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("LeaderSkill", res, timeToRecycle, true, NKPoolObject.PoolHideType.disable);
                    if (pool == null)
                        return;
                    effectObj = pool.m_object;
                }
                else if (chara.IsPet
                        && chara.OwnerId == WorldSystem.Instance.PlayerSelfId
                        )
                {
                    pool = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("LeaderSkill", res, timeToRecycle, true, NKPoolObject.PoolHideType.disable);
                    if (pool == null)
                        return;
                    effectObj = pool.m_object;
                }
                else//怪物
                {
                    NKDebugTool.LogError("onPlaySkillEffect: MonsterSkill Created! res == " + res);
                    pool = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("MonsterSkill", res, timeToRecycle, false, NKPoolObject.PoolHideType.disable);
                    if (pool == null)
                        return;
                    effectObj = pool.m_object;
                }
                effectObj.transform.position = center;
            }
        }

        /// <summary>
        /// Applies a random client-side hit and publishes HP and damage-number events; an unknown
        /// skill id does nothing.
        /// </summary>
        private void setDemage(NKCharacterInfo ci, NKCharacterInfo ciAtk, int skillId)
        {
            bool isPlayer = ci.Id == GameGlobal.Data.RoleID;
            SkillLogicData sd;

            if (DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(skillId, out sd))
            {
                // The integer overload of Random.Range excludes the maximum, so min 10 and max 20
                // yields 10 to 19.
                int hurt = UnityEngine.Random.Range(sd.ClientAtkMin, sd.ClientAtkMax);
                if (isPlayer)
                {
                    // The local player's life is touched only at 100 or above and is floored at
                    // 100 afterwards. For example, 150 minus 80 gives 70, which is raised back to
                    // 100.
                    if (GameGlobal.Data.roleData.LifeV >= 100)
                    {
                        GameGlobal.Data.roleData.LifeV -= hurt;
                        GameGlobal.Data.roleData.LifeV = GameGlobal.Data.roleData.LifeV > 100 ? GameGlobal.Data.roleData.LifeV : 100;
                        LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
                    }
                }
                else
                {
                    // Other characters lose HP without clamping and become the selected target. An
                    // extra boss HP event follows when they have a monster node.
                    ci.Hp -= hurt;
                    WorldSystem.Instance.SelectTargetCharInfo(ci, false);
                    LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, new object[] { ci.Id });

                    TeldeRia.Client.GameObjects.NpcInfo npcinfo = ci.CastNpcInfo();
                    if (npcinfo != null && npcinfo.m_monsterNode != null)
                    {
                        LogicEvnetSystem.Publish(LogicEventName.EvE_BossHPChange, LogicEventName.GROUP_UI, new object[] { ci.Id });
                    }
                }
                // The damage number is published in both branches, including when the player
                // branch left life unchanged.
                LogicEvnetSystem.Publish(LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI, new object[] { ci.GameObj, 0, hurt.ToString(), isPlayer });
            }
        }
        /// <summary>
        /// Positional parameters: 0 start time, 1 total time, 2 interval, 5 range, 7 effect id; 3,
        /// 4 and 6 are not read. The Parse calls throw on non-numeric text.
        /// </summary>
        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum >= 6)
            {
                this.m_StartTime = long.Parse(callData.GetParamId(0));
                this.m_totleTime = long.Parse(callData.GetParamId(1));
                this.m_intervalTime = long.Parse(callData.GetParamId(2));
                this.m_Range = float.Parse(callData.GetParamId(5));
                effectId = int.Parse(callData.GetParamId(7));
            }
        }
        /// <summary>
        /// The main call is parsed first, then the nested statements; statement ids other than the
        /// three handled are ignored.
        /// </summary>
        protected override void Load(FunctionData funcData)
        {
            CallData call = funcData.Call;
            if (call != null)
            {
                this.Load(call);
                for (int i = 0; i < funcData.Statements.Count; i++)
                {
                    CallData callData = funcData.Statements[i] as CallData;
                    if (callData != null)
                    {
                        string id = callData.GetId();
                        if (id == "stateimpact")
                        {
                            StateImpact imp = TriggerUtil.ParseStateImpact(callData);
                            this.m_StateImpacts[imp.m_State] = imp;
                        }
                        else if (id == "showtip")
                        {

                            this.m_IsShowTip = true;
                            // Show time comes from parameter 0; the colour from parameters 1 to 3
                            // is optional.
                            this.m_ShowTime = long.Parse(callData.GetParamId(0));
                            if (callData.GetParamNum() >= 4)
                            {
                                float r = float.Parse(callData.GetParamId(1));
                                float g = float.Parse(callData.GetParamId(2));
                                float b = float.Parse(callData.GetParamId(3));
                                m_Color = new Color(r, g, b, 1f);
                            }
                        }
                        else if (id == "addbuff2target" && callData.GetParamNum() >= 1)
                        {
                            // The entry is added before its fields are parsed. Chance and
                            // remaining time come from optional parameters 1 and 2 and otherwise
                            // keep BuffNeedAdd's defaults.
                            BuffNeedAdd buffAdd = new BuffNeedAdd();
                            m_buffs.Add(buffAdd);
                            buffAdd.m_BuffId = int.Parse(callData.GetParamId(0));
                            if (callData.GetParamNum() >= 2)
                            {
                                buffAdd.m_Rand = float.Parse(callData.GetParamId(1));
                            }
                            if (callData.GetParamNum() >= 3)
                            {
                                buffAdd.m_RemainTime = float.Parse(callData.GetParamId(2));
                            }

                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Destroys the object that runs the skill once its start time is reached.
    /// </summary>
    public class DestroySelfTrigger : AbstractSkillTriger
    {
        public DestroySelfTrigger()
        {
        }

        public override ISkillTriger Clone()
        {
            DestroySelfTrigger triger = new DestroySelfTrigger();
            triger.m_StartTime = this.m_StartTime;
            return triger;
        }
        /// <summary>
        /// Left empty because the trigger holds no per-run state beyond its start time.
        /// </summary>
        public override void Reset()
        {

        }

        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum >= 1)
            {
                this.m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        /// <summary>
        /// Returns true until the start time so it keeps waiting, then notifies destruction once
        /// and returns false. A sender that is not a GameObject ends the trigger without notifying.
        /// </summary>
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < this.m_StartTime)
            {
                return true;
            }
            GameObject src = sender as GameObject;
            if (null == src)
            {
                return false;
            }
            GameSystem.NotifyGameDestroyObj(src);
            return false;
        }
    }
    /// <summary>
    /// 销毁召唤物trigger
    /// </summary>
    public class DestroySummonObjectTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Works like DestroySelfTrigger but asks GameSystem to destroy the sender as a summoned
        /// object.
        /// </summary>
        public DestroySummonObjectTrigger()
        {
        }

        public override ISkillTriger Clone()
        {
            DestroySummonObjectTrigger triger = new DestroySummonObjectTrigger();
            triger.m_StartTime = this.m_StartTime;
            return triger;
        }
        public override void Reset()
        {

        }

        protected override void Load(CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum >= 1)
            {
                this.m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        /// <summary>
        /// Waits until the start time, sends one notification for a GameObject sender, then ends.
        /// </summary>
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < this.m_StartTime)
            {
                return true;
            }
            GameObject src = sender as GameObject;
            if (null == src)
            {
                return false;
            }
            GameSystem.NotifyGameDestroySummonObject(src);
            return false;
        }
    }
}
