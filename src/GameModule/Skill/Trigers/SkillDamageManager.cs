using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Enum;
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// What one skill instance's damage triggers share: the targets already hit (each is hit once
    /// per instance) and whether any enemy was damaged; also the side and hit-state rules.
    /// </summary>
    public class SkillDamageManager
    {
        private List<GameObject> m_DamagedObjects = new List<GameObject>();
        public bool IsDamagedEnemy;

        public SkillDamageManager(GameObject owner)
        {
        }

        public bool IsContainObject(GameObject obj)
        {
            return m_DamagedObjects.Contains(obj);
        }

        /// <summary>The target is not hit again by this skill.</summary>
        public void AddDamagedObject(GameObject obj)
        {
            if (!m_DamagedObjects.Contains(obj))
                m_DamagedObjects.Add(obj);
        }

        /// <summary>
        /// Sends the target the impacts for the hit state it is in (those for kDefault when its
        /// state has none), as hits on the named part (mount point) when one is given.
        /// </summary>
        public void SendImpactToObject(GameObject sender, GameObject target, Dictionary<BeHitState, StateImpact> stateImpacts, int skillId, long hitCountId, string hitPart, long curSectionTime)
        {
            NKCharacterInfo senderInfo = WorldSystem.Instance.GetCharInfoByObj(sender);
            NKCharacterInfo targetInfo = WorldSystem.Instance.GetCharInfoByObj(target);
            if (senderInfo == null || targetInfo == null)
                return;
            StateImpact stateImpact;
            if (!stateImpacts.TryGetValue(GetBeHitState(target), out stateImpact) && !stateImpacts.TryGetValue(BeHitState.kDefault, out stateImpact))
                return;
            Vector3 pos = sender.transform.position;
            float dir = senderInfo.MovementStateInfo.GetFaceDir();
            foreach (ImpactData impact in stateImpact.m_Impacts)
                GameLogicNotification.Instance.OnGameHitTarget(senderInfo.Id, impact.m_ImpactId, targetInfo.Id, 1, skillId, -1, pos.x, pos.y, pos.z, dir, hitCountId, hitPart ?? string.Empty);
        }

        /// <summary>
        /// Monsters (not summoned by anyone) stand against roles, pets and summons; between two of
        /// the players' side only the local player's PK rules make an enemy. The dead are nobody's enemy.
        /// </summary>
        public static bool IsEnemy(GameObject self, GameObject other)
        {
            NKCharacterInfo a = WorldSystem.Instance.GetCharInfoByObj(self);
            NKCharacterInfo b = WorldSystem.Instance.GetCharInfoByObj(other);
            if (a == null || b == null || a == b || b.IsDead())
                return false;
            if (IsMonsterSide(a) != IsMonsterSide(b))
                return true;
            if (IsMonsterSide(a))
                return false;
            return a == WorldSystem.Instance.PlayerSelf && PKModeManager.Instance.CheckTargetCanAttack(b);
        }

        private static bool IsMonsterSide(NKCharacterInfo info)
        {
            NpcInfo npc = info.CastNpcInfo();
            return npc != null && npc.SummonOwnerId == -1 && npc.IsCombatNpc();
        }

        /// <summary>True while the character gets up from the ground; no hit lands then.</summary>
        public static bool IsUserStandUp(GameObject obj)
        {
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(obj);
            return info != null && info.IsHaveGameStateFlag(GameCharacterState_Type.GetUp);
        }

        public static BeHitState GetBeHitState(GameObject obj)
        {
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(obj);
            if (info == null)
                return BeHitState.kDefault;
            if (info.IsHaveGameStateFlag(GameCharacterState_Type.KnockDown))
                return BeHitState.kKnockDown;
            if (info.IsHaveGameStateFlag(GameCharacterState_Type.HitFly))
                return BeHitState.kLauncher;
            if (info.IsHaveGameStateFlag(GameCharacterState_Type.Stiffness))
                return BeHitState.kStiffness;
            return BeHitState.kStand;
        }
    }
}
