/*
 * Skill trigger for a one-shot area hit. Load reads the center, radius and relation, plus a table
 * of impacts per hit state from nested stateimpact calls. At its start time Execute finds targets
 * around the center, filters them by relation, and sends each new target its impacts through the
 * SkillDamageManager kept on the skill instance, which remembers who was hit across that
 * instance's triggers.
 */
using System.Collections.Generic;
using ScriptableData;
using SkillSystem;
using TeldeRia.Common.Enum;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// areadamage(start, vector3 center, radius[, relation]) { stateimpact(state, impactId, ...); }:
    /// hits once every enemy (or the relation named) within radius of the center (in the
    /// caster's axes) that the skill has not hit yet.
    /// </summary>
    public class AreaDamageTriger : AbstractSkillTriger
    {
        private Vector3 m_Center;
        private float m_Radius;
        private CharacterRelation m_Relation = CharacterRelation.RELATION_ENEMY;
        /// <summary>
        /// Keyed by hit state. Clone copies only the reference, so all clones share one table.
        /// </summary>
        private Dictionary<BeHitState, StateImpact> m_StateImpacts = new Dictionary<BeHitState, StateImpact>();

        public override ISkillTriger Clone()
        {
            AreaDamageTriger triger = new AreaDamageTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_Center = m_Center;
            triger.m_Radius = m_Radius;
            triger.m_Relation = m_Relation;
            triger.m_StateImpacts = m_StateImpacts;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Center = ScriptableDataUtility.CalcVector3(callData.GetParam(1) as CallData);
                m_Radius = float.Parse(callData.GetParamId(2));
            }
            // Any fourth parameter other than friend keeps the enemy default.
            if (callData.GetParamNum() >= 4 && callData.GetParamId(3) == "friend")
                m_Relation = CharacterRelation.RELATION_FRIEND;
        }

        protected override void Load(FunctionData funcData)
        {
            Load(funcData.Call);
            foreach (ISyntaxComponent statement in funcData.Statements)
            {
                CallData call = statement as CallData;
                if (call != null && call.GetId() == "stateimpact")
                {
                    StateImpact stateImpact = TriggerUtil.ParseStateImpact(call);
                    // A second stateimpact for the same state replaces the first.
                    m_StateImpacts[stateImpact.m_State] = stateImpact;
                }
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            // If the skill has damage turned off, the trigger ends without hitting anything.
            if (go == null || !instance.IsDamageEnable)
                return false;
            // The manager is looked up by type on the instance and created only once, so every
            // trigger of this skill instance that uses it shares its hit list and its
            // IsDamagedEnemy flag.
            SkillDamageManager damageMgr = instance.CustomDatas.GetData<SkillDamageManager>();
            if (damageMgr == null)
            {
                damageMgr = new SkillDamageManager(go);
                instance.CustomDatas.AddData(damageMgr);
            }
            // The offset is rotated into the caster's axes: a caster at (10, 0, 5) turned to face
            // +x, with m_Center at (0, 0, 2), gives a center of (12, 0, 5).
            Vector3 center = go.transform.position + go.transform.rotation * m_Center;
            // The sector angle passed is a full 360 degrees.
            List<GameObject> targets = TriggerUtil.FindTargetInSector(center, m_Radius, go.transform.forward, go.transform.position, 360f);
            foreach (GameObject target in TriggerUtil.FiltByRelation(go, targets, m_Relation, 0))
            {
                // Targets already in the hit list are skipped, including those hit by another
                // trigger of this instance, so each target is hit at most once per skill instance.
                if (damageMgr.IsContainObject(target) || SkillDamageManager.IsUserStandUp(target))
                    continue;
                damageMgr.IsDamagedEnemy = true;
                damageMgr.SendImpactToObject(go, target, m_StateImpacts, instance.SkillId, TriggerUtil.NextHitCountId(), null, curSectionTime);
                damageMgr.AddDamagedObject(target);
            }
            // The flag lives on the shared manager, so oncollide is sent if any hit has happened
            // in this instance so far, not only in this call.
            if (damageMgr.IsDamagedEnemy)
                instance.SendMessage("oncollide");
            return false;
        }
    }
}
