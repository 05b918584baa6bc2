/*
 * Sends a skill message if the caster's character reports a waiting skill while a time window is
 * open. The character is found from the caster object on each tick. The trigger ends after sending
 * or when the window closes.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// oninput(start, remain, message): sends the message if the player asks for another cast during remain ms.
    /// </summary>
    public class OnInputTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private string m_Message;

        public override ISkillTriger Clone()
        {
            OnInputTrigger triger = new OnInputTrigger();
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
            // Example: start 300 and remain 200 give checks from 300 to 500 inclusive. The first
            // tick past 500 ends the trigger silently.
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                return false;
            }
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            // A missing character or SkillController counts as no input, so the trigger keeps
            // waiting until the window ends.
            if (info != null && info.SkillController != null && info.SkillController.HasWaiteSkill())
            {
                instance.SendMessage(m_Message);
                return false;
            }
            return true;
        }
    }
}
