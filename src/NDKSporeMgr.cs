/*
 * Provides one per-frame entry point for several client managers, along with helpers for
 * background music, the leader's shadow, an effect id filter and footstep paths. Update runs one
 * group of managers at most every half second and the pool and loading managers on every call.
 * Music playback checks the CloseGameMusic setting both in PlayCurBGMusic and again in
 * PlayBgMusic.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using TeldeRia.Client;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Client.Kernel;

using TeldeRia.Util;
using TeldeRia.Common.Resource;

using TeldeRia.Client.GameObjects;

public class NDKSporeMgr
{
    #region 组成员变量
    /// <summary>
    /// RefreshLeaderShadow only tells Low apart from the other two levels.
    /// </summary>
    public enum SysSettingQuality
    {
        High = 0,
        Middle = 1,
        Low = 2,
    }
    public enum GCState
    {
        idle,
        waitGC,
    }
    public SysSettingQuality m_settingQuality = SysSettingQuality.High;
    public bool m_bUseClientFight = false;
    public bool m_bUseProfilerSample = false;
    public GameObject m_shadowPorject = null;
    public GameObject m_shadowCircle = null;
    public GameObject m_objLeader = null;
    public bool m_bDestroyPlayerSelf = false;

    //GC
    public GCState m_GCState = GCState.idle;
    #endregion

    #region 组成员方法
    private static NDKSporeMgr _instance = null;
    public static NDKSporeMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NDKSporeMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Starts at 0, so the first Update with Time.time above zero runs the throttled group at once.
    /// </summary>
    float nextUpdateTime;

    /// <summary>
    /// A call at Time.time 10.2 runs the group and sets the next time to 10.7, so calls up to 10.7
    /// run only the four managers below it.
    /// </summary>
    public void Update()
    {
        if (Time.time > nextUpdateTime)
        {
            nextUpdateTime = Time.time + 0.5f;
            NKPaintedAvatarMgr.Instance.Update();
            NDKRoleSpore.Instance.Update();
            NKMovieBossSpawn.Instance.Update();
            AIMonsterMachineMgr.Instance.Update();
            AIPetMachineMgr.Instance.Update();
            AIFollowNPCStateMachineMgr.Instance.Update();
            NKSporePhysical.Instance.Update();
        }
        
        TeldeRiaObjectPoolMgr.Instance.Update();
        NKEffectLoadMgr.Instance.Update();
        NKAssetBundleLoadMgr.Instance.Update();
        NKAssetResourceLoadMgr.Instance.Update();
    }

    /// <summary>
    /// Publishes the performance refresh event, then starts the map's music, then adds effect
    /// audios for the role's current map code.
    /// </summary>
    public void AddAudio()
    {
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(
           TeldeRia.Common.EvnetSystem.LogicEventName.EVE_RefreshPerformance,
           TeldeRia.Common.EvnetSystem.LogicEventName.GROUP_LOBBY);
        PlayCurBGMusic();
        AudioSourceLoader.Instance.AddEffectAudios(GameGlobal.Data.roleData.MapCode);
    }

    /// <summary>
    /// Does nothing when no role exists. It marks the background source as BG before choosing
    /// between stopping and playing the map's looping music.
    /// </summary>
    public void PlayCurBGMusic()
    {
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        GameGlobal.BackgroundAudio43D.IsBG = true; 
        if (GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            GameGlobal.BackgroundAudio43D.StopPlay();
        }
        else
        {
            PlayBgMusic(GameGlobal.GetMapMusicFileByCode(GameGlobal.Data.roleData.MapCode, false), true);
        }
    }

    /// <summary>
    /// Volume comes from PlayerPrefs "BGMVolume"; if that key was never saved, it is 1 (full).
    /// When music is closed, playback stops and path is ignored.
    /// </summary>
    public void PlayBgMusic(string path, bool isLoop, bool isForce = false)
    {
        if (GameGlobal.Data.SysSetting.CloseGameMusic)
        {
            GameGlobal.BackgroundAudio43D.StopPlay();
        }
        else
        {
            GameGlobal.BackgroundAudio43D.PlayAudio(path, isLoop, isForce, 0f, PlayerPrefs.GetFloat("BGMVolume", 1f));
        }
    }

    /// <summary>
    /// Leaves exactly one of the two shadow objects active, the circle on Low and the projector
    /// otherwise; it changes nothing unless both are assigned.
    /// </summary>
    public void RefreshLeaderShadow()
    {
        if (m_settingQuality == SysSettingQuality.Low)
        {
            if (m_shadowPorject != null && m_shadowCircle != null)
            {
                m_shadowPorject.SetActive(false);
                m_shadowCircle.SetActive(true);
            }
        }
        else
        {
            if (m_shadowPorject != null && m_shadowCircle != null)
            {
                m_shadowPorject.SetActive(true);
                m_shadowCircle.SetActive(false);
            }
        }
    }

    List<int> _lstOtherEffectNotAllShow = new List<int>();
    /// <summary>
    /// The id list is filled on the first call only, and later calls just test membership.
    /// </summary>
    public bool CheckEffectShowNotAll(int resID)
    {
        if (_lstOtherEffectNotAllShow.Count < 1)
        {
            _lstOtherEffectNotAllShow.Add(1105);
            _lstOtherEffectNotAllShow.Add(1108);
            _lstOtherEffectNotAllShow.Add(1011);
            _lstOtherEffectNotAllShow.Add(1117);
        }
        if (_lstOtherEffectNotAllShow.Contains(resID))
        {
            return true;
        }
        return false;
    }

    public void ProfierBeginSample(string txt)
    {
        if (m_bUseProfilerSample)
        {
            
        }
    }

    public void ProfierEndSample(string txt = null)
    {
        if (m_bUseProfilerSample)
        {
            
        }
    }

    /// <summary>
    /// Initializes both impact managers, the ImpactSystem one first.
    /// </summary>
    public void InitImpactSys()
    {
        ImpactSystem.ImpactLogicManager.Instance.Init();
        GameModule.Impact.GameImpactLogicManager.Instance.Init();
    }

    /// <summary>
    /// Sex 1 checks the female table and any other value the male one. It compares path values
    /// rather than keys, in a linear scan.
    /// </summary>
    public bool IsMyStep(string path, int mySex)
    {
        Dictionary<int, string> steps = _dicMaleFootStepUrl;
        if (mySex == 1)
        {
            steps = _dicFemaleFootStepUrl;
        }
        foreach (string step in steps.Values)
        {
            if (step == path)
            {
                return true;
            }
        }
        return false;
    }

    Dictionary<int, string> _dicMaleFootStepUrl = new Dictionary<int, string>();
    Dictionary<int, string> _dicFemaleFootStepUrl = new Dictionary<int, string>();

    /// <summary>
    /// Sex 0 gives the male table and every other value the female one, the reverse default of
    /// IsMyStep.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, string> GetMyStep(int sex)
    {
        if (sex == 0)
        {
            return _dicMaleFootStepUrl;
        }
        else
        {
            return _dicFemaleFootStepUrl;
        }
    }

    /// <summary>
    /// Despite the name, it returns the entry under key 1 on every call. The dictionary indexer
    /// throws KeyNotFoundException when that key is absent.
    /// </summary>
    public string GetRandomFootStepSoundUrl(int sex)
    {
        Dictionary<int, string> randomSounds = AudioResManager.Instance.GetTargetFootSteps(
            sex 
            );

        return randomSounds[1];
    }
    #endregion
}
