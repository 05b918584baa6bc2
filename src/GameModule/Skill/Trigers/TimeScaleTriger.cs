/*
 * Sets the global Time.timeScale to the loaded value during a time window and sets it to 1 when
 * the window ends or on Reset. The scale is written on every active tick. m_IsScaled records that
 * this trigger changed the scale, so Release only resets it in that case.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// timescale(start, remain, scale): the whole game runs at that speed for remain ms (slow motion).
    /// </summary>
    public class TimeScaleTriger : AbstractSkillTriger
    {
        private long m_RemainTime;
        /// <summary>
        /// Defaults to 1, which is normal speed, when the scale parameter is missing.
        /// </summary>
        private float m_TimeScale = 1f;
        private bool m_IsScaled;

        public override ISkillTriger Clone()
        {
            TimeScaleTriger triger = new TimeScaleTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_TimeScale = m_TimeScale;
            return triger;
        }

        public override void Reset()
        {
            Release();
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_TimeScale = float.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            // The sender is not otherwise used, but without a GameObject sender the scale is never
            // changed.
            if (go == null)
                return false;
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                Release();
                return false;
            }
            m_IsScaled = true;
            // Written on every tick, so a scale set elsewhere during the window is overwritten on
            // the next tick.
            Time.timeScale = m_TimeScale;
            return true;
        }

        private void Release()
        {
            if (m_IsScaled)
                Time.timeScale = 1f;
            m_IsScaled = false;
        }
    }
}
