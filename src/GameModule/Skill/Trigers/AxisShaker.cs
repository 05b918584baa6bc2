using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Shakes one camera axis about its origin: a sine swing of the given period whose
    /// amplitude shrinks by decayPercent each period, for duration seconds (times in seconds).
    /// </summary>
    public class AxisShaker
    {
        private float m_Duration;
        private float m_Amplitude;
        private float m_PerShakeTime;
        private float m_StartSpeed;
        private float m_DecayPercent;
        private float m_Origin;
        private float m_StartTime;

        public float CurPos;

        public AxisShaker(float duration, float amplitude, float perShakeTime, float startSpeed, float decayPercent)
        {
            m_Duration = duration;
            m_Amplitude = amplitude;
            m_PerShakeTime = perShakeTime;
            m_StartSpeed = startSpeed;
            m_DecayPercent = decayPercent;
        }

        public void Init(float origin, float curTime)
        {
            m_Origin = origin;
            m_StartTime = curTime;
            CurPos = origin;
        }

        /// <summary>startSpeed scales how fast the first swing sets off; past the duration the axis rests at the origin.</summary>
        public void Tick(float curTime)
        {
            float t = curTime - m_StartTime;
            if (t >= m_Duration || m_PerShakeTime <= 0)
            {
                CurPos = m_Origin;
                return;
            }
            float periods = t / m_PerShakeTime;
            float amplitude = m_Amplitude * Mathf.Pow(1f - m_DecayPercent, Mathf.Floor(periods));
            float phase = periods * 2f * Mathf.PI * (m_StartSpeed > 0 ? m_StartSpeed : 1f);
            CurPos = m_Origin + amplitude * Mathf.Sin(phase);
        }
    }
}
