/*
 * Skill trigger that, at its start time, sets the speed of the first Animator found on the caster
 * or its children.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// setanimspeed(start, speed): the caster's animation plays at that speed.
    /// </summary>
    public class AnimationSpeedTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// 1 is normal speed and stays the value when fewer than two parameters are given; 0.5
        /// plays at half speed.
        /// </summary>
        private float m_Speed = 1f;

        public override ISkillTriger Clone()
        {
            AnimationSpeedTrigger triger = new AnimationSpeedTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Speed = m_Speed;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Speed = float.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // GetComponentInChildren also checks the caster itself and skips inactive children.
            Animator animator = go.GetComponentInChildren<Animator>();
            if (animator != null)
                animator.speed = m_Speed;
            return false;
        }
    }
}
