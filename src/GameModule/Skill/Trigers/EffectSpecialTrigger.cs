/*
 * Drives a skill's "effect special" entry: on the first tick it loads one config row by
 * effectSpecialId, along with its linked audio, hit, camera-shake and effect-speed rows. After
 * that, each Execute call advances every pending row against the section time. Hit rows cast
 * shapes around the sender, keep targets that pass CheckTargetCanAttack, and hand each one to
 * BeHitEffect. BeHitEffect flashes the target, plays a hurt animation timed by NKTimer callbacks
 * and places a pooled hit effect, or leaves that to LoadHitEffDoneCallBack when the prefab is
 * still loading. Camera control id, audio source, _obj and the EffectSpeedControl reference are
 * shared across ticks, and Reset releases or clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SkillSystem;

using ScriptableData;

using TeldeRia.Util;
using TeldeRia;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Resource;
using UnityEngine.EventSystems;

namespace GameModule.Skill.Trigers {
    public class EffectSpecialTrigger : AbstractSkillTriger {
        /// <summary>
        /// Carries the struck GameObject into the NKTimer callbacks OnBehitTick and OnBeHitState,
        /// which receive it through the timer's Args.
        /// </summary>
        public class HitEffectEventArg:EventArgs
        {
            public GameObject target;
        }

        /// <summary>
        /// Wraps one shake-camera config row with one AxisShaker per world axis. The isStart flag
        /// makes ShakeCameraTrigger call Init only on the first tick the row is active.
        /// </summary>
        public class AE_ShakeCameraDataItemExtend
        {
            public AE_ShakeCameraDataItem shakeCameraDataItem;
            public AxisShaker m_XShakeInfo;
            public AxisShaker m_YShakeInfo;
            public AxisShaker m_ZShakeInfo;
            public bool isStart = false;
        }
        /// <summary>
        /// Key into Config_EffectSpecialDataItem, read in OnStart. Load sets it from the first
        /// script parameter, and Clone copies it.
        /// </summary>
        public int effectSpecialId;

        /// <summary>
        /// Sender object from the latest Execute call. OnStart and EffectSpeedTrigger fetch or add
        /// the EffectSpeedControl on it, and Reset uses it to publish ghost-shadow removal.
        /// </summary>
        private GameObject _obj = null;
        /// <summary>
        /// Name under which PreloadResource registers the sender's own AudioSource when it has to
        /// create the skill instance's AudioManager.
        /// </summary>
        private string DefaultAudioName = "default";
        /// <summary>
        /// Guards OnStart so the config rows are loaded once per run; Reset clears it so the next
        /// Execute loads them again.
        /// </summary>
        private bool isStart = false;
        private EffectSpecialDataItem mEffectSpecialDataItem = null;
        private AE_AudioDataItem mAE_AudioDataItem = null;
        /// <summary>
        /// Pending rows per kind. Execute walks each list from the end and removes a row as soon as
        /// its handler returns false, so a row lives from load until its handler reports it
        /// finished.
        /// </summary>
        private List<AE_HitDataItem> mAE_HitDataItemList = new List<AE_HitDataItem>();
        private List<AE_ShakeCameraDataItemExtend> mAE_ShakeCameraDataItemList = new List<AE_ShakeCameraDataItemExtend>();
        private List<AE_EffectSpeedDataItem> mAE_EffectSpeedDataItemList = new List<AE_EffectSpeedDataItem>();
        /// <summary>
        /// Source for GetRandomAudio's pick among the audio row's clip names.
        /// </summary>
        private System.Random m_Random = new System.Random();
        /// <summary>
        /// Makes PreloadResource run at most once between resets, on the first ordinary (non -1
        /// delta) audio tick.
        /// </summary>
        private bool m_IsResourcePreloaded = false;
        public string m_strRandomAudio = null;
        public AudioSource m_AudioSource = null;

        /// <summary>
        /// Id returned by TriggerUtil.ControlCamera(true) in Init, or CAMERA_CONTROL_FAILED while
        /// this trigger holds no camera control. Every release is guarded by IsControledCamera on
        /// this id.
        /// </summary>
        private int m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
        /// <summary>
        /// Main camera position captured when a shake row starts. The three AxisShakers start from
        /// its components, and relative-to-user shaking measures offsets from it.
        /// </summary>
        private Vector3 m_CameraOriginPos = Vector3.zero;
        private Vector3 m_LastCameraFollowPos = Vector3.zero;
        private GameObject m_CameraObject = null;
        /// <summary>
        /// Four roll angles about z. A hit effect attached to a named child gets one of them as
        /// local rotation, picked with Random.Range(0, 4), whose int upper bound is exclusive, so
        /// indexes 0 to 3.
        /// </summary>
        private Vector3[] rotationArr = {new Vector3(0,0,30),new Vector3(0,0,60),new Vector3(0,0,120),new Vector3(0,0,150)};


        /// <summary>
        /// Cached speed component on _obj. OnStart sets it to SpeedActor, and EffectSpeedTrigger
        /// changes it during its window.
        /// </summary>
        private EffectSpeedControl m_EffectSpeedControl = null;
        /// <summary>
        /// Returns the trigger to its not-started state, so the next Execute runs OnStart again
        /// with empty lists. It turns camera blur off, gives back the camera only if this trigger
        /// still holds it, and for the last sender publishes ghost-shadow removal and calls
        /// TriggerUtil.UpdatePosition before dropping the reference.
        /// </summary>
        public override void Reset()
        {
            mEffectSpecialDataItem = null;
            // Only the pitch of the last used source is restored. The source reference itself is
            // kept and is overwritten on the next audio play.
            if (m_AudioSource != null)
            {
                m_AudioSource.pitch = 1.0f;
            }
            mAE_AudioDataItem = null;
            if (mAE_HitDataItemList != null)
            {
                mAE_HitDataItemList.Clear();
            }
            if (mAE_ShakeCameraDataItemList != null)
            {
                mAE_ShakeCameraDataItemList.Clear();
            }
            if (mAE_EffectSpeedDataItemList != null)
            {
                mAE_EffectSpeedDataItemList.Clear();
            }
            if (m_EffectSpeedControl != null)
            {
                // Only the cached reference is dropped; the component stays on the object with
                // whatever speed factor it was last given.
                m_EffectSpeedControl = null;
            }
            isStart = false;
            LogicEvnetSystem.Publish(LogicEventType.EVE_CameraBlur, false);
            m_IsResourcePreloaded = false;
            // The camera is released only when the stored id still passes IsControledCamera. The
            // id is then set back to the failed marker so later checks in ShakeCameraTrigger see
            // no control.
            if (TriggerUtil.IsControledCamera(m_CameraControlId))
            {
                TriggerUtil.ControlCamera(false);
            }
            m_CameraControlId = TriggerUtil.CAMERA_CONTROL_FAILED;
            if (_obj != null)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_RemoveGhostShadow, _obj);
                TriggerUtil.UpdatePosition(_obj);
                _obj = null;
            }
        }
        /// <summary>
        /// The copy gets only the config id. Lists, camera state and audio source start empty in it
        /// and are filled on its own first Execute.
        /// </summary>
        public override ISkillTriger Clone(){
            var data=new EffectSpecialTrigger();
            data.effectSpecialId=effectSpecialId;
            return data;
        }
        /// <summary>
        /// Called once per tick. Returns true to keep the trigger running and false to end it: on a
        /// sender that is not a GameObject, or once the scaled time passes the config row's
        /// LastTime.
        /// </summary>
        public override bool Execute(object sender, SkillInstance instance, long delta, long curSectionTime)
        {
            // Section time is stretched by SpeedActor so all row times are matched against scaled
            // time. For example, SpeedActor 2 turns 300 ms into 600 ms, so a row starting at 500
            // ms fires. On the very first tick the row is not loaded yet, so that tick uses
            // unscaled time.
            if (mEffectSpecialDataItem != null)
            {
                curSectionTime = (long)(curSectionTime * mEffectSpecialDataItem.SpeedActor);
            }
            GameObject curGameObj = sender as GameObject;
            // Assigned before the null check, so a non-GameObject sender leaves _obj null and
            // Reset then skips the ghost-shadow step.
            _obj = curGameObj;
            if (null == curGameObj)
            {
                return false;
            }
            // OnStart reads _obj for the EffectSpeedControl, so it must run after the assignment
            // above.
            if (!isStart)
            {
                isStart = true;
                OnStart();
            }
            // Before the trigger's own start time nothing is processed, but returning true keeps
            // it alive.
            if (curSectionTime < m_StartTime)
            {
                return true;
            }
            // The audio row is dropped as soon as AudioTrigger reports it done, so its sound plays
            // at most once per run.
            if (mAE_AudioDataItem != null)
            {
                if (!AudioTrigger(sender, instance, delta, curSectionTime, mAE_AudioDataItem))
                {
                    mAE_AudioDataItem = null;
                }
            }
            if (mAE_HitDataItemList != null && mAE_HitDataItemList.Count > 0)
            {
                // Walking from the end means RemoveAt(i) only shifts entries that were already
                // visited this tick.
                for (int i = mAE_HitDataItemList.Count - 1; i > -1; i--)
                {
                    // A hit row stays while its StartTime is ahead. On the first tick at or past
                    // it, one detection pass runs and the row is removed.
                    if (!HitTriggerForEditor(sender, instance, delta, curSectionTime, mAE_HitDataItemList[i]))
                    {
                        mAE_HitDataItemList.RemoveAt(i);
                    }
                }
            }
            if (mAE_ShakeCameraDataItemList != null)
            {
                for (int i = mAE_ShakeCameraDataItemList.Count - 1; i > -1; i--)
                {
                    // A shake row keeps moving the camera on every tick where its handler returns
                    // true.
                    if (!ShakeCameraTrigger(sender, instance, delta, curSectionTime, mAE_ShakeCameraDataItemList[i]))
                    {
                        mAE_ShakeCameraDataItemList.RemoveAt(i);
                    }
                }
            }
            if (mAE_EffectSpeedDataItemList != null)
            {
                for (int i = mAE_EffectSpeedDataItemList.Count - 1; i > -1; i--)
                {
                    // An effect-speed row is removed once its EndTime has passed and the factor
                    // has been set back to 1.
                    if (!EffectSpeedTrigger(sender, instance, delta, curSectionTime, mAE_EffectSpeedDataItemList[i]))
                    {
                        mAE_EffectSpeedDataItemList.RemoveAt(i);
                    }
                }
            }
            // LastTime is compared with the scaled time. With no config row loaded this check is
            // skipped and Execute keeps returning true.
            if (mEffectSpecialDataItem != null && curSectionTime > mEffectSpecialDataItem.LastTime)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true while the clip is still waiting for its StartTime and false once it has
        /// played or been skipped. When game audio is closed it returns false at once, so the row
        /// is dropped and turning audio on later in the same run plays nothing.
        /// </summary>
        private bool AudioTrigger(object sender, SkillInstance instance, long delta, long curSectionTime, AE_AudioDataItem audioDataItem)
        {
            if (GameGlobal.Data.SysSetting.CloseGameAudio)
            {
                return false;
            }
            GameObject curGameObj = sender as GameObject;
            if (null == curGameObj)
            {
                return false;
            }
            // A delta of -1 takes a separate path: it reads the sender's own AudioSource directly
            // and skips PreloadResource and the AudioManager lookup.
            if (delta == -1)
            {
                if (curSectionTime < audioDataItem.StartTime)
                {
                    return true;
                }
                m_strRandomAudio = GetRandomAudio();
                m_AudioSource = curGameObj.GetComponent<AudioSource>();
                AudioResManager.Instance.PlaySound(m_strRandomAudio, m_AudioSource, true);
                return false;
            }
            // The source is resolved before the StartTime check, so it is ready on the first
            // ordinary tick even if the clip starts later.
            if (!m_IsResourcePreloaded)
            {
                PreloadResource(curGameObj, instance);
            }
            if (curSectionTime < audioDataItem.StartTime)
            {
                return true;
            }
            // Plays on whichever source PreloadResource resolved, which may be a named source
            // registered in the skill instance's AudioManager rather than the sender's own.
            m_strRandomAudio = GetRandomAudio();
            AudioResManager.Instance.PlaySound(m_strRandomAudio, m_AudioSource, true);
            return false;
        }
        /// <summary>
        /// Resolves m_AudioSource. One AudioManager is stored in the skill instance's CustomDatas
        /// so triggers of the same instance share it. The sender's AudioSource is registered as
        /// "default" only when the manager is created here. If the named lookup fails or there is
        /// no instance, it falls back to the sender's own AudioSource.
        /// </summary>
        private void PreloadResource(GameObject obj, SkillInstance instance)
        {
            // The flag is set first, so this runs once even if no source is found.
            m_IsResourcePreloaded = true;
            if (instance != null)
            {
                AudioManager audioManager = instance.CustomDatas.GetData<AudioManager>();
                if (audioManager == null)
                {
                    audioManager = new AudioManager();
                    instance.CustomDatas.AddData(audioManager);
                    audioManager.AddAudioSource(DefaultAudioName, obj.GetComponent<AudioSource>());
                }
                m_AudioSource = audioManager.GetAudioSource(mAE_AudioDataItem.AudioSourceName);
            }
            if (m_AudioSource == null)
            {
                m_AudioSource = obj.GetComponent<AudioSource>();
            }
        }
        
        /// <summary>
        /// Next(0, n) yields 0 to n-1; with three clip names the index is 0, 1 or 2. With an empty
        /// group Next(0, 0) returns 0, the bounds check fails and string.Empty is returned.
        /// </summary>
        private string GetRandomAudio()
        {
            int index = m_Random.Next(0, mAE_AudioDataItem.Mp3Group.Length);
            if (0 <= index && index < mAE_AudioDataItem.Mp3Group.Length)
            {
                return mAE_AudioDataItem.Mp3Group[index];
            }
            return string.Empty;
        }

        /// <summary>
        /// Waits for the row's StartTime, then runs one detection pass and returns false. Each
        /// shape is cast from 50 units below its center straight up for 100 units, so targets up to
        /// about 50 units above or below the center are found whatever the ground height. In the
        /// Windows editor it also draws the shape for twice the hit window.
        /// </summary>
        private bool HitTriggerForEditor(object sender, SkillInstance instance, long delta, long curSectionTime, AE_HitDataItem hitDataItem){
             if (curSectionTime < hitDataItem.StartTime)
            {
                return true;
            }
            GameObject curGameObj = sender as GameObject;
            if (curGameObj != null)
            {
                RaycastHit[] relativeArr=new RaycastHit[0];

                HitRangeType hitRangeType = hitDataItem.HitRangeType;
                switch (hitRangeType)
                {
                    case HitRangeType.None:
                        break;
                    case HitRangeType.YuanXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            // Mask with one bit per layer. For example, if Player were layer 8 and
                            // Monster layer 9, the mask would be 256 | 512 = 768, so only
                            // colliders on those two layers are reported.
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            // Center is an offset in the sender's local space, so it turns and
                            // scales with the sender; Center (0, 0, 2) puts the sphere two units
                            // in front of it.
                            Vector3 c=curGameObj.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            relativeArr=Physics.SphereCastAll(c-Vector3.up*50,hitDataItem.BanJing,Vector3.up,100,layer);
                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                // The debug circle uses 80 points spaced 2π/80 radians (4.5°)
                                // apart, with sin for x and cos for z, so point 0 lies on +z from
                                // the center. The lines last 2 × (EndTime − StartTime) / 1000
                                // seconds; a 300 ms window shows for 0.6 s.
                                int circleCount=80;
                                Vector3[] drawCircle=new Vector3[circleCount];
                                float perStep=0;
                                for (int i=0;i<circleCount;i++){
                                    float x=Mathf.Sin(perStep)*hitDataItem.BanJing;
                                    float z=Mathf.Cos(perStep)*hitDataItem.BanJing;
                                    perStep+=2*Mathf.PI/(circleCount);
                                    drawCircle[i]=new Vector3(x+c.x,0+c.y,z+c.z);
                                }
                                for (int i = 0; i < drawCircle.Length; i++)
                                {
                                    if (i == drawCircle.Length - 1)
                                    {
                                        Debug.DrawLine(drawCircle[i], drawCircle[0], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);

                                    }
                                    else
                                    {
                                        Debug.DrawLine(drawCircle[i], drawCircle[i + 1], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                    }
                                }
                            }
                        }
                        break;
                    // Casts the same sphere as the branch above, then keeps only hits whose
                    // horizontal direction from the center lies within Degree of the sender's
                    // flattened forward. Vector3.Angle already returns 0 to 180, so Abs leaves it
                    // unchanged. With Degree 45, a target 30° off forward is kept and one at 60°
                    // is dropped.
                    case HitRangeType.ShanXing:
                        {
                            Vector3 forward = curGameObj.transform.forward;
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            Vector3 c=curGameObj.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            relativeArr=Physics.SphereCastAll(c-Vector3.up*50,hitDataItem.BanJing,Vector3.up,100,layer);
                            // Flattening forward and each look vector keeps height differences and
                            // the sender's tilt out of the angle test.
                            forward.y = 0;
                            List<RaycastHit> tempList=new List<RaycastHit>();
                            for (int i = 0; i < relativeArr.Length; ++i)
                            {
                                Transform goTemp = relativeArr[i].transform;
                                Vector3 lookVectorTemp = goTemp.position - c;
                                lookVectorTemp.y = 0;
                                if (Mathf.Abs(Vector3.Angle(lookVectorTemp, forward)) <= hitDataItem.Degree)
                                {
                                    tempList.Add(relativeArr[i]);
                                }
                            }
                            relativeArr=tempList.ToArray();
                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                int circleCount=80;
                                Vector3[] drawCircle=new Vector3[circleCount];
                                float perStep=0;
                                for (int i=0;i<circleCount;i++){
                                    float x=Mathf.Sin(perStep)*hitDataItem.BanJing;
                                    float z=Mathf.Cos(perStep)*hitDataItem.BanJing;
                                    perStep+=2*Mathf.PI/(circleCount);
                                    drawCircle[i]=new Vector3(x+c.x,0+c.y,z+c.z);
                                }
                                // Debug arc: circle points within Degree/2 of forward are
                                // collected in index order. point1 marks where the arc is entered
                                // after index 0 and point2 the last point before it is left. The
                                // drawing loop skips any segment joining point1 and point2 in
                                // either order, so the jump across the gap is not drawn and only
                                // the arc plus spokes remain.
                                var tempList1=new List<Vector3>();
                                var point1=c;
                                var point2=c;
                                bool isTempList1 = false;
                                for (int i = 0; i < drawCircle.Length; i++)
                                {
                                    Vector3 lookVectorTemp = drawCircle[i] - c;
                                    if (Mathf.Abs(Vector3.Angle(lookVectorTemp, forward)) <= hitDataItem.Degree/2f)
                                    {
                                        tempList1.Add(drawCircle[i]);
                                        if (i!=0&&isTempList1==false)
                                        {
                                            point1=drawCircle[i];
                                        }
                                        isTempList1=true;
                                    }
                                    else
                                    {
                                        if (i!=0)
                                        {
                                            if (isTempList1==true)
                                            {
                                                point2=drawCircle[i-1];
                                            }
                                        }
                                        isTempList1=false;
                                    }
                                }
                                for (int i = 0; i < tempList1.Count; i++)
                                {
                                    if (i == tempList1.Count - 1)
                                    {
                                        if(tempList1[i]!=point1||tempList1[0]!=point2){
                                            if(tempList1[i]!=point2||tempList1[0]!=point1){
                                                Debug.DrawLine(tempList1[i], tempList1[0], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if(tempList1[i]!=point1||tempList1[i+1]!=point2){
                                            if(tempList1[i]!=point2||tempList1[i+1]!=point1){
                                                Debug.DrawLine(tempList1[i], tempList1[i + 1], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                            }
                                        }
                                    }

                                    // A spoke from every arc point to the center fills the sector
                                    // outline.
                                    Debug.DrawLine(tempList1[i], c, Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                }
                            }
                        }
                        break;
                    case HitRangeType.JuXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            Vector3 c=curGameObj.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            // The half-extents take Box[0] and Box[2] as width and depth, with a
                            // fixed half-height of 2, and the box turns with the sender. The debug
                            // rectangle uses Box[1], so it may not match the tested area.
                            relativeArr=Physics.BoxCastAll(c-Vector3.up*50,new Vector3(hitDataItem.Box[0]/2,2,hitDataItem.Box[2] / 2),Vector3.up,curGameObj.transform.rotation,100,layer);

                            // Debug rectangle corners are taken in the sender's local space and
                            // joined in order, with the last corner joined back to the first.
                            if (Application.platform == RuntimePlatform.WindowsEditor)
                            {
                                Vector3[] boxPoint=new Vector3[4];
                                Vector3 center=new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]);
                                boxPoint[0]=curGameObj.transform.TransformPoint(center+new Vector3(hitDataItem.Box[0] / 2, center.y, hitDataItem.Box[1] / 2));
                                boxPoint[1]=curGameObj.transform.TransformPoint(center+new Vector3(-hitDataItem.Box[0] / 2, center.y, hitDataItem.Box[1] / 2));
                                boxPoint[2]=curGameObj.transform.TransformPoint(center+new Vector3(-hitDataItem.Box[0] / 2, center.y, -hitDataItem.Box[1] / 2));
                                boxPoint[3]=curGameObj.transform.TransformPoint(center+new Vector3(hitDataItem.Box[0] / 2, center.y, -hitDataItem.Box[1] / 2));
                                for (int i = 0; i < boxPoint.Length; i++)
                                {
                                    if (i == boxPoint.Length - 1)
                                    {
                                        Debug.DrawLine(boxPoint[i], boxPoint[0], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);

                                    }
                                    else
                                    {
                                        Debug.DrawLine(boxPoint[i], boxPoint[i + 1], Color.red, 2 * (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                    }
                                }
                            }
                        }
                        break;
                    // Ignores Center and BanJing: the sphere has a fixed radius of 10 around the
                    // sender's own origin.
                    case HitRangeType.DanTi:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            Vector3 c=curGameObj.transform.TransformPoint(Vector3.zero);
                            relativeArr=Physics.SphereCastAll(c-Vector3.up*50,10,Vector3.up,100,layer);
                        }
                        break;
                }
                // The hit sound plays once per pass, on the AudioSource of the first element in
                // the cast result, even if that target later fails CheckTargetCanAttack. The other
                // targets get no sound.
                if(relativeArr!=null){
                    for(int i=0;i<relativeArr.Length;i++){
                        if (i == 0)
                        {
                            AudioSource targetAudioSource = relativeArr[i].transform.GetComponent<AudioSource>();
                            if (targetAudioSource != null)
                            {
                                targetAudioSource.playOnAwake = false;
                                targetAudioSource.volume = hitDataItem.Mp3Volume;
                                AudioResManager.Instance.PlaySound(hitDataItem.Mp3, targetAudioSource, true);
                            }
                        }

                        // Colliders that do not map to a character are skipped. The rest must pass
                        // CheckTargetCanAttack before BeHitEffect runs on them.
                        NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(relativeArr[i].transform.gameObject);
                        if (info != null && CheckTargetCanAttack(sender,info))
                        {
                            BeHitEffect(sender, relativeArr[i].transform.gameObject, hitDataItem, curSectionTime);
                        }
                    }
                }
            }
            // Every path past StartTime returns false, which makes each hit row fire exactly once.
            return false;
        }

        /// <summary>
        /// Overlap-query variant of HitTriggerForEditor: it tests volumes around the center instead
        /// of sweeping. It likewise waits for StartTime, then returns false after one pass. The
        /// DanTi case targets the skill instance's TargetId directly instead of querying space.
        /// </summary>
        private bool HitTrigger(object sender, SkillInstance instance, long delta, long curSectionTime, AE_HitDataItem hitDataItem)
        {
            if (curSectionTime < hitDataItem.StartTime)
            {
                return true;
            }
            GameObject curGameObj = sender as GameObject;
            if (curGameObj != null)
            {
                NKCharacterInfo characterInfo = WorldSystem.Instance.GetCharInfoByObj(curGameObj);
                Collider[] relativeArr=new Collider[0];
                HitRangeType hitRangeType = hitDataItem.HitRangeType;
                switch (hitRangeType)
                {
                    case HitRangeType.None:
                        break;
                    case HitRangeType.YuanXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            Vector3 c=curGameObj.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            // This capsule runs from 50 units above the center to 1 unit below it
                            // with radius BanJing. It is called without a layer mask, so colliders
                            // on any layer come back; the character lookup below drops those that
                            // are not characters.
                            relativeArr=Physics.OverlapCapsule(c+Vector3.up*50,c-Vector3.up,hitDataItem.BanJing);
                        }
                        break;
                    case HitRangeType.ShanXing:
                        {
                            Vector3 forward = curGameObj.transform.forward;
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            Vector3 c=curGameObj.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            // Same capsule as the branch above, then the same horizontal angle
                            // filter against Degree around the flattened forward.
                            relativeArr=Physics.OverlapCapsule(c+Vector3.up*50,c-Vector3.up,hitDataItem.BanJing);
                            forward.y = 0;
                            List<Collider> tempList=new List<Collider>();
                            for (int i = 0; i < relativeArr.Length; i++)
                            {
                                GameObject goTemp = relativeArr[i].gameObject;
                                Vector3 lookVectorTemp = goTemp.transform.position - c;
                                lookVectorTemp.y = 0;
                                if (Mathf.Abs(Vector3.Angle(lookVectorTemp, forward)) <= hitDataItem.Degree)
                                {
                                    tempList.Add(relativeArr[i]);
                                }
                            }
                            relativeArr=tempList.ToArray();
                        }
                        break;
                    case HitRangeType.JuXing:
                        {
                            NKSporePhysical.Instance.OnCheckClickGround();
                            int layer = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Monster"));
                            Vector3 c=curGameObj.transform.TransformPoint(new Vector3(hitDataItem.Center[0], hitDataItem.Center[1], hitDataItem.Center[2]));
                            // The box half-height is 100 and the box turns with the sender. Box[0]
                            // and Box[2] are halved for the x and z half-extents.
                            relativeArr=Physics.OverlapBox(c,new Vector3(hitDataItem.Box[0]/2,100,hitDataItem.Box[2] / 2),curGameObj.transform.rotation,layer);
                        }
                        break;
                    case HitRangeType.DanTi:
                        {
                            // The sound plays on the target even when CheckTargetCanAttack rejects
                            // it. relativeArr stays empty here, so the shared loop below does
                            // nothing for this case.
                            NKCharacterInfo info = WorldSystem.Instance.GetCharacterById(instance.TargetId);
                            if (info != null)
                            {
                                if (CheckTargetCanAttack(sender, info))
                                {
                                    BeHitEffect(sender, info.GameObj, hitDataItem, curSectionTime);
                                }
                                AudioSource targetAudioSource = info.GameObj.GetComponent<AudioSource>();
                                if (targetAudioSource != null)
                                {
                                    targetAudioSource.playOnAwake = false;
                                    targetAudioSource.volume = hitDataItem.Mp3Volume;
                                    AudioResManager.Instance.PlaySound(hitDataItem.Mp3, targetAudioSource, true);
                                }
                            }
                        }
                        break;
                }
                // As in the cast version, only the first collider's AudioSource plays the hit
                // sound, and each collider that maps to an attackable character receives
                // BeHitEffect.
                if(relativeArr!=null){
                    for(int i=0;i<relativeArr.Length;i++){
                        if (i == 0)
                        {
                            AudioSource targetAudioSource = relativeArr[i].GetComponent<AudioSource>();
                            if (targetAudioSource != null)
                            {
                                targetAudioSource.playOnAwake = false;
                                targetAudioSource.volume = hitDataItem.Mp3Volume;
                                AudioResManager.Instance.PlaySound(hitDataItem.Mp3, targetAudioSource, true);
                            }
                        }

                        NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(relativeArr[i].gameObject);
                        if (info != null && CheckTargetCanAttack(sender,info))
                        {
                            BeHitEffect(sender, info.GameObj, hitDataItem, curSectionTime);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies one hit to one target. NPCs, and coach roles in the WorldBossMini scene, get a
        /// rim flash or a replayed hurt pose, plus a hurt animation whose end is signalled by a
        /// timer. After that, any target gets one randomly picked hit-effect prefab from the pool,
        /// placed at or under the target.
        /// </summary>
        private void BeHitEffect(object sender , GameObject target,AE_HitDataItem hitDataItem, long curSectionTime) {
            GameObject senderGameObj = sender as GameObject;
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(target);
            
            if (info == null){return;}
            if (info.IsNpc || (info.CastRoleInfo()!=null && info.CastRoleInfo().RoleData!=null && info.CastRoleInfo().RoleData.IsCoach && GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.WorldBossMini))
            {
                bool beattack = false;
                // An NPC of type 401 that is currently skilling sets beattack. That skips the
                // replay timer and the hurt animation, but the rim flash still plays when the NPC
                // is not in the be-hit state.
                if (info.CastNpcInfo() != null && info.CastNpcInfo().NpcType == 401 && info.IsSkilling)
                {
                    beattack = true;
                }

                // Flash branch. TotalTime is the hit window in seconds; StartTime 100 and EndTime
                // 400 give 0.3. The row's rim color is used only when it has exactly four
                // components; otherwise the default flash plays.
                if (!info.IsBeHitState())
                {
                    CharBeHitEffect charBeHitEffect = target.GetComponent<CharBeHitEffect>();
                    if (charBeHitEffect != null)
                        {
                            charBeHitEffect.TotalTime = (hitDataItem.EndTime - hitDataItem.StartTime) / 1000f;
                            {
                                if (hitDataItem.HitRimColor != null && hitDataItem.HitRimColor.Length == 4)
                                {
                                    charBeHitEffect.PlayBeHitEffect(hitDataItem.HitRimColor[0],
                                                   hitDataItem.HitRimColor[1],
                                                   hitDataItem.HitRimColor[2],
                                                   hitDataItem.HitRimColor[3],
                                                   hitDataItem.HitRimPower);
                                }
                                else
                                {
                                    charBeHitEffect.PlayBeHitEffect();
                                }
                            }
                        }
                }
                else if (!beattack)
                {
                    // Target already in the be-hit state: a timer fires 10 times, spaced by the
                    // current frame time, and OnBehitTick replays the hurt pose on each tick. The
                    // timer name includes the target name and section time.
                    NKTimer startTimer = new NKTimer("BeHitEffectTimer" + target.name + curSectionTime);
                    startTimer.Times = 10;
                    startTimer.Interval = System.TimeSpan.FromSeconds(Time.deltaTime);
                    EffectSpecialTrigger.HitEffectEventArg hitEffectEventArg = new EffectSpecialTrigger.HitEffectEventArg();
                    hitEffectEventArg.target = target;
                    startTimer.Tick = OnBehitTick;
                    startTimer.Args = hitEffectEventArg;
                    startTimer.Start();
                }

                // The hurt clip restarts from time 0 on layer 0. NotifyGameAnimationStart is
                // paired with NotifyGameAnimationFinish, which OnBeHitState sends when the
                // single-shot timer fires after the hit window.
                if (!beattack)
                {
                    Animator targetAnimator = target.GetComponent<Animator>();
                    if (null != targetAnimator)
                    {
                        string strAnimationName = GameSystem.Instance.GetAnimationNameByType(target, Animation_Type.AT_Hurt0);
                        if (!string.IsNullOrEmpty(strAnimationName))
                        {
                            if (GameSystem.CheckHasAni(target, strAnimationName))
                            {
                                targetAnimator.Play(strAnimationName, 0, 0);
                                GameSystem.NotifyGameAnimationStart(target);
                                NKTimer startTimer = new NKTimer("BeHitStateTimer" + target.name + curSectionTime);
                                startTimer.Times = 1;
                                startTimer.Interval = System.TimeSpan.FromSeconds((hitDataItem.EndTime - hitDataItem.StartTime) / 1000f);
                                EffectSpecialTrigger.HitEffectEventArg hitEffectEventArg = new EffectSpecialTrigger.HitEffectEventArg();
                                hitEffectEventArg.target = target;
                                startTimer.Tick = OnBeHitState;
                                startTimer.Args = hitEffectEventArg;
                                startTimer.Start();
                            }
                        }
                    }
                }
            }
                // One effect prefab is picked at random. An empty _Effect array spawns no
                // effect.
                if (hitDataItem._Effect.Length == 0)
                {
                    return;
                }
                // Random.Range with ints excludes the upper bound, so any prefab index from 0 to
                // Length − 1 can be chosen.
                int randomNum = UnityEngine.Random.Range(0, hitDataItem._Effect.Length);
                // The pooled instance can be null when the prefab is not loaded yet. In that case
                // the else branch below registers LoadHitEffDoneCallBack to finish placement once
                // loading completes.
                GameObject effect = NKEffectLoadMgr.Instance.OnCreateEffectFromPool("HitEffect", hitDataItem._Effect[randomNum], hitDataItem.EffectRcycleTime, true, NKPoolObject.PoolHideType.disable,null) as GameObject;
                
                if (null!=effect)
                {
                    GameUtility.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("Player"));
                    // With no Parent set, the effect sits at the target's pivot facing away from
                    // the sender. It is then tied to the target's BeHitEffectRoot child: prefabs
                    // that IsLeaderHitEffect names are only moved to that root's position and stay
                    // unparented, and others are parented to it while keeping their world
                    // position.
                    if (String.IsNullOrEmpty(hitDataItem.Parent))
                        {
                        effect.transform.position = target.transform.position;
                        effect.transform.rotation = Quaternion.LookRotation(target.transform.position - senderGameObj.transform.position,Vector3.up);
                        
                        Transform eff_hur = TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(target.transform, "BeHitEffectRoot");
                        if (NKForeverCachMgr.Instance.IsLeaderHitEffect(effect.name))
                        {
                            effect.transform.position = eff_hur.transform.position;
                        }else{
                            effect.transform.parent=eff_hur;
                        }
                        }
                    else
                        {
                        // With a Parent name, the effect is attached to that child at zero local
                        // offset with a random roll from rotationArr. If no such child exists, no
                        // position is set.
                        Transform parent = TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(target.transform, hitDataItem.Parent);
                        NDKSporeMgr.Instance.ProfierEndSample();
                        if(null!=parent)
                            {
                                effect.transform.parent=parent;
                                effect.transform.localPosition=Vector3.zero;
                                int randomNum2 = UnityEngine.Random.Range(0, 4);
                                Quaternion rotation = Quaternion.Euler(rotationArr[randomNum2]);
                                effect.transform.localRotation = rotation;
                            }
                        }
                    // The effect is activated only after placement, so it appears in its final
                    // pose.
                    effect.SetActive(true);
                }
                else
                {
                    // The sender, target and hit row travel through the request's user fields, and
                    // LoadHitEffDoneCallBack reads them back from m_sysUser, m_sysUser1 and
                    // m_sysUser2.
                    NKEffectLoadMgr.Instance.OnRegistCallBack(hitDataItem._Effect[randomNum], LoadHitEffDoneCallBack, false, senderGameObj, target, hitDataItem);
                }

            
        }

        /// <summary>
        /// End of the hurt window. Sends NotifyGameAnimationFinish to match the start notice in
        /// BeHitEffect. The Unity null check also stops on a target destroyed in the meantime.
        /// </summary>
        private void OnBeHitState(object sender, EventArgs a)
        {
            NKTimer reStartTimer = sender as NKTimer;
            HitEffectEventArg hitEffectEventArg = a as HitEffectEventArg;
            if (null == hitEffectEventArg || hitEffectEventArg.target == null)
            {
                return;
            }
            GameObject target = hitEffectEventArg.target;
            GameSystem.NotifyGameAnimationFinish(target);
        }
        /// <summary>
        /// Runs on each of the 10 ticks scheduled for a target that was already in the be-hit
        /// state. While the target remains in that state, it replays the hurt clip from a later
        /// normalized time each tick. For example, CurrentTimes 3 with deltaTime 0.02 starts it at
        /// 0.02 × 3 × 2 = 0.12.
        /// </summary>
        private void OnBehitTick(object sender, EventArgs a)
        {
            NKTimer reStartTimer = sender as NKTimer;
            HitEffectEventArg hitEffectEventArg = a as HitEffectEventArg;
            if (null == hitEffectEventArg || hitEffectEventArg.target == null)
            {
                return;
            }
            GameObject target = hitEffectEventArg.target;
            NKCharacterInfo info = WorldSystem.Instance.GetCharInfoByObj(target);
            // Stops once the target has left the be-hit state or no longer maps to a character, so
            // the remaining ticks do nothing.
            if (info == null || !info.IsBeHitState())
            {
                return;
            }
            Animator targetAnimator = target.GetComponent<Animator>();
            if (null != targetAnimator)
            {
                string strAnimationName = GameSystem.Instance.GetAnimationNameByType(target, Animation_Type.AT_Hurt0);
                if (!string.IsNullOrEmpty(strAnimationName))
                {
                    if (GameSystem.CheckHasAni(target, strAnimationName))
                    {
                        targetAnimator.Play(strAnimationName, 0, Time.deltaTime*3*(reStartTimer.CurrentTimes-1));
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the sender may hit a target. Dead or null targets and non-GameObject
        /// senders are rejected. A pet is rejected if the sender owns it; otherwise it is judged by
        /// its owner's role. An NPC counts only if it is a combat NPC with a monster node whose
        /// Camp is not 1. Any other character is judged by its own role through PKModeManager.
        /// </summary>
        private bool CheckTargetCanAttack(object sender, TeldeRia.Client.GameObjects.NKCharacterInfo target)
        {
            if (target == null)
            {
                return false;
            }
            if (target.IsDead())
            {
                return false;
            }
            GameObject senderGameObj = sender as GameObject;
            if (senderGameObj == null)
            {
                return false;
            }

            NKCharacterInfo senderChar = WorldSystem.Instance.GetCharInfoByObj(senderGameObj);
            RoleInfo targetRole = null;
            if (target.IsPet)
            {
                if (senderChar != null && target.OwnerId == senderChar.Id)
                {
                    return false;
                }
                // An owner that cannot be found leaves targetRole null, so the pet is rejected at
                // the end.
                NKCharacterInfo ownerCharacter = WorldSystem.Instance.GetCharacterById(target.OwnerId);
                if (ownerCharacter != null)
                {
                    targetRole = ownerCharacter.CastRoleInfo();
                }
            }
            else if (target.IsNpc)
            {
                NpcInfo npcInfo = target.CastNpcInfo();
                if (npcInfo != null && npcInfo.IsCombatNpc())
                {
                    if (npcInfo.m_monsterNode != null)
                    {
                        // Camp 1 is the only rejected camp value; any other camp on a combat NPC's
                        // monster node is attackable.
                        if (npcInfo.m_monsterNode.Camp == 1)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    return false;
                }
                return false;
            }
            else
            {
                targetRole = target.CastRoleInfo();
            }
            // Players, and pets through their owner, reach this point; the PK mode manager makes
            // the final call.
            if (targetRole != null)
            {
                if (PKModeManager.Instance.CheckTargetCanAttack(targetRole))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Finishes the hit effect once its prefab has loaded asynchronously. It returns silently
        /// if the prefab, sender, target, hit row, pool or pooled object is missing. Placement
        /// repeats the BeHitEffect branches, so a change to one should be made in the other.
        /// </summary>
        private void LoadHitEffDoneCallBack(NKAssetBundleLoadRequest req)
        {

            GameObject prefab = req.m_loadObj as GameObject;
            if (prefab == null)
            {
                return;
            }
            GameObject senderGameObj = req.m_sysUser as GameObject;
            if (senderGameObj == null)
            {
                return;
            }
            GameObject target = req.m_sysUser1 as GameObject;
            if (target == null)
            {
                return;
            }
            AE_HitDataItem dataItem = req.m_sysUser2 as AE_HitDataItem;
            if (dataItem == null)
            {
                return;
            }

            // A "HitEffect" pool is created for the loaded path, with the arguments 5 and false.
            // An instance is then taken from it with the row's recycle time, which is the same
            // setup the synchronous path in BeHitEffect asks for.
            TeldeRiaObjectPoolMgr.Instance.CreatPool("HitEffect", req.m_path, 5, false);
            NKPoolObject pool = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("HitEffect", req.m_path, prefab, dataItem.EffectRcycleTime, true, NKPoolObject.PoolHideType.disable);
            if (pool == null)
            {
                return;
            }
            GameObject effect = pool.m_object;
            if (effect == null)
            {
                return;
            }

            GameUtility.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("Player"));
            // Same rules as BeHitEffect: either at the target's pivot facing away from the sender
            // and tied to BeHitEffectRoot, or attached to the named child with a random roll.
            if (String.IsNullOrEmpty(dataItem.Parent))
            {
                effect.transform.position = target.transform.position;
                effect.transform.rotation = Quaternion.LookRotation(target.transform.position - senderGameObj.transform.position, Vector3.up);
                Transform eff_hur = TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(target.transform, "BeHitEffectRoot");
                if (NKForeverCachMgr.Instance.IsLeaderHitEffect(effect.name))
                {
                    effect.transform.position = eff_hur.transform.position;
                }
                else
                {
                    effect.transform.parent = eff_hur;
                }
            }
            else
            {
                Transform parent = TeldeRia.Client.Kernel.GameSystem.FindChildRecursive(target.transform, dataItem.Parent);
                NDKSporeMgr.Instance.ProfierEndSample();
                if (null != parent)
                {
                    effect.transform.parent = parent;
                    effect.transform.localPosition = Vector3.zero;
                    int randomNum2 = UnityEngine.Random.Range(0, 4);
                    Quaternion rotation = Quaternion.Euler(rotationArr[randomNum2]);
                    effect.transform.localRotation = rotation;
                }
            }
            // Activated after placement, as in the synchronous path.
            effect.SetActive(true);
        }

        private void HighLightTrigger(object sender, SkillInstance instance, long delta, long curSectionTime, AE_HighLightDataItem highLightDataItem){
        }

        private void DissolutionTrigger(object sender, SkillInstance instance, long delta, long curSectionTime, AE_DissolutionDataItem dissolutionDataItem){
        }

        /// <summary>
        /// Moves the main camera for one shake row. The row ends when its scaled end time passes,
        /// for example StartTime 200, EndTime 700 and SpeedActor 1.5 give 200 + 500 × 1.5 = 950. It
        /// also ends when the sender or the local player is gone, or when they are more than 10
        /// units apart horizontally. Every exit path releases the camera if this trigger holds it.
        /// </summary>
        private bool ShakeCameraTrigger(object sender, SkillInstance instance, long delta, long curSectionTime, AE_ShakeCameraDataItemExtend shakeCameraDataItem)
        {
            if (curSectionTime < shakeCameraDataItem.shakeCameraDataItem.StartTime)
            {
                return true;
            }

            if (curSectionTime > (shakeCameraDataItem.shakeCameraDataItem.EndTime-shakeCameraDataItem.shakeCameraDataItem.StartTime)*mEffectSpecialDataItem.SpeedActor+ shakeCameraDataItem.shakeCameraDataItem.StartTime)
            {
                if (TriggerUtil.IsControledCamera(m_CameraControlId))
                {
                    TriggerUtil.ControlCamera(false);
                }

                return false;
            }

            GameObject target = sender as GameObject;
            if (target == null || WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.GameObj == null)
            {
                if (TriggerUtil.IsControledCamera(m_CameraControlId))
                {
                    TriggerUtil.ControlCamera(false);
                }

                return false;
            }
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
            {
                // The distance ignores height by comparing only x and z, so only shakes near the
                // local player move the camera.
                if(Vector2.Distance(new Vector2(WorldSystem.Instance.PlayerSelf.GameObj.transform.position.x,WorldSystem.Instance.PlayerSelf.GameObj.transform.position.z),
                                        new Vector2(target.transform.position.x,target.transform.position.z))>10f){
                    if (TriggerUtil.IsControledCamera(m_CameraControlId))
                    {
                        TriggerUtil.ControlCamera(false);
                    }

                    return false;
                }
            }
            
            GameObject user = WorldSystem.Instance.PlayerSelf.GameObj;
            // Init runs on the row's first active tick. It captures the camera origin and takes
            // camera control; a false return ends the row.
            if (!shakeCameraDataItem.isStart)
            {
                if (!Init((int)curSectionTime, shakeCameraDataItem))
                {
                    return false;
                }
            }

            // Without camera control, for example after a failed Init on an earlier row, the row
            // ends instead of writing to the camera.
            if (!TriggerUtil.IsControledCamera(m_CameraControlId))
            {
                return false;
            }

            // The shakers are driven in seconds of section time, the same unit Init started them
            // with.
            float time = curSectionTime/1000.0f;
            shakeCameraDataItem.m_XShakeInfo.Tick(time);
            shakeCameraDataItem.m_YShakeInfo.Tick(time);
            shakeCameraDataItem.m_ZShakeInfo.Tick(time);
            Vector3 nextCameraPos = new Vector3(shakeCameraDataItem.m_XShakeInfo.CurPos, shakeCameraDataItem.m_YShakeInfo.CurPos, shakeCameraDataItem.m_ZShakeInfo.CurPos);
            // Relative mode turns the shake offset into the local player's frame. The offset from
            // the origin is transformed by the player's transform, the player position is
            // subtracted, and the origin is added back. With unit scale and the player turned 90°
            // about y, an offset of (1, 0, 0) becomes (0, 0, −1).
            if (shakeCameraDataItem.shakeCameraDataItem._IsRelativeUser)
            {
                nextCameraPos -= m_CameraOriginPos;
                nextCameraPos = user.transform.TransformPoint(nextCameraPos);
                nextCameraPos -= user.transform.position;

                nextCameraPos = m_CameraOriginPos + nextCameraPos;
            }

            // Only the position is written, each tick; the camera rotation is left as it is.
            GameGlobal.MainCamera.transform.position = nextCameraPos;
            return true;
        }
        /// <summary>
        /// Changes the speed factor of _obj's EffectSpeedControl for one row. The factor is set on
        /// a tick whose time falls between StartTime and StartTime + delta; with StartTime 500 and
        /// delta 33, a tick at 500 to 533 sets it. After EndTime the factor goes back to 1 and the
        /// row is removed.
        /// </summary>
        private bool EffectSpeedTrigger(object sender, SkillInstance instance, long delta, long curSectionTime,AE_EffectSpeedDataItem effectSpeedDataItem){
            if (curSectionTime < effectSpeedDataItem.StartTime)
            {
                return true;
            }
            if (curSectionTime >= effectSpeedDataItem.StartTime && curSectionTime <= effectSpeedDataItem.StartTime+delta)
            {
                // The component is fetched or added here too, in case OnStart did not set it up.
                if (m_EffectSpeedControl == null)
                {
                    m_EffectSpeedControl = _obj.GetComponent<EffectSpeedControl>();
                }
                if (m_EffectSpeedControl == null)
                {
                    m_EffectSpeedControl = _obj.AddComponent<EffectSpeedControl>();
                }
                m_EffectSpeedControl.SetPlaySpeedFactor(effectSpeedDataItem.Speed);
            }
            if (curSectionTime > effectSpeedDataItem.EndTime)
            {
                if (m_EffectSpeedControl != null)
                {
                    // The factor is reset to 1, not to SpeedActor.
                    m_EffectSpeedControl.SetPlaySpeedFactor(1);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts one shake row. It returns false if any axis shaker is missing or camera control
        /// is refused. isStart is set before the control attempt, so a refused attempt is not
        /// retried for that row, which ShakeCameraTrigger then removes.
        /// </summary>
        private bool Init(int CurrentTime, AE_ShakeCameraDataItemExtend extend)
        {
            if (extend.m_XShakeInfo == null || extend.m_YShakeInfo == null || extend.m_ZShakeInfo == null)
            {
                return false;
            }
            extend.isStart = true;
            // The origin is read before control is taken, so the shake is centred on where the
            // camera was at that moment.
            m_CameraOriginPos = GameGlobal.MainCamera.transform.position;
            m_LastCameraFollowPos = m_CameraOriginPos;
            m_CameraControlId = TriggerUtil.ControlCamera(true);
            if (m_CameraControlId == TriggerUtil.CAMERA_CONTROL_FAILED)
            {
                return false;
            }
            float time = CurrentTime / 1000.0f;
            // Each axis shaker starts from its component of the origin at the current time in
            // seconds.
            extend.m_XShakeInfo.Init(m_CameraOriginPos.x, time);
            extend.m_YShakeInfo.Init(m_CameraOriginPos.y, time);
            extend.m_ZShakeInfo.Init(m_CameraOriginPos.z, time);
            m_CameraObject = TriggerUtil.GetCameraObj();
            return true;
        }
        /// <summary>
        /// Loads the config row by effectSpecialId, then its audio row and any hit and shake rows
        /// whose ids exist in their tables; unknown ids are skipped. HitId and ShakeCameraId may be
        /// null. Without a config row nothing is loaded and the EffectSpeedControl is not touched.
        /// </summary>
        private void OnStart()
        {
            if (DataTableManager.Get<Config_EffectSpecialDataItem>()._Dict.ContainsKey(effectSpecialId))
            {
                mEffectSpecialDataItem = DataTableManager.Get<Config_EffectSpecialDataItem>()._Dict[effectSpecialId];
            }
            if (mEffectSpecialDataItem != null)
            {
                if (DataTableManager.Get<Config_AE_AudioDataItem>()._Dict.ContainsKey(mEffectSpecialDataItem.AudioId))
                {
                    mAE_AudioDataItem = DataTableManager.Get<Config_AE_AudioDataItem>()._Dict[mEffectSpecialDataItem.AudioId];
                }
                if (mEffectSpecialDataItem.HitId != null)
                {
                    for (int i = 0; i < mEffectSpecialDataItem.HitId.Length; i++)
                    {
                        if (DataTableManager.Get<Config_AE_HitDataItem>()._Dict.ContainsKey(mEffectSpecialDataItem.HitId[i]))
                        {
                            mAE_HitDataItemList.Add(DataTableManager.Get<Config_AE_HitDataItem>()._Dict[mEffectSpecialDataItem.HitId[i]]);
                        }
                    }
                }
                if (mEffectSpecialDataItem.ShakeCameraId != null)
                {
                    for (int i = 0; i < mEffectSpecialDataItem.ShakeCameraId.Length; i++)
                    {
                        if ( DataTableManager.Get<Config_AE_ShakeCameraDataItem>()._Dict.ContainsKey(mEffectSpecialDataItem.ShakeCameraId[i]))
                        {
                            AE_ShakeCameraDataItemExtend extend = new AE_ShakeCameraDataItemExtend();
                            extend.shakeCameraDataItem = DataTableManager.Get<Config_AE_ShakeCameraDataItem>()._Dict[mEffectSpecialDataItem.ShakeCameraId[i]];
                            // Each axis takes index 0, 1 or 2 of the Amplitude, PerShakeTime,
                            // ShakeStartSpeed and AmplitudeDecayPercent arrays, so each array
                            // needs at least three entries. Times go from ms to seconds: StartTime
                            // 200 and EndTime 700 give a duration of 0.5 s.
                            extend.m_XShakeInfo = new AxisShaker((extend.shakeCameraDataItem.EndTime - extend.shakeCameraDataItem.StartTime) / 1000.0f,
                                                                 extend.shakeCameraDataItem.Amplitude[0],
                                                                 extend.shakeCameraDataItem.PerShakeTime[0] / 1000.0f,
                                                                 extend.shakeCameraDataItem.ShakeStartSpeed[0],
                                                                 extend.shakeCameraDataItem.AmplitudeDecayPercent[0]);
                            extend.m_YShakeInfo = new AxisShaker((extend.shakeCameraDataItem.EndTime - extend.shakeCameraDataItem.StartTime) / 1000.0f,
                                                                 extend.shakeCameraDataItem.Amplitude[1],
                                                                 extend.shakeCameraDataItem.PerShakeTime[1] / 1000.0f,
                                                                 extend.shakeCameraDataItem.ShakeStartSpeed[1],
                                                                 extend.shakeCameraDataItem.AmplitudeDecayPercent[1]);
                            extend.m_ZShakeInfo = new AxisShaker((extend.shakeCameraDataItem.EndTime - extend.shakeCameraDataItem.StartTime) / 1000.0f,
                                                                 extend.shakeCameraDataItem.Amplitude[2],
                                                                 extend.shakeCameraDataItem.PerShakeTime[2] / 1000.0f,
                                                                 extend.shakeCameraDataItem.ShakeStartSpeed[2],
                                                                 extend.shakeCameraDataItem.AmplitudeDecayPercent[2]);
                            mAE_ShakeCameraDataItemList.Add(extend);
                        }
                    }
                }
                if (m_EffectSpeedControl == null)
                {
                    m_EffectSpeedControl = _obj.GetComponent<EffectSpeedControl>();
                }
                if (m_EffectSpeedControl == null)
                {
                    m_EffectSpeedControl = _obj.AddComponent<EffectSpeedControl>();
                }
                // The effect playback speed is set to the same SpeedActor that Execute applies to
                // section time, so effects and row timing stay in step.
                m_EffectSpeedControl.SetPlaySpeedFactor(mEffectSpecialDataItem.SpeedActor);
            }
        }

        /// <summary>
        /// Reads the config id from the first script parameter with int.Parse, which throws
        /// FormatException on text that is not an integer. With no parameters the id keeps its
        /// current value.
        /// </summary>
        protected override void Load(ScriptableData.CallData callData)
        {
            int nParamNum = callData.GetParamNum();
            if (nParamNum > 0)
            {
                effectSpecialId = int.Parse(callData.GetParamId(0));
            }
        }

        protected override void Load(ScriptableData.FunctionData funcData)
        {

            // The function form only forwards its Call part; a function with no Call leaves the id
            // unchanged.
            ScriptableData.CallData callData = funcData.Call;
            if (callData != null)
            {
                Load(callData);
            }
        }
    }

}
