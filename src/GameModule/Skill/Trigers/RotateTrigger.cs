/*
 * Turns the sender on each call by m_RotateSpeed scaled by the elapsed delta in seconds. This runs
 * from m_StartTime until m_RemainTime has passed or the skill instance disables rotation,
 * whichever comes first. Once either condition ends it, it does not resume.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.Kernel;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// RotateTrigger
    /// </summary>
    public class RotateTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        Vector3 m_RotateSpeed;

        public RotateTrigger()
        {  
        }

        //override method
        public override ISkillTriger Clone()
        {
            var newTrigger = new RotateTrigger();
            newTrigger.m_StartTime = m_StartTime;
            newTrigger.m_RemainTime = m_RemainTime;
            newTrigger.m_RotateSpeed = m_RotateSpeed;
            return newTrigger;
        }

        //override method

        public override void Reset()
        {
        }

        /// <summary>
        /// 触发器创建时,发生的加载过程
        /// </summary>
        /// <param name="callData">触发器的配置参数</param>
        protected override void Load(CallData callData)
        {
            // All three parameters are needed; with fewer, start time, duration and speed keep
            // their current values.
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_RotateSpeed = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;

            // The comparison is strict, so a call at exactly m_StartTime + m_RemainTime still
            // rotates. For example, start 200 and remain 300 rotates through 500 and ends on the
            // first call after that.
            if (curSectionTime > (m_StartTime + m_RemainTime)
                || !instance.IsRotateEnable)
                return false;

            GameObject go = sender as GameObject;
            if (go == null)
                return false;

            // Transform.Rotate takes Euler angles in local space: speed (0,90,0) with a delta that
            // converts to 0.1 s turns the sender 9 degrees about its y axis.
            go.transform.Rotate(m_RotateSpeed * TriggerUtil.ConvertToSecond(delta));

            return true;
        }
    }
}
