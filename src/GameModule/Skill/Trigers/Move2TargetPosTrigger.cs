/*
 * Moves the caster in a straight line toward its target over a set duration, stopping short by a
 * given distance. The first active tick fixes the start and end points, so a target that moves
 * afterwards is not followed. Later ticks interpolate between those points by elapsed time, and
 * Reset clears them so the next run measures again.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// move2targetpos(start, time[, stopDistance]): carries the caster to its target in time ms, stopping stopDistance short.
    /// </summary>
    public class Move2TargetPosTrigger : AbstractSkillTriger
    {
        private long m_Duration;
        private float m_StopDistance;
        private Vector3 m_From;
        private Vector3 m_To;
        private bool m_IsStarted;

        public override ISkillTriger Clone()
        {
            Move2TargetPosTrigger triger = new Move2TargetPosTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Duration = m_Duration;
            triger.m_StopDistance = m_StopDistance;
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
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Duration = long.Parse(callData.GetParamId(1));
                if (callData.GetParamNum() >= 3)
                    m_StopDistance = float.Parse(callData.GetParamId(2));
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
                NKCharacterInfo target = WorldSystem.Instance.GetCharacterById(instance.TargetId);
                // If there is no target, the trigger ends before anything is fixed, and the caster
                // does not move.
                if (target == null || target.GameObj == null)
                    return false;
                m_IsStarted = true;
                m_From = go.transform.position;
                Vector3 gap = target.GameObj.transform.position - m_From;
                // Example: a target 10 units away with stopDistance 2 gives an end point 8 units
                // along the line. If the target is within 2 units, Max keeps the length at 0 and
                // the caster stays put.
                m_To = m_From + gap.normalized * Mathf.Max(0, gap.magnitude - m_StopDistance);
            }
            // Progress is elapsed time over duration: start 100, duration 400, at section time 300
            // gives t 0.5. A duration of 0 or less jumps straight to the end.
            float t = m_Duration > 0 ? Mathf.Clamp01((curSectionTime - m_StartTime) / (float)m_Duration) : 1f;
            go.transform.position = Vector3.Lerp(m_From, m_To, t);
            TriggerUtil.UpdatePosition(go);
            // Keeps running until t reaches 1, so the last tick places the caster exactly on the
            // end point.
            return t < 1f;
        }
    }
}
