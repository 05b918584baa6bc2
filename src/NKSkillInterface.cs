/*
 * Plays skill visual effects and skill sounds that skill triggers request. If NKEffectLoadMgr
 * already reports a request for the asset path, the effect plays at once; otherwise a load
 * callback is registered, and the matching *DoneCallBack plays it when the load finishes. Each
 * effect is taken from a pool chosen by who cast it: the local player and that player's pets,
 * NPCs, or everyone else. It is then placed under a named child of the actor, optionally detached,
 * handed to the skill instance's EffectManager and kept in a shared list. That list limits how
 * many active effects non-player actors can add, and OnClear destroys everything in it.
 */
using System.Collections.Generic;
using UnityEngine;
using SkillSystem;
using GameModule.Skill.Trigers;
using TeldeRia.Common.Resource;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common;

public class NKSkillInterface
{
    /// <summary>
    /// Created lazily by Instance, so every caller shares one object and one runtime-effect list.
    /// </summary>
    static NKSkillInterface _instance;
    //同屏技能特效过多，卡顿
    const int _maxShowCount = 10;
    /// <summary>
    /// 场景中运行时加入的对象
    /// </summary>
    private List<GameObject> _lstRuntimeEffectObjs = new List<GameObject>();

    public NKSkillInterface()
    {
    }
    /// <summary>
    /// Creates the instance on first access and returns that same object on every later access.
    /// </summary>
    public static NKSkillInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NKSkillInterface();
            }
            return _instance;
        }
    }
    #region SkillEffect
    /// <summary>
    /// Load callback for StartSkillEffect: reads back the CharacterEffectTriger stored as the
    /// request's user object and passes its fields to the parameter-based onPlaySkillEffect.
    /// </summary>
    public void SkillEffectDoneCallBack(NKAssetBundleLoadRequest req)
    {
        CharacterEffectTriger triger = req.m_sysUser as CharacterEffectTriger;
        onPlaySkillEffect(triger.m_EffectPath, triger.m_actorId, triger.m_DeleteTime, triger.m_Pos, triger.m_Dir, triger.m_Scale, triger.m_skillInstance, triger.m_AttachPath, triger.m_IsAttach);
    }
    // 播放特效.........................
    public void StartSkillEffect(CharacterEffectTriger trigger, bool bUnload = true)
    {
        // In power saving mode nothing is loaded or shown. The animation-effect entry point below
        // has no such check.
        if(WorldSystem.Instance.PowerSavingMode)
        {
            return;
        }
        // A known request means the asset can be looked up now. Otherwise the trigger rides along
        // as the request's user object until SkillEffectDoneCallBack fires.
        if (NKEffectLoadMgr.Instance.IsHaveRequest(trigger.m_EffectPath))
        {
            onPlaySkillEffect(trigger.m_EffectPath, trigger.m_actorId, trigger.m_DeleteTime, trigger.m_Pos, trigger.m_Dir, trigger.m_Scale, trigger.m_skillInstance, trigger.m_AttachPath, trigger.m_IsAttach);
        }
        else
            NKEffectLoadMgr.Instance.OnRegistCallBack(trigger.m_EffectPath, SkillEffectDoneCallBack, bUnload,
                trigger, null, null, null, null, null, null, false);
    }

    #endregion
    #region skill animation effect
    public void SkillEffectDoneCallBack_AnimationEffect(NKAssetBundleLoadRequest req)
    {
        AnimationAndEffectTrigger.EffectTriggerData triger = req.m_sysUser as AnimationAndEffectTrigger.EffectTriggerData;
        onPlaySkillEffect(triger);
    }
    // 播放特效.........................
    public void StartSkillEffect_AnimationEffect(AnimationAndEffectTrigger.EffectTriggerData trigger, bool bUnload = true)
    {
        // A missing trigger or data item ends the call before any load is registered.
        if (trigger == null || trigger.effectDataItem == null)
            return;
        if (NKEffectLoadMgr.Instance.IsHaveRequest(trigger.effectDataItem.Path))
        {
            onPlaySkillEffect(trigger);
        }
        else
            NKEffectLoadMgr.Instance.OnRegistCallBack(trigger.effectDataItem.Path, SkillEffectDoneCallBack_AnimationEffect, bUnload,
                trigger, null, null, null, null, null, null, true);
    }

    /// <summary>
    /// Builds position, rotation and scale from the data item's three-element arrays, then follows
    /// the same steps as the other overload. It also applies an animation speed factor. For
    /// example, Rotation [0, 90, 0] becomes a 90 degree turn about Y, applied as a local rotation.
    /// </summary>
    void onPlaySkillEffect(AnimationAndEffectTrigger.EffectTriggerData trigger)
    {
        string res = trigger.effectDataItem.Path;
        int actor = trigger.actor;
        float timeToRecycle = trigger.effectDataItem.RecycleTime;
        Vector3 pos = new Vector3(trigger.effectDataItem.Position[0], trigger.effectDataItem.Position[1], trigger.effectDataItem.Position[2]);
        Quaternion dir = Quaternion.Euler(trigger.effectDataItem.Rotation[0], trigger.effectDataItem.Rotation[1],trigger.effectDataItem.Rotation[2]);
        Vector3 scale = new Vector3(trigger.effectDataItem.Scale[0], trigger.effectDataItem.Scale[1], trigger.effectDataItem.Scale[2]);
        SkillInstance instance = trigger.skillInstance;
        string AttachPath = trigger.effectDataItem.Parent;
        bool IsAttach = trigger.effectDataItem._IsAttach;

        
        // An actor with no scene object gets no effect.
        GameObject actorObj = GameSystem.Instance.GetGameObject(actor);
        if (null == actorObj)
            return;

        // Only the local player skips the on-screen cap. Pets, NPCs and other players are refused
        // once IsCanCreate reports too many active effects.
        if (actor != WorldSystem.Instance.PlayerSelfId && !IsCanCreate())
        {
            return;
        }

        // If the asset object is not available yet, the call ends without showing anything.
        UnityEngine.Object existObj = NKEffectLoadMgr.Instance.GetExistAssetObject(res);
        if (null != existObj)
        {
            GameObject effectObj = null;
            NKPoolObject poolObj = null;
            // Pool selection: the local player and the player's own pets use "LeaderSkill" with
            // the flag true. NPCs use "MonsterSkill" and everyone else uses "OtherSkill", both
            // with the flag false. A null pool object aborts the call.
            if (actor == WorldSystem.Instance.PlayerSelfId)
            {
                poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("LeaderSkill", res, timeToRecycle, true,
                    NKPoolObject.PoolHideType.disable);
                if (poolObj == null)
                    return;
                effectObj = poolObj.m_object;
            }
            else
            {
                NKCharacterInfo tmpInfo = WorldSystem.Instance.GetCharacterById(actor);
                tmpInfo = WorldSystem.Instance.GetCharacterById(actor);
                //主角的宠物
                if (tmpInfo.IsPet && tmpInfo.OwnerId == WorldSystem.Instance.PlayerSelfId)
                {
                    poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("LeaderSkill", res, timeToRecycle, true,
                        NKPoolObject.PoolHideType.disable);
                    if (poolObj == null)
                        return;
                    effectObj = poolObj.m_object;
                }
                else if (tmpInfo.IsNpc)//怪物
                {
                    poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("MonsterSkill", res, timeToRecycle, false,
                       NKPoolObject.PoolHideType.disable);
                    if (poolObj == null)
                        return;
                    effectObj = poolObj.m_object;
                }
                else//其他
                {
                    poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("OtherSkill", res, timeToRecycle, false,
                     NKPoolObject.PoolHideType.disable);
                    if (poolObj == null)
                        return;
                    effectObj = poolObj.m_object;
                }
            }


            if (null != effectObj)
            {
                //做了延时操作，所以特效显示在原点附近
                TriggerUtil.SetObjVisible(effectObj, true);
                //parent and  attached
                {

                    if (null == actorObj)
                        return;

                    // If AttachPath matches no child, the effect stays visible where the pool left
                    // it. It is not positioned and not given to an EffectManager, but it is still
                    // tracked in the list below.
                    Transform tran = GameSystem.FindChildRecursive(actorObj.transform, AttachPath);

                    if (null != tran)
                    {
                        // Parenting comes first so the position, rotation and scale are applied
                        // relative to the attach point.
                        effectObj.transform.parent = tran;
                        effectObj.transform.localPosition = pos;
                        effectObj.transform.localRotation = dir;
                        effectObj.transform.localScale = scale;
                        // Copies the attach point's layer onto the effect and all its children, so
                        // it renders on the same layer as the body part it sits on.
                        if (effectObj.layer != tran.gameObject.layer)
                        {
                            GameUtility.ReplaceLayerInChildren(effectObj, tran.gameObject.layer);
                        }
                        // Setting Unity's Transform.parent to null keeps the world transform. A
                        // non-attached effect therefore starts at the offset from the attach point
                        // but does not follow the actor afterwards.
                        if (!IsAttach)
                        {
                            effectObj.transform.parent = null;
                        }

                        if (instance != null)
                        {
                            // Each skill instance gets one EffectManager, created on first use and
                            // stored in its CustomDatas. Every effect spawned for that instance is
                            // added to it, and particle speed follows the instance's EffectScale.
                            EffectManager effectM = instance.CustomDatas.GetData<EffectManager>();
                            if (effectM == null)
                            {
                                effectM = new EffectManager();
                                instance.CustomDatas.AddData<EffectManager>(effectM);
                            }
                            effectM.AddEffect_PoolObj(poolObj);
                            effectM.SetParticleSpeed(instance.EffectScale);
                        }                     
                    }
                }

                // The Contains check keeps each object in the list only once, so an object that
                // the pool hands out again is not counted twice by IsCanCreate.
                if (!_lstRuntimeEffectObjs.Contains(effectObj))
                {
                    _lstRuntimeEffectObjs.Add(effectObj);
                }

                // The speed control component is added only if missing and then reused. Its factor
                // is reset on every play.
                if (trigger.mAnimationEffectDataItem != null)
                {
                    EffectSpeedControl effSpeed = null;
                    effSpeed = effectObj.GetComponent<EffectSpeedControl>();
                    if(effSpeed == null)
                        effSpeed = effectObj.AddComponent<EffectSpeedControl>();
                    effSpeed.SetPlaySpeedFactor(trigger.mAnimationEffectDataItem.SpeedActor);
                }
                
            }

        }
    }
    /// <summary>
    /// Same flow as the data-item overload, but it takes the values directly and applies no speed
    /// factor.
    /// </summary>
    void onPlaySkillEffect(string res, int actor, float timeToRecycle, Vector3 pos, Quaternion dir, Vector3 scale, SkillInstance instance, string AttachPath, bool IsAttach)
    {
        GameObject actorObj = GameSystem.Instance.GetGameObject(actor);
        if (null == actorObj)
            return;

        if (actor != WorldSystem.Instance.PlayerSelfId && !IsCanCreate())
        {
            return;
        }

        UnityEngine.Object existObj = NKEffectLoadMgr.Instance.GetExistAssetObject(res);
        if (null != existObj)
        {
            GameObject effectObj = null;
            NKPoolObject poolObj = null;
            if (actor == WorldSystem.Instance.PlayerSelfId)
            {
                poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("LeaderSkill", res, timeToRecycle, true,
                    NKPoolObject.PoolHideType.disable);
                if (poolObj == null)
                    return;
                effectObj = poolObj.m_object;
            }
            else
            {
                NKCharacterInfo tmpInfo = WorldSystem.Instance.GetCharacterById(actor);
                tmpInfo = WorldSystem.Instance.GetCharacterById(actor);
                //主角的宠物
                if (tmpInfo.IsPet && tmpInfo.OwnerId == WorldSystem.Instance.PlayerSelfId)
                {
                    poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("LeaderSkill", res, timeToRecycle, true,
                        NKPoolObject.PoolHideType.disable);
                    if (poolObj == null)
                        return;
                    effectObj = poolObj.m_object;
                }
                else if (tmpInfo.IsNpc)//怪物
                {
                    poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("MonsterSkill", res, timeToRecycle, false,
                       NKPoolObject.PoolHideType.disable);
                    if (poolObj == null)
                        return;
                    effectObj = poolObj.m_object;
                }
                else//其他
                {
                    poolObj = NKEffectLoadMgr.Instance.OnCreateEffectFromPool_GetPoolObj("OtherSkill", res, timeToRecycle, false,
                     NKPoolObject.PoolHideType.disable);
                    if (poolObj == null)
                        return;
                    effectObj = poolObj.m_object;
                }
            }


            if (null != effectObj)
            {
                //做了延时操作，所以特效显示在原点附近
                TriggerUtil.SetObjVisible(effectObj, true);
                //parent and  attached
                {

                    if (null == actorObj)
                        return;

                    Transform tran = GameSystem.FindChildRecursive(actorObj.transform, AttachPath);

                    if (null != tran)
                    {
                        effectObj.transform.parent = tran;
                        effectObj.transform.localPosition = pos;
                        effectObj.transform.localRotation = dir;
                        effectObj.transform.localScale = scale;
                        if (effectObj.layer != tran.gameObject.layer)
                        {
                            GameUtility.ReplaceLayerInChildren(effectObj, tran.gameObject.layer);
                        }
                        if (!IsAttach)
                        {
                            effectObj.transform.parent = null;
                        }

                        if (instance != null)
                        {
                            EffectManager effectM = instance.CustomDatas.GetData<EffectManager>();
                            if (effectM == null)
                            {
                                effectM = new EffectManager();
                                instance.CustomDatas.AddData<EffectManager>(effectM);
                            }
                            effectM.AddEffect_PoolObj(poolObj);
                            effectM.SetParticleSpeed(instance.EffectScale);
                        }
                    }
                }

                if (!_lstRuntimeEffectObjs.Contains(effectObj))
                {
                    _lstRuntimeEffectObjs.Add(effectObj);
                }

            }

        }
    }
    #endregion



    /// <summary>
    /// Does nothing if the trigger has no AudioSource or the clip asset is not available. A looping
    /// source has its clip replaced and restarted. A non-looping source uses PlayOneShot, so
    /// repeated sounds can overlap.
    /// </summary>
    void onPlayAudio(PlaySoundTriger trigger)
    {
        if (null != trigger.m_AudioSource)
        {
            UnityEngine.Object obj = NKEffectLoadMgr.Instance.GetExistAssetObject(trigger.m_strRandomAudio);
            if (null == obj)
                return;
            AudioClip clip = obj as AudioClip;
            if (trigger.m_AudioSource.loop)
            {
                trigger.m_AudioSource.clip = clip;
                trigger.m_AudioSource.Play();
            }
            else
                trigger.m_AudioSource.PlayOneShot(clip);
            // Volume is set on the source after playback starts, so it also affects other sounds
            // playing on that source.
            trigger.m_AudioSource.volume = trigger.m_volume;
        }
    }

    /// <summary>
    /// Clears the request's unload flag before playing the sound from the stored PlaySoundTriger.
    /// </summary>
    public void SkillSoundDoneCallBack(NKAssetBundleLoadRequest req)
    {
        PlaySoundTriger triggerData = req.m_sysUser as PlaySoundTriger;
        req.m_bUnLoadAssetBundle = false;
        onPlayAudio(triggerData);
    }
    // 播放音效
    public void StartSkillSound(PlaySoundTriger trigger)
    {
        if (NKEffectLoadMgr.Instance.IsHaveRequest(trigger.m_strRandomAudio))
        {
            onPlayAudio(trigger);
        }
        else
        {
            // Registered with the unload argument false. The trigger is stored as the request's
            // user object for SkillSoundDoneCallBack.
            NKEffectLoadMgr.Instance.OnRegistCallBack(trigger.m_strRandomAudio
                , this.SkillSoundDoneCallBack, false, trigger);
        }
    }


    /// <summary>
    /// Destroys every tracked effect object, including pooled ones, then empties the list. Unity
    /// ignores entries that are already destroyed.
    /// </summary>
    public void OnClear()
    {
        for (int i = 0; i < _lstRuntimeEffectObjs.Count; ++i )
        {
            Object.Destroy(_lstRuntimeEffectObjs[i]);
        }
        _lstRuntimeEffectObjs.Clear();
    }

    /// <summary>
    /// Counts the active entries and returns false as soon as the count passes _maxShowCount. With
    /// ten active entries it still returns true, so an eleventh can be added; once eleven are
    /// active it returns false.
    /// </summary>
    public bool IsCanCreate()
    {
        int cunt = 0;
        for (int i = 0; i < _lstRuntimeEffectObjs.Count; i++)
        {
            GameObject obj = _lstRuntimeEffectObjs[i];
            // Unity's null comparison also matches destroyed objects, so effects destroyed
            // elsewhere are dropped from the list here and are not counted.
            if (null == obj)
            {
                _lstRuntimeEffectObjs.Remove(obj);
                continue;
            }

            if (obj.activeSelf)
                cunt++;

            if (cunt > _maxShowCount)
            {
                return false;
            }
        }
        return true;
    }
}
