/*
 * Darkens the scene for a timed window by swapping the global ambient light to black, and restores
 * it afterwards. Execute waits until the start time, then captures the current ambient colour once
 * and applies black. Once the window has passed, or when Reset is called, Release puts the
 * captured colour back.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// blackscene(start, remain): the scene goes dark (no ambient light) for remain ms.
    /// </summary>
    public class BlackSceneTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Length of the dark window in ms. With start 100 and remain 500, ticks 100 through 600
        /// are dark and tick 601 restores the light.
        /// </summary>
        private long m_RemainTime;
        /// <summary>
        /// Guards the capture-once step. Without it, a second tick would record black as the colour
        /// to restore.
        /// </summary>
        private bool m_IsBlack;
        /// <summary>
        /// Ambient colour captured when darkening begins. Clone leaves it and the flag at their
        /// defaults, so each copy captures its own colour.
        /// </summary>
        private Color m_Origin;

        public override ISkillTriger Clone()
        {
            BlackSceneTrigger triger = new BlackSceneTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            return triger;
        }

        public override void Reset()
        {
            // Restores the light if a reset arrives while the scene is still dark.
            Release();
        }

        protected override void Load(CallData callData)
        {
            // With fewer than two parameters, start and remain stay 0. long.Parse throws on
            // non-numeric text.
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // The comparison is strict, so the tick at exactly start plus remain is still dark.
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                Release();
                return false;
            }
            if (!m_IsBlack)
            {
                m_IsBlack = true;
                m_Origin = RenderSettings.ambientLight;
                RenderSettings.ambientLight = Color.black;
            }
            return true;
        }

        private void Release()
        {
            // Restores only when this trigger did the darkening, so calling Release twice (at
            // expiry and again on Reset) does no harm.
            if (m_IsBlack)
                RenderSettings.ambientLight = m_Origin;
            m_IsBlack = false;
        }
    }
}
