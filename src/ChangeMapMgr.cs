/*
 * Checks whether the player may leave the current map and, if so, starts the timed transfer. Each
 * public entry point wraps its server request in an action and hands it to ChangeMap, except the
 * one-argument ChangeOtherLine, which publishes its own short progress bar. ChangeMap runs the
 * CantChangeMap checks, then builds a progress bar parameter holding the target map code, the
 * request action and a sprite conversion action. That parameter is published through
 * startChangeMap, either at once or after the player confirms leaving a copy. The path reads and
 * writes shared global flags: m_IsChangingMap, the follow-leader settings and SyncRoadAutoFinding.
 */
using System;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using GameModule.Skill;
using TeldeRia.Client.Main.UISystem;

/// <summary>
/// Brief:地图跳转管理器，所有地图先走这里
/// </summary>
public class ChangeMapMgr
{
    /// <summary>
    /// Created on the first read of Share and kept for the life of the process; the getter does no
    /// locking.
    /// </summary>
    static ChangeMapMgr share;

    public static ChangeMapMgr Share
    {
        get
        {
            if (share == null)
                share = new ChangeMapMgr();

            return share;
        }
    }

    /// <summary>
    /// Private, so the Share property is the only way to get an instance.
    /// </summary>
    private ChangeMapMgr()
    {
    }

    bool isInit;
    /// <summary>
    /// ChangeMap calls this on every transfer; only the first call changes isInit, and later calls
    /// do nothing.
    /// </summary>
    private void checkInit()
    {
        if (!isInit)
        {
            isInit = true;
        }
    }

    public static class _MapType
    {
        public const int NORMAL_MAP = 0;
    }

    /// <summary>
    /// Unless the player is following a leader, a running progress bar must be stopped first, and
    /// the call gives up if TryStopBarTask returns false. IsSoulBtn goes both to the request and to
    /// ChangeMap, so a nonzero value lets a role that has lost its soul pass the soul check in
    /// CantChangeMap.
    /// </summary>
    public void ChangeMapNormal(int mapCode, int IsSoulBtn = 0)
    {
        if (!GameGlobalData.AutoFindRoadSetting.IsFollowLeader && MainGame.currentMainGame.ProgressBar != null)
        {
            if(MainGame.currentMainGame.ProgressBar.TryStopBarTask() == false)
            {
                return;
            }
        }

        Action action = () => {
            GameNetworkManager.Request_GotToMap(mapCode, IsSoulBtn);
        };
        ChangeMap(mapCode, action, null, IsSoulBtn);
    }

    /// <summary>
    /// Stops a running progress bar the same way, but with no follow-leader exception. The request
    /// does not carry mapCode, which is used only for the checks and the progress bar.
    /// </summary>
    public void ChangeMapToFuben(int mapCode)
    {
        if(MainGame.currentMainGame.ProgressBar != null)
        {
            if(MainGame.currentMainGame.ProgressBar.TryStopBarTask() == false)
            {
                return;
            }
        }

        Action action = () => {
            GameNetworkManager.Request_FollowToFuBen();
        };

        ChangeMap(mapCode, action, null);
    }

    /// <summary>
    /// Uses the role's Faction value as the map code for the checks and the progress bar.
    /// </summary>
    public void ChangeMapInFollow()
    {
        Action action = () => {
            GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
        };
        ChangeMap(GameGlobal.Data.roleData.Faction, action);
    }

    /// <summary>
    /// Passes -1 as the map code, so the checks and the bar see -1; fbId reaches only the request.
    /// </summary>
    public void ChangeMapJoinCopy(int fbId)
    {
        Action action = () => {
            GameNetworkManager.RequireToEnterCopy(fbId);
        };

        ChangeMap(-1, action);
    }

