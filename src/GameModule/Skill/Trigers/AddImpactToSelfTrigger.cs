/*
 * Skill trigger that, at its start time, sends one impact from the caster to the caster through
 * ImpactSystem, using the caster's current position and facing.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// addimpacttoself(start, impactId[, duration]): puts the impact on the caster (duration in ms).
    /// </summary>
    public class AddImpactToSelfTrigger : AbstractSkillTriger
    {
        private int m_ImpactId;
        /// <summary>
        /// Stays -1 when the third parameter is omitted; it is passed on unchanged as the duration.
        /// </summary>
        private int m_Duration = -1;

        public override ISkillTriger Clone()
        {
            AddImpactToSelfTrigger triger = new AddImpactToSelfTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_ImpactId = m_ImpactId;
            triger.m_Duration = m_Duration;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_ImpactId = int.Parse(callData.GetParamId(1));
                if (callData.GetParamNum() >= 3)
                    m_Duration = int.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Waits with true until m_StartTime, then returns false on every path, so at most one
            // impact is sent per run.
            if (curSectionTime < m_StartTime)
                return true;
            // A sender that is not a GameObject ends the trigger with no impact.
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(go);
            // The caster's Id is both the source and the target. The position is read from the
            // transform at this moment, so any movement before the start time counts.
            if (info != null)
                ImpactSystem.ImpactSystem.Instance.SendImpactToCharacter(info, m_ImpactId, info.Id, instance.SkillId, m_Duration, new ScriptRuntime.Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z), info.MovementStateInfo.GetFaceDir(), string.Empty, -1f, -1f);
            return false;
        }
    }
}
