/*
 * Handles map changes and exits from the game scene. LoadScene sorts the target map by its scene
 * class and starts one of three load paths. Each path sets bChangeSceneStart_, so Update keeps
 * copying WorldSystem's load percent and status into the loading view. When the load finishes, a
 * completion callback either replays a change-map request that was queued during loading, or
 * finishes setup and starts a coroutine. That coroutine waits for the player, then shows the main
 * UI and reports SceneLoaded. BackToLogin, BackQuickLogin and BackToRoleSelector tear down session
 * state through ResetInfo, and two of them finish in loadEmptyFirst. ShowExamNotify prompts for
 * exams and can schedule a one-shot timer that starts one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network.EventSystem;
using TeldeRia.Gameplay.Camera;
using TeldeRia.Util;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using UIFramework;
using UIFramework.Core;
using UnityEngine;

/// <summary>
/// The component lives on a GameObject kept through DontDestroyOnLoad, so its Update and coroutines
/// keep running while maps are swapped underneath it.
/// </summary>
public class GameSceneNode : MonoBehaviour
{
    /// <summary>
    /// Set to true by each loadScene* method. Cleared by the completion callbacks and by
    /// BackToLogin. While it is true, Update refreshes the loading view every frame.
    /// </summary>
    public bool bChangeSceneStart_ = false;
    /// <summary>
    /// Holds the map code last passed to a load path. The completion callbacks, the progress text
    /// and the first-in-map guide condition read it.
    /// </summary>
    private int currentMapcode = 0;
    private static GameSceneNode instance_;
    /// <summary>
    /// When this is non-null as a load finishes, the completion callbacks skip the rest of their
    /// setup, pass it to OnChangeMap and null it. The exit paths also null it so an old request is
    /// not replayed after logout.
    /// </summary>
    public NetworkEventArgs m_loadSceneAgainArgs = null;
    /// <summary>
    /// Reentry guard for BackToLogin. It is cleared when the login UI is already open, when the
    /// teardown throws, or after loadEmptyFirst pushes the login context.
    /// </summary>
    public static bool IsBackToLogin = false;
    /// <summary>
    /// Written by loadEmptyFirst: true on the role-selector path, false on the login path.
    /// </summary>
    public static bool IsLoginGameDir = false;
    private float _fMaxWaitTime = 3f;

    public static GameSceneNode Instance
    {
        get
        {
            // Created on first access only. Later reads return the same component.
            if (instance_ == null)
            {
                var go = new GameObject();
                go.name = "GameSceneNode";
                go.SetActive(true);
                instance_ = go.AddComponent<GameSceneNode>();
                DontDestroyOnLoad(go);
                go.AddComponent<NotUnloadObject>();
            }

            return instance_;
        }
    }

    /// <summary>
    /// Runs the per-scene resource clearing for audio, monsters and NPCs. The radar map is cleared
    /// only if its shared instance exists.
    /// </summary>
    private void ResClear()
    {
        AudioResManager.Instance.ClearWithScene();
        MonsterResManager.Instance.ClearWithScene();
        NPCResManager.Instance.CleanAll();

        if (null != MainUI_RadarMap.shared)
        {
            MainUI_RadarMap.shared.ClearLastScene();
        }
    }

    public void LoadScene(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir)
    {
        // Closes the map view first so it is not left open over the loading view.
        if (UISystem.IsUIOpen(UIType.MapView, true))
            UISystem.Pop(UIType.MapView, true);

        GameGlobal.NPCAudioSrc.StopPlay();
        UIPopupQueueManager.Instance.ClearRightPopup();
        GameGlobal.BackgroundAudio43D.StopPlay();
        LogicEvnetSystem.Publish("NpcShow", "Show");

        MainGame.PingTiemOutDelay = 10;
        ResClear();
        //后续ResClear方法里可以加任何你想加的清除方法 免得多处修改

        GlobalMethod.ResetMapPartInfo();

        NKSporeBloom.Instance.OnCloseBloom();
        NKRolesSpore.Instance.ChangeState(NKRolesSpore.RoleNpcSporeState.take);
        NDKRoleSpore.Instance.OnChangeState(NDKRoleSpore.NDKRoleSporeState.take);

        NKRolesSpore.Instance.OnClear();

        // Dispatch by scene class. Dungeon-like classes go through loadSceneCopy, which ends in
        // loadSceneCompletedForEnFuben. Guild and unlisted classes go through loadSceneCity.
        // NewBee and Drama copies use loadScene with loadSceneCompleted. Most copy branches also
        // request the dungeon begin info.
        SceneUIClasses kind = GameGlobal.GetMapSceneUIClass(mapCode);
        // Reset to false before the switch so that only the YiTiaoLong branch turns it back on.
        MonsterResManager.Instance.YTLUpdate(false);
        switch (kind)
        {
            case SceneUIClasses.NormalCopy:
            case SceneUIClasses.BaoTuCopy:
            case SceneUIClasses.TreasrueMap:
            case SceneUIClasses.WorldBoss:
            case SceneUIClasses.SimpleCopy:
            case SceneUIClasses.SoulCopy:
                {
                    loadSceneCopy(mapCode, PlayerSelfX, PlayerSelfY, dir);

                    GameNetworkManager.S_GetFuBenBeginInfo();
                    break;
                }
            case SceneUIClasses.AncientBattle:
            case SceneUIClasses.JingJiChang:
                {
                    loadSceneCopy(mapCode, PlayerSelfX, PlayerSelfY, dir);
                    break;
                }
            case SceneUIClasses.YiTiaoLong:
                {
                    MonsterResManager.Instance.YTLUpdate(true);

                    loadSceneCopy(mapCode, PlayerSelfX, PlayerSelfY, dir);
                    GameNetworkManager.S_GetFuBenBeginInfo();

                    // The setting holds '|'-separated "mapCode,text" entries, and only the first
                    // two are checked. For example, with "5,A|7,B" and mapCode 7, the first entry
                    // does not match and the second shows hint "B".
                    string TeamNoticeInfo = GameGlobal.GetSystemParamByName("TeamTranTaskSpecialNotice");
                    if (!string.IsNullOrEmpty(TeamNoticeInfo))
                    {
                        string[] tFirst = TeamNoticeInfo.Split('|');
                        if (tFirst.Length > 0)
                        {
                            if (mapCode == Convert.ToInt32(tFirst[0].Split(',')[0]))
                            {
                                HintMsgView.Hint(tFirst[0].Split(',')[1]);
                            }
                            // Reads tFirst[1] only when the setting holds a second entry.
                            if (tFirst.Length > 1 && mapCode == Convert.ToInt32(tFirst[1].Split(',')[0]))
                            {
                                HintMsgView.Hint(tFirst[1].Split(',')[1]);
                            }
                        }
                    }
                    break;
                }
            // Guild scenes pop ResultView and load through the city path, but still ask for
            // dungeon begin info.
            case SceneUIClasses.GuildSence:
                {
                    UISystem.Pop(UIType.ResultView, true);
                    loadSceneCity(mapCode, PlayerSelfX, PlayerSelfY, dir);

                    GameNetworkManager.S_GetFuBenBeginInfo();
                    break;
                }
            case SceneUIClasses.NewBeeFightCopy:
                {
                    loadScene(mapCode, PlayerSelfX, PlayerSelfY, dir, loadSceneCompleted);
                    break;
                }
            case SceneUIClasses.DramaCopy:
                {
                    loadScene(mapCode, PlayerSelfX, PlayerSelfY, dir, loadSceneCompleted);
                    GameNetworkManager.S_GetFuBenBeginInfo();
                    break;
                }
            default:
                loadSceneCity(mapCode, PlayerSelfX, PlayerSelfY, dir);
                break;
        }
        // Published for every scene class. The role-name event is sent only when PlayerSelf, its
        // GameObj and its RoleData are all non-null.
        LogicEvnetSystem.Publish("HideBattleInfo", "mainui");
        if (WorldSystem.Instance.PlayerSelf != null)
        {
            if (WorldSystem.Instance.PlayerSelf.GameObj != null)
            {
                if (WorldSystem.Instance.PlayerSelf.RoleData != null)
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_RoleName, LogicEventName.GROUP_UI, WorldSystem.Instance.PlayerSelf.GameObj, WorldSystem.Instance.PlayerSelf.RoleData.OtherName, WorldSystem.Instance.PlayerSelf);
                }
            }
        }
    }

    /// <summary>
    /// General load path with a callback chosen by the caller. Like the copy path it dismounts
    /// first, which the city path does not.
    /// </summary>
    private void loadScene(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir, Action loadCompleted)
    {
        HouseView.DownHorse(false);

        bChangeSceneStart_ = true;
        UISystem.guideManager.gameObject.SetActive(false);
        currentMapcode = mapCode;

        WorldSystem.Instance.StatusMessage = "";
        WorldSystem.Instance.LoadPercent = 0;
        // Status and percent are reset before the load starts, so the first progress refresh does
        // not show the previous map's values.
        WorldSystem.Instance.LoadScene(mapCode, PlayerSelfX, PlayerSelfY, dir, loadCompleted);

        // One refresh right away puts the loading view at zero before the next Update runs. After
        // that the main camera is turned off for the load.
        UpdateProgress();
        GameGlobal.enbaleMainCamera(false);
    }

    /// <summary>
    /// Same steps as loadScene, but with no dismount and with loadSceneCompleted fixed as the
    /// callback.
    /// </summary>
    private void loadSceneCity(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir)
    {
        bChangeSceneStart_ = true;
        UISystem.guideManager.gameObject.SetActive(false);
        currentMapcode = mapCode;

        WorldSystem.Instance.StatusMessage = "";
        WorldSystem.Instance.LoadPercent = 0;
        WorldSystem.Instance.LoadScene(mapCode, PlayerSelfX, PlayerSelfY, dir, loadSceneCompleted);

        UpdateProgress();
        GameGlobal.enbaleMainCamera(false);
    }

    /// <summary>
    /// Dungeon load path. It dismounts, and its completion is loadSceneCompletedForEnFuben, which
    /// leads to the dungeon UI coroutines.
    /// </summary>
    private void loadSceneCopy(int mapCode, int PlayerSelfX, int PlayerSelfY, int dir)
    {
        HouseView.DownHorse(false);

        bChangeSceneStart_ = true;
        UISystem.guideManager.gameObject.SetActive(false);
        currentMapcode = mapCode;

        WorldSystem.Instance.StatusMessage = "";
        WorldSystem.Instance.LoadPercent = 0;
        WorldSystem.Instance.LoadScene(mapCode, PlayerSelfX, PlayerSelfY, dir, loadSceneCompletedForEnFuben);

        UpdateProgress();
        GameGlobal.enbaleMainCamera(false);
    }

    /// <summary>
    /// Completion callback for the city and general paths. SceneLoadComplete runs first, so its
    /// camera, drama and NPC setup is in place before the UI and touch block are released.
    /// </summary>
    private void loadSceneCompleted()
    {
        SceneLoadComplete();


        // Clearing the flag stops Update from pushing progress.
        bChangeSceneStart_ = false;
        HintMsgView.ShowStopTouchView(false);
        HintMsgView.HideNetWaiting();

        // The fog flag is copied from the newly loaded scene's RenderSettings before the shader
        // quality is applied.
        ShaderManager.sceneFog = RenderSettings.fog;
        ShaderManager.SetShaderQuality(ShaderManager.level);


        // A change-map request queued during this load is replayed at once. The early return skips
        // delayShow, the height snap and the FullView and SceneEffect calls. WaitingForMapChange
        // is cleared on both branches.
        if (m_loadSceneAgainArgs != null)
        {
            GameNetworkManager.OnChangeMap(m_loadSceneAgainArgs);
            m_loadSceneAgainArgs = null;
            GameGlobal.Data.WaitingForMapChange = false;
            return;
        }

        StartCoroutine(delayShow());

        GameGlobal.Data.WaitingForMapChange = false;

        // The character environment parameter is set only when EnvCharacterTran exists.
        if (GlobalMethod.EnvCharacterTran != null)
        {
            GlobalMethod.SetEnvCharacterParam(new Vector3(120.0f, -180.0f, -60.0f));
        }
        // Snaps the player to terrain and recenters the camera once the scene is loaded.
        updateSelfHeight();

        FullViewMgr.Instance.On_LoadScene(currentMapcode);

        SceneEffectMgr.Instance.OnLoadScene(currentMapcode);
    }

    /// <summary>
    /// Completion for dungeon loads. Compared with loadSceneCompleted it skips the fog and shader
    /// step and the SceneEffect call, adds the AncientBattle freeze, and ends with fubenDelayShow.
    /// </summary>
    private void loadSceneCompletedForEnFuben()
    {
        SceneLoadComplete();

        bChangeSceneStart_ = false;
        HintMsgView.ShowStopTouchView(false);
        HintMsgView.HideNetWaiting();

        if (m_loadSceneAgainArgs != null)
        {
            GameNetworkManager.OnChangeMap(m_loadSceneAgainArgs);
            m_loadSceneAgainArgs = null;
            GameGlobal.Data.WaitingForMapChange = false;
            return;
        }

        // In AncientBattle, a role whose BattleWhichSide is zero or below is frozen. This runs
        // after SceneLoadComplete has released m_ChangeMapFreeze, so the freeze set here is the
        // one that stays.
        SceneUIClasses mapClass = GameGlobal.GetMapSceneUIClass(-1);
        if (mapClass == SceneUIClasses.AncientBattle)
        {
            if (GameGlobal.Data.roleData.BattleWhichSide <= 0)
            {
                GameGlobal.Data.m_ChangeMapFreeze = true;
                JoyStickInput.EndInput();
                if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    // The agent is stopped only if the player object carries one.
                    var tAg = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
                    if (tAg != null)
                    {
                        tAg.Stop(true);
                    }
                }
            }
        }
        StartCoroutine(fubenDelayShow());

        GameGlobal.Data.WaitingForMapChange = false;

        if (GlobalMethod.EnvCharacterTran != null)
        {
            GlobalMethod.SetEnvCharacterParam(new Vector3(120.0f, -180.0f, -60.0f));
        }
        updateSelfHeight();
    }

    //场景加载完成
    private void SceneLoadComplete()
    {
        try
        {
            if (!GameGlobal.IsRoleExist())
            {
                return;
            }
            MainUIView.ShowCGView();
            GameGlobal.bossBattleView = false;
            LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshBattleState);
            string map3DName = GameGlobal.GetMap3DResNameByCode(WorldSystem.Instance.SceneID);
            // For these listed 3D scene names the NDK role spore switches to NoSave.
            if (map3DName == "shangguzhanchang.unity3d" || map3DName == "shijieshouling01.unity3d" || map3DName == "shijieshouling02.unity3d" || map3DName == "shijieshouling03.unity3d")
            {
                NDKRoleSpore.Instance.OnChangeState(NDKRoleSpore.NDKRoleSporeState.NoSave);
            }
            ChangeMapMgr.Share.PushAllDelay();
            TaskBubbleController.Instance.CheckShowBubble();
            SenceTextManager.Instance.InitSenceTextCollision(currentMapcode);

            if (GameGlobal.IsRoleExist())
            {
                NKSporeBloom.Instance.SetBloomByMapCode(GameGlobal.Data.roleData.MapCode);
                // EnterMap records maps already visited, and the Contains check keeps out
                // duplicates. Only on the first visit is a configured FirstJingTou drama played.
                if (!GameGlobal.Data.roleData.EnterMap.Contains(GameGlobal.Data.roleData.MapCode))
                {
                    GameGlobal.Data.roleData.EnterMap.Add(GameGlobal.Data.roleData.MapCode);

                    SettingNode tSettingNode = null; //进入地图剧情设置
                    if (DataTableManager.Get<ConfigSetting>().mapNodeDic.TryGetValue(GameGlobal.Data.roleData.MapCode, out tSettingNode))
                    {
                        if (!string.IsNullOrEmpty(tSettingNode.FirstJingTou))
                            DramaManager.Share.StartPlay(new ClientDrama(), true, DramaManager.Share.dramaCamera, tSettingNode.FirstJingTou);
                    }
                }

                SceneObjectManger.Instance.CreateSceneRes(GameGlobal.Data.roleData.MapCode);//初始化动态npc


                NpcActionTrigger.Instance.InitActionTrigger(GameGlobal.Data.roleData.MapCode);

                // The NPC camera is set up here if needed, because the clear-flag lines below
                // write to it.
                if (NpcCameraManage.NpcCamera == null)
                {
                    NpcCameraManage.Instance.Init();
                }

                // Map code 1 clears both cameras to a solid color, and every other map uses the
                // skybox. The two cameras are always kept on the same setting.
                if (GameGlobal.Data.roleData.MapCode == 1)
                {
                    GameGlobal.MainCamera.clearFlags = CameraClearFlags.Color;
                    NpcCameraManage.NpcCamera.clearFlags = CameraClearFlags.Color;
                }
                else
                {
                    GameGlobal.MainCamera.clearFlags = CameraClearFlags.Skybox;
                    NpcCameraManage.NpcCamera.clearFlags = CameraClearFlags.Skybox;
                }




                // A team leader returning with isYTL_Out set asks the team to follow. The flag is
                // then cleared so the request goes out once.
                if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.RoleID && GameGlobal.Data.isYTL_Out)
                {
                    GameNetworkManager.LeaderRequireFollow(1);
                    GameGlobal.Data.isYTL_Out = false;
                }

                //通知UI修改名字显示颜色
                if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    var tRID = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<RoleInfoDisplay>();
                    if (tRID != null)
                        tRID.RoleNameColor = NKColor.BackNameColor(GameGlobal.Data.roleData.pkData.NameColor);
                }

                if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
                {
                    var tController = ActorAnimatorController.Get(WorldSystem.Instance.PlayerSelf.GameObj);
                    if (tController != null)
                    {
                        tController.ForceResetState();
                    }
                }
            }

            // Clears any countdown and releases the change-map freeze for the new map.
            HintMsgView.Countdown(0, null);
            GameGlobal.Data.m_ChangeMapFreeze = false;


            FullViewMgr.Instance.On_LoadScene(currentMapcode);

            ThunderEffect.Share.GetNonBarrerMaterial();
            ThunderEffect.Share.CameraRain(false);

        }
        catch (Exception err)
        {
            NKDebugTool.LogError("加载场景完成时出错 SceneLoadComplete == " + err.Message);
        }

        // One-time analytics hit on map 1111. The PlayerPrefs key makes later entries skip it.
        if (GameGlobal.Data.roleData.MapCode == 1111 && !PlayerPrefs.HasKey("EnterGameScene"))
        {
            PlayerPrefs.SetString("EnterGameScene", "1");
            List<NKBaseSDK.MessageContent> lstContent = new List<NKBaseSDK.MessageContent>();
            NKBaseSDK.MessageContent content = new NKBaseSDK.MessageContent("EnterGameScene", "EnterGameScene");
            lstContent.Add(content);
            NKBaseSDK.HitPoint("EnterGameScene", lstContent);
        }
    }

    /// <summary>
    /// Places the player on the terrain at its current x and z. Nothing happens once NDKSporeMgr
    /// has marked the player destroyed.
    /// </summary>
    private void updateSelfHeight()
    {
        if (NDKSporeMgr.Instance.m_bDestroyPlayerSelf == false && GameSystem.Instance.PlayerSelf != null)
        {
            float x = GameSystem.Instance.PlayerSelf.transform.position.x;
            float z = GameSystem.Instance.PlayerSelf.transform.position.z;
            float y = GameSystem.Instance.SampleTerrainHeight(x, z);

            // On game entry the stored position is used, scaled by 1000; for example PosX 12500
            // becomes x 12.5. The player is moved there at height 0 first, and the terrain is
            // sampled again at the new x and z so y matches the restored spot.
            if (GameGlobal.bInitGameState) //登录游戏 维持上次跳出前的位置
            {
                x = GameGlobal.Data.roleData.PosX / 1000.0f;
                z = GameGlobal.Data.roleData.PosY / 1000.0f;
                GameSystem.UpdateGameObjectLocalPosition(WorldSystem.Instance.PlayerSelfId, x, 0, z);
                y = GameSystem.Instance.SampleTerrainHeight(x, z);
            }

            GameSystem.UpdateGameObjectLocalPosition(WorldSystem.Instance.PlayerSelfId, x, y, z);
            // The camera jumps to the player instead of easing, then its position is reset.
            GameSystem.SendMessage(GameGlobal.GAME_ROOT_NAME, "CameraFollowImmediately", WorldSystem.Instance.PlayerSelfId, false);
            MainGame.currentMainGame.CameraControll.resetCameraPos();
        }
    }

    /// <summary>
    /// Polls every 0.1 s until the session is playing and the player exists. A single
    /// WaitForSeconds is reused for every wait.
    /// </summary>
    private IEnumerator delayShow()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds(0.1f);

        while (!GameGlobal.Data.PlayGame || GameSystem.Instance.PlayerSelf == null)
        {
            yield return waitSec01;
        }

        NDKSporeMgr.Instance.ProfierBeginSample("delayShow: mainuiview show");
        MainUIView.Show();
        NDKSporeMgr.Instance.ProfierEndSample("delayShow: mainuiview show");

        // For a treasure-map task the flag is cleared first, so only this load waits. It then
        // waits until the player has a RoleInfoDisplay.
        if (GlobalMethod.isBaoTuTask)
        {
            GlobalMethod.isBaoTuTask = false;
            while (GameSystem.Instance.PlayerSelf.GetComponent<RoleInfoDisplay>() == null)
            {
                yield return waitSec01;
            }
        }

        GameNetworkManager.signWorldBossOpenState();                    //请求世界BOSS状态

        NDKSporeMgr.Instance.ProfierBeginSample("delayShow: Laba load!");
        NDKSporeMgr.Instance.ProfierEndSample("delayShow: Laba load!");



        // Reports the scene as loaded, then raises the first-in-map guide condition for
        // currentMapcode.
        GameNetworkManager.SceneLoaded();
        //送出-进入地图完成
        GuideManager.ConditionChanged(GuideCondition.FirstInmap, currentMapcode);
    }

    /// <summary>
    /// Same wait as delayShow. The per-class dungeon UI is then handed to ShowFubenUi.
    /// </summary>
    private IEnumerator fubenDelayShow()
    {
        WaitForSeconds waitSec01 = new WaitForSeconds(0.1f);

        while (!GameGlobal.Data.PlayGame || GameSystem.Instance.PlayerSelf == null)
        {
            yield return waitSec01;
        }

        MainUIView.Show();
        StartCoroutine(ShowFubenUi());
    }

    private IEnumerator ShowFubenUi()
    {
        // Waits one frame end, then checks every frame until remainTicks no longer holds -999, so
        // the time values read below have been received.
        yield return new WaitForEndOfFrame();

        while (FubenSystemUIView.remainTicks == -999)
        {
            yield return null;
        }

        var currentSceneClass = GameGlobal.GetMapSceneUIClass(-1);
        switch (currentSceneClass)
        {
            case SceneUIClasses.BaoTuCopy:
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, 0, true);
                    break;
                }
            case SceneUIClasses.WorldBoss:
                {
                    // WorldBossMapId is a comma list of map codes, and the floor shown is the
                    // index plus one. With a list of three codes and MapCode equal to the third,
                    // the hint says floor 3.
                    int[] mapArr = GameGlobal.GetSystemParamIntArrayByName("WorldBossMapId", ',');
                    for (int i = 0; i < mapArr.Length; ++i)
                    {
                        if (GameGlobal.Data.roleData.MapCode == mapArr[i])
                        {
                            HintMsgView.Hint(string.Format(GameGlobal.GetLang("进入青铜仙殿第{0}层"), i + 1));
                            LogicEvnetSystem.Publish("ShowWorldBoss", "mainui");
                            long now = TimeManager.GetCorrectLocalTimeTick();
                            // Time left is receiveTicks plus remainTicks minus now, divided by
                            // 1000. For example, 10000 + 60000 - 40000 = 30000 gives 30. The inner
                            // break stops at the first match.
                            int lastTick = (int)(FubenSystemUIView.receiveTicks + FubenSystemUIView.remainTicks - now) / 1000;
                            AncientBattleInfo.SetTimeLeft(lastTick, 5);
                            break;
                        }
                    }

                    break;
                }
            case SceneUIClasses.AncientBattle:
                {
                    UISystem.Pop(UIType.AncientBattle, true);
                    LogicEvnetSystem.Publish("ShowAncientBattle", "mainui");

                    // Repeats the AncientBattle freeze for a side of zero or below, after the main
                    // UI has been shown.
                    if (GameGlobal.Data.roleData.BattleWhichSide <= 0)
                    {
                        GameGlobal.Data.m_ChangeMapFreeze = true;
                    }
                    break;
                }
            case SceneUIClasses.JingJiChang:
                {
                    GameNetworkManager.SpriteGetJingJiChangInfo();
                    break;
                }
            case SceneUIClasses.SimpleCopy:
            case SceneUIClasses.YiTiaoLong:
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, 0, true);
                    break;
                }
            default:
                {
                    LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, 0, false);
                    break;
                }
        }

        // The dungeon path reports SceneLoaded here, after its UI is set up, instead of in
        // delayShow.
        GameNetworkManager.SceneLoaded();
    }

    /// <summary>
    /// The loading view is driven only while a map change is in progress.
    /// </summary>
    void Update()
    {
        if (bChangeSceneStart_)
            UpdateProgress();
    }

    void UpdateProgress()
    {
        LoadingGameView.SetPercent(WorldSystem.Instance.LoadPercent * 100);
        LoadingGameView.SetText(WorldSystem.Instance.StatusMessage, GlobalMethod.GetMapPicNameByCode(currentMapcode).ToString());
    }
    /// <summary>
    /// examType picks the message text id. Types 0 to 2 show two buttons and may schedule the exam.
    /// Every other type shows a single button that does nothing.
    /// </summary>
    public void ShowExamNotify(int examType, int times)
    {
        string level = string.Empty;
        switch (examType)
        {
            case 0:
                level = "100000";
                break;
            case 1:
                level = "100001";
                break;
            case 2:
                level = "100002";
                break;
            case 3:
                level = "100003";
                break;
            case 4:
                level = "100004";
                break;
            case 5:
                level = "100007";//诸神争霸
                break;
            default:
                level = "100005";//嘉年华
                break;
        }

        if (examType == 0 || examType == 1 || examType == 2)
        {
            string str = GameGlobal.GetLang("取消") + "<";
            HintMsgView.ShowMessageBox(GameGlobal.GetIDLang("00001"), GameGlobal.GetIDLang(level), new string[] { str, GameGlobal.GetIDLang("00003") }, delegate (int i)
            {
                // Button 1 turns auto-open off and button 2 turns it on. Any other value keeps the
                // earlier bAutoOpenAnswer.
                switch (i)
                {
                    case 1:
                        GameGlobal.Data.bAutoOpenAnswer = false;
                        break;
                    case 2:
                        GameGlobal.Data.bAutoOpenAnswer = true;
                        break;
                }

                // A timer is scheduled only when times is above zero and auto-open is on. Type 0
                // schedules the provincial exam, types 1 and 2 the palace exam, and each timer
                // runs once.
                if (times > 0 && GameGlobal.Data.bAutoOpenAnswer)
                {
                    TimeSpan timeDiff = GameGlobal.Data.ExamLeftTime - GameGlobal.GetCorrectDateTime();
                    // TimeSpan.TotalSeconds covers the whole gap. A gap of 2 minutes 5 seconds
                    // yields 125, so the timer fires after 125 seconds.
                    int tick = (int)timeDiff.TotalSeconds;
                    if (examType == 0)
                    {
                        new NKTimer("ShowProvincialExamUI")
                        {
                            Interval = TimeSpan.FromSeconds(tick),
                            Times = 1,
                            Tick = ShowProvincialExamUI
                        }.Start();
                    }
                    else if (examType == 1 || examType == 2)
                    {
                        new NKTimer("ShowPalacelExamUI")
                        {
                            Interval = TimeSpan.FromSeconds(tick),
                            Times = 1,
                            Tick = ShowPalacelExamUI
                        }.Start();
                    }
                }
            }, "default", false, times);
        }
        else
        {
            HintMsgView.ShowMessageBox(GameGlobal.GetIDLang("00001"), GameGlobal.GetIDLang(level), new string[] { GameGlobal.GetIDLang("00003") }, delegate (int i) { });
        }
    }
    /// <summary>
    /// Timer callback that asks the server to start the provincial exam.
    /// </summary>
    private void ShowProvincialExamUI(object sender, EventArgs a)
    {
        GameNetworkManager.StartExamProvincial();
    }

    private void ShowPalacelExamUI(object sender, EventArgs a)
    {
        GameNetworkManager.StartExamPalace();
    }

    //退回角色登陆
    public void BackToLogin()
    {
        Debug.LogError("------------------------>gotoLogin");
        if (IsBackToLogin) return;
        try
        {
            ResetInfo();
            UISystem.Pop(UIType.TipsView, true);
            MainUIView.ShowMainUI(false);
            IsBackToLogin = true;
            UIManager.Instance.UIInitDone = false;    //加载登录界面UI前  重新初始化UI
            GameNetworkManager.bRoleInGame = false;
            NKFxproMgr.Instance.OnSetZoomTransfer(GameGlobal.MainCamera.gameObject, -1);
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.skillEquipData != null)
            {
                GameGlobal.Data.roleData.skillEquipData.Clear();
            }
            GameGlobal.Data.isResumeAutoFight = false;
            GameGlobal.Data.ResetData();
            TaskManager.taskInfo = null;
            TaskManager.shared.currentUpdateTadkId = 0;

            GameGlobal.BackgroundAudio43D._AudioSource.clip = null;

            RoleSelectorView.lastReceiveKeepAliveTick = -1;

            WorldSystem.Instance.CtoSStartPlayGameIng = false;

            LogicEvnetSystem.Publish("ReceivePing", "mainui_faceplate");
            GameGlobal.Data.CurrentSession.PlayGame = false;

            m_loadSceneAgainArgs = null;
            GameNetworkManager.reconnectTimes = 0;
            bChangeSceneStart_ = false;

            HintMsgView.skillBufferList.Clear();
            HintMsgView.PropBufferList.Clear();
            QuickEquipView.QuickEquipList.Clear();

            HintMsgView.HideNetWaiting();

            // Stops this component's pending delayShow, fubenDelayShow and ShowFubenUi, so none of
            // them can show the main UI or report SceneLoaded after logout. loadEmptyFirst is
            // started after this line, so it is not stopped.
            StopAllCoroutines();
            WorldSystem.Instance.StopMyAllCoroutines();

            WorldSystem.Instance.ResetAutofightState();
            // The player's GameObject and character are destroyed before the scene is cleared.
            GameSystem.DestroyGameObject(WorldSystem.Instance.PlayerSelfId);
            WorldSystem.Instance.DestroyCharacterById(WorldSystem.Instance.PlayerSelfId);
            WorldSystem.Instance.ClearScene();
            NKRolesSpore.Instance.OnClear();

            WorldSystem.Instance.enableMutiChangeMap = true;

            UISystem.guideManager.gameObject.SetActive(false);
            UISystem.guideManager.ClearCheckNodesFromHead(-1);
            GlobalMethod.isShowAnswerUIAtChangemap = true;
            GlobalMethod.isNowClose = false;

            GameGlobal.ResetGlobalData();
            GameGlobal.loginVerifyState = 1;//重置登陆状态 验证开始 但还没有给服务器发数据

            GameChatLogic.WriteCharMessage();
            ResourcePointClass.WriteResourcePoint();
            GlobalMethod.ClearChatData();
            GlobalMethod.ClearAnswerData();
            if (!UISystem.IsUIOpen(UIType.DieView, true))
                DieView.SetCameraColorToGray(false);
            HintMsgView.SetDying(false);
            HintMsgView.ResetNotice();
            SpeechBubbleManager.single.HideAutoFight();
            SpeechBubbleManager.single.DistroySpeechBubble(false);
            LogicEvnetSystem.Publish("HideXunlu", "Showxunlu");

            GlobalMethod.isStart = false;
            UIPopupQueueManager.Instance.Clear();

            // When the login UI is already open, only the loading view is closed. The guard is
            // released and loadEmptyFirst is not started.
            if (UISystem.IsUIOpen(UIType.Login, true))
            {
                IsBackToLogin = false;
                UISystem.CloseView(UIType.LoadingGame, false);
                return;
            }
            // The login branch of loadEmptyFirst pushes the login context and clears IsBackToLogin
            // after its delay.
            StartCoroutine(loadEmptyFirst());
            MainGame.currentMainGame.EnableMoveControl = true;
            MainGame.currentMainGame.EnableAllControl = true;
            TaskSectionManager.SectionBgSetting.SetSectionBgEnable(false);
            JoyStickInput.EndInput();
            TeamManager.TeamListAutoMatch = false;
            GameGlobal.Data.isJobPk = false;
            HintMsgView.ClearBulletinMsgData();
            LogicEvnetSystem.Publish(LogicEventType.EVE_BackToLogin);
        }
        catch (Exception err)
        {
            IsBackToLogin = false;
            Debug.LogError("-BackToLogin-->" + err.Message);
        }
    }

    //断线自动连接
    public void BackQuickLogin()
    {
        ResetInfo();
        NKDebugTool.LogError("断线重连");
        UIManager.Instance.UIInitDone = false;    //加载登录界面UI前  重新初始化UI
        WorldSystem.Instance.ResetAutofightState();
        GameSystem.DestroyGameObject(WorldSystem.Instance.PlayerSelfId);
        WorldSystem.Instance.DestroyCharacterById(WorldSystem.Instance.PlayerSelfId);

        GlobalMethod.isStart = false;

        HintMsgView.skillBufferList.Clear();
        HintMsgView.PropBufferList.Clear();
        QuickEquipView.QuickEquipList.Clear();

        UIPopupQueueManager.Instance.Clear();
        UISystem.guideManager.StartAGuide(-1);
        m_loadSceneAgainArgs = null;
        MainGame.currentMainGame.EnableMoveControl = true;
        MainGame.currentMainGame.EnableAllControl = true;
        TaskSectionManager.SectionBgSetting.SetSectionBgEnable(false);
        JoyStickInput.EndInput();
        HintMsgView.ResetNotice();
        GameGlobal.Data.isJobPk = false;
        GameGlobal.Data.isResumeAutoFight = false;
    }

    //退回人物选择界面
    public void BackToRoleSelector()
    {
        ResetInfo();
        UIManager.Instance.UIInitDone = false;    //加载 选服界面之前关闭 人物选择界面 重新初始化
        MainUIView.ShowMainUI(false);
        GameNetworkManager.bRoleInGame = false;
        WorldSystem.Instance.ResetAutofightState();
        GameSystem.DestroyGameObject(WorldSystem.Instance.PlayerSelfId);
        WorldSystem.Instance.DestroyCharacterById(WorldSystem.Instance.PlayerSelfId);
        WorldSystem.Instance.ClearScene();
        NKRolesSpore.Instance.OnClear();
        WorldSystem.Instance.enableMutiChangeMap = true;
        UISystem.guideManager.gameObject.SetActive(false);
        UISystem.guideManager.ClearCheckNodesFromHead(-1);

        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.skillEquipData != null)
        {
            GameGlobal.Data.roleData.skillEquipData.Clear();
        }

        GameGlobal.Data.isResumeAutoFight = false;

        GameGlobal.Data.ResetData();
        TaskManager.taskInfo = null;
        TaskManager.shared.currentUpdateTadkId = 0;
        GameGlobal.ResetGlobalData(false);

        GlobalMethod.isShowAnswerUIAtChangemap = true;
        GlobalMethod.isNowClose = false;

        m_loadSceneAgainArgs = null;
        GameChatLogic.WriteCharMessage();
        ResourcePointClass.WriteResourcePoint();
        GlobalMethod.ClearChatData();
        GlobalMethod.ClearAnswerData();

        if (!UISystem.IsUIOpen(UIType.DieView, true))
            DieView.SetCameraColorToGray(false);
        HintMsgView.skillBufferList.Clear();
        HintMsgView.PropBufferList.Clear();
        QuickEquipView.QuickEquipList.Clear();
        HintMsgView.SetDying(false);
        HintMsgView.ResetNotice();
        SpeechBubbleManager.single.HideAutoFight();
        SpeechBubbleManager.single.DistroySpeechBubble(false);
        LogicEvnetSystem.Publish("HideXunlu", "Showxunlu");

        GlobalMethod.isStart = false;
        UIPopupQueueManager.Instance.Clear();
        AIPetMachineMgr.Instance.OnClear();
        StartCoroutine(loadEmptyFirst(true));
        MainGame.currentMainGame.EnableMoveControl = true;
        MainGame.currentMainGame.EnableAllControl = true;
        TaskSectionManager.SectionBgSetting.SetSectionBgEnable(false);
        JoyStickInput.EndInput();
        TeamManager.TeamListAutoMatch = false;
        GameGlobal.Data.isJobPk = false;
        HintMsgView.ClearBulletinMsgData();
        LogicEvnetSystem.Publish(LogicEventType.EVE_BackToRoleSelector);
    }

    /// <summary>
    /// Shared tail of the two full exits. It clears the session, resets the connection, waits 0.5
    /// s, and then either reconnects and reinitialises the UI, or reinitialises it and opens login.
    /// Both branches then reset guide config.
    /// </summary>
    private IEnumerator loadEmptyFirst(bool bselector = false)
    {
        LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, "ClearMessageBox");
        CMDView.roleName = string.Empty;
        WorldSystem.Instance.isTransformation = false;
        GameGlobal.Data.CurrentSession.PlayGame = false;
        GameGlobal.BackgroundAudio43D.StopPlay();

        RoleSelectorView.lastReceiveKeepAliveTick = -1;

        GameNetworkManager.ResetConnection();
        GameNetworkManager.ActiveDisconnect = false;
        GameGlobal.Data.ResetData();

        IsLoginGameDir = bselector;
        if (bselector)
        {
            yield return new WaitForSeconds(0.5f);
            GameNetworkManager.ConnectToGameServer();
            MainGame.UIInit();
        }
        else
        {
            // The loading view is set to 93 percent before the wait on the login path only.
            LoadingGameView.SetPercent(93);
            yield return new WaitForSeconds(0.5f);
            MainGame.UIInit();
            UISystem.Push(new LoginContext());
            IsBackToLogin = false;
        }

        DataTableManager.Get<ConfigGuide>().ResetAll();
        MainUIView.ShowExtraChatView(false);
    }

    /// <summary>
    /// Clears transient flags that a half-finished map change or effect may have left on. Setting
    /// _isSceneLoading to false keeps WorldSystem from staying marked as loading after an exit in
    /// the middle of a load.
    /// </summary>
    private void ResetInfo()
    {
        GameGlobal.Data.m_ChangeMapFreeze = false;
        TeamJoinFuBenView.CheckSpriteRefuseApplay();
        MainGame.currentMainGame.m_cameraControll.EndShake();
        WindWord.WindWordMgr.Instance.Clear();

        GameGlobal.Data.IsTransDissolvePlaying = false;
        GameGlobal.Data.IsTransparentLighttingPlaying = false;
        GameGlobal.Data.IsUsingMainUIProgress = false;
        GameGlobal.Data.IsWaitChangeModel = false;

        WorldSystem.Instance._isSceneLoading = false;

        LogicEvnetSystem.Publish(LogicEventType.EVE_HideProgressBar);
        WealthMonstersMemoryMgr.Mgr.Reset();
        GameGlobal.Data.equipLoadId = 0;
    }

    void OnDestroy()
    {

    }
}
