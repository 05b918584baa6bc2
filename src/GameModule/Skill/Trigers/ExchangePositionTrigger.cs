/*
 * Swaps the positions of the caster and the skill's current target once at the start time. It
 * looks the target up by instance.TargetId and exchanges the two transform positions. It then
 * calls UpdatePosition on both objects and returns false.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// exchangeposition(start): the caster and the skill's target swap places.
    /// </summary>
    public class ExchangePositionTrigger : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            ExchangePositionTrigger triger = new ExchangePositionTrigger();
            triger.m_StartTime = m_StartTime;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 1)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            NKCharacterInfo target = WorldSystem.Instance.GetCharacterById(instance.TargetId);
            GameObject other = target != null ? target.GameObj : null;
            // With no target, or a target without a GameObject, nothing moves.
            if (other == null)
                return false;
            // The caster's position is saved before it is overwritten. Otherwise both objects
            // would end at the target's spot.
            Vector3 pos = go.transform.position;
            go.transform.position = other.transform.position;
            other.transform.position = pos;
            // Both objects go through UpdatePosition, since each has moved.
            TriggerUtil.UpdatePosition(go);
            TriggerUtil.UpdatePosition(other);
            return false;
        }
    }
}
