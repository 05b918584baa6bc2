/*
 * Handles server notifications that move a player from login into the world and that update
 * welfare, PK, bulletin and NPC state. Each public static handler takes a NetworkEventArgs and
 * reads either its protoObj, cast with as so that a payload of another type becomes null, or its
 * string fields array, converted by index. The handler then writes to GameGlobal.Data, calls
 * manager singletons or shows a localized hint. InitGame does the most work: it resets session
 * flags, filters and stores the incoming RoleData, starts scene loading and sends a chain of
 * follow-up requests. Most other handlers map a server result code to a hint and publish a
 * LogicEvnetSystem event so that views such as WelfareView can refresh.
 */
using TeldeRia.Common.Enum;
using TeldeRia.Network.EventSystem;
using System;
using System.Collections.Generic;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using UnityEngine;
using TeldeRia.Client.Scene;
using JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic;
using TeldeRia.InputControl;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Skill;
using TeldeRia.Common.Resource;
using UIFramework;

/// <summary>
/// 游戏服务器通知类,用于管理服务器通知调用进入的函数组
/// </summary>
public partial class GameNetworkManager : Singleton<GameNetworkManager>, TeldeRia.Client.Kernel.IGameNetworkManager
{
    /// <summary>
    /// 通知游戏进行的消息
    /// </summary>
    /// <param name="e"></param>
    public static void InitGame(NetworkEventArgs e)
    {
        // Team data is cleared first, so a repeated entry starts without the previous team; the
        // null check covers the case where no Data object exists yet.
        if (GameGlobal.Data != null)
            GameGlobal.Data.CurrentTeamData = null;

        if (GameGlobal.MainCamera != null)
            GameGlobal.MainCamera.gameObject.SetActive(true);
        WorldSystem.Instance.isTransformation = false;
        // If the chat box singleton does not exist yet, the handler stops here. None of the later
        // state (bInitGameState, role data, scene load) is set, although the camera and
        // transformation reset above has already run.
        if (null == MainUI_ChatBox.instance) return;
        MainUI_ChatBox.instance.maxCd = 0;
        // Both day counters of the open-activity table are zeroed on every entry, before any role
        // data is read.
        DataTableManager.Get<ConfigOpenActivity>().currDay = 0;
        DataTableManager.Get<ConfigOpenActivity>().selfCurrDay = 0;
        //初始ed 的标志
        GameGlobal.bInitGameState = true;
        // Clears the map-change flag together with bInitGameState, so code that checks it treats
        // the entry as settled.
        GameGlobal.m_IsChangingMap = false;

        // The waiting indicator is hidden before RoleData is checked, so it is cleared on both the
        // rejected path and the accepted path.
        HintMsgView.HideNetWaiting();

        RoleData rd = e.protoObj as RoleData;
        bool changeServerLanguage = false;

        // A payload that is not RoleData gives null here and ends the handler. All the shared
        // setup after the if/else is skipped as well.
        if (rd == null) return;

        // A negative RoleID carries a login rejection instead of a role. -10 selects the
        // administrator-ban text and -20 the speed-hack lockout text.
        if (rd.RoleID < 0)
        {
            // Stays empty for any negative RoleID other than -10 or -20, so the Hint call below
            // receives an empty string.
            string msg = string.Empty;

            if (rd.RoleID == -10)
            {
                msg = GameGlobal.GetLang("您已经被游戏管理员禁止登陆");
            }
            else if (rd.RoleID == -20)
            {
                // BodyCode is divided by 60.0, so the remaining time is shown in fractional
                // minutes. For example, BodyCode 150 is shown as 2.5.
                msg = string.Format(GameGlobal.GetLang("系统检测您的角色使用加速,已被系统封号10分钟, 离解封还剩余: {0} 分钟"), rd.BodyCode / 60.0);
            }

            //Hint
            HintMsgView.Hint(msg);
        }
        else
        {
            // 表示已经登录了 进入游戏
            bRoleInGame = true;

            //人物信息 
            if (rd.TaskDataList != null)
            {
                // Iterating backwards lets RemoveAt drop entries without shifting indexes that are
                // still to be visited. For [A,B,C] with B unknown: i=2 keeps C, i=1 removes B, i=0
                // keeps A.
                for (int i = rd.TaskDataList.Count - 1; i > -1; i--)
                {
                    int taskId = rd.TaskDataList[i].DoingTaskID;
                    // Tasks whose DoingTaskID has no node in the task config are removed from the
                    // server list, so only configured tasks reach TaskManager below.
                    if (!DataTableManager.Get<ConfigTasks>().TaskXmlNodeDict.ContainsKey(taskId))
                    {
                        rd.TaskDataList.RemoveAt(i);
                    }
                }
            }

            // tempAllTasks is rebuilt from scratch on each entry rather than appended to.
            TaskManager.tempAllTasks = new List<TaskData>();
            var mapTask = TaskManager.GetTaskData(TaskClasses.Main, 0);
            // When GetTaskData finds no main task, a placeholder TaskData with DoingTaskID -1 is
            // placed first, ahead of the server tasks added next.
            if (mapTask == null)
            {
                var noteTaskData = new TaskData();
                noteTaskData.DoingTaskID = -1;
                TaskManager.tempAllTasks.Add(noteTaskData);
            }
            if (rd.TaskDataList != null)
            {
                // AddRange copies references, so tempAllTasks and rd.TaskDataList share the same
                // filtered TaskData objects.
                TaskManager.tempAllTasks.AddRange(rd.TaskDataList);
            }
            GameChatLogic.ReadChatMessage();
            //initiate dictionary with map id like map101,map101_1,map101_2  below with their xml nodes of  PointMap
            ResourcePointClass.ReadResourcePoint();

            // 清理宠物数据以便重用.
            PetManager.ClientRolePetList.Clear();
            // Pets of the previously stored role are cleared before roleData is replaced. The list
            // is filled again from the new role by RefreshClientRolePetList near the end of this
            // branch.
            if (GameGlobal.Data.CurrentSession.roleData != null && GameGlobal.Data.CurrentSession.roleData.PetClientList != null)
            {
                GameGlobal.Data.CurrentSession.roleData.PetClientList.Clear();
            }
            // Runs while the previous session's roleData is still stored, just before the
            // assignment below replaces it.
            ClearLastState();

            // 设置数据信息
            GameGlobal.Data.CurrentSession.roleData = rd;

            // A role entering with LifeV above zero has any stored DieEvent handler dropped. A
            // dead role keeps it.
            if (rd.LifeV > 0)
            {
                if (GlobalMethod.DieEvent != null)
                {
                    GlobalMethod.DieEvent = null;
                }
            }

            AudioResManager.Instance.ClearFootStepAudio(rd.RoleSex);
            NKBaseSDK.RoleLoggedIn(rd.RoleID.ToString(), rd.RoleName, rd.Level.ToString(), ServerId.ToString(), ServerName,
                string.Empty, 0);
            // Friend data and the logged-in flag are reset on each entry. Only an entry that
            // follows role creation sets m_IsLogined back to true and runs the CreateRole capture.
            UserDataCapture.Instance.m_FriendDatas = null;
            UserDataCapture.Instance.m_IsLogined = false;
            if (UserDataCapture.Instance.IsCreateRole)
            {
                UserDataCapture.Instance.m_IsLogined = true;
                UserDataCapture.Instance.ParseAllData(UserDataCapture.CaptureAction.CreateRole);
            }

            // The server's language code is compared with the client's current language name, and
            // any mismatch sets changeServerLanguage. Unknown codes are treated like simplified
            // Chinese. For example, rd.Lang Thai with an English client sets the flag.
            string curLang = GameGlobal.currentLanguage;
            // 语言设置
            switch (rd.Lang)
            {
                case (int)SystemLanguages.Chinese:
                    {
                        if (curLang != "ChineseSimplified")
                            changeServerLanguage = true;
                    }
                    break;
                case (int)SystemLanguages.ChineseTraditional:
                    {
                        if (curLang != "ChineseTraditional")
                            changeServerLanguage = true;
                    }
                    break;
                case (int)SystemLanguages.Thai:
                    {
                        if (curLang != "Thai")
                            changeServerLanguage = true;
                    }
                    break;
                case (int)SystemLanguages.English:
                    {
                        if (curLang != "English")
                            changeServerLanguage = true;
                    }
                    break;
                case (int)SystemLanguages.Korean:
                    {
                        if (curLang != "Korean")
                            changeServerLanguage = true;
                    }
                    break;
                default:
                    {
                        if (curLang != "ChineseSimplified")
                        {
                            changeServerLanguage = true;
                        }
                    }
                    break;
            }
            PlayerInfo.InitBaseInfo();
            // Depends on a scene object named TeldeRiaRoot that carries a MainCamera component.
            // GameObject.Find returns null otherwise, and the GetComponent call would then throw.
            GameObject.Find("TeldeRiaRoot").GetComponent<MainCamera>().enabled = true;
            GameGlobal.MainCamera.fieldOfView = 30f;
            // After an active disconnect, the main UI is marked as not created. ActiveDisconnect
            // itself is reset only near the end of this method.
            if (ActiveDisconnect)
            {
                MainUIView.created = false;
            }
            rd.NewPlayerStoryEnd = 1;

            if (rd.NewPlayerStoryEnd <= 0)
            {
                NewBeeFightMgr.Mgr.GoToNewBee();
            }
            else
            {
                // When a CG video is pending, PlayCGManager receives the whole RoleData to load
                // the scene. Otherwise the map rd.MapCode is loaded directly at the stored
                // position and direction.
                if (PlayCGManager.Instance.isNeedPlayVideo)
                {
                    PlayCGManager.Instance.LoadScene2(rd);
                }
                else
                {
                    GameSceneNode.Instance.LoadScene(rd.MapCode, rd.PosX, rd.PosY, rd.RoleDirection);
                }           
            }

            // 获取帮派信息
            if (rd.Faction > 0)
            {
                // Guild details are requested only when the role belongs to a guild, that is, when
                // Faction is above zero.
                SpriteQueryBangHuiDetail(rd.Faction);
            }

            Request_ShopLimitBuyNum();

            // 请求玩家双倍信息
            QueryPayActiveInfo(GameGlobal.Data.RoleID, (int)TeldeRiaActivities.DoubleExp);

            PKModeManager.Instance.InitAttackInfo();

            // Passes the role's double-experience data to WelfareView through the event system
            // rather than by a direct call.
            LogicEvnetSystem.Publish("DoubleExpData", "WelfareView", rd.DoubleExpData);
            GetSYNCOnTime();
            PKTriggerManager.AddPkTriggerManager();
            GameActivityTipsManager.ResetTipsState();
            ClientEventMgr.Mgr.InitMapEvent();
            TaskHeadAnimation.InitSprite();
            GlobalMethod.CheckRoleInfoRedPoint();
            //在场景加载完毕后设置区域
            PlayerControl.Instance.EnableMoveInput = true;
            //如果在游戏中的Idle状态，则重置Idle阶段的时间。
            if (MainUIView.Instance != null)
                MainUIView.Instance.IsEnjoying = false;
            LogicEvnetSystem.Publish(LogicEventType.resetQuickCureCD, null);

            // Runs after roleData holds the new role, refilling the pet list that was cleared
            // before the assignment.
            PetManager.RefreshClientRolePetList();

            // The request sends the client's current language, so on a mismatch the server is told
            // to follow the client setting.
            if (changeServerLanguage)
            {
                int _value = LanguagesManager.Instance.GetCurrentLanguageInt();
                RequireChangeLanguage(_value);
            }

            RequestSealIdInfo();
        }

        // From here on, the code runs for both rejected and accepted logins; only the chat-box
        // check and the null-RoleData check return before this point.
        GlobalMethod.LoadSystemSettings();
        SwornManager.isOpenView = false;
        GameGlobal.LoadAutoFightSettings();
        if (GameGlobal.IsRoleExist())
        {
            // Folds rebirths into a single guide level, with each ChangeLifeCount adding 100. For
            // example, level 45 with 2 rebirths gives 245.
            int guideLevel = GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100;
            GuideManager.ConditionChanged(GuideCondition.levelBeyond, guideLevel);
        }
        DataTableManager.Get<ConfigSystemOpen>().RefreshAllIcons(true);
        GameActivityTipsManager.OnLanding();
        WelfareView.InitLandingTips();
        EquipScoreMgr.Share.Init();
        // Buffs stored in RoleData are applied after scene loading has been started. Only
        // characters already registered in WorldSystem receive them.
        offLineRifurbishBuffList(rd);
        // Cleared only here, so the MainUIView reset earlier in this method sees the value as it
        // was on entry.
        if (ActiveDisconnect)
        {
            ActiveDisconnect = false;
        }
        UISystem.CloseView(UIType.Login, false);
        // A completed share is acted on only when it belongs to the role now entering. The flag
        // and the stored role ID are then reset, so these follow-up requests are sent once.
        if (GameGlobal.Data.isShareDone && GameGlobal.Data.shareDoneRoleId == GameGlobal.Data.roleData.RoleID)
        {
            ShareDone();
            GetProcessTaskData(3);
            GetProcessRealityData(5);
            GameGlobal.Data.shareDoneRoleId = -1;
            GameGlobal.Data.isShareDone = false;
        }
        if (MainGame.currentMainGame.isNeedRandomReality)
        {
            GetProcessRealityData(1);
        }
        Request_SwornClose();
    }

