/*
 * Drives the client-side view of one player role. Create binds a RoleInfo, puts its spawn point on
 * the sampled terrain height and builds the actor. Update then runs each frame: it syncs facing
 * and movement between the role's MovementStateInfo and ObjectInfo, starts or stops animation
 * clips, publishes indicator settings and ticks linked effects. Indicator values arrive through
 * SetIndicatorInfo and only reach ObjectInfo on the next Update. Most actions use a pair of flags
 * on CharacterAnimationInfo, a request flag and an in-progress flag, and each change between them
 * plays a clip once. Destroy tears the actor down, and GetOwner hands the bound role to the base
 * class.
 */
using System;
using TeldeRia.Client.GameObjects;
using UnityEngine;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using ScriptRuntime;
using TeldeRia.Common.Enum;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Entity;

namespace TeldeRia.Client.Entity
{
    /// <summary>
    /// Wraps one RoleInfo around a CharacterView actor. Create must bind a role before Update is
    /// called, because Update reaches m_Role.BeHitTick without a null check.
    /// </summary>
    public class RoleView : CharacterView
    {
        /// <summary>
        /// Cleared by Init and set only when Create receives a non-null role; GetOwner returns it.
        /// </summary>
        private RoleInfo m_Role = null;

        private int m_IndicatorActor = 0;
        /// <summary>
        /// Indicator settings staged by SetIndicatorInfo and copied to ObjectInfo by
        /// UpdateIndicator. The target type starts at 1 until a caller supplies another value.
        /// </summary>
        private float m_IndicatorDir = 0.0f;
        private bool m_IndicatorVisible = false;
        private int m_IndicatorTargetType = 1;

        internal RoleInfo Role { get { return m_Role; } }

        /// <summary>
        /// Public flag that is reset to true whenever Create binds a role.
        /// </summary>
        public bool m_ShowModle = true;
        public RoleView()
        {
        }


        /// <summary>
        /// Init runs first, so passing a null role leaves the view with no role and no actor, and a
        /// later Update would then fail at BeHitTick.
        /// </summary>
        internal void Create(RoleInfo role, float dir)
        {
            Init();

            if (role != null)
            {
                m_Role = role;
               
                m_ShowModle = true;

                ObjectInfo.UnitId = m_Role.UnitId;
               

                MovementStateInfo ms = m_Role.MovementStateInfo;
                // X and Z come from the movement state; only the height is replaced below.
                ScriptRuntime.Vector3 v = ms.GetPosition3D();

                // Y is re-sampled from the terrain at (X, Z), so the spawn point passed to
                // CreateActor sits on the ground at that spot.
                v.Y = GameSystem.Instance.SampleTerrainHeight(v.X, v.Z);

                // The facing given to Create is written into the movement state as well, so the
                // state and the new actor start with the same direction.
                ms.SetFaceDir(dir);

                ObjectInfo.IsPlayer = true;

                CreateActor(m_Role.Id, m_Role.Model, v, dir, 1f);

                // Runs after CreateActor, once the actor for this role has been built.
                InitAnimationSets();
                
            }
        }
        private void Init()
        {
            m_Role = null;
        }

        /// <summary>
        /// Each frame runs these steps in order: attributes, spatial sync, animation, indicator,
        /// super armor, hit tick, then linked effects. Spatial sync runs before animation.
        /// </summary>
        internal void Update(float deltaTime)
        {
            // Stored in m_deltaTime, which this class does not declare.
            m_deltaTime = deltaTime;


            UpdateAttr();

            UpdateSpatial();
            // While GameGlobal.Data.inRoleSlide is set, the local player's own role skips
            // UpdateAnimation completely. Other roles still animate as usual.
            if (GameGlobal.Data.inRoleSlide == true && Role.RoleData.RoleID == GameSystem.Instance.PlayerSelfInfo.RoleID)
            {
            }
            else
            UpdateAnimation();

            UpdateIndicator();
            UpdateSuperArmor();

            // m_Role is dereferenced here without a check, which is why a role must be bound
            // before Update.
            m_Role.BeHitTick();
            // An effect that reports isEnd is destroyed and removed, and the break then ends the
            // loop, so shifted indices are never visited. At most one ended effect goes per frame,
            // and the effects after it are not ticked that frame. Example: with three effects
            // where index 0 has ended, only index 0 is removed, and the other two are ticked on
            // the next Update.
            for (int i = 0; i < m_LinkedEffect.Count; ++i)
            {
                if (m_LinkedEffect[i].isEnd == true)
                {
                    m_LinkedEffect[i].Destry();
                    m_LinkedEffect.RemoveAt(i);
                    break;
                }
                else
                    m_LinkedEffect[i].Tick();
            }
        }

