/*
 * Handles the server messages around starting play, changing maps and entering copies. Each
 * handler reads the string fields of a NetworkEventArgs by position. OnChangeMap does most of the
 * work. On success it records the new map and position and clears combat, target and pathing
 * state. It then either loads the scene through GameSceneNode.LoadScene or, for a forced change,
 * runs timers that end in DelayEnterDramaCopy, which finishes the setup and calls
 * TCPGameManager.StartPlayGame. GameGlobal.Data.WaitingForMapChange is shared state:
 * Response_GotToMap_Fuben sets it and ignores new requests while it is set, and a failed
 * OnChangeMap or DelayEnterDramaCopy clears it.
 */
using UnityEngine;
using System;
using TeldeRia.Network.EventSystem;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Resource;
using UIFramework.Core;
using UIFramework;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using System.Xml.Linq;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Client.ResManager;

using TeldeRia.Util;
using TeldeRia.Client.Network;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Client.Main.UISystem;


public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{
    #region 响应服务器消息

    /// <summary>
    /// 响应服务器消息—开始游戏
    /// </summary>


    public static void R_PlayGame(NetworkEventArgs e)
    {
        // The bubble manager is set up only on the first call, but it is cleared on every call, so
        // no bubbles from before this message remain.
        if (!SpeechBubbleManager.single.isinit) { SpeechBubbleManager.single.InitBubbleManage(); }
        SpeechBubbleManager.single.Clear();
        // With a TaskManager, task auto-pathing restarts with a 1f argument and TargetNpcID is
        // reset to -1. Without one, the selected target task is dropped only when a target NPC is
        // still set.
        if (TaskManager.shared != null)
        {
            TaskManager.shared.SyncStartTaskAutoFindRoad(1f);
            GameGlobal.Data.TargetNpcID = -1;
        }
        else if (GameGlobal.Data.TargetNpcID != -1)
        {
            GameGlobal.Data.selectTargetTask = null;
        }

        // For the listed copy-type scene classes the copy UI is left as it is. Every other class
        // publishes EVE_DisplayFuBenUI with false as its first argument.
        switch (GameGlobal.GetMapSceneUIClass(-1))
        {
            case SceneUIClasses.YiTiaoLong:
            case SceneUIClasses.NormalCopy:
            case SceneUIClasses.BaoTuCopy:
            case SceneUIClasses.TreasrueMap:
            case SceneUIClasses.SimpleCopy:
            case SceneUIClasses.DramaCopy:
            case SceneUIClasses.JingJiChang:
            case SceneUIClasses.SoulCopy:
                break;
            default:
                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, false, 0, false);
                break;
        }

        // The map UI is refreshed and the player's IsTrans flag is cleared after the copy UI
        // decision.
        UpdateSmallMapInfo();
        CancleTransAction();

        // Guild members are requested only when guild detail data exists but the member list has
        // not been filled yet.
        if (PlayerInfo.MyGuildMemberList == null && PlayerInfo.MyGuildDetailData != null)
        {
            RequestGuildMember(PlayerInfo.MyGuildDetailData.BHID);
        }
    }

    public static void CancleTransAction()
    {
        // Each link of the chain (player, player info, view, animation info) is checked for null,
        // so calling this with no player loaded does nothing.
        if (WorldSystem.Instance.PlayerSelf != null && GameSystem.Instance.PlayerSelfInfo != null)
        {
            if (WorldSystem.Instance.PlayerSelf.View != null && WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo != null)
            {
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTrans = false;
            }
        }
    }

    /// <summary>
    /// 更新小地图信息
    /// </summary>
    public static void UpdateSmallMapInfo()
    {

        // CurMapCode is copied to the radar map only when both role data and the radar map exist.
        // RefreshMapView is published in every case, so its listeners redraw even without a radar
        // map.
        if (GameGlobal.Data.roleData != null)
        {
            if (MainUI_RadarMap.shared != null) {
                MainUI_RadarMap.shared.CurMapCode = GameGlobal.Data.roleData.MapCode;
            }
        }
        LogicEvnetSystem.Publish("RefreshMapView", "mapview");
    }

    /// <summary>
    /// 响应服务器Command -- CMD_SPR_NOTIFYMSG
    /// </summary>
    public static void Response_NotifyMSG(NetworkEventArgs e)
    {
        // The wait indicator is hidden before validation, so it goes away even when the message is
        // rejected. Exactly four fields are required: type, result, message text and index.
        HintMsgView.HideNetWaiting();
        if (!GameGlobal.AssertException(e.fields.Length == 4, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, e.CmdID, e.fields)))
            return;

        int type = Convert.ToInt32(e.fields[0]);
        int result = Convert.ToInt32(e.fields[1]);
        string msg = e.fields[2];
        // An empty message is logged and dropped before the index field is parsed.
        if (string.IsNullOrEmpty(msg))
        {
            NKDebugTool.LogError("聊天数据为空");
            return;
        }
        int idx = Convert.ToInt32(e.fields[3]);
        // Type 11 shows a modal box with one confirm button. Any other type shows a transient
        // hint. In both cases the text goes through GetLang.
        if (type == 11)
        {
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang(msg), new string[] { "确定" });
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang(msg));
        }
    }


    public static void Response_StoryCopyMpaInfo(NetworkEventArgs e)
    {
        // Only sub-command 3 in fields[0] is handled; any other value does nothing.
        int nCmd = Convert.ToInt32(e.fields[0]);
        if (nCmd == 3)
        {
            // The countdown defaults to 10 when no second field is sent. For example, fields ["3"]
            // publish 10, and ["3","5"] publish 5.
            int time = 10;
            if (e.fields.Length > 1)
            {
                time = Convert.ToInt32(e.fields[1]);
            }

            LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, time);
            FubenSystemUIView.isFubenFinish = true;

            // The close-up camera is skipped when the current map code appears in the
            // comma-separated SlowcamerafubenID parameter. With the parameter "5,7" and MapCode 7
            // the method returns early. With MapCode 6 the loop ends and the close-up runs.
            if (GameGlobal.IsRoleExist())
            {
                // 新手特写
                var slowFubenIdString = DataTableManager.Get<ConfigSystemParams>().GetValueByName("SlowcamerafubenID");
                if (!string.IsNullOrEmpty(slowFubenIdString))
                {
                    var slowFubenIdsfubenMaps = NKConvert.String2IntArray(slowFubenIdString, ',');
                    if (slowFubenIdsfubenMaps != null && slowFubenIdsfubenMaps.Length > 0)
                    {
                        for (int i = 0; i < slowFubenIdsfubenMaps.Length; i++)
                        {
                            if (GameGlobal.Data.roleData.MapCode == slowFubenIdsfubenMaps[i])
                            {
                                return;
                            }
                        }
                    }
                }
            }
            // This runs when no role exists, when the parameter is empty, or when no listed code
            // matches.
            MainGame.currentMainGame.CameraControll.TeXieView(2, 0.15f);
        }


    }

    /// <summary>
    /// 获取物品id
    /// </summary>
    /// <param name="e"></param>
    public static void ResponseCMD_SPR_NOTIFYGETGOODSPACK(NetworkEventArgs e)
    {
        // The fields are map code, drop index and stone type. Only a drop pack already stored
        // under that index in dropPackOfDic is touched, and only stone type 1 plays its fly-back
        // animation. Unknown indexes are ignored.
        int mapcode = Convert.ToInt32(e.fields[0]);
        int index = Convert.ToInt32(e.fields[1]);
        int stonetype = Convert.ToInt32(e.fields[2]);
        if(GlobalMethod.dropPackOfDic.ContainsKey(index))
        {
            if (stonetype == 1)
                GlobalMethod.dropPackOfDic[index].SetFullBackAnimation();
        }

    }

    /// <summary>
    /// 进入地图副本
    /// </summary>
    /// <param name="e"></param>
    public static void Response_GotToMap_Fuben(NetworkEventArgs e)
    {
        // Both copy views are closed before the field check, so they close even if the message is
        // rejected.
        UISystem.Pop(UIFramework.UIType.TeamJoinFuBenView);
        UISystem.Pop(UIFramework.UIType.DailyFuBenView);

        LogSystem.Info("R->CMD_SPR_NOTIFYCHGMAP");
        // Six fields are required. fields[0] is not read here; fields 1 to 5 are map id, x, y,
        // direction and the copy flag.
        if (!GameGlobal.AssertException(e.fields.Length == 6, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
            return;
        int mapid = Convert.ToInt32(e.fields[1]);
        int posx = Convert.ToInt32(e.fields[2]);
        int posy = Convert.ToInt32(e.fields[3]);
        int direc = Convert.ToInt32(e.fields[4]);
        int isfuben = Convert.ToInt32(e.fields[5]);


        // The chat box reset is published before the latch check, so it also happens for a
        // repeated notification.
        LogicEvnetSystem.Publish("EVE_ResetChatBoxExpand", "MainUI_ChatBox");

        // WaitingForMapChange works as a latch: while it is set, further notifications return
        // here. In this file it is cleared by a failed OnChangeMap and by DelayEnterDramaCopy.
        if (GameGlobal.Data.WaitingForMapChange) return;
        GameGlobal.Data.WaitingForMapChange = true;
        // The sprite conversion starts only when SetChangeMapInfo accepts the new map data.
        if (NkSporeGCAnyc.Instance.SetChangeMapInfo(mapid, posx, posy, direc))
            SpriteMapConversion(-1, mapid, posx, posy, direc);
    }

    public static void OnChangeMap(NetworkEventArgs e)
    {
        // Field layout: [2] new map code, [3] and [4] position, [5] direction, [6] error code, [7]
        // force flag. Role data must exist, because the success path writes into it.
        if (!GameGlobal.IsRoleExist())
        {
            NKDebugTool.LogError("处理OnChangeMap时角色数据为空");
            return;
        }

        int errorCode = Convert.ToInt32(e.fields[6]);
        // While a scene change or scene load is in progress, a successful message is stored in
        // m_loadSceneAgainArgs, replacing any earlier stored one, and nothing else is done. A
        // failed one only shows the repeated-switch hint.
        if (GameSceneNode.Instance.bChangeSceneStart_ || WorldSystem.Instance._isSceneLoading)
        {
            if (errorCode >= 0)
            {
                int newSceneCode = Convert.ToInt32(e.fields[2]);
                GameSceneNode.Instance.m_loadSceneAgainArgs = e;
                return;
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("重复切换地图"));
                return;
            }
        }
        // Input, quick equip and progress bars are stopped before the success check, so they stop
        // on errors as well.
        JoyStickInput.EndInput();

        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowQuickEquip);
        LogicEvnetSystem.Publish(LogicEventType.StopBarImmediate);

        int newMapCode = Convert.ToInt32(e.fields[2]);
        SceneUIClasses SUC = GameGlobal.GetMapSceneUIClass(newMapCode);

        GameGlobal.m_IsChangingMap = false;
        GameGlobal.bInitGameState = false;
        // forceChange is true only when fields[7] is non-null and parses to 1.
        bool forceChange = e.fields[7] != null ? (Convert.ToInt32(e.fields[7]) == 1) : false;

        if (errorCode >= 0)
        {
            // Success path. Gathering bars, pathing, the branch-line timer and auto fight are all
            // stopped, and isSelfControlAutoFight is set to true.
            LogicEvnetSystem.Publish("stopSpecifiedBarTask", "MainUI_ProgressBar", MainUI_ProgressBar.BarType.Caiji);
            WorldSystem.Instance.StopAutoFindRoad(true);
            TeamManager.StopBranchLineTimer();
            WorldSystem.Instance.CancelAutoFight();
            GameGlobal.Data.isSelfControlAutoFight = true;

            // The old map code is kept before MapCode is overwritten, because the forced path
            // passes it on to LeaveFishDrama and DelayEnterDramaCopy.
            int oldMapCode = GameGlobal.Data.roleData.MapCode;
            GameGlobal.Data.roleData.MapCode = newMapCode;
            WorldSystem.Instance.ClearTargetCharInfo();
            WorldSystem.Instance.ClearHurtMonsterInfoBlood(null, true);
            WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood(-1, true);

            // 切换场景时先清空当前战斗列表
            if (MainUIView.Instance != null && MainUIView.Instance.IsEnjoying)
            {
                LogicEvnetSystem.Publish(LogicEventType.EVE_ShowDetailView, false);
            }

            GlobalMethod.isShowAnswerUIAtChangemap = false;

            //删除玩家特殊boss
            foreach (int id in SpecialBossManager.keyIdBuffer.Values)
            {
                WorldSystem.Instance.NpcMgr.RemoveNpc(id);
                GameSystem.DestroyGameObject(id);
            }
            SpecialBossManager.keyIdBuffer.Clear();

            // The player is moved at once only when the self player is not being destroyed and the
            // change is not forced. Positions arrive scaled by 1000, so 12500 becomes 12.5 units;
            // Y is set to 0. Role data keeps the raw integers.
            if (!NDKSporeMgr.Instance.m_bDestroyPlayerSelf && !forceChange)
                GameSystem.UpdateGameObjectLocalPosition(WorldSystem.Instance.PlayerSelfId, Convert.ToInt32(e.fields[3]) / 1000f, 0, Convert.ToInt32(e.fields[4]) / 1000f);

            GameGlobal.Data.roleData.PosX = Convert.ToInt32(e.fields[3]);
            GameGlobal.Data.roleData.PosY = Convert.ToInt32(e.fields[4]);
            GameGlobal.Data.roleData.RoleDirection = Convert.ToInt32(e.fields[5]);
            // When the tracked task is a dig action on a different map, auto-pathing is switched
            // off: the sync pathing flag is turned off in copy maps, and the ShanHeTu auto-find
            // flag is cleared.
            if (TaskManager.taskInfo != null && TaskManager.taskInfo.mapCode != newMapCode && TaskManager.taskInfo.actionType == ExtActionTypes.EXTACTION_DIG)
            {
                //副本进度同步，所以副本寻路不受影响
                if (ChangeMapMgr.Share.mapIsCopy())
                {
                    GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
                }

                if (DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind())
                    DataTableManager.Get<ConfigShanHeTu>().setShanhetuIsAutoFind(false);
            }
            if (MainGame.currentMainGame.ProgressBar != null)
                MainGame.currentMainGame.ProgressBar.ClearBarTask();

            // A forced change does not call LoadScene. Timers or an effect callback finish it
            // through DelayEnterDramaCopy, and the local copies keep the map codes and scene class
            // the closures capture.
            if (forceChange)
            {
                var oldMapCode2 = oldMapCode;
                var SUC2 = SUC;
                var CurMapCode2 = newMapCode;
                // A listed drama copy plays the full-screen effect only once, in Simplified
                // Chinese, with isPlayWenzi set inside the callback. After the effect, the drama
                // wave starts, and a 1 s timer clears isInDramer and enters the copy. In every
                // other case it enters immediately.
                if (SUC == SceneUIClasses.DramaCopy && MainGame.currentMainGame.delayEnterDaramCopy.Contains(newMapCode))
                {
                    if (!MainGame.currentMainGame.isPlayWenzi && GameGlobal.currentLanguage == "ChineseSimplified")
                    {


                        ScreenEffectManager.CreateEffectAndShutUI("specialeffect/pintu01_2.unity3d", 9.05f, () =>
                         {
                             MainGame.currentMainGame.isPlayWenzi = true;
                             NKSporeWave.Instance.StartDramaWave(false);
                             var timer2 = new NKTimer("StartDramaWave1");
                             timer2.Interval = TimeSpan.FromSeconds(1);
                             UIFramework.Core.UIManager.Instance.isInDramer = true;
                             timer2.Tick = delegate (object sender, EventArgs args)
                             {
                                 UIFramework.Core.UIManager.Instance.isInDramer = false;
                                 DelayEnterDramaCopy(SUC2, CurMapCode2, oldMapCode2);
                                 timer2.Dispose();
                                 timer2 = null;
                             };
                             timer2.Start();
                         }
                        );
                    }
                    else
                    {
                        DelayEnterDramaCopy(SUC2, CurMapCode2, oldMapCode2);
                    }

                }
                else
                {
                    // This branch also covers drama copies missing from delayEnterDaramCopy.
                    // LeaveFishDrama runs only when the target is not a drama copy. After 0.3 s
                    // the wave starts, flagged by whether the target is a drama copy. After 1 s
                    // isInDramer is cleared and DelayEnterDramaCopy runs. Each timer disposes
                    // itself in its tick.
                    if (SUC != SceneUIClasses.DramaCopy)
                        DramaCopyManager.Share.LeaveFishDrama(oldMapCode);

                    UIFramework.Core.UIManager.Instance.isInDramer = true;
                    var timer3 = new NKTimer("StartDramaWave3");
                    timer3.Interval = TimeSpan.FromSeconds(0.3);
                    timer3.Tick = delegate (object sender, EventArgs args)
                    {
                        NKSporeWave.Instance.StartDramaWave(SUC == SceneUIClasses.DramaCopy);
                        timer3.Dispose();
                        timer3 = null;
                    };
                    timer3.Start();

                    var timer = new NKTimer("StartDramaWave2");
                    timer.Interval = TimeSpan.FromSeconds(1);
                    timer.Tick = delegate (object sender, EventArgs args)
                    {
                        timer.Dispose();
                        timer = null;
                        UIFramework.Core.UIManager.Instance.isInDramer = false;
                        DelayEnterDramaCopy(SUC2, CurMapCode2, oldMapCode2);
                    };
                    timer.Start();
                }

                // For a non-drama target, the head-touch drama plays only when the main task is
                // one of the three listed IDs and performance is not LowUsage.
                if (SUC != SceneUIClasses.DramaCopy)
                {
                    //如果当前主线是井盖的话就需要播靖头摸一摸
                    var maintaskdata = TaskManager.GetTaskData(TaskClasses.Main);
                    if (maintaskdata != null)
                    {
                        if (maintaskdata.DoingTaskID == 1080 || maintaskdata.DoingTaskID == 1071 || maintaskdata.DoingTaskID == 1072)

                            if (NKPerformanceControl.PerformanceType != PerformanceTypes.LowUsage)
                            {
                                // The key joins occupation and sex, so occupation 2 with sex 1
                                // gives "21". JingtoumoveSex holds pipe-separated entries like
                                // "21,x,name". The first entry whose first part matches passes its
                                // third part to StartPlay, so a matching entry needs at least
                                // three parts.
                                var JM_sexString = string.Format("{0}{1}", GameGlobal.Data.roleData.Occupation, GameGlobal.Data.roleData.RoleSex);
                                var needPlayInfo = DataTableManager.Get<ConfigSystemParams>().GetValueByName("JingtoumoveSex").Split('|');

                                for (int i = 0; i < needPlayInfo.Length; i++)
                                {
                                    var valueInfo = needPlayInfo[i].Split(',');
                                    if (valueInfo[0] == JM_sexString)
                                    {
                                        DramaManager.Share.StartPlay(new ClientDrama(), true, DramaManager.Share.dramaCamera, valueInfo[2]);
                                        break;
                                    }
                                }

                            }
                    }
                }
            }
            else
                GameSceneNode.Instance.LoadScene(newMapCode, Convert.ToInt32(e.fields[3]), Convert.ToInt32(e.fields[4]), Convert.ToInt32(e.fields[5]));
            // This event and the effect reset run after both forced and normal loads.
            LogicEvnetSystem.Publish("ChangeSceen", "CopyToNormal");
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
            {
                NKFxproMgr.Instance.ResetAllEffect(WorldSystem.Instance.PlayerSelfId, WorldSystem.Instance.PlayerSelf.GameObj);
            }
            // 切换地图时隐藏NPC
            ClientEventMgr.Mgr.InitMapEvent();
        }
        else
        {
            // Failure path. Clearing the latch lets a new map-change request go through.
            GameGlobal.Data.WaitingForMapChange = false;

            // Each known error code maps to its own hint. FaceLimit shows nothing. Freeze, stun,
            // job challenge and lead-role limits also republish EVE_DisplayFuBenUI with true.
            // Unknown codes show the raw number.
            if (errorCode == (int)ErrorCode.CopyMap_Error_LevelLimit)
            {
                HintMsgView.Hint(GameGlobal.GetLang("角色转生次数不够，无法切换地图"));
            }
            else if (errorCode == (int)ErrorCode.CopyMap_Error_LevelLow)
            {
                HintMsgView.Hint(GameGlobal.GetLang("角色级别不够，无法切换地图"));
            }
            else if (errorCode == (int)ErrorCode.CopyMap_Error_FaceLimit)
            {
            }
            else if (errorCode == (int)ErrorCode.CopyMap_Error_freeze)
            {
                HintMsgView.Hint(GameGlobal.GetLang("冰冻状态不能传送"));
                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, -1, false);
            }
            else if (errorCode == (int)ErrorCode.CopyMap_Error_stun)
            {
                HintMsgView.Hint(GameGlobal.GetLang("眩晕状态不能传送"));
                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, -1, false);
            }
            else if (errorCode == (int)ErrorCode.CopyMap_Error_JobChallenge)
            {
                HintMsgView.Hint(GameGlobal.GetLang("职业挑战不允许传送"));
                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, -1, false);
            }
            else if (errorCode == (int)ErrorCode.CopyMap_Error_LeadRoleMapLimited)
            {
                // NewPlayerLevel and NewPlayerMapCode must both exist in the system parameters and
                // hold integers for this hint to be built.
                var levelLimited = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["NewPlayerLevel"].Value);
                var mapLimitedID = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["NewPlayerMapCode"].Value);
                var CurMapName = GameGlobal.GetMapNameByCode(mapLimitedID);
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("等级达到{0}级时，才能离开{1}！"), levelLimited, GameGlobal.GetLang(CurMapName)));
                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, -1, false);
            }
            else
            {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("切换地图时错误: {0}"), errorCode));
            }
        }
    }

    /// <summary>
    /// This finishes a forced map change after its delay and clears WaitingForMapChange. Drama
    /// copies set up the pelrovo resources and the past or image tips. Any other map tears down the
    /// image drops and effects and releases pelrovoMgr. TCPGameManager.StartPlayGame is always
    /// called last, once the NPC config is loaded.
    /// </summary>
    public static void DelayEnterDramaCopy(SceneUIClasses SUC, int CurMapCode, int oldMapCode)
    {

        CancleTransAction();

        if (GameGlobal.IsAutoFighting())
        {
            GlobalMethod.StartAutoFight(false);
        }
        // Teleport points are set up only for non-drama maps, while scene text collision and
        // background music are set up for all maps.
        if (SUC != SceneUIClasses.DramaCopy)
        {
            WorldSystem.Instance.CheckInitTeleport(CurMapCode);
        }
        SenceTextManager.Instance.InitSenceTextCollision(CurMapCode);
        NDKSporeMgr.Instance.PlayCurBGMusic();
        GameGlobal.bossBattleView = false;
        LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshBattleState);
        // The latch is cleared here, before resource setup, so a new map-change notification is
        // accepted from this point on.
        GameGlobal.Data.WaitingForMapChange = false;

        // Plane monsters and pets are removed whichever branch follows.
        PlanesMonsterManager.Instance.ClearMonster();

        WorldSystem.Instance.RolePetMgr.RemoveAllPets();

        string mapcodeintro = GameGlobal.GetSystemParamByName("HuiyiPelrovo");
        int mapcode = 0;
        if (!string.IsNullOrEmpty(mapcodeintro))
        {
            // HuiyiPelrovo must be an integer when it is present, or int.Parse throws. When it is
            // absent, mapcode stays 0, which selects the image tips below unless CurMapCode is 0.
            mapcode = int.Parse(mapcodeintro);
        }

        if (SUC == SceneUIClasses.DramaCopy)
        {
            // In a drama copy, the image flag is reset and a pelrovo resource manager is created
            // after sampling begins. The copy start info is then requested. The past image shows
            // only when the map equals HuiyiPelrovo; otherwise the image tips show.
            if (TaskManager.shared != null)
            {
                TaskManager.shared.isGoingToImage = false;
            }

            AssetbundleLoader.BeginSample();
            pelrovoMgr = TeldeRia.Common.Resource.PelrovoResManager.Create();

            S_GetFuBenBeginInfo();
            if (CurMapCode == mapcode)
            {
                MainUIView.Instance.ShowPastImg(true);
            }
            else
            {
                MainUIView.Instance.ShowImageTips(true);
            }
            var maintaskdata = TaskManager.GetTaskData(TaskClasses.Main);

            // Task IDs are compared as strings against pelrovoEnterID. On a match the task click
            // is published 1.5 s later.
            if (maintaskdata != null && MainGame.currentMainGame.pelrovoEnterID.Contains(maintaskdata.DoingTaskID.ToString()))
            {

                GlobalMethod.DelayAct(1.5f, () =>
                {
                    LogicEvnetSystem.Publish(LogicEventType.EVE_ClickTask, maintaskdata.DoingTaskID);
                  
                });
            }
        }
        else
        {
           
            // Outside drama copies, both image overlays are hidden. Drop objects are removed
            // (ignoring the limit) and effect objects destroyed before both lists are cleared. The
            // sampled resources are then released through pelrovoMgr, and the field is set to
            // null.
            MainUIView.Instance.ShowPastImg(false);
            MainUIView.Instance.ShowImageTips(false);
            for (int i = 0; i < WorldSystem.Instance.imageDropObjList.Count; i++)
            {
                GameGlobal.RemoveObject(WorldSystem.Instance.imageDropObjList[i], ignoreLimit: true);
            }
            for (int i = 0; i < WorldSystem.Instance.imageEffectObjList.Count; i++)
            {
                UnityEngine.Object.Destroy(WorldSystem.Instance.imageEffectObjList[i]);
            }
            WorldSystem.Instance.imageEffectObjList.Clear();
            WorldSystem.Instance.imageDropObjList.Clear();    
               
            AssetbundleLoader.CleanSample(pelrovoMgr);
            // The LeaderSkill pool is force-destroyed only when leaving map 2111 while low memory
            // is flagged.
            if (oldMapCode == 2111 && TeldeRia.Common.Data.GameGlobal.ISLowMemory)
                TeldeRiaObjectPoolMgr.Instance.DestroyPoolForce("LeaderSkill");
            pelrovoMgr = null;
            WorldSystem.Instance.enableMutiChangeMap = true;
        }

        // When the map has no npcs.xml settings, LoadMapConfig2 loads its config instead.
        // SceneLoadCompleted is set before StartPlayGame in both cases.
        string fileName = TeldeRiaServer.Tools.StringUtil.substitute("npcs.xml");
        XElement npcList = GameGlobal.GetGameMapSettingsXml(CurMapCode, fileName);
        if (npcList == null)
            WorldSystem.Instance.LoadMapConfig2(CurMapCode);

        WorldSystem.Instance.SceneLoadCompleted = true;
        NKDebugTool.LogError("---DelayEnterDramaCopy--------->StartPlayGame;");

        TCPGameManager.Instance.StartPlayGame();
        if (SUC == SceneUIClasses.DramaCopy)
        {

        }
        else
        {
            // After leaving for a non-drama map, a finished current task other than 1080 schedules
            // ChupelrovoTimer 0.6 s later, with Times set to 1.
            if (TaskManager.taskInfo != null)
            {
                TaskNode currTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(TaskManager.taskInfo.taskId);
                if (currTask != null)
                {
                    TaskState ss = TaskManager.GetTaskState(currTask);
                    if (ss == TaskState.Complete && TaskManager.taskInfo.taskId != 1080)
                    {
                        var chupelrovoTimer = new NKTimer("ChupelrovoTimer");
                        chupelrovoTimer.Times = 1;
                        chupelrovoTimer.Interval = TimeSpan.FromSeconds(0.6f);
                        chupelrovoTimer.Tick = ChupelrovoTimer;
                        chupelrovoTimer.Start();
                    }


                }
            }

        }


    }

    /// <summary>
    /// Starts main-task auto-pathing toward selectTargetTask's ID, but only when both the target
    /// task and TaskManager exist.
    /// </summary>
    static void ChupelrovoTimer(object sender, EventArgs a)
    {
        //切到非副本地图去请求任务寻路
        if (GameGlobal.Data.selectTargetTask != null && TaskManager.shared != null)
        {
            TaskManager.shared.StartTaskAutoFindRoad(TaskClasses.Main, GameGlobal.Data.selectTargetTask.ID);
        }
    }

    public static void EnterCopyReceive(NetworkEventArgs e)
    {
        HintMsgView.HideNetWaiting();

        // Field layout: [0] role id, [1] copy id, [2] result code, [3] a member name used by some
        // errors. Result 0 returns silently.
        var msgArrys = e.fields;
        int result = int.Parse(msgArrys[2]);
        if (result == 0)
        {
            return;
        }
        int roleId = int.Parse(msgArrys[0]);

        //返回值为1时其他队员跳转到相应副本进度
        if (result == 1)
        {
            // Result 1 applies to any role id. In a team with more than one member, the join view
            // opens for the daily copy found by id; a copy id not in DailyFBAll_Dic does nothing.
            if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles.Count > 1)
            {
                int fubenId = int.Parse(msgArrys[1]);
                DailyFuBenData dailyFuBenData = null;
                if (DataTableManager.Get<ConfigFuBen>().DailyFBAll_Dic.TryGetValue(fubenId, out dailyFuBenData))
                {
                    if (MainUIView.Instance != null && MainUIView.Instance.IsEnjoying)
                    {
                        LogicEvnetSystem.Publish(LogicEventType.EVE_ShowDetailView, false);
                    }
                    UISystem.Push(new TeamJoinFuBenContext(dailyFuBenData));
                }
            }
            return;
        }


        // Every other result is shown only to the role that sent the request.
        if (roleId != GameGlobal.Data.roleData.RoleID)
        {
            return;
        }

        // Codes 8 and 9 share one message box naming the member. Codes 11 and 111 name the member
        // in a hint. The default case shows the unhandled result number.
        switch (result)
        {
            case 2:     //2：未找到请求者
                {
                    HintMsgView.Hint(GameGlobal.GetLang("未找到请求者"));
                    break;
                }
            case 3://3：没有队伍信息
                {
                    HintMsgView.Hint(GameGlobal.GetLang("没有队伍信息"));
                    break;
                }
            case 4://4：只有队长才能进入副本哦
                {
                    HintMsgView.Hint(GameGlobal.GetLang("只有队长才能进入副本哦"));
                    break;
                }
            case 5://5：副本未找到
                {
                    HintMsgView.Hint(GameGlobal.GetLang("副本未找到"));
                    break;
                }
            case 7://7：队伍人数不足
                {
                    HintMsgView.Hint(GameGlobal.GetLang("队伍人数不足"));
                    break;
                }
            case 8://8：队伍某个成员未解锁该副本
            case 9://9：队伍成员中有玩家的剧情未推进
                {
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), string.Format(GameGlobal.GetLang("{0}尚未解锁该剧情，请解锁后再来"), msgArrys[3]), new string[] { "确定" });
                    break;
                }
            case 10://10：队伍中有成员还在副本中
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("请先完成或者退出当前副本"), msgArrys[3]));
                    break;
                }
            case 11://11：队伍中有成员不在附近
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("队员{0}不在附近，无法进入副本，请先召唤跟随"), msgArrys[3]));
                    break;
                }
            case 111://队伍中有成员在SpecialBody状态（魂飞魄散）
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("{0}处于魂飞魄散状态，无法进入"), msgArrys[3]));
                    break;
                }
            default:
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("未处理的错误消息号{0}"), result));
                    break;
                }
        }
    }
    #endregion
}
