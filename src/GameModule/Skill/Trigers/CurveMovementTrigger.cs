/*
 * Moves the caster at a constant velocity given in its own local axes for a timed window. Each
 * active tick, Execute rotates the speed vector by the caster's current rotation and scales it by
 * the tick length in seconds. It adds the result to the caster's position and calls
 * UpdatePosition. The trigger returns true during the window and false once it has passed.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// startcurvemove(start, remain, vector3(x, y, z)): moves the caster at that speed (units/s, in its own axes) for remain ms.
    /// </summary>
    public class CurveMovementTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        /// <summary>
        /// Velocity in the caster's local space, read from a nested vector3 call.
        /// </summary>
        private Vector3 m_Speed;

        public override ISkillTriger Clone()
        {
            CurveMovementTrigger triger = new CurveMovementTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Speed = m_Speed;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_Speed = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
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
                return false;
            }
            // Rotating the local speed gives a world velocity: speed (0, 0, 10) on a caster turned
            // 90 degrees about Y becomes (10, 0, 0). A 0.05 s tick then moves it 0.5 units along
            // X. Turning the caster mid-move bends the path.
            go.transform.position += go.transform.rotation * m_Speed * TriggerUtil.ConvertToSecond(delta);
            TriggerUtil.UpdatePosition(go);
            return true;
        }
    }
}