        private void UpdateSuperArmor()
        {
        }

        /// <summary>
        /// Publishes the staged values only while a role is bound; values set before Create stay
        /// staged until then.
        /// </summary>
        private void UpdateIndicator()
        {
            if (m_Role != null)
            {
                ObjectInfo.IsIndicatorVisible = m_IndicatorVisible;
                ObjectInfo.IndicatorDir = m_IndicatorDir;
                ObjectInfo.IndicatorType = m_IndicatorTargetType;
            }
        }

        /// <summary>
        /// Only stores the values; they reach ObjectInfo when UpdateIndicator next runs.
        /// </summary>
        internal void SetIndicatorInfo(bool visible, float dir, int targetType)
        {
            m_IndicatorVisible = visible;
            m_IndicatorDir = dir;
            m_IndicatorTargetType = targetType;
        }

        /// <summary>
        /// Any exception in the animation steps is caught and logged, so the rest of Update
        /// (indicator, hit tick, effects) still runs that frame.
        /// </summary>
        private void UpdateAnimation()
        {
            try
            {
                if (!CanAffectPlayerSelf)
                {
                    return;
                }
                if (m_Role != null)
                {
                    if (ObjectInfo != null)
                    {
                        // When the game drives animation, the normal state updates run only while
                        // the owner's current skill is its Combat2IdleSkill. Any other skill, or
                        // no current skill, resets the animation info, marks the view not idle and
                        // skips the rest.
                        if (ObjectInfo.IsGameAnimation)
                        {
                            NKCharacterInfo owner = GetOwner();
                            if (owner == null)
                            {
                                return;
                            }

                            SkillStateInfo skillState = owner.SkillStateInfo;
                            SkillInfo skillInfo = skillState.GetCurSkillInfo();
                            if (skillState == null || skillInfo == null || skillInfo.SkillId != owner.Combat2IdleSkill)
                            {
                                m_CharacterAnimationInfo.Reset();
                                m_IdleState = IdleState.kNotIdle;
                                return;
                            }
                        }
                    }

                    // Runs the action flags first, then death, idle and movement animation, in
                    // that order.
                    UpdateState();
                    UpdateDead();
                    UpdateIdle();
                    UpdateMoveAnimation();

                    return;
                }

            }
            catch (Exception e)
            {
                Debug.LogError("UserView.UpdateAnimation=" + e);
            }

        }

