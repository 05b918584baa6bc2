/*
 * Client view for a pet character that turns its PetsInfo into a scene actor and keeps them in
 * step every frame. Create clears the view, then marks the info and object as a pet, snaps the
 * spawn height to the terrain, faces it at 90 degrees, builds the actor and loads animation sets.
 * Update runs attribute, spatial, animation, indicator and super-armor steps in that order, and
 * each returns early when no pet is attached. For movement, game-side position is copied into the
 * movement state, and only outside game or pathfinding control are SimulateMove and UpdateMovement
 * run. Destroy removes the actor before Release.
 */
using System;

using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;

using TeldeRia.Util;
using Vector3 = ScriptRuntime.Vector3;

namespace TeldeRia.Client.Entity
{
    public class PetsView : CharacterView
    {
        // 角色
        PetsInfo m_Pet;

        /// <summary>
        /// Set through SetIndicatorInfo and copied into ObjectInfo by UpdateIndicator each frame.
        /// Until then the indicator is hidden, direction 0, and targets Role.
        /// </summary>
        int m_IndicatorActor = 0;
        float m_IndicatorDir = 0;
        bool m_IndicatorVisible = false;
        int m_IndicatorTargetType = (int)NKSceneObjectType.Role;

        internal TeldeRia.Client.GameObjects.PetsInfo Pet { get { return m_Pet; } }

        public bool m_ShowModle = true;
        internal void Create(PetsInfo pet)
        {
            // Init clears m_Pet first, so a null argument leaves the view without a pet and every
            // per-frame step that checks m_Pet returns early.
            Init();

            if (pet != null)
            {
                m_Pet = pet;
                m_Pet.CampId = 3;//宠物阵营不是敌对所以设为3白色
                m_Pet.Id = pet.RoleID;
                m_Pet.IsPet = true;
                m_ShowModle = true;
                ObjectInfo.UnitId = m_Pet.UnitId;
                MovementStateInfo move = m_Pet.MovementStateInfo;
                Vector3 pos = move.GetPosition3D();
                // The spawn height comes from the terrain at X/Z rather than from the stored Y.
                pos.Y = GameSystem.Instance.SampleTerrainHeight(pos.X, pos.Z);
                // 90 degrees in radians is applied to the movement state and passed to CreateActor
                // as the initial facing.
                float faceDir = GameSystem.Deg2Rad(90);
                move.SetFaceDir(faceDir);

                ObjectInfo.IsPet = true;
                CreateActor(m_Pet.RoleID, m_Pet.Model, pos, faceDir, 1.0f);

                InitAnimationSets();
            }
        }

        void Init()
        {
            m_Pet = null;
        }


        internal void Update(float deltaTime)
        {
            m_deltaTime = deltaTime;

            UpdateAttr();

            UpdateSpatial();

            UpdateAnimation();

            UpdateIndicator();

            UpdateSuperArmor();
        }

        void UpdateSuperArmor()
        {

            if (m_Pet == null)
            {
                return;
            }

        }

        void UpdateIndicator()
        {
            if (m_Pet == null)
            {
                return;
            }

            ObjectInfo.IsIndicatorVisible = m_IndicatorVisible;
            ObjectInfo.IndicatorDir = m_IndicatorDir;
            ObjectInfo.IndicatorType = m_IndicatorTargetType;
        }

        internal void SetIndicatorInfo(bool visible, float dir, int targetType)
        {
            m_IndicatorVisible = visible;
            m_IndicatorDir = dir;
            m_IndicatorTargetType = targetType;
        }