    /// <summary>
    /// 登录时刷新离线期间的Buff
    /// </summary>
    /// <param name="roleData"></param>
    private static void offLineRifurbishBuffList(RoleData roleData)
    {
        if (roleData.BufferDataList != null)
        {
            // Each BufferData is applied to the character whose RoleID it names. Entries for
            // characters WorldSystem does not know are skipped, not kept for later.
            for (int i = 0; i < roleData.BufferDataList.Count; i++)
            {
                BufferData bufferData = roleData.BufferDataList[i];
                NKCharacterInfo character = WorldSystem.Instance.GetCharacterById(bufferData.RoleID);
                if (character == null)
                {
                    continue;
                }
                character.AddBuff(bufferData, true);
            }
            // Published once after the loop, even when the list is non-null but empty.
            LogicEvnetSystem.Publish("IniGameBufferRefresh", "ShowAddeffect");
        }
    }

    /// <summary>
    /// 通知游戏进行的消息
    /// </summary>
    /// <param name="e"></param>
    public static void WorldSetMonster(NetworkEventArgs e)
    {
        // While client-side fighting or the newbie fight pre-entry is active, server spawn notices
        // are ignored and no entity is created.
        if (NDKSporeMgr.Instance.m_bUseClientFight ||NewBeeFightMgr.Mgr.PreEnter)
        {
            // 如果客户端养成试验功能打开，则不创建宠物
            return;
        }
        GameGlobal.isTriggerOneTime = 0;
        MonsterData md = e.protoObj as MonsterData;
        // Non-pet monsters are stored in SystemMonsters by RoleID. A repeated notice for the same
        // RoleID overwrites the earlier data instead of adding a duplicate.
        if (null != md && md.MonsterType != (int)SpriteClass.Pet)
        {
            if (!GameGlobal.Data.SystemMonsters.ContainsKey(md.RoleID))
            {
                GameGlobal.Data.SystemMonsters.Add(md.RoleID, md);
            }
            else
            {
                GameGlobal.Data.SystemMonsters[md.RoleID] = md;
            }

            // Monsters summoned for this player's task are recorded once each in isCallMonster.
            // The Contains check prevents duplicate IDs.
            if (md.MonsterTaskRoleID == GameGlobal.Data.RoleID && !TaskManager.isCallMonster.Contains(md.RoleID))
            {
                TaskManager.isCallMonster.Add(md.RoleID);
            }
        }

        // A pet can arrive before its master. If the master's RoleInfo does not exist yet, the
        // data is queued in NDKPetSpore instead of being created.
        if (md != null && md.MonsterType == (int)SpriteClass.Pet)
        {
            // 因为虚拟宠物数据可能包含在roledata里，就像这样：虚拟怪物(没有在世界view里创建）-> 玩家 -> 宠物。 这里需要检查当前对象的主人是否已经存在于世界view里.
            RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(md.MasterRoleID);

            //当MasterRoleID指向的连接type为难打守卫的时候，前端会刷新两次。目前不知道原因，所以添加判空。
            if (roleInfo != null)
            {
                WorldSetPets(md);
            }
            else
            {
                NDKPetSpore.Instance.AddNetEvent(md);
            }
        }
        else
        {
            // Every notice that is not a pet reaches CreateMonsterEntity here.
            int cid = WorldSystem.Instance.CreateMonsterEntity(md);
        }
    }

