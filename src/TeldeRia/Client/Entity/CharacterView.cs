/*
 * Keeps the scene-side view of one character and drives its animations from the character's logic
 * state. CreateActor fills a SharedGameObjectInfo from the owner returned by GetOwner and hands it
 * to GameSystem to build the scene object; LoadCharacterView and LoadPetCharacterView later fill
 * the display fields of the same instance. UpdateMovement, UpdateMoveAnimation, UpdateIdle and
 * UpdateDead compare the owner's current state with what was recorded in CharacterAnimationInfo
 * and m_IdleState, then play animations. They use an ActorAnimatorController when the object has
 * one, and otherwise play Mecanim states by name from the action config chosen in
 * InitAnimationSets. Mounted characters (HorseDbID > 0) use mount action types and set a "speed"
 * float on a "zuoqi" child Animator, retrying on a timer while that child is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Util;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

namespace TeldeRia.Client.Entity
{
    public class CharacterView
    {
        int m_Actor = 0; // 逻辑id
        int m_ObjId = 0; // 场景id

        /// <summary>
        /// One instance for the view's lifetime: CreateActor passes it to
        /// GameSystem.CreateGameObject, and the load and update methods keep writing its fields
        /// afterwards.
        /// </summary>
        private SharedGameObjectInfo m_ObjectInfo = new SharedGameObjectInfo();

        private Dictionary<string, uint> effect_map_ = new Dictionary<string, uint>();
        /// <summary>
        /// Holds effects attached to this character; ClearLikedEffect destroys every entry and
        /// empties the list.
        /// </summary>
        public List<LinkedEffect> m_LinkedEffect = new List<LinkedEffect>();

        public SharedGameObjectInfo ObjectInfo
        {
            get { return m_ObjectInfo; }
        }

        internal int Actor
        {
            get { return m_Actor; }
        }

        internal int ObjId
        {
            get { return m_ObjId; }
        }

        /// <summary>
        /// The end notice is sent only when isSend is true and at least one effect exists, and it
        /// carries the local player's id (WorldSystem.Instance.PlayerSelfId), not this view's actor
        /// id, together with skillID. After that, the effects are destroyed and any AudioSource on
        /// the actor object is stopped, even when the list was already empty.
        /// </summary>
        public void ClearLikedEffect(bool isSend = false, int skillID = 0)
        {
            if (m_LinkedEffect.Count > 0 && isSend)
            {
               Network.TCPGameManager.Instance.SendLinkedEffectEnd(WorldSystem.Instance.PlayerSelfId, skillID);
            }

            // Walking from the end means RemoveAt(i) never shifts an entry that has not been
            // visited yet; each effect gets Destry before it leaves the list.
            for (int i = m_LinkedEffect.Count - 1; i >= 0; i--)
            {
                m_LinkedEffect[i].Destry();
                m_LinkedEffect.RemoveAt(i);
            }

            GameObject goo = GameSystem.Instance.GetGameObject(m_Actor);
            if (goo != null)
            {
                AudioSource sc = goo.GetComponent<AudioSource>();
                if (sc != null)
                {
                    sc.Stop();
                }
            }
        }

        /// <summary>
        /// Leaving m_IdleState at kNotIdle makes the next UpdateIdle replay the idle animation, and
        /// clearing m_IsCombat2IdleChanging lets UpdateIdle enter its idle branch again.
        /// </summary>
        internal void OnCombat2IdleSkillOver()
        {
            m_IsCombatState = false;
            m_IsWeaponMoved = false;
            m_IdleState = IdleState.kNotIdle;
            m_IsCombat2IdleChanging = false;
        }

        public bool CanAffectPlayerSelf
        {
            get { return m_CanAffectPlayerSelf; }
            set { m_CanAffectPlayerSelf = value; }
        }

        /// <summary>
        /// Starts as true; no code in this class reads it other than the property.
        /// </summary>
        bool m_CanAffectPlayerSelf = true;

        bool m_Visible = true;
        internal bool Visible
        {
            get { return m_Visible; }
            set
            {
                // The stored flag is whatever UpdateVisible returns, so an override can refuse or
                // change the requested visibility; the base version forwards the value to
                // GameSystem and returns it unchanged.
                m_Visible = UpdateVisible(value);
            }
        }

        protected virtual bool UpdateVisible(bool visible)
        {
            GameSystem.SetGameObjectVisible(m_Actor, visible);
            return visible;
        }

        /// <summary>
        /// The base view has no owner. UpdateMovement, UpdateDead, UpdateMoveAnimation and
        /// SetDeadState check for null, but CreateActor, InitAnimationSets, UpdateIdle and
        /// IsMoveStateChange dereference the result directly, so a derived class must return a real
        /// owner before those run.
        /// </summary>
        internal virtual NKCharacterInfo GetOwner()
        {
            return null;
        }


        /// <summary>
        /// Init zeroes m_Actor first, then both ids are set to objId, so the logic id and the scene
        /// id are equal for objects created here. Scale is applied to all three axes, for example
        /// scale 1.5 gives Sx = Sy = Sz = 1.5. Sounds and move speed are copied from the owner
        /// before GameSystem.CreateGameObject receives the info object and the converted position.
        /// </summary>
        protected virtual void CreateActor(int objId, string model, ScriptRuntime.Vector3 pos, float dir, float scale = 1)
        {
            Init();
            m_ObjId = objId;
            m_Actor = objId;
            m_ObjectInfo.m_ActorId = m_Actor;
            m_ObjectInfo.m_LogicObjectId = objId;
            m_ObjectInfo.m_CharInfoId = GetOwner().Id;
            Vector3 vpos = new Vector3(pos.X, pos.Y, pos.Z);
            m_ObjectInfo.FaceDir = dir;
            m_ObjectInfo.Sx = scale;
            m_ObjectInfo.Sy = scale;
            m_ObjectInfo.Sz = scale;
            // 设置默认为1000
            m_ObjectInfo.VLife = 1000;
            m_ObjectInfo.HitSounds = GetOwner().m_HitSounds;
            m_ObjectInfo.m_DieSound = GetOwner().m_DieSound;
            m_ObjectInfo.MoveAudio = GetOwner().MoveAudio;
            m_ObjectInfo.MoveSpeed = GetOwner().MoveSpeed;
            GameSystem.CreateGameObject(m_Actor, model, m_ObjectInfo, vpos, dir);
        }


        /// <summary>
        /// Only fills m_ObjectInfo; nothing is pushed to the scene object here. faction, otherName
        /// and swornName overwrite their fields only when non-empty, so an empty string keeps the
        /// previous text, while sname and swornColor always overwrite. The three colours are
        /// wrapped in NKSolidColor, pkMode is cast straight to GPKModes, and moveSpeed is narrowed
        /// to float.
        /// </summary>
        public void LoadCharacterView(int roleID, int roleSex, string name, string faction, string otherName, 
            string swornName, int swornColor, string sname, int occupation,  int extensionID, 
            uint factionColor, uint  otherNameColor, uint  snameColor, 
            double life, int pkMode, int pkValue, double currentMagic, int equipmentBody, int equipmentWeapon, 
            double lifeTotalWidth, double moveSpeed, int factionID, bool addToCanvas = false)
        {
            m_ObjectInfo.Name = name;
            m_ObjectInfo.RoleID = roleID;
            m_ObjectInfo.RoleSex = roleSex;
            m_ObjectInfo.FactionID = factionID;
            if (!string.IsNullOrEmpty(faction))
            {
                m_ObjectInfo.VFaction = faction;
            }

            if (!string.IsNullOrEmpty(otherName))
            {
                m_ObjectInfo.VOtherName = otherName;
            }


            if (!string.IsNullOrEmpty(swornName))
            {
                m_ObjectInfo.VSowrnName = swornName;
            }
            m_ObjectInfo.VSowrnColor = swornColor;
            m_ObjectInfo.VSName = sname;


            // Built from the matching role's data when known, otherwise from the role name (sname);
            // name is the object's name ("Leader", "Role_{id}").
            RoleData showData = null;
            // The local player's roleData wins when its RoleID matches. Otherwise OtherRoles is
            // searched, and TryGetValue leaves showData null on a miss, which makes ShowName fall
            // back to sname.
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.RoleID == roleID)
                showData = GameGlobal.Data.roleData;
            else
                GameGlobal.Data.OtherRoles.TryGetValue(roleID, out showData);
            m_ObjectInfo.ShowName = showData != null ? GameGlobal.FormatShowName(showData) : sname;
            m_ObjectInfo.Occupation = occupation;
            m_ObjectInfo.ExtensionID = extensionID;
            m_ObjectInfo.FactionBrush = new NKSolidColor(factionColor);
            m_ObjectInfo.OtherNameBrush = new NKSolidColor(otherNameColor);
            m_ObjectInfo.SNameBrush = new NKSolidColor(snameColor);

            m_ObjectInfo.VLife = life;
            m_ObjectInfo.PKMode = (GPKModes)pkMode;
            m_ObjectInfo.EquipmentBody = equipmentBody;
            m_ObjectInfo.EquipmentWeapon = equipmentWeapon;
            m_ObjectInfo.LifeTotalWidth = lifeTotalWidth;
            m_ObjectInfo.MoveSpeed = (float)moveSpeed;
        }

        /// <summary>
        /// Fills only the fields a pet uses: ShowName is the plain name, and faction, equipment,
        /// occupation and brush fields keep whatever values they had before.
        /// </summary>
        public void LoadPetCharacterView(int petid, int sex, string name, string otherName,
           double life, int pkMode, 
           double lifeTotalWidth, double moveSpeed)
        {
            m_ObjectInfo.Name = name;
            m_ObjectInfo.RoleID = petid;
            m_ObjectInfo.RoleSex = sex;

            if (!string.IsNullOrEmpty(otherName))
            {
                m_ObjectInfo.VOtherName = otherName;
            }

            m_ObjectInfo.VLife = life;

            m_ObjectInfo.ShowName = name;
            m_ObjectInfo.PKMode = (GPKModes)pkMode;
            m_ObjectInfo.LifeTotalWidth = lifeTotalWidth;
            m_ObjectInfo.MoveSpeed = (float)moveSpeed;
        }
       
      

        /// <summary>
        /// Resets only m_Actor; every other field keeps its value.
        /// </summary>
        private void Init()
        {
            m_Actor = 0;
        }


        internal void SetVisible(bool bVis, string model = null)
        {
            if (0 == m_Actor) return;
        }

        /// <summary>
        /// While the owner exists and is alive, facing is copied every call. Movement direction and
        /// target distance are copied only while the owner is logically moving. A dead or missing
        /// owner always clears IsLogicMoving.
        /// </summary>
        protected void UpdateMovement()
        {
            NKCharacterInfo owner = GetOwner();
            if (owner != null && !owner.IsDead() && ObjectInfo != null)
            {
                MovementStateInfo msi = owner.MovementStateInfo;
                ObjectInfo.FaceDir = msi.GetFaceDir();
                ObjectInfo.WantFaceDir = msi.GetWantFaceDir();
                if (msi.IsMoving)
                {
                    ScriptRuntime.Vector3 pos = msi.GetPosition3D();
                    ObjectInfo.MoveCos = (float)msi.MoveDirCosAngle;
                    ObjectInfo.MoveSin = (float)msi.MoveDirSinAngle;
                    // The pending WaitMove destination goes to the Agent once and is then cleared.
                    // When the object has no Agent, WaitMove is left set and is tried again on the
                    // next update.
                    if (owner.WaitMove != Vector3.zero)
                    {
                        GameObject go = GameSystem.Instance.GetGameObject(m_ObjId);
                        if (go.GetComponent<Agent>() != null)
                        {
                            go.GetComponent<Agent>().SetDestination(owner.WaitMove, false, 1f, false);
                            owner.WaitMove = Vector3.zero;
                        }
                    }
                    if (owner is RoleInfo || owner is PetsInfo)
                    {
                        // For roles and pets, a target within 0.01 of the origin is treated as no
                        // target and reported as 100. For example, target (0.005, 0, 0.005) has
                        // squared length 0.00005, which is below 0.0001, so 100 is stored instead
                        // of the computed distance.
                        if (msi.TargetPosition.LengthSquared() < 0.0001f)
                        {
                            ObjectInfo.MoveTargetDistanceSqr = 100f;
                        }
                        else
                        {
                            ObjectInfo.MoveTargetDistanceSqr = msi.CalcDistancSquareToTarget();
                        }
                    }
                    else
                    {
                        ObjectInfo.MoveTargetDistanceSqr = msi.CalcDistancSquareToTarget();
                    }
                    ObjectInfo.IsLogicMoving = true;
                }
                else
                {
                    ObjectInfo.IsLogicMoving = false;
                }
            }
            else
            {
                ObjectInfo.IsLogicMoving = false;
            }
        }

        protected void DestroyActor()
        {
            // Uses m_Actor, the same key that CreateActor registered the object under.
            GameSystem.DestroyGameObject(m_Actor);
        }

        /// <summary>
        /// Chooses between AT_CombatIdle and AT_Idle in UpdateIdle and upgrades AT_Run to
        /// AT_CombatRun in StartMoveAnimation; IsMoveStateChange compares it with the last recorded
        /// value.
        /// </summary>
        protected bool m_IsCombatState = false;
        public bool IsCombatState
        {
            get
            {
                return m_IsCombatState;
            }
            set
            {
                m_IsCombatState = value;
            }
        }

        protected long m_LastLeaveCombatTime = 0;
        protected bool m_IsCombat2IdleChanging = false;
        protected bool m_IsWeaponMoved = false;
        /// <summary>
        /// Set by InitAnimationSets. While it is null, both name lookups return null and no named
        /// animation is played.
        /// </summary>
        protected ActionNode m_CurActionConfig;
        protected Data_ActionEffectConfig m_CurActionEffectConfig;
        protected bool m_IsAttacking = false;

        /// <summary>
        /// kNotIdle means the next UpdateIdle plays the idle animation; kUserIdle means idle has
        /// already been started and only the mount's Run state is corrected.
        /// </summary>
        public IdleState m_IdleState = IdleState.kNotIdle;
        protected long m_BeginIdleTime = 0;
        protected long m_IdleInterval = 0;

        public CharacterAnimationInfo CharacterAnimationInfo
        {
            get
            {
                return m_CharacterAnimationInfo;
            }
        }


        protected long m_BeginMoveTime = 0;
        protected long m_MoveInterval = 100;

        protected long m_JumpGroundStartTime = 0;//起跳标志 为0时跳起
        protected long m_JumpDownTwoStartTime = 0;       //下落播放二段动作开始标志为0时停止二段动画
        protected long m_JumpDownOneStartTime = 0;       //下落播放一段动作开始标志为0时停止一段动画

        protected float m_JumpUp2SpeedRate = 1f;
        protected float m_Jump1EndAnimLength = 1f;
        protected float m_Jump2EndAnimLength = 1f;
        protected float m_Jump1DownAnimLength = 1f;
        protected float m_Jump2DownAnimLength = 1f;

        /// <summary>
        /// Records what was last played (IsMoving, MoveMode, IsCombat, IsPlayDead) so the update
        /// methods can react only to changes.
        /// </summary>
        protected CharacterAnimationInfo m_CharacterAnimationInfo = new CharacterAnimationInfo();
        protected const float m_RollAnimLength = 767f;


        protected bool m_IsStoryAnimationPlaying = false;
        protected string m_StoryAnimName = string.Empty;
        protected long m_StoryAnimStopTime = 0;
        protected float m_deltaTime = 0;

        protected bool m_IsAIAnimationPlaying = false;
        protected string m_AIAnimName = string.Empty;

        protected UnityEngine.GameObject _gameObject = null;

        /// <summary>
        /// Looked up by m_Actor on first use and cached. Unity's overloaded null check also treats
        /// a destroyed object as null, so in that case the lookup runs again on the next access.
        /// </summary>
        protected UnityEngine.GameObject gameObject
        {
            get
            {
                if (_gameObject == null)
                {
                    _gameObject = GameSystem.Instance.GetGameObject(m_Actor);
                }
                return _gameObject;
            }
        }

       
        //整理下强制Refresh方法，以修正 跳出队伍的队长 不站立播放Run动作
        public void ForceRefresh()
        {
            // A moving view restarts its move animation without checking for a state change.
            // Otherwise, setting kNotIdle makes UpdateIdle replay idle instead of treating the
            // view as already idle.
            if (CharacterAnimationInfo.IsMoving)
            {
                StartMoveAnimation();
            }
            else
            {
                m_IdleState = IdleState.kNotIdle;
                UpdateIdle();
            }
        }

        /// <summary>
        /// Plays the death reaction once per death. IsPlayDead acts as a latch that is set on the
        /// first update where the owner is dead with DeadTime &gt; 0 and a GameObj. It is cleared
        /// once the owner is no longer dead, so a later death plays again. Linked effects are
        /// cleared without a network notice because isSend defaults to false.
        /// </summary>
        protected void UpdateDead()
        {
            NKCharacterInfo owner = GetOwner();
            if(null == owner)
            {
                return;
            }

            // Returning here leaves the IsPlayDead latch as it was.
            if (false == owner.CanPlayDeadAnim())
            {
                return;
            }
            if (owner.IsDead() && owner.DeadTime > 0 && owner.GameObj != null)
            {
                
                if (CharacterAnimationInfo.IsPlayDead == false)
                {
                    CharacterAnimationInfo.IsPlayDead = true;

                    string aniname = GetAnimationNameByType(Animation_Type.AT_Dead);
                    if (!string.IsNullOrEmpty(aniname))
                    {
                        PlayAnimation(Animation_Type.AT_Dead, false);
                    }
                    if (m_CharacterAnimationInfo.deadAction != null)
                    {
                        m_CharacterAnimationInfo.deadAction(owner.CastNpcInfo());
                    }
                    owner.View.ClearLikedEffect();
                }
            }
            else
            {
                if (CharacterAnimationInfo.IsPlayDead)
                {
                    CharacterAnimationInfo.IsPlayDead = false;
                }
            }
        }

        /// <summary>
        /// Picks a random configured action of the type, so repeated calls can return different
        /// clip names; GetFirstAnimationNameByType always returns the same one.
        /// </summary>
        protected string GetAnimationNameByType(Animation_Type type)
        {
            if (m_CurActionConfig != null)
            {
                ActionNode.ActionInfo info = m_CurActionConfig.GetRandomActionByType(type);
                if (info != null)
                {
                    return info.m_AnimName;
                }
            }
            return null;
        }


        /// <summary>
        /// Every iteration overwrites the config fields and AnimConfigId, so the last id in
        /// ActionList decides. For example, the list [a, b] leaves config b active, and an empty
        /// list leaves the previous config in place.
        /// </summary>
        protected void InitAnimationSets()
        {
            List<int> an = GetOwner().ActionList;
            for (int i = 0; i < an.Count; i++)
            {
                //此处加载动作文件
                m_CurActionConfig = DataTableManager.Get<ConfigAction>()
                    .GetActionXmlNodeByID(an[i]);
                m_CurActionEffectConfig = ActionEffectConfigProvider.Instance.GetDataById(an[i]);
                m_ObjectInfo.AnimConfigId = an[i];
            }
        }

        public string GetFirstAnimationNameByType(Animation_Type type)
        {
            if (m_CurActionConfig != null)
            {
                ActionNode.ActionInfo info = m_CurActionConfig.GetFirstActionByType(type);
                if (info != null)
                {
                    return info.m_AnimName;
                }
            }
            return null;
        }

        /// <summary>
        /// Idle is started only when the owner is alive, idle, not dropping, not changing from
        /// combat to idle, and not in an impact animation; any other state resets to kNotIdle so
        /// idle replays on return. The local role is recognised by RoleID and uses roleData, while
        /// other roles are looked up in OtherRoles. A mounted role swaps in the mount action and
        /// sets the mount's Animator speed to 0.
        /// </summary>
        protected virtual void UpdateIdle()
        {
            if (GameGlobal.Data.roleData == null || gameObject == null)
            {
                return;
            }
            if (GetOwner().IsDead() == false && CharacterAnimationInfo.IsIdle() && !CharacterAnimationInfo.IsDroping && !m_IsCombat2IdleChanging
                && !ObjectInfo.IsImpactGameAnimation)
            {
                ActorAnimatorController controller = ActorAnimatorController.Get(gameObject);
               
                // Returning before m_IdleState changes keeps it at kNotIdle, so idle is attempted
                // again on every update while transformed.
                if (CharacterAnimationInfo.IsTransFigure)
                {
                    return;
                }

                if (m_IdleState == IdleState.kNotIdle)
                {
                    Animation_Type type = m_IsCombatState ? Animation_Type.AT_CombatIdle
                        : Animation_Type.AT_Idle;

                    if (type == Animation_Type.AT_Idle)
                    {
                        if (ObjectInfo.RoleID == GameGlobal.Data.roleData.RoleID)
                        {
                            if (GameGlobal.Data.roleData.HorseDbID > 0)
                            {
                                type = GameGlobal.GetMountActionWithRoleId(GameGlobal.Data.roleData.RoleID, true);
                                ZuoqiPlayAnim(GameGlobal.Data.roleData.RoleID, false);

                                if(controller != null)
                                    controller.SetRide(GameGlobal.Data.roleData.RoleID, true);
                            }
                        }
                        else
                        {
                            RoleData data = null;
                            GameGlobal.Data.OtherRoles.TryGetValue(ObjectInfo.RoleID, out data);
                            if (data != null)
                            {
                                if (data.HorseDbID > 0)
                                {
                                    type = GameGlobal.GetMountActionWithRoleId(data.RoleID, true);
                                    ZuoqiPlayAnim(data.RoleID, false);
                                    if (controller != null)
                                        controller.SetRide(data.RoleID, true);
                                }
                            }

                        }
                    }

                    string aniname = GetFirstAnimationNameByType(type);

                    if (!string.IsNullOrEmpty(aniname))
                    {
                        // The default fade is 0.5 s. It is replaced by the skill state's
                        // CrossToStandTime, and that time is reset, only when there is no
                        // controller.
                        float crosstime = 0.5f;
                        if (GetOwner() != null && GetOwner().SkillStateInfo != null)
                        {
                            if (controller != null)
                            {
                                controller.PlayIdle();
                            }
                            else
                            {
                                crosstime = GetOwner().SkillStateInfo.CrossToStandTime;
                                GetOwner().ResetCross2StandRunTime();
                            }
                        }

                        // Only player objects actually play the idle clip here; other views still
                        // move on to kUserIdle below.
                        if (ObjectInfo.IsPlayer)
                        {
                            if (controller != null)
                            {
                                controller.PlayIdle();
                            }
                            else
                            {
                                GameSystem.PlayMecAnimator(m_Actor, aniname, crosstime, true);
                                GameSystem.SetMecAnimationSpeed(m_Actor, 1f);
                            }
                        }
                    }
                    // The state and timestamp are set even when no clip name was found, so a
                    // missing config does not cause a retry on every update.
                    m_BeginIdleTime = TimeManager.GetCorrectLocalTime();
                    m_IdleState = IdleState.kUserIdle;
                }
                else if (m_IdleState == IdleState.kUserIdle)
                {
                    // Each update in kUserIdle forces the mount's Animator back to "Stand" if it
                    // is still in "Run".
                    if (IsZuoqiPlayAnimName(ObjectInfo.RoleID, "Run"))
                    {
                        var mm = WorldSystem.Instance.GetCharacterById(ObjectInfo.RoleID);
                        mm.GameObj.transform.Find("zuoqi").GetComponent<Animator>().Play("Stand");
                    }
                }
            }
            else
            {
                m_IdleState = IdleState.kNotIdle;
            }
        }

        public void ForcePlayIdle()
        {
            // Uses m_Actor as the role id. A mounted role crossfades the first mount idle clip
            // with zero fade; otherwise AT_Idle plays at speed 1 with zero fade.
            RoleInfo role = WorldSystem.Instance.GetRoleInfo(m_Actor);
            if (role!=null&&role.RoleData!=null && role.RoleData.HorseDbID > 0)
            {
                // 播放上马的动画
                    Animation_Type type = GameGlobal.GetMountActionWithRoleId(m_Actor, true);
                    string aniname = GetFirstAnimationNameByType(type);
                    GameSystem.PlayMecAnimator(m_Actor, aniname, 0, true);
            }
            else
            {
                PlayAnimation(Animation_Type.AT_Idle, 1f, 0);
            }
        }
        /// <summary>
        /// A restart is needed when the recorded move mode or combat flag differs from the owner's,
        /// or when the view is flagged dead while still moving.
        /// </summary>
        private bool IsMoveStateChange()
        {
            if (CharacterAnimationInfo.MoveMode != GetOwner().MovementStateInfo.MovementMode)
            {
                return true;
            }
            if (CharacterAnimationInfo.IsCombat != IsCombatState)
            {
                return true;
            }
            if (CharacterAnimationInfo.IsPlayDead && CharacterAnimationInfo.IsMoving)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the current mode and combat flag so IsMoveStateChange returns false until one of
        /// them changes again; the speed is reset to 1.
        /// </summary>
        private void UpdateAnimInfo()
        {
            CharacterAnimationInfo.MoveMode = GetOwner().MovementStateInfo.MovementMode;
            CharacterAnimationInfo.IsCombat = IsCombatState;
            CharacterAnimationInfo.m_Speed = 1f;
        }

        /// <summary>
        /// Reacts to edges only: starting to move, a change of mode or combat while moving, and
        /// stopping. Skill-driven movement counts as not moving. On the first moving frame only
        /// MoveMode is recorded, so a combat flag that differs from the last value in IsCombat
        /// causes one restart on the next call.
        /// </summary>
        public void UpdateMoveAnimation()
        {
            NKCharacterInfo character = GetOwner();
            if(null == character || character.IsDead())
            {
                // IsMoving is cleared without calling StopMoveAnimation, so no stand animation
                // replaces the death animation.
                CharacterAnimationInfo.IsMoving = false;
                return;
            }
            if (character.MovementStateInfo.IsMoving && !character.MovementStateInfo.IsSkillMoving)
            {
                if (!CharacterAnimationInfo.IsMoving)
                {
                    CharacterAnimationInfo.IsMoving = true;
                    CharacterAnimationInfo.MoveMode = GetOwner().MovementStateInfo.MovementMode;
                    StartMoveAnimation();
                }
                else if (IsMoveStateChange())
                {
                    StopMoveAnimation();
                    UpdateAnimInfo();
                    StartMoveAnimation();
                }
            }
            else if (CharacterAnimationInfo.IsMoving)
            {
                CharacterAnimationInfo.IsMoving = false;
                StopMoveAnimation();
            }
        }

        private void StopMoveAnimation()
        {
            FadeToStand();
        }

        /// <summary>
        /// The name "Leader" selects the local player's roleData. Pets always go to AT_Idle. Other
        /// roles go to a mounted stand (mount speed 0) or AT_Idle, and a role missing from
        /// OtherRoles gets no animation at all.
        /// </summary>
        private void FadeToStand()
        {
            if (ObjectInfo.Name == "Leader")
            {
                if (GameGlobal.Data.roleData.HorseDbID > 0)
                {
                    PlayAnimation(GameGlobal.GetMountActionWithRoleId(GameGlobal.Data.roleData.RoleID, true), false);
                    ZuoqiPlayAnim(GameGlobal.Data.roleData.RoleID, false);
                }
                else
                {
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
            }
            else
            {
                if (ObjectInfo.IsPet)
                {
                    PlayAnimation(Animation_Type.AT_Idle, false);
                }
                else
                {
                    RoleData role = null;
                    GameGlobal.Data.OtherRoles.TryGetValue(ObjectInfo.RoleID, out role);
                    if (role != null)
                    {
                        if (role.HorseDbID > 0)
                        {
                            PlayAnimation(GameGlobal.GetMountActionWithRoleId(role.RoleID, true), false);
                            ZuoqiPlayAnim(role.RoleID, false);
                        }
                        else
                        {
                            PlayAnimation(Animation_Type.AT_Idle, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With a controller, riding is enabled and the mount's speed set to 1 when the owner is a
        /// RoleInfo with a horse, then PlayMove runs. Without a controller, the type comes from
        /// GetAnimationDirAndSpeed with move_speed 1.0, so Animation_speed is 1. Only plain AT_Run
        /// becomes AT_CombatRun in combat, and mount action types are never upgraded.
        /// </summary>
        private void StartMoveAnimation()
        {
            ActorAnimatorController controller = ActorAnimatorController.Get(gameObject);
            if (controller!=null)
            {
                

                   if (GetOwner()!=null&&GetOwner().CastRoleInfo()!=null&& GetOwner().CastRoleInfo().RoleData != null && GetOwner().CastRoleInfo().RoleData.HorseDbID > 0)
                   {
                        controller.SetRide(GetOwner().Id,true);
                        ZuoqiPlayAnim(GetOwner().Id, true);
                   }

                   controller.PlayMove();
               
            }
            else
            {
                Animation_Type type = Animation_Type.AT_None;
                float Animation_speed;
                float move_speed = 1.0f;
                GetAnimationDirAndSpeed(CharacterAnimationInfo.MoveMode, move_speed, out type, out Animation_speed);
                if (type == Animation_Type.AT_Run && m_IsCombatState)
                {
                    type = Animation_Type.AT_CombatRun;
                }

                if (type != Animation_Type.AT_None)
                {
                    // The default fade is 0.3 s, replaced by the skill state's CrossToRunTime
                    // (which is then reset) when the owner has skill state.
                    float crosstime = 0.3f;
                    if (GetOwner() != null && GetOwner().SkillStateInfo != null)
                    {
                        crosstime = GetOwner().SkillStateInfo.CrossToRunTime;
                        GetOwner().ResetCross2StandRunTime();
                    }
                    PlayAnimation(type, Animation_speed, crosstime, false);
                }
            }
        }

        /// <summary>
        /// Unless direct is true, a controller takes AT_Dead as its dead bool and the three hurt
        /// types as its hit trigger. Every other type, or any type when there is no controller or
        /// direct is true, goes to name-based playback at speed 1 with a 0.1 s fade.
        /// </summary>
        internal void PlayAnimation(Animation_Type type, bool direct = false)
        {
            bool isHandle = false;

            ActorAnimatorController controller = ActorAnimatorController.Get(gameObject);
            if (controller != null && !direct)
            {
                switch (type)
                {
                    case Animation_Type.AT_Dead:
                        controller.SetBool(ActorAnimatorController.AnimationType.dead, true);
                        isHandle = true;
                        break;
                    case Animation_Type.AT_Hurt0:
                    case Animation_Type.AT_Hurt1:
                    case Animation_Type.AT_Hurt2:
                        controller.SetTrigger(ActorAnimatorController.AnimationType.hit);
                        isHandle = true;
                        break;
                    default:
                        break;
                }
            }

            if (!isHandle)
            {
                PlayAnimation(type, 1f);
            }
        }

        internal void PlayAnimation(Animation_Type type, float speed, float fadeLength)
        {
            PlayAnimation(type, speed, fadeLength, false);
        }

        internal void PlayAnimation(Animation_Type type, float speed)
        {
            PlayAnimation(type, speed, 0.1f, false);
        }

        /// <summary>
        /// Nothing happens when the actor has no GameObject or no Animator. The clip name is picked
        /// at random for the type. A matching entry in the animation-effect table replaces Mecanim
        /// playback with an AnimationEffectControl, which is added on demand, so speed and
        /// fadeLength are ignored in that branch.
        /// </summary>
        internal void PlayAnimation(Animation_Type type, float speed, float fadeLength, bool isStopAll)
        {
            string aniname = GetAnimationNameByType(type);
            GameObject go = null;
            go = GameSystem.Instance.GetGameObject(m_Actor);
            if (null == go)
            {
                return;
            }
            if (go.GetComponent<Animator>() != null)
            {
                

                NKCharacterInfo owner = GetOwner();
                
                // The key joins model and clip name with a hyphen; for example, model "M01" and
                // clip "Run" give "M01-Run".
                string key = string.Format("{0}-{1}", owner.Model, aniname);
                if (DataTableManager.Get<Config_AnimationEffectDataItem>().AnimationNameKeyDic.ContainsKey(key))
                {
                    AnimationEffectControl effect = go.GetComponent<AnimationEffectControl>();
                    if (effect == null)
                    {
                        effect = go.AddComponent<AnimationEffectControl>();
                    }
                    effect.OnStart(DataTableManager.Get<Config_AnimationEffectDataItem>().
                        AnimationNameKeyDic[key].ID);
                    
                }
                else
                {
                    GameSystem.PlayMecAnimator(m_Actor, aniname, fadeLength, false);
                    GameSystem.SetMecAnimationSpeed(m_Actor, speed);
                }
            }
        }

        /// <summary>
        /// Walking always maps to AT_Walk, even when mounted. Running maps to the mount action when
        /// the role has a horse and to AT_Run otherwise. The mount action is requested with false
        /// here and with true by the idle and stand paths, and this path also sets the mount's
        /// speed to 1.
        /// </summary>
        protected void GetAnimationDirAndSpeed(MovementMode mode, float move_speed, out Animation_Type at, out float speed_factor)
        {
            ActionNode tmp = m_CurActionConfig;
            if (mode == MovementMode.Walk)
            {
                at = Animation_Type.AT_Walk;
            }
            else
            {
                if (ObjectInfo.Name == "Leader")
                {
                    if (GameGlobal.Data.roleData.HorseDbID > 0)
                    {
                        at = GameGlobal.GetMountActionWithRoleId(GameGlobal.Data.roleData.RoleID, false);
                        ZuoqiPlayAnim(GameGlobal.Data.roleData.RoleID, true);
                    }
                    else
                    {
                        at = Animation_Type.AT_Run;
                    }
                }
                else
                {
                    RoleData role = null;
                    GameGlobal.Data.OtherRoles.TryGetValue(ObjectInfo.RoleID, out role);
                    if (role != null)
                    {
                        if (role.HorseDbID > 0)
                        {
                            at = GameGlobal.GetMountActionWithRoleId(role.RoleID, false);
                            ZuoqiPlayAnim(role.RoleID, true);
                        }
                        else
                        {
                            at = Animation_Type.AT_Run;
                        }
                    }
                    else
                    {
                        at = Animation_Type.AT_Run;
                    }
                }
            }

            // Both branches give move_speed unchanged, so move_speed 1.0 yields a factor of 1.0;
            // without an action config the factor is always 1.
            if (tmp != null)
            {
                if (mode == MovementMode.Walk)
                {
                    speed_factor = move_speed / 1f;
                }
                else
                {
                    speed_factor = move_speed / 1f;
                }
            }
            else
            {
                speed_factor = 1f;
            }

        }

        /// <summary>
        /// Checks only the current state of layer 0 of the "zuoqi" child's Animator, and returns
        /// false when the character, its object, the child or the Animator is missing.
        /// </summary>
        public bool IsZuoqiPlayAnimName(int roleid, string animName)
        {
            NKCharacterInfo role = WorldSystem.Instance.GetCharacterById(roleid);
            if (role == null || role.GameObj == null || role.GameObj.transform.Find("zuoqi") == null)
            {
                return false;
            }
            Animator zaniuqi = role.GameObj.transform.Find("zuoqi").GetComponent<Animator>();
            if (zaniuqi == null)
            {
                return false;
            }
            if (zaniuqi.GetCurrentAnimatorStateInfo(0).IsName(animName))
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Sets the "speed" float of the "zuoqi" child's Animator to 1 for running and 0 otherwise.
        /// If the child is not there yet, a new NKTimer repeats the attempt with Times 30, at an
        /// interval of the current frame's delta (about 0.0167 s at 60 fps). Each call that finds
        /// the child missing starts its own timer.
        /// </summary>
        public void ZuoqiPlayAnim(int id, bool isrun)
        {
            NKCharacterInfo role = WorldSystem.Instance.GetCharacterById(id);
            if (role == null || role.GameObj == null || role.GameObj.transform.Find("zuoqi") == null)
            {
                NKTimer timer = new NKTimer("ZuoqiPlayAnim");
                ZuoqiPlayAnimArgs timerArgs = new ZuoqiPlayAnimArgs();
                timerArgs.id = id;
                timerArgs.isrun = isrun;
                timer.Args = timerArgs;
                timer.Times = 30;
                timer.Interval = TimeSpan.FromSeconds(Time.deltaTime);
                timer.Tick = ZuoqiPlayAnimTick;
                timer.Start();
                return;
            }
            if (isrun)
            {
                Animator zaniuqi = role.GameObj.transform.Find("zuoqi").GetComponent<Animator>();
					zaniuqi.SetFloat("speed", 1f);
            }
            else
            {
                Animator zaniuqi = role.GameObj.transform.Find("zuoqi").GetComponent<Animator>();
					zaniuqi.SetFloat("speed", 0f);
            }
        }

        protected NKCharacterInfo charInfo
        {
            get
            {
                if (_charInfo == null)
                {

                }
                return _charInfo;
            }
        }

        NKCharacterInfo _charInfo;

        /// <summary>
        /// While the mount child is still missing, the tick returns without disposing, so the timer
        /// keeps running under its own Times setting. On success it sets the float the same way
        /// ZuoqiPlayAnim does and disposes the timer so no further ticks apply.
        /// </summary>
        void ZuoqiPlayAnimTick(object sender, EventArgs args)
        {
            ZuoqiPlayAnimArgs timerArgs = args as ZuoqiPlayAnimArgs;
            int id = timerArgs.id;
            bool isrun = timerArgs.isrun;

            NKCharacterInfo role = WorldSystem.Instance.GetCharacterById(id);
            if (role == null || role.GameObj == null||role.GameObj.transform.Find("zuoqi")==null)
            {
                return;
            }
            if (isrun)
            {
            Animator zaniuqi = role.GameObj.transform.Find("zuoqi").GetComponent<Animator>();
					zaniuqi.SetFloat("speed", 1f);
            }
            else
            {
            Animator zaniuqi = role.GameObj.transform.Find("zuoqi").GetComponent<Animator>();
					zaniuqi.SetFloat("speed", 0f);
            }
            NKTimer timer = sender as NKTimer;
            timer.Dispose();
        }

        /// <summary>
        /// Puts the view into the dead pose at once, skipping the IsDead, DeadTime and
        /// CanPlayDeadAnim checks that UpdateDead uses. Setting the IsPlayDead latch keeps
        /// UpdateDead from playing death again while the owner stays dead. The crossfade goes
        /// straight to the Animator, bypassing the controller and the effect table. It runs only
        /// when the object is active, and the Animator speed is set to 1 first so a speed left over
        /// from earlier playback is overridden.
        /// </summary>
        public void SetDeadState()
        {
            NKCharacterInfo owner = GetOwner();
            if(null == owner)
            {
                return;
            }

            
            CharacterAnimationInfo.IsPlayDead = true;

            string aniname = GetAnimationNameByType(Animation_Type.AT_Dead);
            if (!string.IsNullOrEmpty(aniname))
            {
                GameObject go = null;
                go = GameSystem.Instance.GetGameObject(m_Actor);
                if (go != null)
                {
                    Animator animator = go.GetComponent<Animator>();
                    if (animator != null && animator.gameObject.activeSelf)
                    {
                        animator.speed = 1;
                        animator.CrossFade(aniname, 0.1f);
                    }
                }
            }
            if (m_CharacterAnimationInfo.deadAction != null)
            {
                m_CharacterAnimationInfo.deadAction(owner.CastNpcInfo());
            }
            owner.View.ClearLikedEffect();
        }

        /// <summary>
        /// Carries the role id and run flag from ZuoqiPlayAnim to ZuoqiPlayAnimTick through the
        /// timer's Args.
        /// </summary>
        private class ZuoqiPlayAnimArgs : System.EventArgs
        {
            public int id;
            public bool isrun;
        }
    }
}
