/*
 * Turns the UI camera on or off on the first tick at or after the start time, then ends. It uses
 * no sender, so it fires even without a caster object, and nothing in this trigger switches the UI
 * back.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// setuivisible(start, visible): shows or hides the interface.
    /// </summary>
    public class SetUIVisibleTrigger : AbstractSkillTriger
    {
        private bool m_Visible = true;

        public override ISkillTriger Clone()
        {
            SetUIVisibleTrigger triger = new SetUIVisibleTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Visible = m_Visible;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                // Visibility stays at its default of true if the parameters are missing.
                m_Visible = bool.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            UISystem.UICameraEnable(m_Visible);
            return false;
        }
    }
}
