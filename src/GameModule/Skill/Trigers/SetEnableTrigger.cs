/*
 * Flips one of three switches on the running skill instance, picked by a name loaded from script
 * data, on the first tick at or after the start time, then ends.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// setenable(start, what, enable): switches the skill's damage ("damage"), turning ("rotate") or move control ("move").
    /// </summary>
    public class SetEnableTrigger : AbstractSkillTriger
    {
        private string m_What;
        private bool m_Enable = true;

        public override ISkillTriger Clone()
        {
            SetEnableTrigger triger = new SetEnableTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_What = m_What;
            triger.m_Enable = m_Enable;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_What = callData.GetParamId(1);
                // bool.Parse accepts only true or false in any letter case and throws on any other
                // text.
                m_Enable = bool.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // Names are matched exactly and case-sensitively; any other name, or a null one left
            // by missing parameters, matches no branch and the trigger ends without changing
            // anything.
            if (m_What == "damage")
                instance.IsDamageEnable = m_Enable;
            else if (m_What == "rotate")
                instance.IsRotateEnable = m_Enable;
            else if (m_What == "move")
                instance.IsControlMove = m_Enable;
            return false;
        }
    }
}
