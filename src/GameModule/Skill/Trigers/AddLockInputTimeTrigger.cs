/*
 * Skill trigger that, once its start time is reached, asks the caster's SkillController to lock
 * input for m_LockTime and then finishes.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// addlockinputtime(start, time): the caster takes no new casts for time ms.
    /// </summary>
    public class AddLockInputTimeTrigger : AbstractSkillTriger
    {
        private long m_LockTime;

        public override ISkillTriger Clone()
        {
            AddLockInputTimeTrigger triger = new AddLockInputTimeTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_LockTime = m_LockTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                // Both parameters are required; with fewer, the start and the lock time both stay
                // 0, so LockInput(0) is called as soon as the section starts.
                m_LockTime = long.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Returns true only while waiting for the start time.
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            // With no character info or no SkillController the lock is skipped, but the trigger
            // still ends.
            if (info != null && info.SkillController != null)
                info.SkillController.LockInput(m_LockTime);
            return false;
        }
    }
}
