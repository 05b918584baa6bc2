/*
 * Resets this skill's record of objects it has damaged. It registers a new SkillDamageManager for
 * the caster in the instance's custom data, the same store that ColliderDamageTriger reads with
 * GetData<SkillDamageManager>(). This runs once at the start time and then returns false.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// cleardamagepool(start): forgets the targets this skill has hit, so its damage triggers can hit them again.
    /// </summary>
    public class ClearDamagePoolTrigger : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            ClearDamagePoolTrigger triger = new ClearDamagePoolTrigger();
            triger.m_StartTime = m_StartTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            // With no parameters the start stays 0, so the reset happens on the first tick.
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
            // The manager is built around the caster object, matching how ColliderDamageTriger
            // creates one lazily.
            instance.CustomDatas.AddData(new SkillDamageManager(go));
            return false;
        }
    }
}
