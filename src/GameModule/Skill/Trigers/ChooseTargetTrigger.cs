/*
 * Picks the nearest enemy around the caster and makes it the skill's target. Execute queries
 * objects within the radius using a 360-degree sector centred on the caster, keeps those with an
 * enemy relation, and tracks the closest by squared distance. It resolves that object to character
 * info and stores its id in the instance. This runs once; other triggers read the result through
 * instance.TargetId.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Enum;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// findmovetarget(start, radius): the nearest enemy within radius becomes the skill's target.
    /// </summary>
    public class ChooseTargetTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// Search radius around the caster.
        /// </summary>
        private float m_Radius;

        public override ISkillTriger Clone()
        {
            ChooseTargetTrigger triger = new ChooseTargetTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_Radius = m_Radius;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_Radius = float.Parse(callData.GetParamId(1));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            GameObject best = null;
            // Starts at float.MaxValue so the first candidate always wins the comparison.
            float bestDist = float.MaxValue;
            foreach (GameObject obj in TriggerUtil.FiltByRelation(go, TriggerUtil.FindTargetInSector(go.transform.position, m_Radius, go.transform.forward, go.transform.position, 360f), CharacterRelation.RELATION_ENEMY, 0))
            {
                // Squared distance keeps the same order as distance without a square root: enemies
                // 3 and 4 units away compare as 9 and 16, and the first is chosen.
                float dist = (obj.transform.position - go.transform.position).sqrMagnitude;
                // Strict less-than keeps the earlier object on ties.
                if (dist < bestDist)
                {
                    bestDist = dist;
                    best = obj;
                }
            }
            NKCharacterInfo target = best != null ? WorldSystem.Instance.GetCharInfoByObj(best) : null;
            // With no enemy in range, or none with character info, the previous TargetId is left
            // as it was.
            if (target != null)
                instance.TargetId = target.Id;
            return false;
        }
    }
}
