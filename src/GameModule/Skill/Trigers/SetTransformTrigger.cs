/*
 * Sets a named child of the caster to a fixed local position and rotation on the first tick at or
 * after the start time, then ends. Both vectors are parsed once in Load and copied into every
 * clone.
 */
using ScriptableData;
using SkillSystem;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// settransform(start, child, vector3 position, vector3 rotation): places the caster's child at that local position and rotation (degrees).
    /// </summary>
    public class SetTransformTrigger : AbstractSkillTriger
    {
        private string m_ChildPath;
        private Vector3 m_Position;
        private Vector3 m_Rotation;

        public override ISkillTriger Clone()
        {
            SetTransformTrigger triger = new SetTransformTrigger();
            triger.m_StartTime = m_StartTime;
            triger.m_ChildPath = m_ChildPath;
            triger.m_Position = m_Position;
            triger.m_Rotation = m_Rotation;
            return triger;
        }

        protected override void Load(CallData callData)
        {
            if (callData.GetParamNum() >= 4)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_ChildPath = callData.GetParamId(1);
                // Position and rotation are nested calls; a parameter that is not a CallData
                // becomes null through the as-cast before it reaches CalcVector3.
                m_Position = ScriptableDataUtility.CalcVector3(callData.GetParam(2) as CallData);
                m_Rotation = ScriptableDataUtility.CalcVector3(callData.GetParam(3) as CallData);
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;
            GameObject go = sender as GameObject;
            if (go == null)
                return false;
            // A child that cannot be found is skipped without error, and the trigger still ends.
            Transform child = TriggerUtil.GetNode(go, m_ChildPath, false);
            if (child != null)
            {
                child.localPosition = m_Position;
                // Both values are relative to the child's parent; a rotation of (0, 90, 0) turns
                // it a quarter turn about the parent's up axis.
                child.localRotation = Quaternion.Euler(m_Rotation);
            }
            return false;
        }
    }
}