        /// <summary>
        /// The transform timer advances before the owner check, so it runs even for a dead owner.
        /// Example: with a max of 2.0, a duration of 1.95 and a 0.1 frame, the duration becomes
        /// 2.05. That clears IsTransFigure, and the outer guard then stops further increments.
        /// </summary>
        private void UpdateState()
        {
            if (CharacterAnimationInfo.TransFigureDua < CharacterAnimationInfo.m_fMaxTransFigureDua)
            {
                CharacterAnimationInfo.TransFigureDua += Time.deltaTime;
                if (CharacterAnimationInfo.TransFigureDua >= CharacterAnimationInfo.m_fMaxTransFigureDua)
                {
                    CharacterAnimationInfo.IsTransFigure = false;
                }
            }

            NKCharacterInfo owner = GetOwner();
            // With a missing or dead owner, none of the action blocks below run, so their
            // in-progress flags stay as they are until the owner is alive again.
            if (owner == null || owner.IsDead())
                return;

            // Each block below follows one pattern. While the request flag is set and the owner is
            // alive and not under control, the in-progress flag is raised once and the clip starts
            // once. When the request clears or control is lost, the in-progress flag drops and
            // idle plays. Checking the in-progress flag keeps the clip from restarting every
            // frame.
            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsTrans)
            {
                if (!CharacterAnimationInfo.IsTransing)
                {
                    CharacterAnimationInfo.IsTransing = true;
                    string transName = GetAnimationNameByType(Animation_Type.AT_Trans);
                    // The clip plays only if a name exists for AT_Trans. The in-progress flag is
                    // set either way, so the lookup is not repeated every frame.
                    if (!string.IsNullOrEmpty(transName))
                    {
                        PlayAnimation(Animation_Type.AT_Trans, 1.5f);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsTransing)
                {
                    CharacterAnimationInfo.IsTransing = false;
                    // Idle is not forced while the role is moving; movement animation is handled
                    // later by UpdateMoveAnimation.
                    if (!CharacterAnimationInfo.IsMoving)
                    {
                        PlayAnimation(Animation_Type.AT_Idle, false);
                    }
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsWabao) //挖宝
            {
                if (!CharacterAnimationInfo.IsWabaoing)
                {
                    CharacterAnimationInfo.IsWabaoing = true;
                    string animName = GetAnimationNameByType(Animation_Type.AT_Wabao);
                    if (!string.IsNullOrEmpty(animName))
                    {
                        PlayAnimation(Animation_Type.AT_Wabao, false);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsWabaoing)
                {
                    CharacterAnimationInfo.IsWabaoing = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsCaiJi) //采集
            {
                if (!CharacterAnimationInfo.IsCaiJiing)
                {
                    CharacterAnimationInfo.IsCaiJiing = true;
                    string animName = GetAnimationNameByType(Animation_Type.AT_Caiji);
                    if (!string.IsNullOrEmpty(animName))
                    {
                        PlayAnimation(Animation_Type.AT_Caiji_1, false);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsCaiJiing)
                {
                    CharacterAnimationInfo.IsCaiJiing = false;
                    if (!CharacterAnimationInfo.IsMoving)
                    {
                        PlayAnimation(Animation_Type.AT_Idle, false);
                    }
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsCaiJi_1) //采集
            {
                if (!CharacterAnimationInfo.IsCaiJiing_1)
                {
                    CharacterAnimationInfo.IsCaiJiing_1 = true;
                    string animName = GetAnimationNameByType(Animation_Type.AT_Caiji_1);
                    if (!string.IsNullOrEmpty(animName))
                    {
                        PlayAnimation(Animation_Type.AT_Caiji_1, false);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsCaiJiing_1)
                {
                    CharacterAnimationInfo.IsCaiJiing_1 = false;
                    if (!CharacterAnimationInfo.IsMoving)
                    {
                        PlayAnimation(Animation_Type.AT_Idle, false);
                    }
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsFishing_1) //钓鱼引竿
            {
                if (!CharacterAnimationInfo.IsFishing_1ing)
                {
                    CharacterAnimationInfo.IsFishing_1ing = true;
                    string animName = GetAnimationNameByType(Animation_Type.AT_Fishing_1);
                    if (!string.IsNullOrEmpty(animName))
                    {
                        PlayAnimation(Animation_Type.AT_Fishing_1, false);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsFishing_1ing)
                {
                    CharacterAnimationInfo.IsFishing_1ing = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsFishing_2) //钓鱼收鱼
            {
                if (!CharacterAnimationInfo.IsFishing_2ing)
                {
                    CharacterAnimationInfo.IsFishing_2ing = true;
                    string animName = GetAnimationNameByType(Animation_Type.AT_Fishing_2);
                    if (!string.IsNullOrEmpty(animName))
                    {
                        PlayAnimation(Animation_Type.AT_Fishing_2, false);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsFishing_2ing)
                {
                    CharacterAnimationInfo.IsFishing_2ing = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            // The two JieBai flags only track state: raising them plays nothing here, while
            // clearing them still plays idle.
            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsJieBai_1) //结拜广播
            {
                if (!CharacterAnimationInfo.IsJieBai_1ing)
                {
                    CharacterAnimationInfo.IsJieBai_1ing = true;
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsJieBai_1ing)
                {
                    CharacterAnimationInfo.IsJieBai_1ing = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsJieBai_2) //结拜
            {
                if (!CharacterAnimationInfo.IsJieBai_2ing)
                {
                    CharacterAnimationInfo.IsJieBai_2ing = true;
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsJieBai_2ing)
                {
                    CharacterAnimationInfo.IsJieBai_2ing = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            // The clip named by AnimName is played through TaskTypePlayAmiation on the character
            // whose id is GameGlobal.Data.RoleID, not through this view's PlayAnimation.
            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsTaskAnim) //任务动作广播
            {
                if (!CharacterAnimationInfo.IsTaskAniming)
                {
                    CharacterAnimationInfo.IsTaskAniming = true;

                    if (!string.IsNullOrEmpty(CharacterAnimationInfo.AnimName))
                    {
                        TaskTypePlayAmiation(GameGlobal.Data.RoleID, CharacterAnimationInfo.AnimName);
                    }
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsTaskAniming)
                {
                    CharacterAnimationInfo.IsTaskAniming = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            // The use-item, mount and inductive-soul blocks all start the same AT_Use clip and all
            // fall back to idle.
            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsUseGood)
            {
                if (!CharacterAnimationInfo.IsUseGooding)
                {
                    CharacterAnimationInfo.IsUseGooding = true;
                    PlayAnimation(Animation_Type.AT_Use, false);
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsUseGooding)
                {
                    CharacterAnimationInfo.IsUseGooding = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsMount) //坐骑动画
            {
                if (!CharacterAnimationInfo.IsMounting)
                {
                    CharacterAnimationInfo.IsMounting = true;
                    PlayAnimation(Animation_Type.AT_Use, false);
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsMounting)
                {
                    CharacterAnimationInfo.IsMounting = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }

            if (!owner.IsDead() && !owner.IsUnderControl() && CharacterAnimationInfo.IsInductiveSoul)
            {
                if (!CharacterAnimationInfo.IsInductiveing)
                {
                    CharacterAnimationInfo.IsInductiveing = true;
                    PlayAnimation(Animation_Type.AT_Use, false);
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsInductiveing)
                {
                    CharacterAnimationInfo.IsInductiveing = false;
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }
        }

        /// <summary>
        /// Returns quietly if no character has this id or if it has no GameObj. Otherwise it
        /// cross-fades the Animator on that object to animName on layer 0, with a 0.1 normalized
        /// transition.
        /// </summary>
        private void TaskTypePlayAmiation(int id, string animName)
        {
            if (WorldSystem.Instance.GetCharacterById(id) == null)
            {
                return;
            }

            if (WorldSystem.Instance.GetCharacterById(id).GameObj == null)
            {
                return;
            }


            NKCharacterInfo other = WorldSystem.Instance.GetCharacterById(id);
            other.GameObj.GetComponent<Animator>().CrossFade(animName, 0.1f, 0);

        }

        private void UpdateAttr()
        {
            if (m_Role != null)
            {
            }
        }

        private void CreateIndicatorActor(int objId, string model)
        {

        }

        /// <summary>
        /// When game movement or auto pathing controls the role, only a face direction set by the
        /// game is copied into the movement state. Otherwise a requested want-direction is copied
        /// and UpdateMovement runs.
        /// </summary>
        private void UpdateSpatial()
        {
            if (m_Role != null)
            {
                MovementStateInfo ms = m_Role.MovementStateInfo;


                if (ObjectInfo.IsGameMoveControl || ObjectInfo.IsAutoFindRoadControl)
                {
                    if (ObjectInfo.DataChangedByGame)
                    {
                        ms.SetFaceDir(ObjectInfo.FaceDir);
                        ObjectInfo.DataChangedByGame = false;
                    }
                    // Direct game control takes priority over auto pathing: if both are on, auto
                    // pathing is switched off before the check below, so it gets no UpdateMovement
                    // call this frame.
                    if (ObjectInfo.IsGameMoveControl && ObjectInfo.IsAutoFindRoadControl)
                        ObjectInfo.IsAutoFindRoadControl = false;
                }
                else
                {
                    if (ObjectInfo.WantDirChangedByGame)
                    {
                        ms.SetWantFaceDir(ObjectInfo.WantFaceDir);
                        ObjectInfo.WantDirChangedByGame = false;
                    }

                    UpdateMovement();
                }

                // Auto pathing gets its UpdateMovement call here. The else branch only runs when
                // both controls are off, so UpdateMovement runs at most once per frame.
                if (ObjectInfo.IsAutoFindRoadControl)
                    UpdateMovement();


                // The movement state's want direction is copied back to ObjectInfo every frame, so
                // readers of ObjectInfo see this frame's value.
                ObjectInfo.WantFaceDir = ms.GetWantFaceDir();

                SimulateDir(ObjectInfo.WantFaceDir);

                // Positions are stored as integers in thousandths of a unit, truncated toward
                // zero. For example, x = 12.3456 gives PosX 12345, and z is stored in PosY.
                m_Role.RoleData.PosX = (int)(m_Role.Pos.x*1000);
                m_Role.RoleData.PosY = (int)(m_Role.Pos.z*1000);
            }
        }
        private void SimulateDir(float dir)
        {
        }

        /// <summary>
        /// Removes the actor first, then calls Release.
        /// </summary>
        internal void Destroy()
        {
            DestroyActor();
            Release();
        }

        private void Release()
        {

        }

        /// <summary>
        /// Returns the bound role. It is null before Create, or after a Create that was given a
        /// null role.
        /// </summary>
        internal override NKCharacterInfo GetOwner()
        {
            return m_Role;
        }
    }
}
