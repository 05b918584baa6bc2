/*
 * Reports a breakable window of the skill to the game logic layer. Execute does not check the
 * start time: on its first call it looks up the caster's character info and sends one notification
 * carrying the caster id, skill id, break type, window start and end, interrupt flag and message.
 * It then returns false every time, including when the caster has no character info.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// addbreaksection(breakType, start, end[, interrupt, message]): from start to end ms of the skill, a break of that type may cut it.
    /// </summary>
    public class BreakSectionTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Break kind, passed on as an int and not interpreted here.
        /// </summary>
        private int m_BreakType;
        /// <summary>
        /// Window end in ms. It is parsed as int, while the start uses the inherited long field.
        /// </summary>
        private int m_EndTime;
        private bool m_IsInterrupt;
        /// <summary>
        /// Optional text forwarded with the notification. It stays null when fewer than five
        /// parameters are given.
        /// </summary>
        private string m_Message;

        public override ISkillTriger Clone()
        {
            BreakSectionTrigger triger = new BreakSectionTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_BreakType = m_BreakType;
            triger.m_EndTime = m_EndTime;
            triger.m_IsInterrupt = m_IsInterrupt;
            triger.m_Message = m_Message;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            // The optional fourth and fifth parameters are read independently. A call with only
            // three parameters keeps interrupt false and message null.
            if (callData.GetParamNum() >= 3)
            {
                m_BreakType = int.Parse(callData.GetParamId(0));
                m_StartTime = long.Parse(callData.GetParamId(1));
                m_EndTime = int.Parse(callData.GetParamId(2));
            }
            if (callData.GetParamNum() >= 4)
                m_IsInterrupt = bool.Parse(callData.GetParamId(3));
            if (callData.GetParamNum() >= 5)
                m_Message = callData.GetParamId(4);
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            GameObject go = sender as GameObject;
            // A missing or non-GameObject sender gives a null info, so nothing is sent.
            NKCharacterInfo info = go != null ? WorldSystem.Instance.GetCharInfoByObj(go) : null;
            if (info != null)
                TeldeRia.Client.Kernel.GameLogicNotification.Instance.OnGameSkillBreakSection(info.Id, instance.SkillId, m_BreakType, (int)m_StartTime, m_EndTime, m_IsInterrupt, m_Message);
            return false;
        }
    }
}
