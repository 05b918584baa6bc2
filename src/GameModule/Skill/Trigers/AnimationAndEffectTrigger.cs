/*
 * Plays one configured animation-and-effect entry of a skill over the time of a skill section. The
 * first Execute call looks up the entry by animationAndEffectId and fills one work list per kind:
 * animation queue, effects, audio, hits, ghost shadow, dissolution and camera shakes. Each later
 * call advances every list by the section time. Each per-kind trigger method returns true while
 * its item is pending and false once the item has fired or been skipped, and Execute removes the
 * false ones. Hits found by sphere or box casts go through BeHitEffect, which plays hurt
 * animations, starts timers and places pooled or freshly loaded hit effects. Reset undoes the
 * shared side effects (camera blur, camera control, ghost shadow, animator speed) so the object
 * can run again.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.Scene;
using SkillSystem;
using UnityEngine;
using TeldeRia.Client.Network;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Resource;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using TeldeRia.Util;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// Holds mutable per-run state, so one instance serves one run at a time. Clone hands out a
    /// fresh instance that carries only animationAndEffectId, and Reset returns a used instance to
    /// its starting state.
    /// </summary>
    public class AnimationAndEffectTrigger : AbstractSkillTriger
    {
        /// <summary>
        /// The sender of the latest Execute call. Reset uses it to restore the animator speed,
        /// remove the ghost shadow and update the position, then clears it.
        /// </summary>
        private GameObject _obj;

        /// <summary>
        /// Carries the target object into the NKTimer callbacks OnBehitTick and OnBeHitState
        /// through the timer's Args.
        /// </summary>
        public class HitEffectEventArg : EventArgs
        {
            public GameObject target;
        }
        /// <summary>
        /// Pairs one camera-shake config row with three AxisShaker instances, one per axis, built
        /// in OnStart. isStart turns true when Init first runs for this item, so Init is attempted
        /// at most once per item.
        /// </summary>
        public class AE_ShakeCameraDataItemExtend
        {
            public AE_ShakeCameraDataItem shakeCameraDataItem;
            public AxisShaker m_XShakeInfo;
            public AxisShaker m_YShakeInfo;
            public AxisShaker m_ZShakeInfo;
            public bool isStart;
        }

        /// <summary>
        /// Bundle passed to NKSkillInterface.StartSkillEffect_AnimationEffect by EffectTrigger.
        /// actor is the local player's id on the delta -1 path and the sender's character id
        /// otherwise.
        /// </summary>
        public class EffectTriggerData
        {
            public SkillInstance skillInstance;
            public int actor;
            public AE_EffectDataItem effectDataItem;
            public AnimationEffectDataItem mAnimationEffectDataItem;
        }

        /// <summary>
        /// Set on the first Execute so that OnStart loads the config rows once per run; Reset
        /// clears it.
        /// </summary>
        private bool isStart;
        /// <summary>
        /// Config rows resolved in OnStart. The lists shrink as Execute drops items whose trigger
        /// returned false, so an item still present has not yet fired or been skipped.
        /// </summary>
        private AnimationEffectDataItem mAnimationEffectDataItem;
        private AE_AnimationQueueDataItem mAE_AnimationQueueDataItem;
        private List<AE_EffectDataItem> mAE_EffectDataItemList = new List<AE_EffectDataItem>();
        private List<AE_AudioDataItem> mAE_AudioDataItemList = new List<AE_AudioDataItem>();
        private List<AE_HitDataItem> mAE_HitDataItemList = new List<AE_HitDataItem>();
        private AE_ShadowsDataItem mAE_ShadowsDataItem;
        private AE_DissolutionDataItem mAE_DissolutionDataItem;
        private List<AE_ShakeCameraDataItemExtend> mAE_ShakeCameraDataItemList = new List<AE_ShakeCameraDataItemExtend>();
        /// <summary>
        /// Index into the animation queue. AnimationTrigger moves it forward one step when the
        /// section time passes the current clip's end time. isPlayingAnimation stays true until
        /// then, so each clip is started once.
        /// </summary>
        private int currentPlayAnimationClipIndex = 0;
        private bool isPlayingAnimation = false;
        /// <summary>
        /// Records that a blur-on event has been published, so the on and off events are each sent
        /// once per run.
        /// </summary>
        private bool isPlayingCameraBlur = false;
        private Animator ani;
        /// <summary>
        /// Pause-frame state. pauseFrameIndex is the last _PauseFrame window the time fell inside,
        /// and while isPauseFrame holds, the animator speed is held at zero.
        /// </summary>
        private bool isPauseFrame = false;
        private int pauseFrameIndex = -1;
        /// <summary>
        /// Guards the skill movement so it is attempted once per run, even when the path
        /// calculation fails.
        /// </summary>
        private bool isSkillMove = false;
        /// <summary>
        /// Set by PreloadResource itself, so the audio source lookup runs on the first non-delta -1
        /// audio tick only.
        /// </summary>
        private bool m_IsResourcePreloaded = false;
        public string m_strRandomAudio;
        /// <summary>
        /// Audio source for the random clip of the first audio item. PreloadResource or the delta
        /// -1 audio path fills it, and Reset restores its pitch to 1.
        /// </summary>
        public AudioSource m_AudioSource;
        private bool m_IsPlayShadow = false;
        /// <summary>
        /// Camera position captured in Init before shaking; the shake positions are built around
        /// it. When several shake items start, each Init overwrites it.
        /// </summary>
        private Vector3 m_CameraOriginPos;
        private Vector3 m_LastCameraFollowPos;
        private string DefaultAudioName = "default";
        private System.Random m_Random = new System.Random();
        private GameObject m_CameraObject;
        /// <summary>
        /// Starts at the failure sentinel, so TriggerUtil.IsControledCamera reports no control
        /// until Init obtains an id.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        /// <summary>
        /// Four local Z rotations. HitEffect and LoadHitEffDoneCallBack pick one at random for
        /// effects attached under a named child transform of the target.
        /// </summary>
        private Vector3[] rotationArr = new Vector3[]
        {
            new Vector3(0,0,30),
            new Vector3(0,0,60),
            new Vector3(0,0,120),
            new Vector3(0,0,150),
        
        };
        public int animationAndEffectId;
        /// <summary>
        /// Returns the trigger to its pre-run state: it clears the loaded config rows and work
        /// lists and resets the flags and indices. It also reverses the side effects a run may
        /// leave behind: audio pitch, camera blur, camera control, animator speed and ghost shadow.
        /// </summary>
        public override void Reset()
        {
            mAnimationEffectDataItem = null;
            mAE_AnimationQueueDataItem = null;
            isSkillMove = false;
            if (null != mAE_EffectDataItemList)
            {
                mAE_EffectDataItemList.Clear();
            }
            if (null != m_AudioSource)
            {
                m_AudioSource.pitch = 1;
            }
            if (null != mAE_AudioDataItemList)
            {
                mAE_AudioDataItemList.Clear();
            }
            if (null != mAE_HitDataItemList)
            {
                mAE_HitDataItemList.Clear();
            }
            mAE_ShadowsDataItem = null;
            mAE_DissolutionDataItem = null;
            if (null != mAE_ShakeCameraDataItemList)
            {
                mAE_ShakeCameraDataItemList.Clear();
            }
            isStart = false;
            currentPlayAnimationClipIndex = 0;
            isPlayingAnimation = false;
            isPlayingCameraBlur = false;
            // Publishes blur off without checking isPlayingCameraBlur, so a run stopped between
            // the blur start and end times does not leave the blur on.
            LogicEvnetSystem.Publish(LogicEventType.EVE_CameraBlur, new object[] { false });
            ani = null;
            isPauseFrame = false;
            pauseFrameIndex = -1;
            m_IsResourcePreloaded = false;
            m_IsPlayShadow = false;
            // Releases the camera only if this trigger still holds it, then puts the id back to
            // the sentinel.
            if (TriggerUtil.IsControledCamera(m_CameraControlId))
            {
                TriggerUtil.ControlCamera(false, false);
            }
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
            // ani was just set to null, so the animator is fetched again from the last sender. Its
            // speed goes back to 1, undoing a pause frame (speed 0) or a scaled speed left by
            // AnimationTrigger.
            if (_obj != null)
            {
                if (ani == null)
                {
                    ani = _obj.GetComponent<Animator>();
                }
                ani.speed = 1;
                LogicEvnetSystem.Publish(LogicEventType.EVE_RemoveGhostShadow, new object[] { _obj });
                TriggerUtil.UpdatePosition(_obj);
                _obj = null;
            }
        }

        /// <summary>
        /// Copies only the configuration id. Every list, flag and cached object starts fresh, and
        /// OnStart refills them on the clone's first Execute.
        /// </summary>
        public override ISkillTriger Clone()
        {
            AnimationAndEffectTrigger rValue = new AnimationAndEffectTrigger();
            rValue.animationAndEffectId = this.animationAndEffectId;
            return rValue;
        }

        /// <summary>
        /// Advances every pending sub-trigger to curSectionTime. Returns false when the sender is
        /// not a GameObject or when the scaled time passes the entry's LastTime, and true
        /// otherwise. A delta of -1 is used throughout as a mode flag that switches several
        /// sub-triggers to a separate path.
        /// </summary>
        public override bool Execute(System.Object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Scales the section time by SpeedActor, so every later comparison runs on the scaled
            // clock: 1000 ms with SpeedActor 1.5 becomes 1500 ms. On the very first call the entry
            // is not loaded yet, so that call uses the unscaled time.
            if (null != mAnimationEffectDataItem)
            {
                curSectionTime =(long)(curSectionTime * mAnimationEffectDataItem.SpeedActor);
            }
            GameObject _sender = sender as GameObject;
            _obj = _sender;
            if (null == _sender)
            {
                return false;
            }
            // OnStart runs before the start-time gate, so the lists are filled even while the
            // trigger is still waiting to begin.
            if (!isStart)
            {
                isStart = true;
                OnStart();
            }
            // Before m_StartTime nothing fires, but returning true keeps the trigger alive.
            if (curSectionTime < m_StartTime)
            {
                return true;
            }
            if (null != mAE_AnimationQueueDataItem)
            {
                AnimationTrigger(sender, instance, delta, curSectionTime, mAE_AnimationQueueDataItem);
            }
            if (null != mAE_EffectDataItemList)
            {
                // Walks the list from the end so that RemoveAt never shifts an item still to be
                // visited. With three items, removing index 2 leaves indices 1 and 0 in place.
                for (int index = mAE_EffectDataItemList.Count - 1; index > -1; index--)
                {
                    if (!EffectTrigger(sender, instance, delta, curSectionTime, mAE_EffectDataItemList[index]))
                    {
                        mAE_EffectDataItemList.RemoveAt(index);
                    }
                }
            }
            if (null != mAE_AudioDataItemList)
            {
                for (int index = mAE_AudioDataItemList.Count - 1; index > -1; index--)
                {
                    if (!AudioTrigger(sender, instance, delta, curSectionTime, mAE_AudioDataItemList[index]))
                    {
                        mAE_AudioDataItemList.RemoveAt(index);
                    }
                }
            }
            if (null != mAE_HitDataItemList && mAE_HitDataItemList.Count > 0)
            {
                // A delta of -1 routes every hit item through HitTriggerForEditor, with none of
                // the ownership checks used below.
                if (delta == -1)
                {
                    for (int index = mAE_HitDataItemList.Count - 1; index > -1; index--)
                    {
                        if (!HitTriggerForEditor(sender, instance, delta, curSectionTime, mAE_HitDataItemList[index]))
                        {
                            mAE_HitDataItemList.RemoveAt(index);
                        }
                    }
                }
                else
                {
                    // Hit items are applied in full only when the sender is the local player or a
                    // pet owned by the local player.
                    NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(_sender);
                    bool isPet = false;
                    if (info != null && info.IsPet&&info.OwnerId==WorldSystem.Instance.PlayerSelfId)
                    {
                        isPet = true;
                    }
                    if ((info != null && info.Id == WorldSystem.Instance.PlayerSelfId)||isPet)
                    {
                        for (int index = mAE_HitDataItemList.Count - 1; index > -1; index--)
                        {
                            if (!HitTrigger(sender, instance, delta, curSectionTime, mAE_HitDataItemList[index]))
                            {
                                mAE_HitDataItemList.RemoveAt(index);
                            }
                        }
                    }
                    else
                    {
                        // For any other sender, only hit items with TakeEffectToPlayer equal to 1
                        // are processed. The rest are dropped at once and never fire in this run.
                        for (int index = mAE_HitDataItemList.Count - 1; index > -1; index--)
                        {
                            if (mAE_HitDataItemList[index].TakeEffectToPlayer == 1)
                            {
                                if (!HitTrigger(sender, instance, delta, curSectionTime, mAE_HitDataItemList[index]))
                                {
                                    mAE_HitDataItemList.RemoveAt(index);
                                }
                            }
                            else
                            {
                                mAE_HitDataItemList.RemoveAt(index);
                            }
                        }
                    }
                }
            }
            // The shadow row is cleared once ShadowsTrigger reports that its time window is over.
            if (null != mAE_ShadowsDataItem)
            {
                if (!ShadowsTrigger(sender, instance, delta, curSectionTime, mAE_ShadowsDataItem))
                {
                    mAE_ShadowsDataItem = null;
                }
            }
            if (null != mAE_DissolutionDataItem)
            {
                DissolutionTrigger(sender, instance, delta, curSectionTime, mAE_DissolutionDataItem);
            }
            // Shake items are dropped as soon as their trigger returns false, whether the shake
            // ended or could not start.
            if (null != mAE_ShakeCameraDataItemList)
            {
                for (int index = mAE_ShakeCameraDataItemList.Count - 1; index > -1; index--)
                {
                    if (!ShakeCameraTrigger(sender, instance, delta, curSectionTime, mAE_ShakeCameraDataItemList[index]))
                    {
                        mAE_ShakeCameraDataItemList.RemoveAt(index);
                    }
                }
            }
            if (null != mAnimationEffectDataItem)
            {
                // Once the scaled time passes LastTime, the trigger finishes by returning false.
                // On the delta -1 path it first plays a stand animation chosen by the sender's
                // Occupation, 0 to 3. Any other value leaves the name empty.
                if (curSectionTime > mAnimationEffectDataItem.LastTime)
                {
                    if (delta == -1)
                    {
                        if (ani == null)
                        {
                            ani = _obj.GetComponent<Animator>();
                        }
                        NKCharacterInfo charInfo= WorldSystem.Instance.GetCharInfoByObj(_sender);
                        RoleInfo roleInfo= charInfo.CastRoleInfo();
                        if (roleInfo != null)
                        {
                            string actName = string.Empty;
                            switch (roleInfo.Occupation)
                            {
                                case 0:
                                    actName = "ZS_Bstand";
                                    break;
                                case 1:
                                    actName = "FS_Bstand";
                                    break;
                                case 2:
                                    actName = "GS_Bstand";
                                    break;
                                case 3:
                                    actName = "ZL_Bstand";
                                    break;
                                default:
                                    break;
                            }
                            ani.Play(actName);
                        }
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the animation-queue row each tick. It attempts the skill movement once, toggles
        /// camera blur inside its window, steps through the queued clips by their play times and
        /// applies pause frames by setting the animator speed.
        /// </summary>
        private void AnimationTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_AnimationQueueDataItem animationQueueDataItem)
        {
            // Movement starts once, at the first tick at or after StartMove, and only when the row
            // allows moving (CanMove equal to 1).
            if (!isSkillMove && animationQueueDataItem.CanMove == 1 && curSectionTime >= animationQueueDataItem.StartMove)
            {
                isSkillMove = true;
                NKCharacterInfo selfCharInfo = WorldSystem.Instance.GetCharInfoByObj(_obj);
                if (selfCharInfo != null && WorldSystem.Instance.PlayerSelfId == selfCharInfo.Id)
                {
                    // Only the local player moves. With delta -1 the move is unconditional.
                    // Otherwise the current target must be an NPC with NpcType 101 that has a game
                    // object, and it must lie farther away than CantMoveDistance.
                    if (delta == -1 || ((WorldSystem.Instance.TragetCharInfo != null && WorldSystem.Instance.TragetCharInfo.IsNpc) && (WorldSystem.Instance.TragetCharInfo.CastNpcInfo() != null && WorldSystem.Instance.TragetCharInfo.CastNpcInfo().NpcType == 101) && WorldSystem.Instance.TragetCharInfo.GameObj != null && Vector3.Distance(_obj.transform.position, WorldSystem.Instance.TragetCharInfo.Pos) > animationQueueDataItem.CantMoveDistance))
                    {
                        Vector3 direction = Vector3.zero;
                        if (delta == -1)
                        {
                            direction = _obj.transform.forward;
                        }
                        else
                        {
                            direction = (WorldSystem.Instance.TragetCharInfo.Pos - _obj.transform.position);
                            direction = direction.normalized;
                        }
                        // Distance is MoveSpeed times the move window in seconds: MoveSpeed 5 with
                        // StartMove 200 and EndMove 600 gives 5 × 400 / 1000 = 2 units along the
                        // direction.
                        Vector3 movePos = _obj.transform.position + direction * animationQueueDataItem.MoveSpeed * (animationQueueDataItem.EndMove - animationQueueDataItem.StartMove) / 1000f;
                        UnityEngine.AI.NavMeshPath pathOnGround = new UnityEngine.AI.NavMeshPath();
                        // The move is applied only when NavMesh.CalculatePath returns true.
                        // isSkillMove is already set, so a failed path is not retried in this run.
                        bool validPath = UnityEngine.AI.NavMesh.CalculatePath(_obj.transform.position, movePos, UnityEngine.AI.NavMesh.AllAreas, pathOnGround);
                        if (validPath)
                        {
                            // DisplacementControl is added on first use, so a character without
                            // one can still move.
                            DisplacementControl displacementControl = selfCharInfo.GameObj.GetComponent<DisplacementControl>();
                            if (displacementControl == null)
                            {
                                displacementControl = selfCharInfo.GameObj.AddComponent<DisplacementControl>();
                            }
                            displacementControl.SkillMove(selfCharInfo, direction, animationQueueDataItem.MoveSpeed, (animationQueueDataItem.EndMove - animationQueueDataItem.StartMove) / 1000f);
                            if (instance == null)
                            {
                                // Coordinates go to the server as thousandths of a unit, truncated
                                // toward zero: an x of 12.3456 is sent as 12345. The skill id is 0
                                // when there is no SkillInstance.
                                TCPGameManager.Instance.SendStartSkillMove((int)(movePos.x * 1000), (int)(movePos.z * 1000), (animationQueueDataItem.EndMove - animationQueueDataItem.StartMove), 0);
                            }
                            else
                            {
                                TCPGameManager.Instance.SendStartSkillMove((int)(movePos.x * 1000), (int)(movePos.z * 1000), (animationQueueDataItem.EndMove - animationQueueDataItem.StartMove), instance.SkillId);
                            }
                        }
                    }
                }
            }
            // Blur turns on once inside [CameraBlurStartTime, CameraBlurEndTime) and off once at
            // or after the end. If a tick jumps past the whole window, neither event is sent.
            if (animationQueueDataItem.UseCameraBlur==1)
            {
                if (!isPlayingCameraBlur && curSectionTime >= animationQueueDataItem.CameraBlurStartTime && curSectionTime < animationQueueDataItem.CameraBlurEndTime)
                {
                    isPlayingCameraBlur = true;
                    LogicEvnetSystem.Publish(LogicEventType.EVE_CameraBlur, new System.Object[] { true });
                }
                if (isPlayingCameraBlur && curSectionTime >= animationQueueDataItem.CameraBlurEndTime)
                {
                    isPlayingCameraBlur = false;
                    LogicEvnetSystem.Publish(LogicEventType.EVE_CameraBlur, new System.Object[] { false });
                }
            }
            // Blur and movement above run before this gate, so they follow their own times even
            // before the first clip starts.
            if (curSectionTime < animationQueueDataItem.StartTime)
            {
                return;
            }
            // Past the last clip the queue is finished; the blur handling above still runs on
            // every call.
            if (currentPlayAnimationClipIndex >= animationQueueDataItem._AnimationQueue.Length)
            {
                return;
            }
            string actorAnim = animationQueueDataItem._AnimationQueue[currentPlayAnimationClipIndex];
            if (ani == null)
            {
                ani = _obj.GetComponent<Animator>();
            }
            if (null != ani)
            {
                ActorAnimatorController actorAnimController = ActorAnimatorController.Get(_obj);

                // Advances at most one clip per call. If the time has jumped past several end
                // times, the index moves one step now and one step on each later call.
                if (curSectionTime > animationQueueDataItem._AnimationPlayTime[currentPlayAnimationClipIndex].arr[1])
                {
                    isPlayingAnimation = false;
                    currentPlayAnimationClipIndex++;
                    if (currentPlayAnimationClipIndex >= animationQueueDataItem._AnimationQueue.Length)
                    {
                        return;
                    }
                    actorAnim = animationQueueDataItem._AnimationQueue[currentPlayAnimationClipIndex];
                }
                if (string.IsNullOrEmpty(actorAnim))
                {
                    return;
                }
                // Checks every pause window with strict bounds; when several windows contain the
                // time, the last one wins.
                for (int index = 0; index < animationQueueDataItem._PauseFrame.Count; index++)
                {
                    if (animationQueueDataItem._PauseFrame[index].arr[0] < curSectionTime && curSectionTime < animationQueueDataItem._PauseFrame[index].arr[1])
                    {
                        isPauseFrame = true;
                        pauseFrameIndex = index;
                    }
                }
                // Leaving the window restarts the clip at normalized time arr[2] of that window,
                // and the speed is restored just below.
                if (isPauseFrame && pauseFrameIndex < animationQueueDataItem._PauseFrame.Count && animationQueueDataItem._PauseFrame[pauseFrameIndex].arr[1] < curSectionTime)
                {
                    isPauseFrame = false;
                    ani.Play(actorAnim, 0, animationQueueDataItem._PauseFrame[pauseFrameIndex].arr[2]);
                }
                if (isPauseFrame)
                {
                    ani.speed = 0;
                }
                else
                {
                    // mAnimationEffectDataItem is non-null here, because OnStart sets the queue
                    // row only after loading the entry.
                    ani.speed = animationQueueDataItem.Speed * mAnimationEffectDataItem.SpeedActor;
                }
                // Starts the clip once, and only if the object's animations contain it. A missing
                // clip is retried on later ticks, because isPlayingAnimation stays false.
                if (!isPlayingAnimation)
                {
                    if (GameSystem.CheckHasAni(_obj, actorAnim))
                    {
                        isPlayingAnimation = true;
                        if (actorAnimController != null)
                        {
                            // Base actions are played directly, with Play for the first clip and
                            // CrossFade over FadeTime for later clips. Other animation types go
                            // through the controller's trigger and mark the object as running a
                            // skill animation.
                            ActorAnimatorController.AnimationType animType = ActorAnimatorController.GetAnimationType(actorAnim);
                            if (animType == ActorAnimatorController.AnimationType.ANIM_Baseaction)
                            {
                                if (currentPlayAnimationClipIndex == 0)
                                {
                                    ani.Play(actorAnim);
                                }
                                else
                                {
                                    ani.CrossFade(actorAnim, animationQueueDataItem.FadeTime);
                                }
                            }
                            else
                            {
                                var charInfo= GameSystem.Instance.GetSharedGameObjectInfo(_obj);
                                charInfo.IsSkillGameAnimation = true;
                                actorAnimController.SetTrigger(animType);
                            }
                        }
                        else
                        {
                            if (currentPlayAnimationClipIndex == 0)
                            {
                                ani.Play(actorAnim);
                            }
                            else
                            {
                                ani.CrossFade(actorAnim, animationQueueDataItem.FadeTime);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires one effect row when its start time arrives. Returns true only while waiting, so an
        /// effect that was fired, hidden or filtered out is dropped after this call.
        /// </summary>
        private bool EffectTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_EffectDataItem effectDataItem)
        {
            // Power-saving mode drops every effect item, including ones not yet started.
            if (WorldSystem.Instance.PowerSavingMode)
            {
                return false;
            }
            if (curSectionTime < effectDataItem.StartTime)
            {
                return true;
            }
            // The delta -1 path fires with the local player as actor and skips every visibility
            // filter below.
            if (delta == -1)
            {
                if (curSectionTime >= m_StartTime)
                {
                    EffectTriggerData data = new EffectTriggerData();
                    data.skillInstance = instance;
                    data.actor = WorldSystem.Instance.PlayerSelfId;
                    data.effectDataItem = effectDataItem;
                    data.mAnimationEffectDataItem = mAnimationEffectDataItem;
                    NKSkillInterface.Instance.StartSkillEffect_AnimationEffect(data, false);
                    return false;
                }
                return true;
            }
            GameObject _gameObject = sender as GameObject;
            NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(_gameObject);
            // The sender must be a known character that has finished loading; otherwise the effect
            // is dropped.
            if (charInfo == null || !charInfo.m_IsCompleted)
            {
                return false;
            }
            // With HideGameEffect set, effects of other characters are hidden, except those of
            // NPCs.
            if (GameGlobal.Data.SysSetting.HideGameEffect && charInfo.Id != WorldSystem.Instance.PlayerSelfId&&charInfo.CastNpcInfo()==null)
            {
                return false;
            }
            // In low-memory mode, effects of NPCs with NpcType 101 and of other player roles are
            // dropped.
            if (GameGlobal.ISLowMemory)
            {
                NpcInfo npc = charInfo.CastNpcInfo();
                if (npc != null && npc.NpcType == 101)
                {
                    return false;
                }
                RoleInfo role = charInfo.CastRoleInfo();
                if (role != null && charInfo.Id != WorldSystem.Instance.PlayerSelfId)
                {
                    return false;
                }
            }
            int actorId = charInfo.Id;
            // Filtering per skill resource applies only to other players' characters, not to the
            // local player, the local player's pets or NPCs.
            if (instance != null)
            {
                SkillLogicData skillLogicData = null;
                DataTableManager.Get<ConfigSkill>().skillLogicDataMgr.TryGetValue(instance.SkillId, out skillLogicData);
                bool isPet = false;
                if (charInfo.IsPet && charInfo.OwnerId == WorldSystem.Instance.PlayerSelfId)
                {
                    isPet = true;
                }
                if (charInfo.Id != WorldSystem.Instance.PlayerSelfId&&!isPet&&charInfo.CastNpcInfo()==null)
                {
                    // On the YiTiaoLong map class, only the CheckEffectShowNotAll check applies.
                    // Elsewhere, effects that pass it and are not must-play are thinned at random
                    // below.
                    SceneUIClasses currentMapClass = GameGlobal.GetMapSceneUIClass(-1);
                    if(currentMapClass == SceneUIClasses.YiTiaoLong)
                    {
                        if (skillLogicData != null)
                        {
                            bool isEffNotShow = NDKSporeMgr.Instance.CheckEffectShowNotAll(skillLogicData.ResID);
                            if (isEffNotShow)
                            {
                                return false;
                            }
                        }
                    }
                    else if(skillLogicData!=null)
                    {
                        bool isAllEffNotShow = NDKSporeMgr.Instance.CheckEffectShowNotAll(skillLogicData.ResID);
                        if (isAllEffNotShow)
                        {
                            return false;
                        }
                        if (!isAllEffNotShow)
                        {
                            bool mustPlay = NDKSporeSkill.Instance.IsMustPlay(skillLogicData.ResID);
                            if (!mustPlay)
                            {
                                // Random.Range with int arguments excludes the upper bound, so
                                // _index is 0 or 1, and about half of these effects are skipped.
                                int _index = UnityEngine.Random.Range(0, 2);
                                if (_index != 1)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            if (null != _gameObject)
            {
                if (curSectionTime >= m_StartTime)
                {
                    EffectTriggerData data = new EffectTriggerData();
                    data.skillInstance = instance;
                    data.actor = actorId;
                    data.effectDataItem = effectDataItem;
                    data.mAnimationEffectDataItem = mAnimationEffectDataItem;
                    // The second argument is false for the local player and the local player's
                    // pets and true for everyone else.
                    if (charInfo.Id == WorldSystem.Instance.PlayerSelfId)
                    {
                        NKSkillInterface.Instance.StartSkillEffect_AnimationEffect(data, false);
                    }
                    else if (charInfo.IsPet && charInfo.OwnerId == WorldSystem.Instance.PlayerSelfId)
                    {
                        NKSkillInterface.Instance.StartSkillEffect_AnimationEffect(data, false);
                    }
                    else
                    {
                        NKSkillInterface.Instance.StartSkillEffect_AnimationEffect(data, true);
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Plays the audio rows once their start time arrives. Returns true only while waiting, so
        /// each row plays at most once.
        /// </summary>
        private bool AudioTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_AudioDataItem audioDataItem)
        {
            // Closing game audio drops the row even before its start time.
            if (GameGlobal.Data.SysSetting.CloseGameAudio)
            {
                return false;
            }
            GameObject _gameObject = sender as GameObject;
            if (null == _gameObject)
            {
                return false;
            }
            // The delta -1 path plays without preloading and without any character checks: a
            // random clip for the first row, and a sex-keyed clip for the other rows.
            if (delta == -1)
            {
                if (curSectionTime < audioDataItem.StartTime)
                {
                    return true;
                }
                if (!audioDataItem.IsSound)
                {
                    m_strRandomAudio = GetRandomAudio();
                    m_AudioSource = _gameObject.GetComponent<AudioSource>();
                    AudioResManager.Instance.PlaySound(m_strRandomAudio, m_AudioSource);
                }
                else
                {
                    if (null != audioDataItem.Mp3Group && audioDataItem.Mp3Group.Length > 0)
                    {
                        // The key is the local player's RoleSex as a string, matched against the
                        // keys OnStart built from the Mp3Group entries.
                        if ((null != GameGlobal.audioSouce) && audioDataItem.SexSoundDic.ContainsKey(WorldSystem.Instance.PlayerSelf.RoleData.RoleSex.ToString()))
                        {
                            AudioResManager.Instance.PlaySound(audioDataItem.SexSoundDic[WorldSystem.Instance.PlayerSelf.RoleData.RoleSex.ToString()], GameGlobal.audioSouce);
                        }
                    }
                }
                return false;
            }
            // Preloading runs before the start-time check, so the audio source is resolved on the
            // first normal tick.
            if (!m_IsResourcePreloaded)
            {
                PreloadResource(_gameObject, instance);
            }
            if (curSectionTime < audioDataItem.StartTime)
            {
                return true;
            }
            NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(_gameObject);
            // A random clip plays for the local player and for NPCs. Sex-keyed sound rows play
            // only for the local player, on the shared GameGlobal.audioSouce.
            if (charInfo != null)
            {
                if (charInfo.Id != WorldSystem.Instance.PlayerSelfId&&charInfo.CastNpcInfo()==null)
                {

                }
                else
                {
                    if (!audioDataItem.IsSound)
                    {
                        m_strRandomAudio = GetRandomAudio();
                        AudioResManager.Instance.PlaySound(m_strRandomAudio, m_AudioSource);
                    }
                }
                if (charInfo.Id == WorldSystem.Instance.PlayerSelfId)
                {
                    if (audioDataItem.IsSound)
                    {
                        if (null != audioDataItem.Mp3Group && audioDataItem.Mp3Group.Length > 0)
                        {
                            if ((null != GameGlobal.audioSouce) && audioDataItem.SexSoundDic.ContainsKey(WorldSystem.Instance.PlayerSelf.RoleData.RoleSex.ToString()))
                            {
                                AudioResManager.Instance.PlaySound(audioDataItem.SexSoundDic[WorldSystem.Instance.PlayerSelf.RoleData.RoleSex.ToString()], GameGlobal.audioSouce);
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves m_AudioSource for the random clips. It prefers the instance's AudioManager
        /// entry named by the first audio row's AudioSourceName and falls back to the object's own
        /// AudioSource.
        /// </summary>
        private void PreloadResource(GameObject obj, SkillInstance instance)
        {
            m_IsResourcePreloaded = true;
            if (null != mAE_AudioDataItemList && mAE_AudioDataItemList.Count > 0)
            {
                if (instance != null)
                {
                    // The AudioManager lives in the instance's custom data, so it is created once
                    // per SkillInstance and shared by every trigger in that instance. Its first
                    // creation registers the object's AudioSource under DefaultAudioName.
                    AudioManager audio = instance.CustomDatas.GetData<AudioManager>();
                    if (audio == null)
                    {
                        audio = new AudioManager();
                        instance.CustomDatas.AddData<AudioManager>(audio);
                        audio.AddAudioSource(DefaultAudioName, obj.GetComponent<AudioSource>());
                    }
                    m_AudioSource = audio.GetAudioSource(mAE_AudioDataItemList[0].AudioSourceName);
                }
            }
            // Covers both a missing instance and a name the AudioManager does not resolve.
            if(null == m_AudioSource)
            {
                m_AudioSource = obj.GetComponent<AudioSource>();
            }
        }

        /// <summary>
        /// Picks a uniform random clip name from the first audio row's Mp3Group. With an empty
        /// group, Next(0, 0) returns 0, the bounds check fails and an empty string is returned.
        /// </summary>
        private string GetRandomAudio()
        {
            if (null != mAE_AudioDataItemList && mAE_AudioDataItemList.Count > 0)
            {
                int index = m_Random.Next(0, mAE_AudioDataItemList[0].Mp3Group.Length);
                if (0 <= index && index < mAE_AudioDataItemList[0].Mp3Group.Length)
                {
                    return mAE_AudioDataItemList[0].Mp3Group[index];
                }
            }
            return string.Empty;
        }
      
        /// <summary>
        /// Same area tests as HitTrigger, but on the WindowsEditor platform it also draws the area
        /// with debug lines. Audio goes to the first hit whatever its type, and DanTi casts a fixed
        /// radius around the sender instead of using a target id. Returns true only before
        /// StartTime, so each hit row fires once.
        /// </summary>
        private bool HitTriggerForEditor(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_HitDataItem hitDataItem)
        {
            if (curSectionTime < hitDataItem.StartTime)
            {
                return true;
            }
            GameObject _gameObject = sender as GameObject;
            if (null != _gameObject)
            {
                RaycastHit[] hits = new RaycastHit[0];
                switch (hitDataItem.HitRangeType)
                {
                    case HitRangeType.None:
                        break;
                    case HitRangeType.YuanXing:
                        NKSporePhysical.Instance.OnCheckClickGround();
                        // Only colliders on the Player and Monster layers can be hit.
                        int layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                        Vector3 center = _gameObject.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                        // The sphere starts 50 units below the centre and sweeps 100 units up, so
                        // anything within that vertical band around the centre and within BanJing
                        // horizontally is caught.
                        hits = Physics.SphereCastAll(center - Vector3.up * 50, hitDataItem.BanJing, Vector3.up, 100, layerMask);
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            // The circle outline is drawn with 80 chords, each spanning 2π/80
                            // radians.
                            int sigment = 80;
                            Vector3[] vecArr = new Vector3[sigment];
                            float angle = 0;
                            for (int i = 0; i < sigment; i++)
                            {
                                float x = Mathf.Sin(angle) * hitDataItem.BanJing;
                                float z = Mathf.Cos(angle) * hitDataItem.BanJing;
                                angle += Mathf.PI * 2 / sigment;
                                vecArr[i] = center + new Vector3(x, 0, z);
                            }
                            for (int i = 0; i < vecArr.Length; i++)
                            {
                                if (i == vecArr.Length - 1)
                                {
                                    // Lines persist for twice the hit window: StartTime 100 and
                                    // EndTime 600 give 2 × 500 / 1000 = 1 second.
                                    Debug.DrawLine(vecArr[i], vecArr[0], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                }
                                else
                                {
                                    Debug.DrawLine(vecArr[i], vecArr[i + 1], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                }
                            }
                        }
                        break;
                    case HitRangeType.ShanXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            Vector3 righVec = _gameObject.transform.forward;
                            int layerMask1 = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                            Vector3 center1 = _gameObject.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            hits = Physics.SphereCastAll(center1 - Vector3.up * 50, hitDataItem.BanJing, Vector3.up, 100, layerMask1);
                            // Forward and the offsets are flattened to the ground plane, so height
                            // differences do not affect the angle test.
                            righVec.y = 0;
                            List<RaycastHit> refreshList = new List<RaycastHit>();
                            for (int i = 0; i < hits.Length; i++)
                            {
                                Transform tran = hits[i].transform;
                                Vector3 toVec = tran.position - center1;
                                toVec.y = 0;
                                // Hits are kept when the flat angle from the sender's forward is
                                // at most Degree.
                                if (Mathf.Abs(Vector3.Angle(toVec, righVec)) <= hitDataItem.Degree)
                                {
                                    refreshList.Add(hits[i]);
                                }
                            }

                            hits = refreshList.ToArray();

                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                int sigment = 80;
                                Vector3[] vecArr = new Vector3[sigment];
                                float angle = 0;
                                for (int i = 0; i < sigment; i++)
                                {
                                    float x = Mathf.Sin(angle) * hitDataItem.BanJing;
                                    float z = Mathf.Cos(angle) * hitDataItem.BanJing;
                                    angle += Mathf.PI * 2 / sigment;
                                    vecArr[i] = center1 + new Vector3(x, 0, z);
                                }
                                List<Vector3> realVec = new List<Vector3>();
                                Vector3 endVec = center1;
                                Vector3 beginVec = center1;
                                bool lastInsideState = false;
                                for (int i = 0; i < vecArr.Length; i++)
                                {
                                    Vector3 toVec = vecArr[i] - center1;
                                    // The drawn arc keeps outline points within Degree / 2 of
                                    // forward. beginVec and endVec record where the run of points
                                    // inside the arc starts and stops.
                                    if (Mathf.Abs(Vector3.Angle(toVec, righVec)) <= hitDataItem.Degree / 2f)
                                    {
                                        realVec.Add(vecArr[i]);
                                        if (i != 0)
                                        {
                                            if (!lastInsideState)
                                            {
                                                beginVec = vecArr[i];
                                            }
                                        }
                                        lastInsideState = true;
                                    }
                                    else
                                    {
                                        if (i != 0)
                                        {
                                            if (lastInsideState)
                                            {
                                                endVec = vecArr[i - 1];
                                            }
                                        }
                                        lastInsideState = false;
                                    }
                                }
                                // Consecutive arc points are joined, except the pair between the
                                // run's end and start, so the arc is not closed across its gap.
                                // Every arc point is also joined to the centre.
                                for (int i = 0; i < realVec.Count; i++)
                                {
                                    if (i == realVec.Count - 1)
                                    {
                                        if (realVec[i] == beginVec && realVec[0] == endVec)
                                        {

                                        }
                                        else if (realVec[i] == endVec && realVec[0] == beginVec)
                                        { }
                                        else
                                        {
                                            Debug.DrawLine(realVec[i], realVec[0], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                        }
                                    }
                                    else
                                    {
                                        if (realVec[i] == beginVec && realVec[i + 1] == endVec)
                                        { }
                                        else if (realVec[i] == endVec && realVec[i + 1] == beginVec)
                                        { }
                                        else
                                        {
                                            Debug.DrawLine(realVec[i], realVec[i + 1], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                        }
                                    }
                                    Debug.DrawLine(realVec[i], center1, Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                }
                            }
                        }
                        break;
                    case HitRangeType.JuXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layerMask1 = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                            Vector3 center1 = _gameObject.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            // The box is rotated with the sender and uses half extents Box[0] / 2
                            // and Box[2] / 2, with a height of 2, swept up the same 100-unit band
                            // as the sphere casts.
                            hits = Physics.BoxCastAll(center1 - Vector3.up * 50, new Vector3(hitDataItem.Box[0] / 2f, 2, hitDataItem.Box[2] / 2f), Vector3.up, _gameObject.transform.rotation, 100, layerMask1);

                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                Vector3[] vecArr = new Vector3[4];
                                Vector3 basePos = new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]);
                                // The debug outline puts its corners at ±Box[0] / 2 and ±Box[1] /
                                // 2 around the centre, transformed into world space by the sender.
                                vecArr[0] = _gameObject.transform.TransformPoint(basePos + new Vector3(hitDataItem.Box[0] / 2f, basePos.y, hitDataItem.Box[1] / 2f));
                                vecArr[1] = _gameObject.transform.TransformPoint(basePos + new Vector3(-hitDataItem.Box[0] / 2f, basePos.y, hitDataItem.Box[1] / 2f));
                                vecArr[2] = _gameObject.transform.TransformPoint(basePos + new Vector3(-hitDataItem.Box[0] / 2f, basePos.y, -hitDataItem.Box[1] / 2f));
                                vecArr[3] = _gameObject.transform.TransformPoint(basePos + new Vector3(hitDataItem.Box[0] / 2f, basePos.y, -hitDataItem.Box[1] / 2f));
                                for (int i = 0; i < vecArr.Length; i++)
                                {
                                    if (i == vecArr.Length - 1)
                                    {
                                        Debug.DrawLine(vecArr[i], vecArr[0], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                    }
                                    else
                                    {
                                        Debug.DrawLine(vecArr[i], vecArr[i + 1], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                    }
                                }
                            }
                        }
                        break;
                    case HitRangeType.DanTi:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layerMask1 = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                            Vector3 center1 = _gameObject.transform.TransformPoint(Vector3.zero);
                            // A fixed radius of 10 around the sender's own origin.
                            hits = Physics.SphereCastAll(center1 - Vector3.up * 50, 10, Vector3.up, 100, layerMask1);
                        }
                        break;
                    default:
                        break;
                }
                if (hits != null)
                {
                    for (int i = 0; i < hits.Length; i++)
                    {
                        // Only the first hit in cast order plays the hit sound, at Mp3Volume,
                        // before any attackability check.
                        if (i == 0)
                        {
                            var audio = hits[i].transform.GetComponent<AudioSource>();
                            if (audio!=null)
                            {
                                audio.playOnAwake = false;
                                audio.volume = hitDataItem.Mp3Volume;
                                AudioResManager.Instance.PlaySound(hitDataItem.Mp3, audio);
                            }
                        }
                        var targetInfo = WorldSystem.Instance.GetCharInfoByObj(hits[i].transform.gameObject);
                        // Each hit must be a known, living and attackable character before it gets
                        // the hit effects.
                        if (targetInfo != null && CheckTargetCanAttack(sender, targetInfo)&&!targetInfo.IsDead())
                        {
                            BeHitEffect(sender, hits[i].transform.gameObject, hitDataItem, curSectionTime);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 区域判定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="instance"></param>
        /// <param name="delta"></param>
        /// <param name="curSectionTime"></param>
        /// <param name="hitDataItem"></param>
        /// <returns></returns>

        private bool HitTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_HitDataItem hitDataItem)
        {
            // Before StartTime the row waits; at or after it, the area is tested once and the row
            // is dropped.
            if (curSectionTime < hitDataItem.StartTime)
            {
                return true;
            }
            GameObject _gameObject = sender as GameObject;
            if (null != _gameObject)
            {
                NKCharacterInfo _charInfoSelf = WorldSystem.Instance.GetCharInfoByObj(_gameObject);
                RaycastHit[] hits = new RaycastHit[0];
                switch (hitDataItem.HitRangeType)
                {
                    case HitRangeType.None:
                        break;
                    case HitRangeType.YuanXing:
                        NKSporePhysical.Instance.OnCheckClickGround();
                        int layerMask = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                        Vector3 center = _gameObject.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                        hits = Physics.SphereCastAll(center - Vector3.up * 50, hitDataItem.BanJing, Vector3.up, 100, layerMask);
                        break;
                    case HitRangeType.ShanXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            Vector3 righVec = _gameObject.transform.forward;
                            int layerMask1 = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                            Vector3 center1 = _gameObject.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            hits = Physics.SphereCastAll(center1 - Vector3.up * 50, hitDataItem.BanJing, Vector3.up, 100, layerMask1);
                            righVec.y = 0;
                            List<RaycastHit> refreshList = new List<RaycastHit>();
                            for (int i = 0; i < hits.Length; i++)
                            {
                                Transform tran = hits[i].transform;
                                Vector3 toVec = tran.position - center1;
                                toVec.y = 0;
                                if (Mathf.Abs(Vector3.Angle(toVec, righVec)) <= hitDataItem.Degree)
                                {
                                    refreshList.Add(hits[i]);
                                }
                            }

                            hits = refreshList.ToArray();
                        }
                        break;
                    case HitRangeType.JuXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layerMask1 = 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Monster");
                            Vector3 center1 = _gameObject.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            hits = Physics.BoxCastAll(center1 - Vector3.up * 50, new Vector3(hitDataItem.Box[0] / 2f, 2, hitDataItem.Box[2] / 2f), Vector3.up, _gameObject.transform.rotation, 100, layerMask1);
                        }
                        break;
                    case HitRangeType.DanTi:
                        {
                            // Single-target hits use the instance's TargetId; without an instance
                            // there is no target, and nothing is hit.
                            NKCharacterInfo characterInfo = instance == null ? null : WorldSystem.Instance.GetCharacterById(instance.TargetId);
                            if (characterInfo != null)
                            {
                                if (CheckTargetCanAttack(sender, characterInfo)&&!characterInfo.IsDead())
                                {
                                    BeHitEffect(sender, characterInfo.GameObj, hitDataItem, curSectionTime);
                                }
                                // The sound plays on the target even when it cannot be attacked,
                                // as long as the target character exists.
                                var audio = characterInfo.GameObj.GetComponent<AudioSource>();
                                if (audio!=null)
                                {
                                    audio.playOnAwake = false;
                                    audio.volume = hitDataItem.Mp3Volume;
                                    AudioResManager.Instance.PlaySound(hitDataItem.Mp3, audio);
                                }
                            }
                        }
                        break;
                    default:
                        break;

                }
                // DanTi leaves hits empty, so this loop serves only the cast-based shapes.
                if (hits != null)
                {
                    for (int i = 0; i < hits.Length; i++)
                    {
                        NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(hits[i].transform.gameObject);
                        if (charInfo != null && !charInfo.IsDead()&&CheckTargetCanAttack(sender, charInfo))
                        {
                            if (!GameGlobal.Data.SysSetting.CloseGameAudio)
                            {
                                // The sound needs the first hit to pass the checks; if the first
                                // hit is filtered out, no hit sound plays for this row.
                                if (i == 0)
                                {
                                    var audio = hits[i].transform.GetComponent<AudioSource>();
                                    if (audio != null)
                                    {
                                        audio.playOnAwake = false;
                                        audio.volume = hitDataItem.Mp3Volume;
                                        AudioResManager.Instance.PlaySound(hitDataItem.Mp3, audio);
                                    }
                                }
                            }
                            BeHitEffect(sender, charInfo.GameObj, hitDataItem, curSectionTime);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies one hit to one target. It plays the camera effect, then for NPCs and qualifying
        /// roles the rim-light or repeated hurt animation with its timers, then the hit effect and
        /// optionally a blood effect. Low-memory mode can skip the effects for skill animation
        /// queues.
        /// </summary>
        private void BeHitEffect(System.Object sender, GameObject target, AE_HitDataItem hitDataItem, long curSectionTime)
        {
            GameObject _sender = sender as GameObject;
            NKCharacterInfo targetInfo = WorldSystem.Instance.GetCharInfoByObj(target);
            if (targetInfo == null)
            {
                return;
            }

            // The camera effect is played for every hit, with the hit window converted to seconds
            // as its duration.
            CameraEffectManager.Instance.PlayCameraEffect((CameraEffectManager.CameraEffectType)hitDataItem.CameraEffect,
                (hitDataItem.EndTime - hitDataItem.StartTime) / 1000.0f);
            // Hurt reactions apply to NPCs and, on the WorldBossMini map class, to roles whose
            // RoleData has IsCoach set.
            if (targetInfo.IsNpc || (targetInfo.CastRoleInfo() != null && targetInfo.CastRoleInfo().RoleData != null &&  targetInfo.CastRoleInfo().RoleData.IsCoach && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.WorldBossMini))
            {
                // _flag marks an NPC with NpcType 401 that is both skilling and moving. For such a
                // target, the repeat timer and the hurt animation below are skipped.
                bool _flag = false;
                if (targetInfo.CastNpcInfo() != null 
                    && targetInfo.CastNpcInfo().NpcType == 401)
                {
                    if (targetInfo.IsSkilling && targetInfo.MovementStateInfo != null
                        && targetInfo.MovementStateInfo.IsMoving)
                    {
                        _flag = true;
                    }
                }
                // A target not yet in the be-hit state gets the rim effect for the hit window,
                // with a colour when HitRimColor has exactly four values.
                if (!targetInfo.IsBeHitState())
                {
                    CharBeHitEffect charBeHit = target.GetComponent<CharBeHitEffect>();
                    if (charBeHit != null)
                    {
                        charBeHit.TotalTime = (hitDataItem.EndTime - hitDataItem.StartTime) / 1000.0f;
                        if (hitDataItem.HitRimColor!=null&&hitDataItem.HitRimColor.Length==4)
                        {
                            charBeHit.PlayBeHitEffect(hitDataItem.HitRimColor[0], hitDataItem.HitRimColor[1],
                                 hitDataItem.HitRimColor[2], hitDataItem.HitRimColor[3], hitDataItem.HitRimPower);
                        }
                        else
                        {
                            charBeHit.PlayBeHitEffect();
                        }
                    }
                }
                else if(!_flag)
                {
                    // A target already in the be-hit state gets ten ticks spaced one current frame
                    // time apart. Each tick replays the hurt clip a little further on.
                    // curSectionTime in the name keeps timers of different hits apart.
                    NKTimer _Timer = new NKTimer("BeHitEffectTimer" + target.name + curSectionTime);
                    _Timer.Times = 10;
                    _Timer.Interval = TimeSpan.FromSeconds(Time.deltaTime);
                    HitEffectEventArg _arg = new HitEffectEventArg();
                    _arg.target = target;
                    _Timer.Tick = OnBehitTick;
                    _Timer.Args = _arg;
                    _Timer.Start();
                }
                // The hurt clip restarts from its beginning only if it is not already the current
                // state. A one-shot timer then reports the animation finished after the hit
                // window.
                if (!_flag)
                {
                    Animator ani = target.GetComponent<Animator>();
                    if (null != ani)
                    {
                        string _actionName = GameSystem.Instance.GetAnimationNameByType(target, Animation_Type.AT_Hurt0);
                        if (!string.IsNullOrEmpty(_actionName))
                        {
                            if (GameSystem.CheckHasAni(target, _actionName))
                            {
                                AnimatorStateInfo _cur = ani.GetCurrentAnimatorStateInfo(0);
                                if (!_cur.IsName(_actionName))
                                {
                                    ani.Play(_actionName, 0, 0f);
                                }
                                GameSystem.NotifyGameAnimationStart(target);
                                NKTimer _Timer = new NKTimer("BeHitStateTimer" + target.name + curSectionTime);
                                _Timer.Times = 1;
                                _Timer.Interval = TimeSpan.FromSeconds((hitDataItem.EndTime - hitDataItem.StartTime) / 1000.0f);
                                HitEffectEventArg _arg = new HitEffectEventArg();
                                _arg.target = target;
                                _Timer.Tick = OnBeHitState;
                                _Timer.Args = _arg;
                                _Timer.Start();
                            }
                        }
                    }
                }
            }
            // In low-memory mode, hit and blood effects are skipped when the animation queue's
            // AnimationQueue contains "Skill".
            if (GameGlobal.ISLowMemory)
            {
                if(mAE_AnimationQueueDataItem!=null&&mAE_AnimationQueueDataItem.AnimationQueue.Contains("Skill"))
                {
                    return;
                }
            }
            HitEffect(_sender, target, hitDataItem, hitDataItem._Effect, 5, true, "HitEffect");
            if(hitDataItem.UseBloodEffect == 1)
            {
                string[] showBlood;
                // random is 1 to 100 inclusive. With Hp 600, HpMAX 1000 and BloodLine 50, the
                // ratio 0.6 is above 0.5, so LineUpWeight applies; a weight of 30 picks
                // _BloodEffect1 for 1 to 29, that is 29 of 100 rolls.
                int random = UnityEngine.Random.Range(1, 101);
                if (targetInfo.Hp / (float)targetInfo.HpMAX > hitDataItem.BloodLine / 100f)
                {
                    if(random < hitDataItem.LineUpWeight)
                    {
                        showBlood = hitDataItem._BloodEffect1;
                    }
                    else
                    {
                        showBlood = hitDataItem._BloodEffect2;
                    }
                }
                else
                {
                    if(random < hitDataItem.LineDownWeight)
                    {
                        showBlood = hitDataItem._BloodEffect1;
                    }
                    else
                    {
                        showBlood = hitDataItem._BloodEffect2;
                    }
                }
                HitEffect(_sender, target, hitDataItem, showBlood, 1, true, "HitBloodEffect");
            }
        }

        
        /// <summary>
        /// Places one random effect from the list on the target. A pooled instance is positioned
        /// right away; otherwise a load callback is registered that does the same placement once
        /// the asset arrives, provided the sender has shared object info.
        /// </summary>
        private void HitEffect(GameObject _sender, GameObject target, AE_HitDataItem hitDataItem, string[] effects, int poolNum, bool randomRota, string poolName)
        {
            if (WorldSystem.Instance.PowerSavingMode)
            {
                return;
            }
            // The int Range excludes the upper bound, so any index of the array can be chosen.
            int index = UnityEngine.Random.Range(0, effects.Length);
            GameObject obj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool(poolName, effects[index],hitDataItem.EffectRcycleTime, true, NKPoolObject.PoolHideType.disable) as GameObject;
            if (null != obj)
            {
                // Every child of the effect is moved to the Player layer.
                GameUtility.ReplaceLayerInChildren(obj, LayerMask.NameToLayer("Player"));
                // Without a Parent name, the effect sits at the target and faces along the
                // sender-to-target direction. It is then parented to BeHitEffectRoot, or only
                // moved to that root's position for effects IsLeaderHitEffect matches.
                if (string.IsNullOrEmpty(hitDataItem.Parent))
                {
                    obj.transform.position = target.transform.position;
                    obj.transform.rotation = Quaternion.LookRotation((target.transform.position - _sender.transform.position), Vector3.up);
                    Transform parent = GameSystem.FindChildRecursive(target.transform, "BeHitEffectRoot");
                    if (NKForeverCachMgr.Instance.IsLeaderHitEffect(obj.name))
                    {
                        obj.transform.position = parent.transform.position;
                    }
                    else
                    {
                        obj.transform.parent = parent;
                    }
                }
                else
                {
                    // With a Parent name, the effect is attached at that child's origin and, when
                    // randomRota is set, turned to one of the four rotationArr angles. Both calls
                    // in BeHitEffect pass true.
                    Transform parent = GameSystem.FindChildRecursive(target.transform, hitDataItem.Parent);
                    NDKSporeMgr.Instance.ProfierEndSample();
                    if (null != parent)
                    {
                        obj.transform.parent = parent;
                        obj.transform.localPosition = Vector3.zero;
                        if (randomRota)
                        {
                            int index1 = UnityEngine.Random.Range(0, 4);
                            Quaternion quaternion = Quaternion.Euler(rotationArr[index1]);
                            obj.transform.localRotation = quaternion;
                        }
                    }
                }
                obj.SetActive(true);
            }
            else
            {
                SharedGameObjectInfo charInfo = GameSystem.Instance.GetSharedGameObjectInfo(_sender);
                if (charInfo != null)
                {
                    // The extra arguments come back as the request's m_sysUser through m_sysUser5,
                    // in this order, for LoadHitEffDoneCallBack.
                    NKEffectLoadMgr.Instance.OnRegistCallBack(effects[index], new NKAssetBundleLoadRequest.loadDoneFunc(LoadHitEffDoneCallBack), false, _sender, target, hitDataItem, poolNum, randomRota, poolName);
                }
            }
        }

        /// <summary>
        /// Fires once after the hit window and reports the target's game animation finished,
        /// pairing the NotifyGameAnimationStart call in BeHitEffect.
        /// </summary>
        private void OnBeHitState(System.Object sender, EventArgs a)
        {
            NKTimer timer = sender as NKTimer;
            HitEffectEventArg arg = a as HitEffectEventArg;
            if (null == arg || null == arg.target)
            {
                return;
            }
            GameObject parent = arg.target;
            GameSystem.NotifyGameAnimationFinish(parent);
        }

        /// <summary>
        /// Replays the hurt clip at a normalized time that grows with each tick: a frame time of
        /// 0.016 at CurrentTimes 4 gives 0.016 × 3 × 3 = 0.144. It stops acting once the target has
        /// left the be-hit state.
        /// </summary>
        private void OnBehitTick(System.Object sender, EventArgs a)
        {
            NKTimer timer = sender as NKTimer;
            HitEffectEventArg arg = a as HitEffectEventArg;
            if (null == arg || null == arg.target)
            {
                return;
            }
            GameObject parent = arg.target;

            NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(parent);
            if (charInfo == null || !charInfo.IsBeHitState())
            {
                return;
            }
            Animator ani = parent.GetComponent<Animator>();
            if (null != ani)
            {
                string _actionName = GameSystem.Instance.GetAnimationNameByType(parent, Animation_Type.AT_Hurt0);
                if (!string.IsNullOrEmpty(_actionName))
                {
                    if (GameSystem.CheckHasAni(parent, _actionName))
                    {
                        ani.Play(_actionName, 0, Time.deltaTime * 3 * (timer.CurrentTimes - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the sender may hurt a character. Dead targets and non-GameObject senders
        /// are refused. Pets resolve to their owner's role, except pets of the sender itself, which
        /// are refused. Combat NPCs are hit unless their monster node has Camp 1, and player roles
        /// defer to PKModeManager.
        /// </summary>
        private bool CheckTargetCanAttack(System.Object sender, NKCharacterInfo target)
        {
            if(target == null)
            {
                return false;
            }
            if (target.IsDead())
            {
                return false;
            }
            GameObject _gameObject = sender as GameObject;
            if(_gameObject == null)
            {
                return false;
            }
            NKCharacterInfo selfInfo = WorldSystem.Instance.GetCharInfoByObj(_gameObject);
            RoleInfo roleInfo = null;
            // A pet owned by the sender is never hit. Any other pet is judged by its owner's role
            // under the PK rules.
            if (target.IsPet)
            {
                if(selfInfo != null && target.OwnerId == selfInfo.Id)
                {
                    return false;
                }
                NKCharacterInfo ownerInfo = WorldSystem.Instance.GetCharacterById(target.OwnerId);
                roleInfo = ownerInfo.CastRoleInfo();
            }
            else if (target.IsNpc)
            {
                // Only combat NPCs with a monster node can be hit; every other NPC returns false
                // before the PK check.
                NpcInfo npcInfo = target.CastNpcInfo();
                if(npcInfo!=null&&npcInfo.IsCombatNpc())
                {
                    if (npcInfo.m_monsterNode != null)
                    {
                        if (npcInfo.m_monsterNode.Camp == 1)
                        {
                            return false;
                        }
                        return true;
                    }
                    return false;
                }
                return false;
            }
            else
            {
                roleInfo = target.CastRoleInfo();
            }
            // Non-NPC targets reach here with a role or null, and null refuses the hit.
            if (roleInfo != null && PKModeManager.Instance.CheckTargetCanAttack(roleInfo))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finishes a deferred HitEffect once the asset has loaded. It returns early if any
        /// passed-through object is missing, otherwise takes an instance from the pool and places
        /// it exactly as HitEffect does.
        /// </summary>
        private void LoadHitEffDoneCallBack(NKAssetBundleLoadRequest req)
        {
            GameObject hitEffect = req.m_loadObj as GameObject;
            if (hitEffect == null)
            {
                return;
            }
            GameObject _sender = req.m_sysUser as GameObject;
            if (_sender == null)
            {
                return;
            }
            GameObject target = req.m_sysUser1 as GameObject;
            if (target == null)
            {
                return;
            }
            AE_HitDataItem hitDataItem = req.m_sysUser2 as AE_HitDataItem;
            if (hitDataItem == null)
            {
                return;
            }
            // Unboxes the values in the order HitEffect passed them to OnRegistCallBack; changing
            // that order there breaks these casts.
            int poolNum = (int)req.m_sysUser3;
            bool randomRota = (bool)req.m_sysUser4;
            string poolName = (string)req.m_sysUser5;

            // The loaded asset is registered in the named pool under the request path, with the
            // row's recycle time.
            NKPoolObject obj = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject(poolName, req.m_path, hitEffect, hitDataItem.EffectRcycleTime,
                true, NKPoolObject.PoolHideType.disable);
            if (null == obj)
            {
                return;
            }
            GameObject effectObj = obj.m_object;

            if (null == effectObj)
            {
                return;
            }
            GameUtility.ReplaceLayerInChildren(effectObj, LayerMask.NameToLayer("Player"));
            if (string.IsNullOrEmpty(hitDataItem.Parent))
            {
                effectObj.transform.position = target.transform.position;
                effectObj.transform.rotation = Quaternion.LookRotation((target.transform.position - _sender.transform.position), Vector3.up);
                Transform parent = GameSystem.FindChildRecursive(target.transform, "BeHitEffectRoot");
                if (NKForeverCachMgr.Instance.IsLeaderHitEffect(effectObj.name))
                {
                    effectObj.transform.position = parent.transform.position;
                }
                else
                {
                    effectObj.transform.parent = parent;
                }
            }
            else
            {
                Transform parent = GameSystem.FindChildRecursive(target.transform, hitDataItem.Parent);
                NDKSporeMgr.Instance.ProfierEndSample();
                if (null != parent)
                {
                    effectObj.transform.parent = parent;
                    effectObj.transform.localPosition = Vector3.zero;
                    if (randomRota)
                    {
                        int index1 = UnityEngine.Random.Range(0, 4);
                        Quaternion quaternion = Quaternion.Euler(rotationArr[index1]);
                        effectObj.transform.localRotation = quaternion;
                    }
                }
            }
            effectObj.SetActive(true);
        }

        /// <summary>
        /// Publishes the ghost shadow once at StartTime and removes it once the time passes
        /// EndTime. Returning false lets Execute drop the row; Reset removes the shadow again in
        /// case the run ends earlier.
        /// </summary>
        private bool ShadowsTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_ShadowsDataItem shadowDataItem)
        {
            if (curSectionTime < shadowDataItem.StartTime)
            {
                return true;
            }
            if (!m_IsPlayShadow)
            {
                m_IsPlayShadow = true;
                LogicEvnetSystem.Publish(LogicEventType.EVE_AddGhostShadow, new System.Object[] { _obj, shadowDataItem });
            }

            if (curSectionTime > shadowDataItem.EndTime && m_IsPlayShadow)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_RemoveGhostShadow, new System.Object[] { _obj });
                return false;
            }
            return true;
        }

        private void HighLightTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_HighLightDataItem highLightDataItem)
        {
        }

        private void DissolutionTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_DissolutionDataItem dissolutionDataItem)
        {
        }

        /// <summary>
        /// 震动镜头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="instance"></param>
        /// <param name="delta"></param>
        /// <param name="curSectionTime"></param>
        /// <param name="shakeCameraDataItemEx"></param>
        /// <returns></returns>
        private bool ShakeCameraTrigger(System.Object sender, SkillInstance instance, long delta, long curSectionTime, AE_ShakeCameraDataItemExtend shakeCameraDataItemEx)
        {
            // Moves the main camera to the shaker output for one shake row. It stops, releasing
            // the camera when held, once the scaled window ends, when the sender is gone or
            // filtered out, or when the sender is more than 10 units from the local player.
            if (curSectionTime <shakeCameraDataItemEx.shakeCameraDataItem.StartTime)
            {
                return true;
            }
            
            // The end time stretches with SpeedActor: StartTime 200, EndTime 700 and SpeedActor
            // 1.2 end the shake after 200 + 500 × 1.2 = 800 ms.
            if (curSectionTime>(shakeCameraDataItemEx.shakeCameraDataItem.EndTime - shakeCameraDataItemEx.shakeCameraDataItem.StartTime) * mAnimationEffectDataItem.SpeedActor + shakeCameraDataItemEx.shakeCameraDataItem.StartTime)
            {
                if (TriggerUtil.IsControledCamera(m_CameraControlId))
                {
                    TriggerUtil.ControlCamera(false, false);
                }
                return false;
            }
            GameObject _gameObject = sender as GameObject;
            if (null == _gameObject)
            {
                if (TriggerUtil.IsControledCamera(m_CameraControlId))
                {
                    TriggerUtil.ControlCamera(false, false);
                }
                return false;
            }
            NKCharacterInfo charInfo = WorldSystem.Instance.GetCharInfoByObj(_gameObject);
            // Unless OtherPlayerShake is non-zero, only the local player's own skills shake the
            // camera.
            if (charInfo == null||(shakeCameraDataItemEx.shakeCameraDataItem.OtherPlayerShake==0&&charInfo.Id!=WorldSystem.Instance.PlayerSelfId))
            {
                if (TriggerUtil.IsControledCamera(m_CameraControlId))
                {
                    TriggerUtil.ControlCamera(false, false);
                }
                return false;
            }
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
            {
                // Distance is measured on the ground plane (x and z), so height differences are
                // ignored.
                if (Vector2.Distance(new Vector2(WorldSystem.Instance.PlayerSelf.GameObj.transform.position.x, WorldSystem.Instance.PlayerSelf.GameObj.transform.position.z), 
                    new Vector2(_gameObject.transform.position.x,_gameObject.transform.position.z))>10)
                {
                    if (TriggerUtil.IsControledCamera(m_CameraControlId))
                    {
                        TriggerUtil.ControlCamera(false, false);
                    }
                    return false;
                }
            }
            
            // Init runs once per row, on its first active tick, and captures the camera origin
            // there.
            if (!shakeCameraDataItemEx.isStart)
            {
                if (!Init((int)curSectionTime, shakeCameraDataItemEx))
                {
                    return false;
                }
            }
            
            // Another user may hold the camera, or control may have been lost. The row then ends
            // without moving the camera.
            if(!TriggerUtil.IsControledCamera(m_CameraControlId))
            {
                return false;
            }
            // The shakers work in seconds, so the millisecond section time is divided by 1000.
            float curTime = Convert.ToSingle(curSectionTime) / 1000.0f;
            shakeCameraDataItemEx.m_XShakeInfo.Tick(curTime);
            shakeCameraDataItemEx.m_YShakeInfo.Tick(curTime);
            shakeCameraDataItemEx.m_ZShakeInfo.Tick(curTime);
            Vector3 shakeVec = new Vector3(shakeCameraDataItemEx.m_XShakeInfo.CurPos, shakeCameraDataItemEx.m_YShakeInfo.CurPos, shakeCameraDataItemEx.m_ZShakeInfo.CurPos);
            // For rows relative to the user, the offset from the origin is turned into the
            // sender's frame with TransformPoint, and the sender's position is taken away again. A
            // world offset of (1, 0, 0) on a sender turned 90° about Y becomes (0, 0, -1).
            if (shakeCameraDataItemEx.shakeCameraDataItem._IsRelativeUser)
            {
                shakeVec = shakeVec - m_CameraOriginPos;
                shakeVec = _gameObject.transform.TransformPoint(shakeVec);
                shakeVec = shakeVec - _gameObject.transform.position;
                shakeVec = m_CameraOriginPos + shakeVec;
            }
            GameGlobal.MainCamera.transform.position = shakeVec;
            return true;
        }

        /// <summary>
        /// Starts one shake row. It records the camera position as the origin, takes camera control
        /// and starts each axis shaker from the matching origin component at the current time in
        /// seconds. Returns false when a shaker is missing or control fails.
        /// </summary>
        private bool Init(int CurrentTime, AE_ShakeCameraDataItemExtend extend)
        {
            if (null == extend.m_XShakeInfo || null == extend.m_YShakeInfo || null == extend.m_ZShakeInfo)
            {
                return false;
            }
            // isStart is set before control is requested, so a row whose control request fails is
            // not retried; ShakeCameraTrigger drops it when this returns false.
            extend.isStart = true;
            m_CameraOriginPos = GameGlobal.MainCamera.transform.position;
            m_LastCameraFollowPos = m_CameraOriginPos;
            m_CameraControlId = TriggerUtil.ControlCamera(true, false);
            if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
            {
                return false;
            }
            float curTime = Convert.ToSingle(CurrentTime) / 1000.0f;
            extend.m_XShakeInfo.Init(m_CameraOriginPos.x, curTime);
            extend.m_YShakeInfo.Init(m_CameraOriginPos.y, curTime);
            extend.m_ZShakeInfo.Init(m_CameraOriginPos.z, curTime);
            m_CameraObject = TriggerUtil.GetCameraObj();
            return true;
        }

        /// <summary>
        /// Loads the entry for animationAndEffectId and resolves each referenced row into the work
        /// lists. Ids missing from their table are skipped, and a missing entry leaves every list
        /// empty, so Execute then runs without any sub-trigger.
        /// </summary>
        private void OnStart()
        {
            if (DataTableManager.Get<Config_AnimationEffectDataItem>()._Dict.ContainsKey(animationAndEffectId))
            {
                mAnimationEffectDataItem = DataTableManager.Get<Config_AnimationEffectDataItem>()._Dict[animationAndEffectId];
            }
            if (null != mAnimationEffectDataItem)
            {
                if (DataTableManager.Get<Config_AE_AnimationQueueDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.AnimationQueueId))
                {
                    mAE_AnimationQueueDataItem = DataTableManager.Get<Config_AE_AnimationQueueDataItem>()._Dict[mAnimationEffectDataItem.AnimationQueueId];
                }
                if (null != mAnimationEffectDataItem.EffectId)
                {
                    for (int i = 0; i < mAnimationEffectDataItem.EffectId.Length; i++)
                    {
                        if (DataTableManager.Get<Config_AE_EffectDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.EffectId[i]))
                        {
                            mAE_EffectDataItemList.Add(DataTableManager.Get<Config_AE_EffectDataItem>()._Dict[mAnimationEffectDataItem.EffectId[i]]);
                        }
                    }
                }
                if (null != mAnimationEffectDataItem.AudioId)
                {
                    for (int i = 0; i < mAnimationEffectDataItem.AudioId.Length; i++)
                    {
                        if (DataTableManager.Get<Config_AE_AudioDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.AudioId[i]))
                        {
                            AE_AudioDataItem mp3GroupConfig = DataTableManager.Get<Config_AE_AudioDataItem>()._Dict[mAnimationEffectDataItem.AudioId[i]];
                            // The sex dictionary is rebuilt on each load. The first audio id
                            // becomes the random-clip row; every later id becomes a sound row
                            // keyed by sex.
                            mp3GroupConfig.SexSoundDic.Clear();
                            if (i == 0)
                            {
                                mp3GroupConfig.IsSound = false;
                            }
                            else
                            {
                                mp3GroupConfig.IsSound = true;
                                for (int j = 0; j < mp3GroupConfig.Mp3Group.Length; j++)
                                {
                                    // Each Mp3Group entry must split on commas into exactly two
                                    // parts: "1,clip" maps key "1" to "clip". Entries with more or
                                    // fewer parts are ignored.
                                    string[] mp3Dics = mp3GroupConfig.Mp3Group[j].Split(',');
                                    if (null != mp3Dics && mp3Dics.Length == 2)
                                    {
                                        mp3GroupConfig.SexSoundDic.Add(mp3Dics[0], mp3Dics[1]);
                                    }
                                }
                            }
                            mAE_AudioDataItemList.Add(mp3GroupConfig);
                        }
                    }
                }
                if (null != mAnimationEffectDataItem.HitId)
                {
                    for (int i = 0; i < mAnimationEffectDataItem.HitId.Length; i++)
                    {
                        if (DataTableManager.Get<Config_AE_HitDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.HitId[i]))
                        {
                            mAE_HitDataItemList.Add(DataTableManager.Get<Config_AE_HitDataItem>()._Dict[mAnimationEffectDataItem.HitId[i]]);
                        }
                    }
                }
                if (DataTableManager.Get<Config_AE_ShadowsDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.ShadowsId))
                {
                    mAE_ShadowsDataItem = DataTableManager.Get<Config_AE_ShadowsDataItem>()._Dict[mAnimationEffectDataItem.ShadowsId];
                }
                if (DataTableManager.Get<Config_AE_DissolutionDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.DissolutionId))
                {
                    mAE_DissolutionDataItem = DataTableManager.Get<Config_AE_DissolutionDataItem>()._Dict[mAnimationEffectDataItem.DissolutionId];
                }
                if (null != mAnimationEffectDataItem.ShakeCameraId)
                {
                    for (int i = 0; i < mAnimationEffectDataItem.ShakeCameraId.Length; i++)
                    {
                        if (DataTableManager.Get<Config_AE_ShakeCameraDataItem>()._Dict.ContainsKey(mAnimationEffectDataItem.ShakeCameraId[i]))
                        {
                            AE_ShakeCameraDataItemExtend extend = new AE_ShakeCameraDataItemExtend();
                            extend.shakeCameraDataItem= DataTableManager.Get<Config_AE_ShakeCameraDataItem>()._Dict[mAnimationEffectDataItem.ShakeCameraId[i]];
                            // Each axis gets the row's duration, converted from milliseconds to
                            // seconds, with that axis's amplitude, per-shake time, start speed and
                            // decay percent from index 0, 1 or 2.
                            extend.m_XShakeInfo = new AxisShaker((extend.shakeCameraDataItem.EndTime - extend.shakeCameraDataItem.StartTime) / 1000.0f,
                                 extend.shakeCameraDataItem.Amplitude[0], extend.shakeCameraDataItem.PerShakeTime[0] / 1000.0f,
                                 extend.shakeCameraDataItem.ShakeStartSpeed[0], extend.shakeCameraDataItem.AmplitudeDecayPercent[0]);
                            extend.m_YShakeInfo = new AxisShaker((extend.shakeCameraDataItem.EndTime - extend.shakeCameraDataItem.StartTime) / 1000.0f,
                                extend.shakeCameraDataItem.Amplitude[1], extend.shakeCameraDataItem.PerShakeTime[1] / 1000.0f,
                                extend.shakeCameraDataItem.ShakeStartSpeed[1], extend.shakeCameraDataItem.AmplitudeDecayPercent[1]);
                            extend.m_ZShakeInfo = new AxisShaker((extend.shakeCameraDataItem.EndTime - extend.shakeCameraDataItem.StartTime) / 1000.0f,
                                extend.shakeCameraDataItem.Amplitude[2], extend.shakeCameraDataItem.PerShakeTime[2] / 1000.0f,
                                extend.shakeCameraDataItem.ShakeStartSpeed[2], extend.shakeCameraDataItem.AmplitudeDecayPercent[2]);
                            mAE_ShakeCameraDataItemList.Add(extend);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the entry id from the first call parameter. int.Parse throws FormatException on
        /// text that is not an integer, and with no parameters the id keeps its current value.
        /// </summary>
        protected override void Load(ScriptableData.CallData callData)
        {
            int paramNum = callData.GetParamNum();
            if (paramNum > 0)
            {
                animationAndEffectId = int.Parse(callData.GetParamId(0));
            }
        }
        /// <summary>
        /// Function-form data loads through its call part, so both forms read the same first
        /// parameter.
        /// </summary>
        protected override void Load(ScriptableData.FunctionData funcData)
        {
            ScriptableData.CallData call = funcData.Call;
            if (call != null)
            {
                Load(call);
            }
        }
    }
}
