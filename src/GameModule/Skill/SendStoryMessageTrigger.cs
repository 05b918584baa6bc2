/*
 * Skill trigger that, once the section time reaches its start, passes its message string one time
 * to the static GameSkillSystem.OnSendStoryMsg handler.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill
{
    /// <summary>
    /// sendstorymessage(start, msg): tells the story (GameSkillSystem.OnSendStoryMsg) the message.
    /// </summary>
    public class SendStoryMessageTrigger : AbstractSkillTriger
    {
        private string m_Message;

        public override ISkillTriger Clone()
        {
            SendStoryMessageTrigger triger = new SendStoryMessageTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Message = m_Message;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            // With fewer than two parameters nothing is read, which leaves start at 0 and the
            // message null; a non-numeric start makes long.Parse throw.
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Message = callData.GetParamId(1);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returns true while waiting for the start time and false after the single send.
            if (curSectionTime < m_StartTime)
                return true;
            // If no handler is assigned, the message is dropped.
            if (GameSkillSystem.OnSendStoryMsg != null)
                GameSkillSystem.OnSendStoryMsg(m_Message);
            return false;
        }
    }
}
