/*
 * Jumps the running skill to another section once the start time is reached, then ends. Load reads
 * the start time and a zero-based section index, and Execute only waits until that time.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// gotosection(start, section): jumps to the section with that index (from 0).
    /// </summary>
    public class GotoSectionTrigger : AbstractSkillTriger
    {
        private int m_Section;

        public override ISkillTriger Clone()
        {
            GotoSectionTrigger triger = new GotoSectionTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Section = m_Section;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Section = int.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // Issued on the first tick at or after the start time. Returning false ends this
            // trigger, so the jump is requested once.
            instance.GotoSection(m_Section);
            return false;
        }
    }
}
