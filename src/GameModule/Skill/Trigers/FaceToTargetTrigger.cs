/*
 * Turns the caster toward the skill's current target once at the start time. The target is looked
 * up by instance.TargetId, and the direction from caster to target goes to
 * GameSkillSystem.ChangeDir.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// facetotarget(start): turns the caster to the skill's target.
    /// </summary>
    public class FaceToTargetTrigger : AbstractSkillTriger
    {
        public override ISkillTriger Clone()
        {
            FaceToTargetTrigger triger = new FaceToTargetTrigger();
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
            // TargetId may have been set by ChooseTargetTrigger. An id with no character leaves
            // the facing unchanged.
            NKCharacterInfo target = WorldSystem.Instance.GetCharacterById(instance.TargetId);
            if (target != null && target.GameObj != null)
                GameSkillSystem.ChangeDir(go, target.GameObj.transform.position - go.transform.position);
            return false;
        }
    }
}
