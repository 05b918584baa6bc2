/*
 * Tells the game logic to give the caster a limited life, passing its character id and the loaded
 * life time, on the first tick at or after the start time; the trigger ends on that same tick.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// setlifetime(start, life): the caster (a summoned NPC) vanishes life ms from now.
    /// </summary>
    public class SetlifeTimeTrigger : AbstractSkillTriger
    {
        private long m_LifeTime;

        public override ISkillTriger Clone()
        {
            SetlifeTimeTrigger triger = new SetlifeTimeTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_LifeTime = m_LifeTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                // The life time is read as a whole number; with fewer than two parameters both
                // start and life stay 0.
                m_LifeTime = long.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            // Only casters known to WorldSystem are reported; any other caster is skipped, and the
            // trigger still ends.
            if (info != null)
                TeldeRia.Client.Kernel.GameLogicNotification.Instance.OnGameSetObjLifeTime(info.Id, m_LifeTime);
            return false;
        }
    }
}
