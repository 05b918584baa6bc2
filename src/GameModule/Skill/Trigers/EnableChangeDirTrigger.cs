/*
 * Switches whether the running skill may turn the caster, by setting instance.IsRotateEnable once
 * at the start time. The trigger returns false afterwards.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// enablechangedir(start, enable): lets the skill's rotate triggers turn the caster, or stops them.
    /// </summary>
    public class EnableChangeDirTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Defaults to true, so a call with fewer than two parameters re-enables rotation at start
        /// time 0.
        /// </summary>
        private bool m_Enable = true;

        public override ISkillTriger Clone()
        {
            EnableChangeDirTrigger triger = new EnableChangeDirTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Enable = m_Enable;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                // bool.Parse accepts "true" or "false" in any case and throws on other text.
                m_Enable = bool.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            instance.IsRotateEnable = m_Enable;
            return false;
        }
    }
}
