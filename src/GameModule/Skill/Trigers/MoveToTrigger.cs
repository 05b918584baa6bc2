/*
 * Moves the caster by a fixed offset, measured in its own axes, over a duration. The first active
 * tick fixes the start and end points. Later ticks interpolate by elapsed time until t reaches 1,
 * and Reset clears the points for the next run.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// moveto(start, time, vector3(x, y, z)): carries the caster by the offset (in its own axes) in time ms.
    /// </summary>
    public class MoveToTrigger : AbstractSkillTriger
    {
        private long m_Duration;
        private Vector3 m_Offset;
        private Vector3 m_From;
        private Vector3 m_To;
        private bool m_IsStarted;

        public override ISkillTriger Clone()
        {
            MoveToTrigger triger = new MoveToTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Duration = m_Duration;
            triger.m_Offset = m_Offset;
            return triger;
        }

        public override void Reset()
        {
            m_From = Vector3.zero;
            m_To = Vector3.zero;
            m_IsStarted = false;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Duration = long.Parse(callData.GetParamId(1));
                m_Offset = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            if (!m_IsStarted)
            {
                m_IsStarted = true;
                m_From = go.transform.position;
                // Rotating the offset by the caster's facing makes (0, 0, 3) mean three units
                // forward. The facing is read only once, so turning mid-move does not bend the
                // path.
                m_To = m_From + go.transform.rotation * m_Offset;
            }
            // Example: start 0, duration 500, at 125 ms gives t 0.25. A duration of 0 or less
            // finishes in one tick.
            float t = m_Duration > 0 ? Mathf.Clamp01((curSectionTime - m_StartTime) / (float)m_Duration) : 1f;
            go.transform.position = Vector3.Lerp(m_From, m_To, t);
            TriggerUtil.UpdatePosition(go);
            return t < 1f;
        }
    }
}