    /// <summary>
    /// 通知游戏进行的消息
    /// </summary>
    /// <param name="monsterData"></param>
    public static void WorldSetPets(MonsterData monsterData)
    {
        // The monster data is converted into pet client data. A null result means no pet entity is
        // created.
        PetClientData petclientdata = PetManager.SetMonsterTypeToPet(monsterData);

        if (petclientdata == null)
        {
            return;
        }

        WorldSystem.Instance.CreatePetEntity(petclientdata, monsterData);
    }

    /// <summary>
    /// 批量轮播跑马灯消息
    /// </summary>
    /// <param name="e"></param>
    public static void OnBatchBulletinMsg(NetworkEventArgs e)
    {
        // Despite the batch name, this path handles a single BulletinMsgData payload.
        var msg = e.protoObj as BulletinMsgData;
        ProcessBulletinMsgData(msg);
    }

    /// <summary>
    /// 批量轮播跑马灯消息
    /// </summary>
    /// <param name="e"></param>
    public static void OnBatchListBulletinMsg(NetworkEventArgs e)
    {
        // The list payload is processed in order, each entry going through the same filter and
        // routing as a single message.
        var msglist = e.protoObj as List<BulletinMsgData>;
        foreach (var msg in msglist)
        {
            ProcessBulletinMsgData(msg);
        }
    }

