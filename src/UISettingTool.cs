/*
 * Answers questions that depend on player settings and applies some display settings. It reads
 * GameGlobal.Data.SysSetting fresh on every call and keeps no state of its own.
 */
using TeldeRiaBaseLogic = JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UnityEngine;
using TeldeRia.Common.Data;
using JalraNia.TeldeRiaEngine;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;

public class UISettingTool
{


    public void StartVibrate()
    {
        if (!GameGlobal.Data.SysSetting.CloseGameShake)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// Any reachability other than none or carrier data, meaning a local area network, is reported
    /// as WIFI.
    /// </summary>
    public NetConnectType GetNetConnectType()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return NetConnectType.NONET;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return NetConnectType.MOBILE;
        }
        else
        {
            return NetConnectType.WIFI;
        }
    }

    /// <summary>
    /// Team and Faction voice are on unless a Close flag is set, while World and Map voice are on
    /// only if an Open flag is set. Any other chat type returns false.
    /// </summary>
    public bool IsOpenType(TeldeRiaBaseLogic.ChatTypeIndexes ctype)
    {
        if (ctype == TeldeRiaBaseLogic.ChatTypeIndexes.Team)
        {
            if (!GameGlobal.Data.SysSetting.CloseTeamVoice)
            {
                return true;
            }
        }
        else if (ctype == TeldeRiaBaseLogic.ChatTypeIndexes.Faction)
        {
            if (!GameGlobal.Data.SysSetting.CloseGuildVoice)
            {
                return true;
            }
        }
        else if (ctype == TeldeRiaBaseLogic.ChatTypeIndexes.World)
        {
            if (GameGlobal.Data.SysSetting.OpenWorldVoice)
            {
                return true;
            }
        }
        else if (ctype == TeldeRiaBaseLogic.ChatTypeIndexes.Map)
        {
            if (GameGlobal.Data.SysSetting.OpenCurVoice)
            {
                return true;
            }
        }
        return false;
    }

    public  void SetNpcState()
    {
        NPCResManager.Instance.SetNpcState();
    }

    public void SetOtherPetState()
    {
        WorldSystem.Instance.RolePetMgr.SetOtherPetState();
    }

    /// <summary>
    /// Skips null entries and the player's own role. Each remaining role's GameObj must carry a
    /// RoleInfoDisplay.
    /// </summary>
    public void SetOtherEffectShow(bool show)
    {
        var lists = WorldSystem.Instance.RoleMgr.Roles;

        foreach (var v in lists)
        {
            RoleInfo role = v.Value;
            if (role == null || role.Id == WorldSystem.Instance.PlayerSelfId)
            {
                continue;
            }
            RoleInfoDisplay info = role.GameObj.GetComponent<RoleInfoDisplay>();
            info.SetEffectRootState(show);
        }
    }

}
