/*
 * Deals contact damage around the caster for a timed window. Load reads start, duration and radius
 * from the call header and collects stateimpact statements from the block into a table keyed by
 * hit state. Each active tick, Execute finds enemies within the radius and skips those already
 * recorded by the instance's SkillDamageManager or standing up. It sends each remaining enemy the
 * impact table with a fresh hit id, records it, and raises "oncollide" once for the tick if
 * anything was hit.
 */
using System.Collections.Generic;
using ScriptableData;
using SkillSystem;
using TeldeRia.Common.Enum;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// colliderdamage(start, remain, radius) { stateimpact(state, impactId, ...); }: for remain ms
    /// every enemy that comes within radius of the caster is hit, each once per skill.
    /// </summary>
    public class ColliderDamageTriger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private float m_Radius;
        /// <summary>
        /// Impact to apply per hit state, filled by the block form of Load. Clone copies the
        /// reference, so all clones share one table.
        /// </summary>
        private Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState, StateImpact>();

        public override ISkillTriger Clone()
        {
            ColliderDamageTriger triger = new ColliderDamageTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Radius = m_Radius;
            triger.m_StateImpacts = m_StateImpacts;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            // With fewer than three parameters the radius stays 0.
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_Radius = float.Parse(callData.GetParamId(2));
            }
        }

        protected override void Load(FunctionData funcData)
        {
            // Parses the header first so the timing and radius come from the call part of the
            // block.
            Load(funcData.Call);
            foreach (ISyntaxComponent statement in funcData.Statements)
            {
                CallData call = statement as CallData;
                // Statements that are not calls, or have another id, are ignored.
                if (call != null && call.GetId() == "stateimpact")
                {
                    StateImpact stateImpact = TriggerUtil.ParseStateImpact(call);
                    // A later stateimpact for the same state replaces an earlier one.
                    m_StateImpacts[stateImpact.m_State] = stateImpact;
                }
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            // Disabled damage ends the trigger as well as a missing caster or an elapsed window.
            // Ticks before the start are already handled above.
            if (go == null || !instance.IsDamageEnable || curSectionTime > m_StartTime + m_RemainTime)
                return false;
            SkillDamageManager damageMgr = instance.CustomDatas.GetData<SkillDamageManager>();
            // Created on first use and shared through custom data, so ClearDamagePoolTrigger and
            // ClearDamageStateTrigger act on the same record.
            if (damageMgr == null)
            {
                damageMgr = new SkillDamageManager(go);
                instance.CustomDatas.AddData(damageMgr);
            }
            List<GameObject> near = TriggerUtil.FindTargetInSector(go.transform.position, m_Radius, go.transform.forward, go.transform.position, 360f);
            bool hit = false;
            foreach (GameObject target in TriggerUtil.FiltByRelation(go, near, CharacterRelation.RELATION_ENEMY, 0))
            {
                // Objects already in the manager are skipped, so each enemy is hit at most once
                // per manager.
                if (damageMgr.IsContainObject(target) || SkillDamageManager.IsUserStandUp(target))
                    continue;
                hit = true;
                damageMgr.IsDamagedEnemy = true;
                // Every target gets its own hit id from NextHitCountId, even within a single tick.
                damageMgr.SendImpactToObject(go, target, m_StateImpacts, instance.SkillId, TriggerUtil.NextHitCountId(), null, curSectionTime);
                // Recorded after sending, so the next tick skips this target.
                damageMgr.AddDamagedObject(target);
            }
            if (hit)
                instance.SendMessage("oncollide");
            return true;
        }
    }
}
