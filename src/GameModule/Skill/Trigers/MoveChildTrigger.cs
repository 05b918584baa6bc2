/*
 * Reparents one child object of the caster under another of its nodes, once, at the start time.
 * Both are found by path through TriggerUtil.GetNode. The child is then snapped onto the node's
 * origin with no local rotation.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// movechild(start, child, node): hangs the caster's child object under another node of it (a weapon into a hand).
    /// </summary>
    public class MoveChildTrigger : AbstractSkillTriger
    {
        private string m_ChildPath;
        private string m_NodePath;

        public override ISkillTriger Clone()
        {
            MoveChildTrigger triger = new MoveChildTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_ChildPath = m_ChildPath;
            triger.m_NodePath = m_NodePath;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_ChildPath = callData.GetParamId(1);
                m_NodePath = callData.GetParamId(2);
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
            Transform node = TriggerUtil.GetNode(go, m_NodePath, false);
            // If either path finds nothing, nothing changes and the trigger still ends.
            if (child != null && node != null)
            {
                child.parent = node;
                // Assigning parent keeps the child's world pose. The local values are zeroed
                // afterwards so it sits exactly on the node.
                child.localPosition = Vector3.zero;
                child.localRotation = Quaternion.identity;
            }
            return false;
        }
    }
}
