using System.Collections.Generic;
using GameModule.Impact;
using TeldeRia.Common.Data;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// A character's skills, the hit reactions (impacts) acting on it and the objects its skills
    /// summoned.
    /// </summary>
    public class SkillStateInfo
    {
        public List<SkillInfo> m_SkillList = new List<SkillInfo>();
        private List<ImpactLogicInfo> m_ImpactList = new List<ImpactLogicInfo>();
        private List<NpcInfo> m_SummonObjects = new List<NpcInfo>();

        public float CrossToStandTime = 0.1f;
        public float CrossToRunTime = 0.1f;

        public void AddSkill(SkillInfo info)
        {
            if (info != null)
                m_SkillList.Add(info);
        }

        public List<SkillInfo> GetAllSkill()
        {
            return m_SkillList;
        }

        public SkillInfo GetSkillInfoById(int skillId)
        {
            return m_SkillList.Find(s => s.SkillId == skillId);
        }

        public SkillInfo GetSkillInfoByCg(SkillCategory category)
        {
            return m_SkillList.Find(s => s.Category == category);
        }

        /// <summary>Puts the new skill in the old one's place; an unknown old id leaves the list as it is.</summary>
        public void ReplaceSkill(int oldSkillId, SkillInfo info)
        {
            int index = m_SkillList.FindIndex(s => s.SkillId == oldSkillId);
            if (index >= 0)
                m_SkillList[index] = info;
        }

        /// <summary>The skill that is running now, or null.</summary>
        public SkillInfo GetCurSkillInfo()
        {
            return m_SkillList.Find(s => s.IsSkillActivated);
        }

        public bool IsSkillActivated()
        {
            return GetCurSkillInfo() != null;
        }

        public List<ImpactLogicInfo> Impacts
        {
            get { return m_ImpactList; }
        }

        /// <summary>True while a hit reaction still holds the character.</summary>
        public bool IsImpactControl()
        {
            return m_ImpactList.Exists(i => i.IsActive);
        }

        public void RemoveAllImpact()
        {
            foreach (ImpactLogicInfo impact in m_ImpactList)
                impact.IsActive = false;
            m_ImpactList.Clear();
        }

        public List<NpcInfo> GetSummonObject()
        {
            return m_SummonObjects;
        }

        public void Reset()
        {
            m_SkillList.Clear();
            RemoveAllImpact();
            m_SummonObjects.Clear();
        }
    }
}
