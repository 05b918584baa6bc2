/*
 * Asks GameSystem to remove a break section of the configured type from the sender's current
 * skill, without waiting for a start time. Execute always returns false, so the trigger ends after
 * one call, even when the sender is not a GameObject.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.Kernel;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 打断技能中断
    /// </summary>
    public class RemoveBreakSectionTrigger : AbstractSkillTriger
    {
        private int m_BreakType;

        public RemoveBreakSectionTrigger()
        {
        }

        override public ISkillTriger Clone()
        {
            var newTrigger = new RemoveBreakSectionTrigger();
            newTrigger.m_BreakType = m_BreakType;
            return newTrigger;
        }

        //override method

        public override void Reset()
        {
        }

        protected override void Load(CallData callData)
        {
            // With no parameter m_BreakType keeps its current value; a non-numeric first parameter
            // makes int.Parse throw.
            if (callData.GetParamNum() > 0)
            {
                m_BreakType = int.Parse(callData.GetParamId(0));
            }
        }

        //override method
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            var go = sender as GameObject;
            if (go == null)
                return false;

            GameSystem.NotifyGameRemoveSkillBreakSection(go, instance.SkillId, m_BreakType);
            return false;
        }
    }
}
