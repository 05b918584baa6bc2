/*
 * Once the section time reaches m_StartTime, searches the sender's whole hierarchy for a child
 * named m_ChildName. It makes sure the child is active and applies m_IsShow through
 * TriggerUtil.SetObjVisible, all in one call. A missing child is skipped and the trigger ends
 * either way.
 */
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.Kernel;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 设置挂载物件的可见性
    /// </summary>
    public class SetChildVisibleTrigger : AbstractSkillTriger
    {
        //挂载物件的名称
        private string m_ChildName;
        //可见性
        private bool m_IsShow;

        public SetChildVisibleTrigger()
        {
        }

        public override ISkillTriger Clone()
        {
            var newTrigger = new SetChildVisibleTrigger();
            newTrigger.m_StartTime = m_StartTime;
            newTrigger.m_ChildName = m_ChildName;
            newTrigger.m_IsShow = m_IsShow;
            return newTrigger;
        }

        public override void Reset()
        {
        }

        protected override void Load(ScriptableData.CallData callData)
        {
            if (callData.GetParamNum() >= 3)
            {
                m_StartTime = long.Parse(callData.GetParamId(0));
                m_ChildName = callData.GetParamId(1);
                // bool.Parse accepts true or false in any letter case and throws on other text;
                // with fewer than three parameters nothing is loaded.
                m_IsShow = bool.Parse(callData.GetParamId(2));
            }
        }

        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            if (curSectionTime < m_StartTime)
                return true;

            var go = sender as GameObject;
            if (go == null)
                return false;

            var child = GameSystem.FindChildRecursive(go.transform, m_ChildName);
            if (child != null && child.gameObject != null)
            {
                // The child is activated even when m_IsShow is false, so hiding is done through
                // SetObjVisible rather than by deactivation.
                if (!child.gameObject.activeInHierarchy)
                    child.gameObject.SetActive(true);
                TriggerUtil.SetObjVisible(child.gameObject, m_IsShow);
            }
            return false;
        }
    }
}