    /// <summary>
    /// 处理跑马灯消息
    /// </summary>
    /// <param name="bulletinMsgData"></param>
    private static void ProcessBulletinMsgData(BulletinMsgData bulletinMsgData)
    {
        // Messages whose trimmed text is exactly "0" are dropped, as are null payloads.
        if ((bulletinMsgData != null) && (StringUtils.StringTrim(bulletinMsgData.BulletinText) != "0"))
        {
            // MsgType chooses the destinations: 0 shows a hint only; 1 adds to system chat; 2 adds
            // to world chat and the bulletin queue; 3 adds to system chat and the bulletin queue.
            // Other values are only logged.
            switch (bulletinMsgData.MsgType)
            {
                case 0:
                    {
                        HintMsgView.Hint(bulletinMsgData.BulletinText);
                        break;
                    }
                case 1:
                    {
                        GameChatLogic.AddSystemChatMessage(bulletinMsgData.BulletinText, ChatTypeIndexes.System);
                        break;
                    }
                case 2:
                    {
                        GameChatLogic.AddSystemChatMessage(bulletinMsgData.BulletinText, ChatTypeIndexes.World);
                        HintMsgView.AddBulletinMsgData(bulletinMsgData);
                        break;
                    }
                case 3:
                    {
                        GameChatLogic.AddSystemChatMessage(bulletinMsgData.BulletinText, ChatTypeIndexes.System);
                        HintMsgView.AddBulletinMsgData(bulletinMsgData);
                        break;
                    }
                default:
                    Debug.LogFormat("未知系统信息: {0}", bulletinMsgData.MsgType);
                    break;
            }
        }
    }