    /// <summary>
    /// As written this returns true in every case.
    /// </summary>
    public bool GetCanRideHorse()
    {
        bool ret = true;

        RoleInfo mainRole = WorldSystem.Instance.GetRoleInfo(GameGlobal.Data.RoleID);

        return ret;
    }
    /// <summary>
    /// Returns early when the current scene is a guild scene whose id already equals targetGuild.
    /// The request sends the role's Faction, so targetGuild is used only for this guard and for
    /// ChangeMap.
    /// </summary>
    public void ChangeMapToGuild(int targetGuild)
    {
        if(GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.GuildSence && FubenSystemUIView.guildId > 0 && FubenSystemUIView.guildId == targetGuild)
        {
            NKDebugTool.Log("Current map is same as target map!");
            return;
        }

        Action action = () =>
        {
            GameNetworkManager.S_GuildSenceChange(GameGlobal.Data.roleData.Faction, 1);
        };
        ChangeMap(targetGuild, action);
    }
    /// <summary>
    /// Uses the same already-there guard as ChangeMapToGuild, but the request is the spy request
    /// for taskId.
    /// </summary>
    public void ChangeMapToOtherGuild(int targetGuild,int taskId)
    {
        if (GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.GuildSence && FubenSystemUIView.guildId > 0 && FubenSystemUIView.guildId == targetGuild)
        {
            NKDebugTool.Log("Current map is same as target map!");
            return;
        }
        Action action = () =>
        {
            GameNetworkManager.Sprite_SpyOtherGuild(taskId);
        };
        ChangeMap(targetGuild, action);
    }
    //communicate with server
    public void ChangeOtherLine(int targetLine)
    {
        GlobalMethod.StartAutoFight(false);
        Action gotoTargetRequest = () => {
            GameNetworkManager.Request_ChangeLine(targetLine);
        };

        MainUI_ProgressBar.Par par = new MainUI_ProgressBar.Par()
        {
            type = MainUI_ProgressBar.BarType.ChangeLine,
            timer = 1.5f,
            param1 = -1,
            param2 = null,
            param3 = gotoTargetRequest,
        };
        LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, par);
    }

    /// <summary>
    /// Unlike the one-argument overload, this goes through ChangeMap, so it gets the full checks
    /// and the 4 second bar. Auto fight is stopped only when the action runs. Because scnyAction is
    /// combined onto the delegate, it runs right after the line request whenever that delegate is
    /// invoked.
    /// </summary>
    public void ChangeOtherLine(int lineID,Action scnyAction)
    {
        Action gotoTargetRequest = () => {
            GlobalMethod.StartAutoFight(false);
            GameNetworkManager.Request_ChangeLine(lineID);
        };

        gotoTargetRequest += scnyAction;

        ChangeMap(GameGlobal.Data.roleData.Faction, gotoTargetRequest);
    }

    /// <summary>
    /// Returns true to block the transfer. The checks run in order and the first match wins. Most
    /// of them show a hint, and several send a follow-state notice whose flag names the reason. A
    /// role that does not exist is blocked silently.
    /// </summary>
    bool CantChangeMap(int mapCode, int IsSoulBtn)
    {
        if (GameGlobal.IsRoleExist() == false)
        {
            return true;
        }

        int myLevel = GameGlobal.Data.roleData.Level;
        // The newbie level, the newbie map and the YouMingJie map code are read from the system
        // parameter table on every call.
        int limitLevel = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["NewPlayerLevel"].Value);
        int backMapCode = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["NewPlayerMapCode"].Value);
        int youmingMapCode = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["YouMingJieMapCode"].Value);
        string mapName = GameGlobal.GetMapNameByCode(backMapCode);
        if (WorldSystem.Instance.PlayerSelf.IsBeHitState())
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI,
                GameGlobal.GetLang("硬直状态下不可进行传送"));
            return true;
        }
        // Blocks a move to the YouMingJie map unless nIsLoseSoul is 1.
        if (mapCode == youmingMapCode && GameGlobal.Data.roleData.nIsLoseSoul != 1)
        {
            HintMsgView.Hint( GameGlobal.GetLang("队长在冥土中不可跟随！"));
            TeamManager.NotifyServerFollowState(FollowedStateType.State_Default, FollowedStateFlag.SoulDead);
            return true;
        }
        // This transformation check is skipped when the destination is a DramaCopy scene.
        if(GameGlobal.GetMapSceneUIClass(mapCode) != SceneUIClasses.DramaCopy)
        {
            if (GameGlobal.Data.roleData.Transfiguration != null)
            {
                if (GameGlobal.Data.roleData.Transfiguration.ID == 6 ||
                    GameGlobal.Data.roleData.Transfiguration.ID == 4)//被抓、被虏未通过少侠无法离开
                {
                    HintMsgView.Hint(GameGlobal.GetLang("剧情变身状态下无法进行传送！"));
                    return true;
                }
            }
        }

        // A role with nIsLoseSoul equal to 1 may only move when IsSoulBtn is nonzero.
        if (GameGlobal.Data.roleData.nIsLoseSoul == 1 && IsSoulBtn == 0)
        {
            HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散状态下不允许此操作！"));
            TeamManager.NotifyServerFollowState(FollowedStateType.State_Default, FollowedStateFlag.OpMove);
            return true;
        }

        if(GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.JingJiChang)
        {
            HintMsgView.Hint(GameGlobal.GetLang("职业挑战不允许地图传送"));
            return true;
        }

        if(GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.jail && GameGlobal.Data.roleData.PKValue >= 300)
        {
            HintMsgView.Hint(GameGlobal.GetLang("PK值大于300不能离开！"));
            return true;
        }

        // Outside the jail, a PK value of 300 or more blocks only while following a leader, and it
        // sends a notice instead of showing a hint.
        if (GameGlobal.Data.roleData.PKValue >= 300 && GameGlobalData.IsToFollowLeader)
        {
            TeamManager.NotifyServerFollowState(FollowedStateType.State_Default, FollowedStateFlag.IsPKOrBaby);
            return true;
        }

        // Example: with a newbie level of 10, a level 8 role standing on the newbie map is
        // blocked, and the hint names that map.
        if (GameGlobal.Data.roleData.MapCode == backMapCode && myLevel < limitLevel)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang("等级达到{0}级时，才能离开{1}！"), limitLevel, GameGlobal.GetLang(mapName)));
            TeamManager.NotifyServerFollowState(FollowedStateType.State_Default, FollowedStateFlag.LowLevel);
            return true;
        }

        // This step does not block. Attacking stops only once all the earlier checks have passed
        // and no map change is already under way; the checks below then continue.
        if (GameGlobal.Data.AutoFightData.Fighting && !GameGlobal.m_IsChangingMap)
        {
            GameSkillSystem.Instance.StopAttack(true, true);
        }

        // This branch always blocks. When the destination is DramaCopy it blocks silently.
        // Otherwise it shows a hint and clears both follow-leader flags.
        if(GameGlobal.CanTransNewMapScene(mapCode) == false)
        {
            if(GameGlobal.GetMapSceneUIClass(mapCode) == SceneUIClasses.DramaCopy)
            {

            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("队长在特殊副本中，离开副本后会自动跟随"));
                GameGlobalData.IsToFollowLeader = false;
                GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
            }

            return true;
        }

        // A result of -1 means the map has no level requirement, so the move is allowed. Example:
        // with a minimum of 30, a level 25 role is blocked and stops following the leader, while a
        // level 30 role passes.
        int minLevel = GlobalMethod.GetMapMinLevel(mapCode);
        if (minLevel == -1)
        {
            return false;
        }
        if (GameGlobal.Data.roleData.Level >= minLevel)
        {
            return false;
        }

        HintMsgView.Hint(GameGlobal.GetLang("等级不足，无法传送"));
        GameGlobalData.IsToFollowLeader = false;
        GameGlobalData.AutoFindRoadSetting.IsFollowLeader = false;
        return true;
    }

    /// <summary>
    /// complete is not called here; it travels as param2 of the progress bar parameter. When the
    /// checks block, SyncRoadAutoFinding is cleared so automatic pathing stops with it.
    /// </summary>
    public void ChangeMap(int mapCode, Action complete, Action spriteMapConversion = null,int IsSoulBtn = 0)
    {
        if (CantChangeMap(mapCode, IsSoulBtn))
        {
            GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
            return;
        }

        // While the player is mounting, the full transfer data is stored on the player and the
        // next state becomes ChuanSong. The method still goes on to build and publish the bar
        // below.
        if (WorldSystem.Instance.PlayerSelf.CurrentState == RoleInfo.RoleState.ShangMa)
        {
            WorldSystem.Instance.PlayerSelf.NextState = RoleInfo.RoleState.ChuanSong;
            WorldSystem.Instance.PlayerSelf.ChangMapData = new ChangeMapData(mapCode, complete, spriteMapConversion, IsSoulBtn);
        }


        checkInit();

        GameGlobal.m_IsChangingMap = true;
        // When no conversion action is given, the default runs the sprite map conversion.
        if (spriteMapConversion == null)
        {
            spriteMapConversion = () => {
                NkSporeGCAnyc.Instance.SpriteMapConversion();
            };
        }

        LogicEvnetSystem.Publish("HideQuickEquip", "LoadGaming");

        // startMap records the map the player is leaving, and the bar runs for changeTime seconds.
        MainUI_ProgressBar.Par par = new MainUI_ProgressBar.Par()
        {
            type = MainUI_ProgressBar.BarType.ChangeMap,
            timer = changeTime,
            param1 = mapCode,
            param2 = complete,
            param3 = spriteMapConversion,
            startMap = GameGlobal.Data.roleData.MapCode,
        };

        //如果正在副本内，那么就直接提示确认信息，不需要寻路
        if (mapIsCopy() && !FubenSystemUIView.isFubenFinish)
        {

            string[] strs = new string[2];
            strs[0] = GameGlobal.GetLang("取消");
            strs[1] = GameGlobal.GetLang("确定");
            // Button index 2 confirms. Indices 1 and 4 both count as cancel, and any other index
            // does nothing.
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), strs, (index) =>
            {
                //取消
                if (index == 1 || index == 4)
                {
                    if (GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding)
                    {
                        GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
                    }
                }
                //确定
                else if (index == 2)
                {
                    startChangeMap(par);
                }
            }, "quit");
        }
        else if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) != SceneUIClasses.DramaCopy)
        {
            startChangeMap(par);
        }
    }

    /// <summary>
    /// A stateMaster value of 1 is answered with a master-invite request and then reset to 0. When
    /// FxPro is on, the bar is published only from the camera zoom callback.
    /// </summary>
    private void startChangeMap(MainUI_ProgressBar.Par par)
    {
        if (GameNetworkManager.stateMaster == 1)
        {
            GameNetworkManager.Request_FromMasterInvite(GameNetworkManager.stateMaster, 0);
            GameNetworkManager.stateMaster = 0;
        }
        GameGlobal.Data.isSelfControlAutoFight = true;
        WorldSystem.Instance.CancelAutoFight(0);
        if (NKFxproMgr.Instance.useFxPro)
        {
            NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, 1, true, true, () => {
                LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, par);
            });
        }
        else
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, par);
        }
    }

    /// <summary>
    /// Covers six copy classes and always checks the current scene.
    /// </summary>
    public bool mapIsCopy()
    {
        bool ret = false;
        SceneUIClasses mapType = GameGlobal.GetMapSceneUIClass(-1);
        ret = (mapType == SceneUIClasses.BaoTuCopy ||
            mapType == SceneUIClasses.NormalCopy ||
            mapType == SceneUIClasses.TreasrueMap ||
            mapType == SceneUIClasses.SimpleCopy ||
            mapType == SceneUIClasses.SoulCopy ||
            mapType == SceneUIClasses.YiTiaoLong);

        return ret;
    }

    /// <summary>
    /// Takes any scene class and accepts a wider set than the parameterless overload, including
    /// DramaCopy, FamilyBoss, GuildSence and jail.
    /// </summary>
    public bool mapIsCopy(SceneUIClasses mapType)
    {
        bool ret = false;
        ret = (mapType == SceneUIClasses.BaoTuCopy ||
            mapType == SceneUIClasses.NormalCopy ||
            mapType == SceneUIClasses.TreasrueMap ||
            mapType == SceneUIClasses.SimpleCopy ||
            mapType == SceneUIClasses.SoulCopy ||
            mapType == SceneUIClasses.YiTiaoLong ||
            mapType == SceneUIClasses.DramaCopy ||
            mapType == SceneUIClasses.FamilyBoss ||
            mapType == SceneUIClasses.SimpleCopy ||
            mapType == SceneUIClasses.GuildSence ||
            mapType == SceneUIClasses.jail);

        return ret;
    }

    //切换地图第一阶段读条完成，第二阶段加载地图
    bool _isChanging = false;
    public bool IsChanging
    {
        get { return _isChanging; }
    }

    /// <summary>
    /// Duration in seconds of the ChangeMap progress bar; the line change bar uses 1.5 seconds
    /// instead.
    /// </summary>
    float changeTime = 4.0f;

    /// <summary>
    /// This class only reads _isChanging; callers set it here.
    /// </summary>
    public void SetChangMapState(bool isChanging)
    {
        _isChanging = isChanging;
    }
    /// <summary>
    /// Clears _isChanging only when it is set; otherwise it returns without doing anything.
    /// </summary>
    public void PushAllDelay()
    {
        if (!_isChanging) return;
        _isChanging = false;
    }
}
