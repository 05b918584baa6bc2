using System;
using System.Collections.Generic;
using TeldeRia.Client.Entity;
using TeldeRia.Client.Kernel;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using UnityEngine;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// The state a character's logic and its scene object share: ids, the name plate, facing and
    /// movement as the logic last set them, and the flags the animation and hit code read.
    /// </summary>
    public class SharedGameObjectInfo
    {
        public int m_ActorId;
        public int m_LogicObjectId;
        public int m_CharInfoId;
        public int RoleID;
        public int RoleSex;
        public int UnitId;
        public int Occupation;
        public int ExtensionID;
        public int FactionID;
        public int AnimConfigId;
        public int EquipmentBody;
        public int EquipmentWeapon;
        public string Name = string.Empty;
        public string ShowName = string.Empty;
        public string VFaction = string.Empty;
        public string VOtherName = string.Empty;
        public string VSowrnName = string.Empty;
        public int VSowrnColor;
        public string VSName = string.Empty;
        public NKSolidColor FactionBrush;
        public NKSolidColor OtherNameBrush;
        public NKSolidColor SNameBrush;
        public double VLife;
        public double LifeTotalWidth;
        public GPKModes PKMode;
        public GSpriteTypes SpriteType;
        public bool IsPlayer;
        public bool IsPet;
        public bool IsDead;

        public float Sx = 1f;
        public float Sy = 1f;
        public float Sz = 1f;
        public float FaceDir;
        public float WantFaceDir;
        public bool DataChangedByGame;
        public bool WantDirChangedByGame;
        public float MoveSpeed = 1f;
        public float MoveCos;
        public float MoveSin;
        public float MoveTargetDistanceSqr;
        public bool IsLogicMoving;

        public bool IsGameAnimation;
        public bool IsSkillGameAnimation;
        public bool IsImpactGameAnimation;
        public bool IsGameMoveControl;
        public bool IsImpactGameMoveControl;
        public bool IsAutoFindRoadControl;
        public bool m_CanPush = true;

        public bool IsIndicatorVisible;
        public int IndicatorType;
        public float IndicatorDir;

        public string _PlayerDefaultLayerName = "Player";
        public Dictionary<Renderer, Material[]> m_SkinedOriginalMaterials = new Dictionary<Renderer, Material[]>();
        public Dictionary<Renderer, Material[]> m_MeshOriginalMaterials = new Dictionary<Renderer, Material[]>();

        public List<string> HitSounds = new List<string>();
        public string m_DieSound;
        public List<string> MoveAudio = new List<string>();

        /// <summary>Asked when a hit lands while a parry runs: the caster and the impact id; false blocks the damage.</summary>
        public Func<GameObject, int, bool> HandleEventCheckHitCanRelease;

        /// <summary>True when the character is hostile to the local player.</summary>
        public bool IsOpposition
        {
            get
            {
                NKCharacterInfo self = TeldeRia.Client.Scene.WorldSystem.Instance.PlayerSelf;
                NKCharacterInfo info = TeldeRia.Client.Scene.WorldSystem.Instance.GetCharacterById(m_CharInfoId);
                return self != null && info != null && GameModule.Skill.Trigers.SkillDamageManager.IsEnemy(self.GameObj, info.GameObj);
            }
        }

        public bool InSameTeam(int roleId)
        {
            return TeamManager.IsSameTeamWithMe(roleId);
        }

        /// <summary>Once a player's body has loaded, its equipment parts are loaded onto it.</summary>
        public void RoleLoader()
        {
            GameObject root = GameSystem.Instance.GetGameObject(m_ActorId);
            TeldeRia.Client.RoleFactory.Instance.RoleLoader(RoleID, root, LayerMask.NameToLayer(_PlayerDefaultLayerName), null, true);
        }

        /// <summary>A pooled, fully dressed model stands in for the player: it takes the player's layer and the role counts as complete.</summary>
        public void OnRoleDonePaintedAvatar(GameObject avatar)
        {
            GameUtility.ReplaceLayerInChildren(avatar, LayerMask.NameToLayer(_PlayerDefaultLayerName));
            RoleInfo role = GameSystem.Instance.GetRoleInfo(RoleID);
            if (role != null)
                role.m_IsCompleted = true;
        }
    }
}
