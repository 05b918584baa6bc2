/*
 * Pushes the caster's summons straight ahead for a timed window. Each active tick, Execute
 * resolves the caster's character info and walks its summon list. It moves every summon that has a
 * GameObject along its own forward axis by speed times the tick length in seconds, then calls
 * UpdatePosition for it. The trigger returns true while the window lasts and false after it.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// crosssummonmove(start, remain, speed): the caster's summons run straight ahead at speed (units/s) for remain ms.
    /// </summary>
    public class CrossSummonMoveTrigger : AbstractSkillTriger
    {
        private long m_RemainTime;
        /// <summary>
        /// Movement speed along each summon's forward direction.
        /// </summary>
        private float m_Speed;

        public override ISkillTriger Clone()
        {
            CrossSummonMoveTrigger triger = new CrossSummonMoveTrigger();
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
                m_Speed = float.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // Strict comparison, so the tick at exactly start plus remain still moves.
            if (curSectionTime > m_StartTime + m_RemainTime)
            {
                return false;
            }
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            if (info == null)
                return false;
            // An empty summon list moves nothing but keeps the trigger active until the window
            // ends.
            foreach (NpcInfo summon in info.SkillStateInfo.GetSummonObject())
            {
                GameObject obj = summon.GameObj;
                if (obj == null)
                    continue;
                // Displacement is speed times elapsed seconds: a 0.1 s tick at speed 5 moves a
                // summon 0.5 units.
                obj.transform.position += obj.transform.forward * m_Speed * TriggerUtil.ConvertToSecond(delta);
                // Passes the new transform position through TriggerUtil.UpdatePosition after each
                // move.
                TriggerUtil.UpdatePosition(obj);
            }
            return true;
        }
    }
}
