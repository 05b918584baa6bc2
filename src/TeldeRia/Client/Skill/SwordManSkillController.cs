using System.Collections.Generic;
using GameModule.Skill;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Util;

namespace TeldeRia.Client.Skill
{
    /// <summary>
    /// Decides which skill a character casts: one chain of skill nodes per category (built from
    /// its skills' NextSkillId), a queue of requested casts started one at a time, cooldowns, and
    /// the time windows in which a running skill may be broken.
    /// </summary>
    public class SwordManSkillController
    {
        /// <summary>The break type that moving uses.</summary>
        public const int MOVE_BREAK_TYPE = 1;

        private class BreakSection
        {
            public int SkillId;
            public int BreakType;
            public long StartTime;
            public long EndTime;
        }

        private NKCharacterInfo m_Owner;
        private GameSkillSystem m_SkillSystem;
        private Dictionary<SkillCategory, SkillNode> m_Heads = new Dictionary<SkillCategory, SkillNode>();
        private List<SkillNode> m_WaiteSkills = new List<SkillNode>();
        private List<BreakSection> m_BreakSections = new List<BreakSection>();
        private SkillNode m_CurSkillNode;
        private long m_CurSkillStartTime;
        private long m_InputLockEndTime;

        public SwordManSkillController(NKCharacterInfo owner, GameSkillSystem skillSystem)
        {
            m_Owner = owner;
            m_SkillSystem = skillSystem;
        }

        /// <summary>Builds a node chain for each category from the owner's skills.</summary>
        public void Init()
        {
            m_Heads.Clear();
            foreach (SkillInfo info in m_Owner.SkillStateInfo.GetAllSkill())
            {
                if (info.ConfigData != null && !m_Heads.ContainsKey(info.Category))
                    m_Heads[info.Category] = NewNode(info.ConfigData, 0);
            }
        }

        private SkillNode NewNode(SkillLogicData data, int depth)
        {
            SkillNode node = new SkillNode();
            node.SkillId = data.SkillId;
            node.RangeMin = data.RangeMin;
            node.RangeMax = data.RangeMax;
            node.NeedTargrt = data.NeedTargrt;
            node.PriorTarget = data.PriorTarget;
            node.TargetType = data.TargetType;
            node.EffectType = data.EffectType;
            node.Category = data.CategoryType;
            // Chains stop at a skill seen already, so a loop of NextSkillIds does not recurse forever.
            SkillInfo next = m_Owner.SkillStateInfo.GetSkillInfoById(data.NextSkillId);
            if (next != null && next.ConfigData != null && depth < m_Owner.SkillStateInfo.GetAllSkill().Count)
                node.NextSkillNode = NewNode(next.ConfigData, depth + 1);
            return node;
        }

        public SkillNode GetHead(SkillCategory category)
        {
            SkillNode node;
            m_Heads.TryGetValue(category, out node);
            return node;
        }

        public SkillCategory GetCurretnCategory()
        {
            return m_CurSkillNode != null ? m_CurSkillNode.Category : SkillCategory.kNone;
        }

        /// <summary>True when a cast of the category would be taken now: the owner is free and no skill runs, or the running one chains on.</summary>
        public bool CanInput(SkillCategory category)
        {
            if (m_Owner.IsUnderControl() || TimeManager.GetCorrectLocalTime() < m_InputLockEndTime)
                return false;
            return !m_Owner.SkillStateInfo.IsSkillActivated()
                || (m_CurSkillNode != null && m_CurSkillNode.Category == category && m_CurSkillNode.NextSkillNode != null);
        }

        /// <summary>Why the node's skill cannot start now (false), in the order the checks run.</summary>
        public bool IsSkillCanStart(SkillNode node, out SkillCannotCastType reason)
        {
            SkillInfo info = node != null ? m_Owner.SkillStateInfo.GetSkillInfoById(node.SkillId) : null;
            if (info == null)
                reason = SkillCannotCastType.kNotFindSkill;
            else if (m_Owner.IsDead())
                reason = SkillCannotCastType.kOwnerDead;
            else if (m_Owner.IsUnderControl())
                reason = SkillCannotCastType.kCannotCtrol;
            else if (IsCategorySkillInCD(node.Category))
                reason = SkillCannotCastType.kInCD;
            else if (info.ConfigData != null && m_Owner.Energy < info.ConfigData.CostEnergy)
                reason = SkillCannotCastType.kCostNotEnough;
            else
            {
                reason = SkillCannotCastType.kUnknow;
                return true;
            }
            return false;
        }

        /// <summary>Queues a cast of the category (the next node of the chain while that category runs).</summary>
        public void PushSkill(SkillCategory category, ScriptRuntime.Vector3 targetPos, int dir)
        {
            SkillNode node = GetHead(category);
            if (node == null || IsCategorySkillInCD(category) || TimeManager.GetCorrectLocalTime() < m_InputLockEndTime)
                return;
            if (m_CurSkillNode != null && m_CurSkillNode.Category == category && m_CurSkillNode.NextSkillNode != null)
                node = m_CurSkillNode.NextSkillNode;
            node.TargetPos = targetPos;
            node.dir = dir;
            m_WaiteSkills.Add(node);
        }

