/*
 * Waits during a time window for a screen touch or a left mouse press, then sends the loaded
 * message to the skill instance once and ends. If the window passes without input, it ends without
 * sending.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// touchswitch(start, remain, message): sends the message if the screen is touched (or clicked) during remain ms.
    /// </summary>
    public class TouchSwitchTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private string m_Message;

        public override ISkillTriger Clone()
        {
            TouchSwitchTrigger triger = new TouchSwitchTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Message = m_Message;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_Message = callData.GetParamId(2);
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
                // With start 0 and remain 2000, input counts from 0 up to 2000 ms; after that the
                // trigger ends silently.
                return false;
            }
            // touchCount counts fingers currently on the screen, so a held finger counts;
            // GetMouseButtonDown is true only on the frame the button went down.
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                instance.SendMessage(m_Message);
                // Returning false right after sending keeps the message from being sent again on
                // later ticks.
                return false;
            }
            return true;
        }
    }
}
