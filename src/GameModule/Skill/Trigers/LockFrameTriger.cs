/*
 * Slows or freezes the caster's animator for a time window and restores normal speed afterwards.
 * The first active tick finds an Animator among the caster's children and keeps it. Every tick in
 * the window sets its speed, and Release sets the speed back to 1 when the window ends or on
 * Reset.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// lockframe(start, remain[, speed]): holds the caster's animation (at speed, 0 by default) for remain ms, the pause of a heavy hit.
    /// </summary>
    public class LockFrameTriger : AbstractSkillTriger
    {
        private long m_RemainTime;
        /// <summary>
        /// Stays 0 when the third parameter is absent, which stops the animation. A value of 0.2
        /// plays it at a fifth of normal speed.
        /// </summary>
        private float m_Speed;
        private Animator m_Animator;

        public override ISkillTriger Clone()
        {
            LockFrameTriger triger = new LockFrameTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Speed = m_Speed;
            return triger;
        }

        public override void Reset()
        {
            Release();
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                if (callData.GetParamNum() >= 3)
                    m_Speed = float.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                Release();
                return false;
            }
            if (m_Animator == null)
            {
                m_Animator = go.GetComponentInChildren<Animator>();
                if (m_Animator == null)
                    return false;
            }
            // Set on every tick rather than once, so any other change to the speed during the
            // window is overwritten.
            m_Animator.speed = m_Speed;
            return true;
        }

        private void Release()
        {
            // Always restores 1, whatever the speed was before the lock.
            if (m_Animator != null)
                m_Animator.speed = 1f;
            m_Animator = null;
        }
    }
}
