/*
 * Clears the "has damaged an enemy" flag on the skill's SkillDamageManager, the flag
 * ColliderDamageTriger sets when it lands a hit. This runs once at the start time and returns
 * false.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// cleardamagestate(start): the skill counts as not having damaged an enemy yet (no "oncollide" until its next hit).
    /// </summary>
    public class ClearDamageStateTrigger : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            ClearDamageStateTrigger triger = new ClearDamageStateTrigger();
            triger.m_StartTime = m_StartTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // No manager means nothing has been hit yet, so there is no flag to clear.
            SkillDamageManager damageMgr = instance.CustomDatas.GetData<SkillDamageManager>();
            if (damageMgr != null)
                damageMgr.IsDamagedEnemy = false;
            return false;
        }
    }
}
