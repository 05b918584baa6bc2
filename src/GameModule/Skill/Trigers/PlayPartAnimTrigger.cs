/*
 * Plays a named animation on an Animator found under one child of the caster, once, at the start
 * time. The child is found by path through TriggerUtil.GetNode, and the first Animator on it or
 * below it is used.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// playpartanimation(start, child, name): a part of the caster (a child object with its own animator) plays the animation.
    /// </summary>
    public class PlayPartAnimTrigger : AbstractSkillTriger
    {
        private string m_ChildPath;
        private string m_AnimName;

        public override ISkillTriger Clone()
        {
            PlayPartAnimTrigger triger = new PlayPartAnimTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_ChildPath = m_ChildPath;
            triger.m_AnimName = m_AnimName;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_ChildPath = callData.GetParamId(1);
                m_AnimName = callData.GetParamId(2);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            Transform child = TriggerUtil.GetNode(go, m_ChildPath, false);
            // GetComponentInChildren checks the child itself first, so an Animator placed directly
            // on it is found.
            Animator animator = child != null ? child.GetComponentInChildren<Animator>() : null;
            if (animator != null)
                animator.Play(m_AnimName);
            // The trigger ends whether or not anything played; a missing child or animator is
            // skipped without error.
            return false;
        }
    }
}
