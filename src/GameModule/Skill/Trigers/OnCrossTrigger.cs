/*
 * Sends a skill message the first time the caster comes within a given distance of its target
 * during a time window. The target is looked up afresh each tick, so its current position is used.
 * The trigger ends on sending or when the window closes, whichever comes first.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// oncross(start, remain, distance, message): sends the message once the caster comes within distance of its target during remain ms.
    /// </summary>
    public class OnCrossTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        private float m_Distance;
        private string m_Message;

        public override ISkillTriger Clone()
        {
            OnCrossTrigger triger = new OnCrossTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_RemainTime = m_RemainTime;
            triger.m_Distance = m_Distance;
            triger.m_Message = m_Message;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_RemainTime = long.Parse(callData.GetParamId(1));
                m_Distance = float.Parse(callData.GetParamId(2));
                m_Message = callData.GetParamId(3);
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
                // Ending here means no message is sent if the target never came close enough.
                return false;
            }
            NKCharacterInfo target = WorldSystem.Instance.GetCharacterById(instance.TargetId);
            // Squared lengths are compared to avoid a square root; a distance of 3 matches any
            // separation whose squared length is 9 or less. A missing target simply fails the
            // check for that tick.
            if (target != null && target.GameObj != null && (target.GameObj.transform.position - go.transform.position).sqrMagnitude <= m_Distance * m_Distance)
            {
                instance.SendMessage(m_Message);
                return false;
            }
            return true;
        }
    }
}
