/*
 * Skill trigger that, once its start time is reached, cross-fades the caster's first Animator into
 * the named state and then finishes.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// animation(start, name[, crossfade]): the caster plays the animation, blending in over crossfade seconds.
    /// </summary>
    public class AnimationTriger : AbstractSkillTriger
    {
        private string m_AnimName;
        /// <summary>
        /// Used when the third parameter is absent.
        /// </summary>
        private float m_CrossFade = 0.1f;

        public override ISkillTriger Clone()
        {
            AnimationTriger triger = new AnimationTriger();
            triger.m_StartTime = m_StartTime;
            triger.m_AnimName = m_AnimName;
            triger.m_CrossFade = m_CrossFade;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 2)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_AnimName = callData.GetParamId(1);
                if (callData.GetParamNum() >= 3)
                    m_CrossFade = float.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // Only the first Animator found is driven; an object without one ends the trigger with
            // no animation.
            Animator animator = go.GetComponentInChildren<Animator>();
            if (animator != null)
                animator.CrossFade(m_AnimName, m_CrossFade);
            return false;
        }
    }
}
