/*
 * Hands camera control back through TriggerUtil once the start time is reached, then ends. Unlike
 * the triggers that take control, it holds no control id of its own and calls ControlCamera(false)
 * directly.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// resetcamerafollowspeed(start): ends a follow speed the skill set, handing the camera back.
    /// </summary>
    public class ResetCameraFollowSpeed : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            ResetCameraFollowSpeed triger = new ResetCameraFollowSpeed();
            triger.m_StartTime = m_StartTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            // Runs on the first tick at or after the start time, and returning false makes it a
            // single call.
            TriggerUtil.ControlCamera(false);
            return false;
        }
    }
}
