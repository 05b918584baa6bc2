/*
 * Checks once, at the start time, whether the caster is standing on the terrain, and if so sends
 * the skill a named message. Execute compares the caster's height with the terrain height sampled
 * under it. It returns false after that single check whether or not the message was sent.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// checkonground(start, message): sends the skill the message if the caster stands on the ground.
    /// </summary>
    public class CheckOnGroundTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Message sent to the skill instance when grounded.
        /// </summary>
        private string m_Message;

        public override ISkillTriger Clone()
        {
            CheckOnGroundTrigger triger = new CheckOnGroundTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Message = m_Message;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Message = callData.GetParamId(1);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            Vector3 pos = go.transform.position;
            // A small tolerance of 0.01 absorbs float jitter. Heights below the terrain also count
            // as grounded: terrain 2.0 and caster 2.005 passes, caster 2.02 does not.
            if (pos.y <= TeldeRia.Client.Kernel.GameSystem.Instance.SampleTerrainHeight(pos.x, pos.z) + 0.01f)
                instance.SendMessage(m_Message);
            return false;
        }
    }
}