        void UpdateAnimation()
        {
            try
            {
                if (m_Pet == null)
                {
                    return;
                }
                // While game animation drives the object, the view's own animation state is reset
                // and marked not idle. Only when the current skill is the owner's Combat2IdleSkill
                // do the idle, move and dead updates still run.
                if (ObjectInfo.IsGameAnimation)
                {
                    var ss = GetOwner().SkillStateInfo;
                    if (ss == null || ss.GetCurSkillInfo() == null ||
                        ss.GetCurSkillInfo().SkillId != GetOwner().Combat2IdleSkill)
                    {
                        m_CharacterAnimationInfo.Reset();

                        m_IdleState = IdleState.kNotIdle;

                        return;
                    }
                }

                UpdateIdle();
                UpdateMoveAnimation();
                UpdateDead();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so the rest of the frame update continues.
                UnityEngine.Debug.LogError("UserView.UpdateAnimation=" + ex);
            }

        }
        protected override void UpdateIdle()
        {
            if (!GetOwner().IsDead() && m_CharacterAnimationInfo.IsIdle())
            {
                // The idle animation is replayed only once m_IdleInterval has passed since
                // m_BeginIdleTime while in kNotIdle. The state then becomes kUserIdle until a
                // non-idle animation resets it.
                if (m_IdleState == IdleState.kNotIdle && TimeManager.GetCorrectLocalTime() - m_BeginIdleTime > m_IdleInterval)
                {
                    Common.Enum.Animation_Type animationType = Common.Enum.Animation_Type.AT_Idle;
                    string animationName = GetAnimationNameByType(animationType);
                    if (!string.IsNullOrEmpty(animationName))
                    {
                        // Cross-fade defaults to 0.1 unless the owner's skill state supplies
                        // CrossToStandTime.
                        float crossTime = 0.1f;
                        if (GetOwner() != null && GetOwner().SkillStateInfo != null)
                        {
                            crossTime = GetOwner().SkillStateInfo.CrossToStandTime;
                        }

                        if (ObjectInfo.IsPet)
                        {
                            GameSystem.PlayMecAnimator(Actor, animationName, crossTime, true);
                            GameSystem.SetMecAnimationSpeed(Actor, 1);
                        }
                    }
                    // The timer is restarted even when no idle animation name was found.
                    m_BeginIdleTime = TimeManager.GetCorrectLocalTime();
                }
                m_IdleState = IdleState.kUserIdle;
            }
            else if (!GetOwner().IsDead() && !m_CharacterAnimationInfo.IsIdle())
            {
                m_IdleState = IdleState.kNotIdle;
            }
        }


        void UpdateAttr()
        {
            if (m_Pet == null)
            {
                return;
            }
        }

        void CreateIndicatorActor(int objId, string model)
        {
        }

        void UpdateSpatial()
        {
            if (m_Pet == null)
            {
                return;
            }

            //更新位置以及朝向
            MovementStateInfo moveState = m_Pet.MovementStateInfo;
            // Under game or pathfinding control, the game-side position and facing are copied into
            // the movement state once per change, and the direction-change flag is just cleared.
            if (ObjectInfo.IsGameMoveControl || ObjectInfo.IsAutoFindRoadControl)
            {
                if (ObjectInfo.DataChangedByGame)
                {
                    moveState.PositionX = GetOwner().Pos.x;
                    moveState.PositionY = GetOwner().Pos.y;
                    moveState.PositionZ = GetOwner().Pos.z;
                    moveState.SetFaceDir(ObjectInfo.FaceDir);
                    ObjectInfo.DataChangedByGame = false;
                }

                if (ObjectInfo.WantDirChangedByGame)
                {
                    ObjectInfo.WantDirChangedByGame = false;
                }
            }
            else
            {
                // Otherwise only the position is copied, without facing, before the simulated move
                // and the movement update run.
                if (ObjectInfo.DataChangedByGame)
                {
                    moveState.PositionX = GetOwner().Pos.x;
                    moveState.PositionY = GetOwner().Pos.y;
                    moveState.PositionZ = GetOwner().Pos.z;
                    ObjectInfo.DataChangedByGame = false;
                }

                SimulateMove();

                UpdateMovement();

            }
        }

        protected void SimulateMove()
        {
            MovementStateInfo moveState = m_Pet.MovementStateInfo;
            MovementStateInfo moveState1 = m_Pet.MovementStateInfo;
            moveState.IsMoving = moveState1.IsMoving;
            moveState.SetFaceDir(moveState1.GetFaceDir());
            moveState.SetMoveDir(moveState1.GetMoveDir());
        }

        void SimulateDir(float dir)
        {

        }

        internal void Destroy()
        {
            // The actor is destroyed before Release runs.
            DestroyActor();
            Release();
        }

        void Release()
        {

        }

        /// <summary>
        /// Null before Create or after a null pet, which is why the update steps check m_Pet.
        /// </summary>
        internal override NKCharacterInfo GetOwner()
        {
            return m_Pet;
        }
    }
}