        /// <summary>Starts the first queued cast once no skill of the owner runs.</summary>
        public void OnTick()
        {
            if (m_WaiteSkills.Count == 0 || m_Owner.SkillStateInfo.IsSkillActivated())
                return;
            SkillNode node = m_WaiteSkills[0];
            m_WaiteSkills.RemoveAt(0);
            NKCharacterInfo target = m_Owner == WorldSystem.Instance.PlayerSelf ? WorldSystem.Instance.TragetCharInfo : null;
            Activate(node.SkillId);
            m_CurSkillNode = node;
            m_SkillSystem.StartSkill(m_Owner.Id, node, target);
            // The player's own cast goes to the server, whose answer starts the cooldown.
            if (m_Owner == WorldSystem.Instance.PlayerSelf)
                TeldeRia.Client.Network.TCPGameManager.Instance.SyncPlayerSkill(m_Owner, node.SkillId, node.NeedTargrt, node.PriorTarget, target);
        }

        private void Activate(int skillId)
        {
            SkillInfo info = m_Owner.SkillStateInfo.GetSkillInfoById(skillId);
            if (info != null)
                info.IsSkillActivated = true;
            m_CurSkillStartTime = TimeManager.GetCorrectLocalTime();
            m_BreakSections.Clear();
        }

        /// <summary>Cuts the running skill and starts this one at once.</summary>
        public void ForceStartSkill(int skillId, NKCharacterInfo target)
        {
            ForceInterruptCurSkill();
            Activate(skillId);
            m_SkillSystem.StartSkill(m_Owner.Id, skillId, target);
        }

        /// <summary>Another player's cast as the server reports it, facing the given angle (radians).</summary>
        public void OtherPlayerForceStartSkill(int skillId, float angle, NKCharacterInfo target)
        {
            ForceInterruptCurSkill();
            Activate(skillId);
            m_SkillSystem.FaceStartSkill(m_Owner.Id, skillId, angle, target);
        }

        public void ForceInterruptCurSkill()
        {
            SkillInfo info = m_Owner.SkillStateInfo.GetCurSkillInfo();
            if (info == null)
                return;
            m_SkillSystem.StopSkill(m_Owner.Id, true);
            info.IsSkillActivated = false;
            m_CurSkillNode = null;
            m_BreakSections.Clear();
        }

        /// <summary>No new casts are taken for time ms.</summary>
        public void LockInput(long time)
        {
            m_InputLockEndTime = TimeManager.GetCorrectLocalTime() + time;
        }

        public bool HasWaiteSkill()
        {
            return m_WaiteSkills.Count > 0;
        }

        public void WaiteSkillClear()
        {
            m_WaiteSkills.Clear();
        }

        /// <summary>Ends the attack chain: the next cast of a category starts from its head again.</summary>
        public void StopAttack()
        {
            m_WaiteSkills.Clear();
            if (!m_Owner.SkillStateInfo.IsSkillActivated())
                m_CurSkillNode = null;
        }

        /// <summary>A break of the category cuts the running skill when it is of that category.</summary>
        public void BreakSkill(SkillCategory category)
        {
            if (m_CurSkillNode != null && m_CurSkillNode.Category == category)
                ForceInterruptCurSkill();
        }

        public bool IsCategorySkillInCD(SkillCategory category)
        {
            return GetSkillCD(category) > 0;
        }

        /// <summary>Seconds left of the category's cooldown.</summary>
        public float GetSkillCD(SkillCategory category)
        {
            SkillNode node = GetHead(category);
            SkillInfo info = node != null ? m_Owner.SkillStateInfo.GetSkillInfoById(node.SkillId) : null;
            if (info == null)
                return 0;
            float left = info.m_CDEndTime - TimeManager.GetCorrectLocalTime();
            return left > 0 ? left / 1000f : 0;
        }

        public void ClearSkillCD()
        {
            foreach (SkillInfo info in m_Owner.SkillStateInfo.GetAllSkill())
                info.m_CDEndTime = 0;
        }

        /// <summary>Times (ms from the skill's start) in which the running skill may be broken by breakType; replaces the skill's window for that type.</summary>
        public void AddBreakSection(int skillId, int breakType, int startTime, int endTime, bool isInterrupt, string skillMessage)
        {
            m_BreakSections.RemoveAll(s => s.SkillId == skillId && s.BreakType == breakType);
            BreakSection section = new BreakSection();
            section.SkillId = skillId;
            section.BreakType = breakType;
            section.StartTime = startTime;
            section.EndTime = endTime;
            m_BreakSections.Add(section);
        }

        /// <summary>True when the running skill's table allows the break, or one of its break sections is open now.</summary>
        public bool IsCurSkillCanBreak(int breakType)
        {
            SkillInfo info = m_Owner.SkillStateInfo.GetCurSkillInfo();
            if (info == null)
                return true;
            if (info.CanBreak(breakType))
                return true;
            long elapsed = TimeManager.GetCorrectLocalTime() - m_CurSkillStartTime;
            return m_BreakSections.Exists(s => s.SkillId == info.SkillId && (s.BreakType & breakType) != 0 && elapsed >= s.StartTime && elapsed <= s.EndTime);
        }
    }
}
