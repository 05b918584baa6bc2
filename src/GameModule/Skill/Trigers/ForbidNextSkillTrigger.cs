/*
 * Cancels the caster's queued casts once at the start time. It resolves the caster's character
 * info and, when a skill controller exists, calls its WaiteSkillClear. It then returns false.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// forbidnextskill(start): drops the casts the caster has queued, so no skill follows this one.
    /// </summary>
    public class ForbidNextSkillTrigger : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            ForbidNextSkillTrigger triger = new ForbidNextSkillTrigger();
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
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            // Characters without a skill controller are skipped, so the trigger does nothing for
            // them.
            if (info != null && info.SkillController != null)
                info.SkillController.WaiteSkillClear();
            return false;
        }
    }
}
