/*
 * Switches the main camera's post-processing (bloom) on and off for the whole client through one
 * shared instance. _isEnable is the master gate: SetScreenEffectEnable sets it, and
 * SetBloomByMapCode, SetBloomByID and OnShowBloom do nothing while it is false. When effects are
 * on, the current role's map code is looked up in the config table. Its SporeBloom value is an
 * index into the main game's profile arrays, with a separate array on Apple platforms.
 * LoadBloomBySetting turns the performance tier into bloom on or off, and OnCheckDeviceForBloom
 * turns effects off for matched device models and marks them as low-end in NKSporeMgr.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common;
using TeldeRia.Platform;

public class NKSporeBloom
{
    private GameObject _objLight;

    public enum BloomState
    {
        None,
        RoleSeclect,
        City,
        Wedding,
        ECType
    }

    /// <summary>
    /// Read by OnShowBloom, which does nothing while this is ECType, and by Update.
    /// </summary>
    private BloomState _bloomState = BloomState.None;

    /// <summary>
    /// Created on first access to Instance; every later access returns the same object.
    /// </summary>
    private static NKSporeBloom _instance = null;
    /// <summary>
    /// Master switch for every bloom path; it starts true, so effects are allowed until
    /// SetScreenEffectEnable(false) is called.
    /// </summary>
    private bool _isEnable = true;
    private bool _isBloom = true;
    private bool _isBloomAm = true;
    private bool _isDOF = true;

    /// <summary>
    /// When false, SetScreenEffectEnable stores false whatever argument it gets, so effects cannot
    /// be turned back on through it.
    /// </summary>
    public bool m_bUsed = true;

    public NKSporeBloom()
    {
    }

    public static NKSporeBloom Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NKSporeBloom();
            }
            return _instance;
        }
    }

    public void SetScreenEffectEnable(bool enable)
    {
        if (!m_bUsed)
            _isEnable = false;
        else
            _isEnable = enable;

        // Turning off disables the camera's PostProcessingBehaviour right away. Turning on does
        // not enable it here; SetBloomByMapCode does, and only when a role exists and its map has
        // a bloom entry.
        if (!_isEnable)
        {
            PostProcessingBehaviour pro = GameGlobal.MainCamera.gameObject.GetComponent<PostProcessingBehaviour>();
            if (pro != null)
            {
                pro.enabled = false;
            }
        }
        else if (GameGlobal.IsRoleExist())
        {
            SetBloomByMapCode(GameGlobal.Data.roleData.MapCode);
        }
    }

    public void ShowHUD(bool show)
    {
        // Looked up by scene path each call; if the object is missing or inactive, Find returns
        // null and nothing changes.
        GameObject objHud = GameObject.Find("UIRoot/UICamera/HUD");
        if (objHud != null)
        {
            objHud.SetActive(show);
        }
    }

    public void SetDOFEnable(bool bDOF, float FocalLengthMultiplier = 0.99f)
    {
    }

    public void SetBloomEnable(bool bEnable)
    {
        // Passing false only records the flag; the camera's post-processing is left as it is.
        _isBloom = bEnable;

        if (_isBloom && GameGlobal.IsRoleExist())
        {
            SetBloomByMapCode(GameGlobal.Data.roleData.MapCode);
        }
    }

    public bool IsBloom()
    {
        return _isBloom;
    }

    public void SetBloomAmEnable(bool bEnable)
    {
        _isBloomAm = bEnable;
    }

    public void OnCloseBloomAm()
    {
        if (!_isEnable)
            return;
    }

    public void OnCloseBloom()
    {
        PostProcessingBehaviour pro = GameGlobal.MainCamera.gameObject.GetComponent<PostProcessingBehaviour>();
        if (pro != null)
        {
            pro.enabled = false;
        }
    }

    public void OnShowBloom()
    {
        // Skipped while effects are off or while the state is ECType, so bloom stays hidden there.
        if (!_isEnable || _bloomState == BloomState.ECType)
            return;
        PostProcessingBehaviour pro = GameGlobal.MainCamera.gameObject.GetComponent<PostProcessingBehaviour>();
        if (pro != null)
        {
            pro.enabled = true;
        }
    }

    //开始角色界面特效
    public void OnStartRoleSelectAm()
    {
        if (!_isEnable)
            return;
    }

    public void OnStartRoleSelect()
    {
    }

    //开始进入变身
    public void OnStartAmCity()
    {
    }

    //开始进入婚礼
    public void OnStartWedding()
    {
    }

    //开始进入主城
    public void OnStartCity()
    {
    }

    public void OnstartECType()
    {
    }

    public void LoadBloomBySetting()
    {
        // HiUsage turns bloom on, ZhongUsage and LowUsage turn it off, and any other tier leaves
        // _isBloom unchanged.
        if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.HiUsage)
        {
            SetBloomEnable(true);
        }
        else if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.ZhongUsage)
        {
            SetBloomEnable(false);
        }
        else if (JalraNia.TeldeRiaEngine.TeldeRiaUtils.NKPerformanceControl.PerformanceType == JalraNia.TeldeRiaEngine.TeldeRiaUtils.PerformanceTypes.LowUsage)
        {
            SetBloomEnable(false);
        }
    }

    public void Update()
    {
        if (_bloomState == BloomState.City)
        {
            if (_objLight == null)
            {
            }
        }
        else if (_bloomState == BloomState.RoleSeclect)
        {
            if (_isDOF)
            {
            }
        }
    }

    //检测某些机型不开后处理效果
    public bool OnCheckDeviceForBloom()
    {
        // Plain substring checks, which are case-sensitive: for example "OPPO R9s" contains
        // "OPPO", "R" and "9", so effects are turned off and false is returned.
        if (SystemInfo.deviceModel.Contains("OPPO") && SystemInfo.deviceModel.Contains("R"))
        {
            if (SystemInfo.deviceModel.Contains("7") || SystemInfo.deviceModel.Contains("9"))
            {
                this.SetScreenEffectEnable(false);
                NKSporeMgr.Instance.m_bLowMobiles = true;
                return false;
            }
        }
        //VIVO X6s
        if (SystemInfo.deviceModel.Contains("VIVO") && SystemInfo.deviceModel.Contains("X") && SystemInfo.deviceModel.Contains("6"))
        {
            this.SetScreenEffectEnable(false);
            NKSporeMgr.Instance.m_bLowMobiles = true;
            return false;
        }
        // Unlike the two branches above, this one falls through, so the method still returns true
        // after turning effects off.
        if (SystemInfo.deviceModel.Contains("XIAOMI") && SystemInfo.deviceModel.Contains("4"))
        {
            this.SetScreenEffectEnable(false);
            NKSporeMgr.Instance.m_bLowMobiles = true;
        }
        return true;
    }

    /// <summary> 根据地图设置bloom效果 </summary>
    public void SetBloomByMapCode(int mapCode)
    {
        if (!_isEnable)
            return;

        SettingNode setting = null;
        // If the map code has no entry, or its SporeBloom is negative, nothing happens and the
        // profile already on the camera stays.
        if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(mapCode, out setting))
        {
            if (setting.SporeBloom >= 0)
            {
                SetBloomByID(setting.SporeBloom);
            }
        }
    }

    public void SetBloomByID(int ID)
    {
        if (!_isEnable)
            return;
        // Graphics levels below 2 never get a bloom profile.
        if (ShaderManager.level < 2) {
            return; 
        }
        
        PostProcessingBehaviour pro = GameGlobal.MainCamera.TryGetComponent<PostProcessingBehaviour>(true);
        if (pro != null)
        {
            // Apple platforms, both device and macOS, take their profile from MainCamPro_IOS and
            // all others from MainCamPro. ID must be a valid index into whichever array is used.
            if (PelvoNex.Platform == NKRuntimePlatform.IPhonePlayer
                || PelvoNex.Platform == NKRuntimePlatform.IPhoneSimulator
                || PelvoNex.Platform == NKRuntimePlatform.OSXEditor
                || PelvoNex.Platform == NKRuntimePlatform.OSXPlayer
                )
            {
                pro.profile = MainGame.currentMainGame.MainCamPro_IOS[ID];
            }
            else
            {
                pro.profile = MainGame.currentMainGame.MainCamPro[ID];
            }
            // Assigning a profile also switches the behaviour on, which is how
            // SetScreenEffectEnable(true) ends up enabling effects.
            pro.enabled = true;
        }
    }

    public bool IsEnable()
    {
        return _isEnable;
    }
}
