/*
 * Skill trigger that, once the section time reaches its start, builds a BufferData for the caster
 * found through WorldSystem, adds it with AddBuff, then finishes.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// addbuff2self(start, buffId[, seconds]): gives the caster the buff from now on.
    /// </summary>
    public class AddBuffTrigger : AbstractSkillTriger
    {
        private int m_BuffId;
        private int m_Seconds;

        public override ISkillTriger Clone()
        {
            AddBuffTrigger triger = new AddBuffTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_BuffId = m_BuffId;
            triger.m_Seconds = m_Seconds;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_BuffId = int.Parse(callData.GetParamId(1));
                // The third parameter is optional; without it m_Seconds stays 0 and 0 is sent as
                // BufferSecs.
                if (callData.GetParamNum() >= 3)
                    m_Seconds = int.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returns true only before m_StartTime; every later path returns false, so the buff is
            // added at most once per run.
            if (curSectionTime < m_StartTime)
                return true;
            // The sender must be the caster's GameObject; anything else ends the trigger without a
            // buff.
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // If WorldSystem has no character info for the object, nothing is added.
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            if (info != null)
            {
                BufferData data = new BufferData();
                data.BufferID = m_BuffId;
                // RoleID is the caster's own Id, so the buff lands on the caster.
                data.RoleID = info.Id;
                data.BufferSecs = m_Seconds;
                info.AddBuff(data, true);
            }
            return false;
        }
    }
}