    /// <summary>
    /// 通知游戏进行的消息
    /// </summary>
    /// <param name="e"></param>
    private static void GetRoleInfo(NetworkEventArgs e)
    {
        RoleData4Selector roleData = e.protoObj as RoleData4Selector;

        // Forwards the selector role data unchanged to the UI group. A payload of another type is
        // forwarded as null.
        LogicEvnetSystem.Publish(LogicEventName.EVE_GetRoleInfo, LogicEventName.GROUP_UI, roleData);
    }

    /// <summary>
    /// 月卡返回
    /// </summary>
    /// <param name="e"></param>
    public static void MonthCardData(NetworkEventArgs e)
    {
        YueKaData rd = e.protoObj as YueKaData;

        // The month-card data is passed straight to WelfareView; no client state is stored here.
        LogicEvnetSystem.Publish("MonthCardData", "WelfareView", rd);
    }

    /// <summary>
    /// 签到返回
    /// </summary>
    /// <param name="e"></param>
    public static void SignInEachDayData(NetworkEventArgs e)
    {
        DailySignData rd = e.protoObj as DailySignData;

        LogicEvnetSystem.Publish("SignInEachDayData", "WelfareView", rd);
    }


    /// <summary>
    /// 签到领取结果
    /// </summary>
    /// <param name="e"></param>
    public static void GetAwardSignInEach(NetworkEventArgs e)
    {
        // fields[0] is a result code. -1, -2 and -3 are specific failures, other negative values
        // fall to the generic error, and any value of zero or more is the ID of the awarded goods.
        int result = Convert.ToInt32(e.fields[0]);
        if (result == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("配置文件错误"));
        }
        else if (result == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("今日已签到"));
        }

        else if (result == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
        }
        else if (0 <= result)
        {
            HintMsgView.Hint(GameGlobal.GetLang("签到成功"));
            // After a success, fresh sign-in data is requested so the view reflects the new state.
            // The result is then used to look up the goods shown in the award animation.
            SpriteGetSingnInEachData(GameGlobal.Data.CurrentSession.RoleID);
            GoodNode data = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(result);
            HintMsgView.GetAwardAnimation(data);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("其他错误"));
        }
    }


    /// <summary>
    /// 补签领取结果
    /// </summary>
    /// <param name="e"></param>
    public static void GetReSignInEachAward(NetworkEventArgs e)
    {
        // Uses the same codes as GetAwardSignInEach, plus -10 (nothing to make up, or the make-up
        // limit is reached) and -20 (no make-up attempts left).
        int result = Convert.ToInt32(e.fields[0]);
        if (result == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("配置文件错误"));
        }
        else if (result == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("今日已签到"));
        }
        else if (result == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
        }
        else if (result == -10)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有漏签或补签已达上限"));
        }
        else if (result == -20)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有补签次数"));
        }
        else if (0 <= result)
        {
            HintMsgView.Hint(GameGlobal.GetLang("签到成功"));
            SpriteGetSingnInEachData(GameGlobal.Data.CurrentSession.RoleID);
            GoodNode data = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(result);
            HintMsgView.GetAwardAnimation(data);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("其他错误"));
        }
    }

    /// <summary>
    /// 返回服务器统一时间
    /// </summary>
    /// <param name="e"></param>
    public static void GetSYNCTime(NetworkEventArgs e)
    {
        long clientNow = Convert.ToInt64(e.fields[1]);
        long serverNow;
        serverNow = NKDateTime.Now().Ticks;

        long serberSYNCServerTime = Convert.ToInt64(e.fields[2]);
        // Shifts the server timestamp by half the round trip. For example, clientNow 1000,
        // serverNow 1400 and fields[2] 5000 give 5200.
        serberSYNCServerTime += (serverNow - clientNow) / 2;

        long serberSYNCClientTime = Convert.ToInt64(e.fields[2]);
        // Built from the raw fields[2] ticks, without the round-trip shift above.
        DateTime dateTimeServerSYNCServerTime = new DateTime(serberSYNCClientTime);

        DateTime weekDataOnLineClientSYNCClientTime = System.DateTime.Now;

        List<DateTime> onLineTimeTemp = PlayerInfo.onLineTime;
        // onLineTimeTemp is the same list object as PlayerInfo.onLineTime. It is filled only while
        // empty, so the first sync sets the server/client pair and later calls leave it.
        // onDoubleTime is updated on every call.
        if (onLineTimeTemp.Count < 1)
        {
            onLineTimeTemp.Clear();
            onLineTimeTemp.Add(dateTimeServerSYNCServerTime);
            onLineTimeTemp.Add(weekDataOnLineClientSYNCClientTime);
        }
        PlayerInfo.onDoubleTime = dateTimeServerSYNCServerTime;
    }

    /// <summary>
    /// 在线签到领取;
    /// </summary>
    /// <param name="e"></param>
    public static void GetOnLineAward(NetworkEventArgs e)
    {
        OnlineTimeRetData rd = e.protoObj as OnlineTimeRetData;

        if (rd == null)
        {
            return;
        }

        // Ret 0 is the success case and stores NewOnlineTime. WeekDataHad also refreshes the view,
        // because the award already counts as claimed.
        switch (rd.Ret)
        {
            case 0:
                {
                    GameGlobal.Data.roleData.OnlineTime = rd.NewOnlineTime;
                    LogicEvnetSystem.Publish("RefreshOnlineAward", "WelfareView");
                    break;
                }

            case (int)WeekDataType.WeekDataMore:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("已经超过七天"));
                    break;
                }
            case (int)WeekDataType.WeekDataOnLineLimit:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("时间还没到"));
                    break;
                }
            case (int)WeekDataType.WeekDataHad:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("已经领取过"));
                    LogicEvnetSystem.Publish("RefreshOnlineAward", "WelfareView");
                    break;
                }
            case (int)WeekDataType.WeekDataConfig:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("配置错误"));
                    break;
                }
            case (int)WeekDataType.WeekDataTime:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("时间错误"));
                    break;
                }
            default:
                {
                    HintMsgView.Hint(GameGlobal.GetLang("其他错误"));
                    break;
                }
        }
    }

    /// <summary>
    /// 七天签到领取;
    /// </summary>
    /// <param name="e"></param>
    public static void GetOnWeekAward(NetworkEventArgs e)
    {
        // fields[0] codes: 1 is success and shows no hint, -1 to -5 show specific failure hints,
        // and anything else shows a generic error. The WelfareView event at the end is published
        // for every result.
        if (Convert.ToInt32(e.fields[0]) == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("暂未开启"));
        }
        else if (Convert.ToInt32(e.fields[0]) == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("领取天数不对"));
        }
        else if (Convert.ToInt32(e.fields[0]) == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
        }
        else
        {
            if (Convert.ToInt32(e.fields[0]) == 1)
            {

            }
            else if (Convert.ToInt32(e.fields[0]) == -4)
            {
                HintMsgView.Hint(GameGlobal.GetLang("配置错误"));
            }
            else if (Convert.ToInt32(e.fields[0]) == -5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("已经领过了"));
            }
            else
            {
                HintMsgView.Hint(GameGlobal.GetLang("其他错误"));
            }
        }

        LogicEvnetSystem.Publish("OnWeekAward", "WelfareView");
    }

    ///获取七天签到当前日期 
    public static void GetOnWeekAwardDayIndex(NetworkEventArgs e)
    {
        // The sign of flag sets dayIndexOfWelfard: positive gives 1 and negative gives -1. Zero
        // leaves the previous value.
        int flag = Convert.ToInt32(e.fields[1]);//判断领取七日签到还是活动
        int dayIndex = Convert.ToInt32(e.fields[2]);

        if (flag > 0)
        {
            PlayerInfo.dayIndexOfWelfard = 1;
        }
        else if (flag < 0)
        {
            //请求时间判断客户端当前是第几天
            PlayerInfo.dayIndexOfWelfard = -1;
        }
        // A time sync is requested whatever the flag is.
        SpriteGetSYNCTime();
    }

    /// <summary>
    /// 财富BOSS刷新
    /// </summary>
    /// <param name="e"></param>
    public static void RefreshCaiFuBossData(NetworkEventArgs e)
    {
        List<NPCRole> npcrole = e.protoObj as List<NPCRole>;
        // The boss list is replaced only when role data exists and the payload is a List<NPCRole>.
        if (GameGlobal.Data.roleData != null && npcrole != null)
        {
            GameGlobal.Data.roleData.WealthBossInfor = npcrole;
            LogicEvnetSystem.Publish(LogicEventName.PUSHCaiFuBoss, LogicEventName.GROUP_UI);
        }
    }

    /// <summary>
    /// 获取PK模式
    /// </summary>
    /// <param name="e"></param>
    public static void GetBackPkModeChange(NetworkEventArgs e)
    {
        // fields[0] is the change result, and fields[1] to fields[4] are the team, faction,
        // green-name and level protection values.
        int changeResult = Convert.ToInt32(e.fields[0]);
        PKData Newpkdata = new PKData();
        Newpkdata.TeamProtect = Convert.ToInt32(e.fields[1]);
        Newpkdata.FactionProtect = Convert.ToInt32(e.fields[2]);
        Newpkdata.GreenNameProtect = Convert.ToInt32(e.fields[3]);
        Newpkdata.LevelProtect = Convert.ToInt32(e.fields[4]);

        // pkData is replaced before the result is checked, so the role holds the server's
        // protection values even when the change failed.
        GameGlobal.Data.roleData.pkData = Newpkdata;

        // Result 1 refreshes the view without a hint, 0 shows a success hint and refreshes, -1
        // reports a level mismatch, and any other value reports failure.
        if (changeResult == 1)
        {
            GameGlobal.Data.roleData.pkData = Newpkdata;
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshPkProtect, LogicEventName.GROUP_UI, Newpkdata);
        }
        else if (0 == changeResult)
        {
            HintMsgView.Hint(GameGlobal.GetLang("更改成功"));
            GameGlobal.Data.roleData.pkData = Newpkdata;
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshPkProtect, LogicEventName.GROUP_UI, Newpkdata);
        }
        else if (-1 == changeResult)
        {
            HintMsgView.Hint(GameGlobal.GetLang("等级不符"));
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("更改失败"));
        }
    }

    /// <summary>
    /// 名字颜色更改
    /// </summary>
    /// <param name="e"></param>
    public static void GetBackRoleNameChange(NetworkEventArgs e)
    {
        int roleId = Convert.ToInt32(e.fields[0]);
        int nameColor = Convert.ToInt32(e.fields[1]);
        RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(roleId);
        // Roles not known to GameSystem are ignored.
        if (roleInfo == null) return;

        if (roleInfo != null && roleInfo.RoleData != null)
        {
            // ChangeNameColor takes nameColor by ref, so the value it leaves there is the one
            // applied to the display below.
            PKModeManager.Instance.ChangeNameColor(roleInfo.RoleData, ref nameColor);
        }

        if (roleInfo.GameObj == null) return;
        SceneUIClasses sceneClass = GameGlobal.GetMapSceneUIClass(-1);
        //仙域战场名字因势力立场改变，且不在中改变其他人
        if (sceneClass == SceneUIClasses.AncientBattle && roleId != WorldSystem.Instance.PlayerSelfId)
        {
            // In the AncientBattle scene, only the player's own name color is updated here; other
            // players' names are left as they are.
            NKDebugTool.LogError("[dev]仙域战场不更新他人名字颜色");
            return;
        }

        RoleInfoDisplay info = roleInfo.GameObj.GetComponent<RoleInfoDisplay>();
        if (info == null) return;

        // The display color and the PKModeManager record are both set from the possibly adjusted
        // nameColor, and the attack icon is then refreshed.
        info.RoleNameColor = TeldeRia.Common.NKColor.BackNameColor(nameColor);
        PKModeManager.Instance.SetNameColorChange(nameColor, roleId);
        GlobalMethod.RefreshAttackIcon();
    }

    /// <summary>
    /// 获取反击角色更改
    /// </summary>
    /// <param name="e"></param>
    public static void GetBackAttackBackChange(NetworkEventArgs e)
    {
        int roleId = Convert.ToInt32(e.fields[0]);
        int endTime = Convert.ToInt32(e.fields[1]);
        LogSystem.Info(string.Format("反击角色{0}时间为{1}", roleId, endTime));
        // Each role gets one counter-attack end time. A repeated notice replaces the earlier
        // endTime instead of adding a second entry.
        Dictionary<int, int> AttackBackDict = GameGlobal.Data.roleData.pkData.AttackBackDict;

        if (AttackBackDict.ContainsKey(roleId))
        {
            AttackBackDict[roleId] = endTime;
        }
        else
        {
            AttackBackDict.Add(roleId, endTime);
        }
        PKModeManager.Instance.UpDateTickByAttack(roleId, endTime);
    }

    /// <summary>
    /// PK值
    /// </summary>
    /// <param name="e"></param>
    public static void CallPkValueChange(NetworkEventArgs e)
    {
        int value = Convert.ToInt32(e.fields[0]);
        // The PK value is dropped if no role data is loaded yet.
        if (GameGlobal.Data.roleData != null)
        {
            GameGlobal.Data.roleData.PKValue = value;
        }
    }

    /// <summary>
    /// 角色突破
    /// </summary>
    /// <param name="e"></param>
    public static void GetBackRoleBreak(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        int beganLevel = Convert.ToInt32(e.fields[1]);
        // type 0 marks a plain level-up and type 1 a breakthrough. It only chooses the success
        // text when result is 0.
        int type = Convert.ToInt32(e.fields[2]);
        // Result 0 refreshes role info. The codes -1 to -8 each show their own hint, and any other
        // value shows nothing.
        if (result == 0)
        {
            if (type == 0)
            {
                HintMsgView.Hint(GameGlobal.GetLang("升级成功"));
            }
            else if (type == 1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("突破成功"));
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshRoleInfo, LogicEventName.GROUP_UI);
        }
        else if (result == -1)
        {
            HintMsgView.Hint(GameGlobal.GetLang("死亡状态不可突破"));
        }
        else if (result == -2)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有配置突破数据"));
        }
        else if (result == -3)
        {
            HintMsgView.Hint(GameGlobal.GetLang("没有到达突破等级"));
        }
        else if (result == -4)
        {
            HintMsgView.Hint(GameGlobal.GetLang("突破经验不足"));
        }
        else if (result == -5)
        {
            HintMsgView.Hint(GameGlobal.GetLang("突破修为不足"));
        }
        else if (result == -6)
        {
            HintMsgView.Hint(GameGlobal.GetLang("处理突破失败"));
        }
        else if (result == -7)
        {
            HintMsgView.Hint(GameGlobal.GetLang("已达到当前封印等级上限，服务器封印等级开放后可突破。"));
        }
        else if (result == -8)
        {
            HintMsgView.Hint(GameGlobal.GetLang("当前等级不能进行手动升级"));
        }
    }

    /// <summary>
    /// 获取财富BOSS队伍名
    /// </summary>
    /// <param name="e"></param>
    public static void GetBackCaiFuBossTeamName(NetworkEventArgs e)
    {
        var result = Convert.ToInt32(e.fields[0]);
        // Only result 1 is handled. fields[2] holds the NPC ID and fields[3] the leader name.
        if (result == 1)
        {
            string leaderName = e.fields[3];
            int npcId = Convert.ToInt32(e.fields[2]);

            NpcInfo npcInfo = GameSystem.Instance.GetNPCInfo(npcId);
            if (npcInfo != null && npcInfo.GameObj != null)
            {
                GameObject go = npcInfo.GameObj;
                NPCInfoDisplay npcInfoDis = go.GetComponent<NPCInfoDisplay>();
                string strBossTeamName = string.Format("{0}{1}", leaderName, GameGlobal.GetLang("的队伍"));
                // Without an NPCInfoDisplay, a display is added reading the leader name followed
                // by the localized team suffix, and CaiFuNameId is reset to 0. An empty or null
                // leader name skips this step. An existing display just has its text replaced.
                if (npcInfoDis == null)
                {

                    if (leaderName == string.Empty || leaderName == null)
                    {
                        return;
                    }
                    GlobalMethod.AddNpcDisplay(npcInfo.GameObj, strBossTeamName);
                    PlayerInfo.CaiFuNameId = 0;
                }
                else if (npcInfoDis != null)
                {
                    npcInfoDis.NPCNameText = string.Format("{0}{1}", leaderName, GameGlobal.GetLang("的队伍"));
                }
            }
        }
    }

    /// <summary>
    /// 服务器通知创建新的NPC
    /// </summary>
    /// <param name="e"></param>
    public static void SetNewNpc(NetworkEventArgs e)
    {
        NPCRole npcrole = e.protoObj as NPCRole;

        // While a follow task is running, the server's notice for that task's NPC is ignored, so
        // this handler does not create it.
        if (TaskManager.shared.isDoingFollowTaskId && TaskManager.shared.npcFollowTaskNpcId == npcrole.NpcID)
        //如果正在执行某任务，且该任务需要NPC跟随，不允许服务器创建该NPC
        {
            return;
        }


        NKDebugTool.Log(npcrole.NpcID + "++++服务器通知显示NPC++SetNewNpc++0+++" + (1610612736 + npcrole.NpcID));

        // Only NPCs whose SummonRoleID is zero or less are passed to SetNewCaiFuBoss; summoned
        // NPCs take no action here.
        if (0 < npcrole.SummonRoleID)
        {
        }
        else
        {
            SpecialBossManager.SetNewCaiFuBoss(npcrole);
        }
    }
}
