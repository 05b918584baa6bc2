/*
 * Handles server replies for the YTL task chain, dungeon map and monster counters, boss teleports,
 * attribute changes and master/apprentice requests. Each handler is a static method that reads its
 * data from NetworkEventArgs, either as string fields or as protoObj. The YTL handlers share
 * TaskManager.ytlTaskData: CurrTransTaskIndex points into TransTask, R_YTLTaskUpdate advances it
 * as each stage completes, and the list is cleared and set to null when a round ends or is
 * abandoned. Dungeon handlers write FubenSystemUIView static fields and then publish
 * LogicEvnetSystem events for the UI. The boss teleport handler may start a one-shot NKTimer whose
 * tick shows the hidden boss again.
 */
using System;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using UnityEngine;

/// <summary>
/// 游戏主模块网络输入
/// </summary>
public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    #region 一条龙任务

    /// <summary>退出一条龙</summary>
    public static void R_AbandonTransTask(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->R_AbandonTransTask");
        // fields[0] is the result code, where negative means refusal; int.Parse throws if the
        // field is not numeric.
        int result = int.Parse(e.fields[0]);

        // Any negative code reports FailGame to the SDK. Codes other than -1, -2 and -3 do so
        // without showing a hint.
        if (result < 0)
        {
            if (result == -1)//没有队伍
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有队伍"));
            }
            else if (result == -2)//没有任务
            {
                HintMsgView.Hint(GameGlobal.GetLang("没有任务"));
            }
            else if (result == -3)//不是队长
            {
                // For -3 the hint tells a non-leader that leaving the team drops the task, rather
                // than reporting a refusal.
                HintMsgView.Hint(GameGlobal.GetLang("退出队伍自动放弃任务"));
            }
            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.FailGame);
        }
        else
        {
            // The list is emptied before the reference is nulled. Later code treats a null
            // TransTask as "no chain in progress", which is why R_YTLTaskUpdate checks for null.
            TaskManager.ytlTaskData.TransTask.Clear();
            TaskManager.ytlTaskData.TransTask = null;
            TaskManager.ytlFail = false;
            TaskManager.RemoveYTLTask();
            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
            // Publishing EVE_YTLStart after the data is reset lets listeners redraw from the
            // now-empty chain state.
            LogicEvnetSystem.Publish(LogicEventType.EVE_YTLStart);
        }
    }

    /// <summary>一条龙任务信息</summary>
    public static void R_GetYTLTaskInfo(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->R_YTLTaskInfo");
        // The whole chain object is replaced by the pushed data, and the failure flag is reset. If
        // protoObj is not a TransTaskData, the field becomes null.
        TaskManager.ytlTaskData = e.protoObj as TransTaskData;
        TaskManager.ytlFail = false;
        // CurrTransTaskIndex equals Count once every stage is done, so the bounds check skips the
        // side box update in that state instead of indexing past the end.
        if (TaskManager.ytlTaskData.CurrTransTaskIndex < TaskManager.ytlTaskData.TransTask.Count)
        {
            TaskData currentTask = TaskManager.ytlTaskData.TransTask[TaskManager.ytlTaskData.CurrTransTaskIndex];
            // Only the current stage receives the chain-wide OverTime, so the side box can show
            // that stage's deadline.
            currentTask.TaskOverTime = TaskManager.ytlTaskData.OverTime;
            TaskManager.RefreshSideBoxTaskAndSort(currentTask);// 右上角显示当前完成的任务
        }
        if (TaskManager.shared != null)
        {
            // TaskManager.shared may not exist yet, for example before its UI is created, so the
            // refresh is guarded.
            TaskManager.shared.RefreshAllTaskState();
        }
        // 一条龙任务变动后刷新侧边栏显示, 因为侧边栏任务点击可转移到一条龙任务
        if (MainUI_SideBox.shared != null)
        {
            MainUI_SideBox.shared.Refresh(MainUI_SideBox.ViewType.Task);
        }

        LogicEvnetSystem.Publish(LogicEventType.EVE_YTLStart);
    }

    /// <summary>任务更新</summary>
    public static void R_YTLTaskUpdate(NetworkEventArgs e)
    {
        // Field layout: result, DoingTaskID, value 1, value 2, an unused value, and overTime as a
        // long. Convert.ToInt32 throws on non-numeric text.
        int result = Convert.ToInt32(e.fields[0]);
        int doingTaskId = Convert.ToInt32(e.fields[1]);
        int doingTaskVal1 = Convert.ToInt32(e.fields[2]);
        int doingTaskVal2 = Convert.ToInt32(e.fields[3]);
        int otherInfo = Convert.ToInt32(e.fields[4]);
        long overTime = Convert.ToInt64(e.fields[5]);
        if (result == -1)//任务失败
        {
            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.FailGame);
            // Index 0 of the YTL class is used as the chain's displayed task. Zeroing its
            // TaskOverTime clears its deadline before the side box refresh.
            TaskData ydl = TaskManager.GetTaskData(TaskClasses.YTLTask, 0);
            if (ydl != null)
            {
                ydl.TaskOverTime = 0;
            }
            TaskManager.ytlFail = true;
            // Passing null refreshes the side box without a task to highlight. The early return
            // below means RefreshAllTaskState is not called on the failure path.
            TaskManager.RefreshSideBoxTaskAndSort(null);
            HintMsgView.Hint(GameGlobal.GetLang("一条龙任务失败"));
            return;
        }

        TaskManager.ytlFail = false;
        // Only the team leader records isYTL_Out. Members leave it as it was.
        if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.RoleID)
        {
            GameGlobal.Data.isYTL_Out = true;//记录一条龙开始出门
        }

        if (TaskManager.ytlTaskData != null && TaskManager.ytlTaskData.TransTask != null)
        {
            // The search starts at the current stage, so stages already passed are never matched.
            // The break after the first match means at most one stage is updated per packet.
            for (int i = TaskManager.ytlTaskData.CurrTransTaskIndex; i < TaskManager.ytlTaskData.TransTask.Count; i++)
            {
                TaskData taskData = TaskManager.ytlTaskData.TransTask[i];
                if (taskData == null)
                {
                    continue;
                }
                if (taskData.DoingTaskID == doingTaskId)
                {
                    taskData.DoingTaskVal1 = doingTaskVal1;
                    taskData.DoingTaskVal2 = doingTaskVal2;

                    #region 提交任务,只有队长才可以提交任务
                    // Both progress values are checked against the task's configured targets
                    // (target 1 and target 2). The stage counts as done only when both pass.
                    TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(doingTaskId);
                    bool flagTask1 = TaskManager.JudgeTaskTargetComplete(taskNode, 1, taskData.DoingTaskVal1);
                    bool flagTask2 = TaskManager.JudgeTaskTargetComplete(taskNode, 2, taskData.DoingTaskVal2);

                    if (flagTask1 && flagTask2)
                    {
                        SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
                        // Example: CurrTransTaskIndex 2, Count 5, match at i = 3 gives index 4, so
                        // stage 4 becomes current. A match at i = 4 gives 5, which reaches Count
                        // and ends the round.
                        TaskManager.ytlTaskData.CurrTransTaskIndex = i + 1;
                        // TransTruns counts completed stages on the role. It is raised here,
                        // before the end-of-round check, so that check sees the new value.
                        GameGlobal.Data.roleData.TransTruns++;

                        LogicEvnetSystem.Publish(LogicEventType.EVE_YTLStart);//任务提交完成刷新界面
                        // Reaching Count means the last stage was just finished. The round is torn
                        // down and the chain list is released.
                        if (TaskManager.ytlTaskData.CurrTransTaskIndex >= TaskManager.ytlTaskData.TransTask.Count)
                        {
                            LogicEvnetSystem.Publish(LogicEventType.EVE_YTLStart);//任务提交完成刷新界面
                            //一条龙任务完成
                            TaskManager.ytlTaskData.TransTask.Clear();
                            TaskManager.ytlTaskData.TransTask = null;

                            #region 删除一条龙页面
                            TaskManager.RemoveYTLTask();
                            #endregion
                            // Automatic copy entry and auto fight are turned off, since there is
                            // no next stage to walk to.
                            GameGlobalData.AutoFindRoadSetting.IsAutoEnterCopy_YTL = false;
                            GlobalMethod.StartAutoFight(false);

                            // Shows the round-over effect through the UI event group. The trailing
                            // 2 is passed on as the event's last argument.
                            LogicEvnetSystem.Publish(LogicEventName.EVE_ShowEffect, LogicEventName.GROUP_UI, EffectType.YTLOver, 2);

                            if (TeamManager.MyIsLeader())
                            {
                                // The last argument of ShowMessageBox is 15, or 0 when TransTruns
                                // equals exactly 5. The dialog is shown only to the leader.
                                int time = 15;
                                if (GameGlobal.Data.roleData.TransTruns == 5)
                                {
                                    time = 0;
                                }
                                string content = GameGlobal.GetLang("本轮任务已结束，是否开启下一轮？");
                                string[] btns = new[] { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                                HintMsgView.ShowMessageBox(GameGlobal.GetLang("一条龙")
                                    , content, btns
                                    , (index) =>
                                    {
                                        // The callback acts only on index 1 or 2. Any other index
                                        // does nothing.
                                        switch (index)
                                        {
                                            case 1:
                                                {
                                                    // Index 1 stops task path-finding, cancels the
                                                    // dungeon countdown through EVE_FuBenCountDown with
                                                    // argument 10, and stops auto fight.
                                                    TaskManager.shared.StopTaskAutoFindRoad(true);
                                                    //取消副本倒数计时(一条龙结束取消倒时计时)
                                                    LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, 10);
                                                    GlobalMethod.StartAutoFight(false);
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    // 若在一条龙地图
                                                    if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong)
                                                    {
                                                        // Inside a YiTiaoLong-class map the NPC script is
                                                        // run directly with synced path-finding on.
                                                        // Elsewhere the player auto-walks toward the NPC
                                                        // target with a 2000 argument.
                                                        GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
                                                        TaskManager.taskInfo = TaskManager.GetAutoFindNPCInfo(125, ExtActionTypes.EXTACTION_NPCDLG);
                                                        SpriteRunNPCScript(1000000, 3);
                                                    }
                                                    else
                                                    {
                                                        TaskManager.TaskInfo target = TaskManager.GetAutoFindNPCInfo(125, ExtActionTypes.EXTACTION_NPCDLG);
                                                        TaskManager.AutoFindRoad(target, 2000);
                                                    }

                                                    break;
                                                }
                                        }
                                    }, "yitiaolong", false, time);
                                // The leader returns here, so the next-stage setup below and the
                                // final RefreshAllTaskState are skipped. Non-leaders fall through
                                // to them.
                                return;
                            }
                        }
                        else
                        {
                            // The old YTL side entry is removed before the next stage is looked
                            // up, so the side box shows only the new stage.
                            TaskManager.RemoveYTLTask();
                            // CurrTransTaskIndex is below Count in this branch, so this index is
                            // in range. The entry itself may still be null, hence the check.
                            TaskData taskdata = TaskManager.ytlTaskData.TransTask[TaskManager.ytlTaskData.CurrTransTaskIndex];
                            if (taskdata != null)
                            {
                                // The new stage takes its deadline from overTime in field 5 of
                                // this packet.
                                taskdata.TaskOverTime = overTime;
                            }
                            TaskManager.RefreshSideBoxTaskAndSort(taskdata);
                        }

                        // 停止自动寻路并重新开始自动寻路
                        GlobalMethod.StartAutoFight(false);
                        // 取消副本倒数计时(切换到下一个任务取消倒时计时)
                        LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, 10);
                        // Only the leader re-arms synced path-finding and automatic copy entry,
                        // then points selectTargetTask at the chain's index 0 node.
                        if (TeamManager.MyIsLeader())
                        {
                            GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
                            GameGlobalData.AutoFindRoadSetting.IsAutoEnterCopy_YTL = true;
                            // 更新目标任务
                            GameGlobal.Data.selectTargetTask = TaskManager.GetTaskNode(TaskClasses.YTLTask, 0);
                            TaskManager.SetTaskInfo(GameGlobal.Data.selectTargetTask);
                        }
                    }
                    else
                    {
                        // When a target is still short, only the progress display is refreshed,
                        // and the index stays unchanged.
                        TaskManager.RefreshSideBoxTaskAndSort(taskData);
                    }
                    #endregion
                    // This break leaves the stage loop after the first matching DoingTaskID.
                    break;
                }
            }
        }
        // This refresh runs after any progress change or when no stage matched, but not on the
        // failure or leader end-of-round paths, which returned earlier.
        if (TaskManager.shared != null)
        {
            TaskManager.shared.RefreshAllTaskState();
        }
    }

    /// <summary>进入副本</summary>
    public static void R_YTLEnterCopy(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->R_YTLEnterCopy");
        // fields[0] is the result and fields[1] is the role that asked to enter. Some error codes
        // also use fields[2].
        int result = int.Parse(e.fields[0]);
        int roleId = int.Parse(e.fields[1]);

        // The reply is ignored unless the requesting role is this client's current team leader.
        // With no team at all it is always ignored.
        if (GameGlobal.Data.CurrentTeamData == null || GameGlobal.Data.CurrentTeamData.LeaderRoleID != roleId)
        {
            return;
        }

        // Only negative codes show a hint. A non-negative result needs no action in this handler.
        if (result < 0)
        {
            if (result == -1)
            {
                HintMsgView.Hint(GameGlobal.GetLang("副本配置错误-1"));
            }
            else
                if (result == -20)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("副本生成失败"));
                }
                else
                    if (result == -49)
                    {
                        HintMsgView.Hint(GameGlobal.GetLang("任务数据为空"));
                    }
                    else
                        if (result == -50)
                        {
                            HintMsgView.Hint(GameGlobal.GetLang("任务已失败, 请重新接取新任务"));
                        }
                        else
                            if (result == -99)
                            {
                                // For -99 the text from fields[2] is placed before the
                                // level-too-low message. The same is done for -10000 and -10001
                                // below.
                                HintMsgView.Hint(e.fields[2] + GameGlobal.GetLang("等级过低，无法进入副本"));
                            }
                            else
                                if (result == -100)
                                {
                                    // Both -100 and -105 show the same team-size message.
                                    HintMsgView.Hint(GameGlobal.GetLang("队伍人数不足3人"));
                                }
                                else
                                    if (result == -101)
                                    {
                                        HintMsgView.Hint(GameGlobal.GetLang("不是队长"));
                                    }
                                    else
                                        if (result == -103)
                                        {
                                            HintMsgView.Hint(GameGlobal.GetLang("副本配置错误-103"));
                                        }
                                        else
                                            if (result == -104)
                                            {
                                                HintMsgView.Hint(GameGlobal.GetLang("没有任务"));
                                            }
                                            else
                                                if (result == -105)
                                                {
                                                    HintMsgView.Hint(GameGlobal.GetLang("队伍人数不足3人"));
                                                }
                                                else
                                                    if (result == -106)
                                                    {
                                                        HintMsgView.Hint(GameGlobal.GetLang("队伍成员不在当前地图"));
                                                    }
                                                    else
                                                        if (result == -1111)
                                                        {
                                                            HintMsgView.Hint(GameGlobal.GetLang("副本刷怪错误"));
                                                        }
                                                        else
                                                            if (result == -10000)
                                                            {
                                                                HintMsgView.Hint(e.fields[2] + GameGlobal.GetLang("不在附近"));
                                                            }
                                                            else
                                                                if (result == -10001)
                                                                {
                                                                    HintMsgView.Hint(e.fields[2] + GameGlobal.GetLang("未跟随"));
                                                                }
        }
    }
    #endregion


    /// <summary>
    /// 进入副本服务端推送
    /// 11|memberCount|fuBenID|fuBenName|remainSeconds|killedNormalNum|totalNormalNum|
    /// killedBossNum|totalBossNum|guildCode|guildName
    /// </summary>
    /// <param name="e"></param>
    public static void RefreshMapInfo(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->RefreshMapInfo");
        // Indices are one lower than in the summary, which counts the command id. fields[2]
        // (fuBenName) is skipped, so remainSeconds is read from fields[3].
        FubenSystemUIView.memberCount = int.Parse(e.fields[0]);
        FubenSystemUIView.fuBenID = int.Parse(e.fields[1]);
        FubenSystemUIView.remainTicks = long.Parse(e.fields[3]);
        // The local time of receipt is stored beside remainTicks, so later code can measure
        // elapsed time from when this packet arrived.
        FubenSystemUIView.receiveTicks = TimeManager.GetCorrectLocalTimeTick();
        FubenSystemUIView.killedNormalNum = int.Parse(e.fields[4]);
        FubenSystemUIView.totalNormalNum = int.Parse(e.fields[5]);
        FubenSystemUIView.killedBossNum = int.Parse(e.fields[6]);
        FubenSystemUIView.totalBossNum = int.Parse(e.fields[7]);
        FubenSystemUIView.guildId = int.Parse(e.fields[8]);

        // The PK mode manager gets the same guild code as the dungeon view, so both see one value.
        PKModeManager.curMapGuild = FubenSystemUIView.guildId;

        FubenSystemUIView.guildName = e.fields[9];
        // 迷宫宝藏数据
        if (e.fields.Length > 10)
        {
            FubenSystemUIView.isforever = int.Parse(e.fields[10]);
        }
        else
        {
            FubenSystemUIView.isforever = 1;
        }

        // fields[11] is optional. When present, status 1 marks the dungeon finished and an event
        // clears any open message box. When absent, the dungeon is treated as unfinished.
        if (e.fields.Length > 11)
        {
            int status = int.Parse(e.fields[11]);
            FubenSystemUIView.isFubenFinish = status == 1;
            LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, "ClearMessageBox");
        }
        else
        {
            FubenSystemUIView.isFubenFinish = false;
        }

        // An empty guild name leaves the radar map name unchanged.
        if (MainUI_RadarMap.shared != null && !string.IsNullOrEmpty(FubenSystemUIView.guildName))
        {
            MainUI_RadarMap.shared.CurMapName = FubenSystemUIView.guildName;
        }

        // The dungeon UI is opened only when the role's current map is a DramaCopy-class scene.
        if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.DramaCopy)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, true, 0, false);
        }
    }

    /// <summary>
    /// 用以刷新副本怪物数量信息 
    /// </summary>
    public static void RefreshMonsterInfo(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->RefreshMonsterInfo");
        // 11|memberCount|killedNormalNum|totalNormalNum|killedBossNum|totalBossNum
        FubenSystemUIView.memberCount = int.Parse(e.fields[0]);
        FubenSystemUIView.killedNormalNum = int.Parse(e.fields[1]);
        FubenSystemUIView.totalNormalNum = int.Parse(e.fields[2]);
        FubenSystemUIView.killedBossNum = int.Parse(e.fields[3]);
        FubenSystemUIView.totalBossNum = int.Parse(e.fields[4]);
        // Listeners read the updated static counters after this event, so the fields must be set
        // first.
        LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenMonsterCountUpdate, LogicEventName.GROUP_UI);
    }

    /// <summary>
    /// 返回切石头数据
    /// </summary>
    /// <param name="e"></param>
    public static void Respone_CutStone(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Respone_CutStone");
        // protoObj is cast with as, so a packet of another type passes null to the event.
        CutStoneClientData stoneData = e.protoObj as CutStoneClientData;
        // The data is wrapped in a one-element object array and published as that single argument.
        LogicEvnetSystem.Publish(LogicEventType.EVE_StoneChoose,new object[] { stoneData});
    }

    /// <summary>
    /// boss进行瞬移到指定位置
    /// 786|monsterId|x|y|delaytime
    /// </summary>
    public static void OnBossTelesport(NetworkEventArgs e)
    {
        int monsterId = int.Parse(e.fields[0]);
        int x = int.Parse(e.fields[1]);
        int y = int.Parse(e.fields[2]);
        int waitTime = int.Parse(e.fields[3]);
        // The server sends milliseconds, so 1500 becomes 1.5 seconds for the timer and the move.
        float delaytime = waitTime * 0.001f;

        NpcInfo npcinfo = WorldSystem.Instance.GetNpcInfo(monsterId);
        // The handler stops when the NPC is unknown, has no monster node, or its GameObj is
        // missing or destroyed. Unity's bool check on GameObj covers the destroyed case.
        if (npcinfo == null || npcinfo.m_monsterNode == null || !npcinfo.GameObj)
        {
            return;
        }

        // Both branches are keyed on monster ID 20400: the effect is played at its current
        // position, and the object is hidden instead of moved.
        if (npcinfo.m_monsterNode.ID == 20400)//至尊秘境A分支Boss，无需瞬移，播流程,完成后恢复怪物可见
        {
            NKEffectLoadMgr.Instance.OnCreateSingleEffectOnce("specialeffect/npc_215_sunyi.unity3d",
              null, null,
              npcinfo.GameObj.transform.position.x,
              npcinfo.GameObj.transform.position.y,
              npcinfo.GameObj.transform.position.z,
              3f,
              EffectLoadComplete);

            // The boss stays hidden until the one-shot timer fires after delaytime seconds.
            npcinfo.GameObj.SetActive(false);

            YinYangShengNvTimerArgs timerArgs = new YinYangShengNvTimerArgs();
            // Only the monster id is carried to the tick. The NPC is looked up again then, because
            // it may be gone by that time.
            timerArgs.monsterId = monsterId;

            NKTimer timer = new NKTimer("yinyangshengnvshanxiantimer");
            timer.Interval = TimeSpan.FromSeconds(delaytime);
            timer.Tick = YinYangShengNvTimerTick;
            // Times = 1 makes the timer fire once.
            timer.Times = 1;
            timer.Args = timerArgs;
            timer.Start();
        }
        else
        {
            Yield yield = Yield.None;

            if (npcinfo != null && npcinfo.GameObj != null)
            {
                GameObject go = npcinfo.GameObj;
                // For every other boss, the BossMoveToTelesport component on its GameObj runs the
                // move to x, y after the delay, using the Jump and Fall names.
                BossMoveToTelesport telePort = go.transform.TryGetComponent<BossMoveToTelesport>(true);
                telePort.StartRun(npcinfo, x, y, delaytime, yield, "Jump", "Fall");
            }
        }
    }

    /// <summary>
    /// Timer callback paired with OnBossTelesport that shows the hidden 20400 boss again with the
    /// same effect.
    /// </summary>
    static void YinYangShengNvTimerTick(object sender, EventArgs a)
    {
        YinYangShengNvTimerArgs timerArgs = a as YinYangShengNvTimerArgs;

        int monsterId = timerArgs.monsterId;

        NpcInfo npcinfo = WorldSystem.Instance.GetNpcInfo(monsterId);

        // All the checks from the original handler are repeated, because the NPC may have
        // despawned or changed during the delay.
        if (npcinfo != null && npcinfo.m_monsterNode != null && npcinfo.GameObj && npcinfo.m_monsterNode.ID == 20400)
        {
            NKEffectLoadMgr.Instance.OnCreateSingleEffectOnce("specialeffect/npc_215_sunyi.unity3d",
               null, null,
               npcinfo.GameObj.transform.position.x,
               npcinfo.GameObj.transform.position.y,
               npcinfo.GameObj.transform.position.z,
               3f,
               EffectLoadComplete);

            npcinfo.GameObj.SetActive(true);
        }
    }

    /// <summary>
    /// Load callback for both effect spawns. It destroys the spawned effect after 3 seconds, the
    /// same duration passed when creating it.
    /// </summary>
    static void EffectLoadComplete(NKEffectLoadRequest loader, GameObject go, int id)
    {
        UnityEngine.Object.Destroy(go, 3f);
    }

    /// <summary>
    /// 角色属性变化
    /// </summary>
    public static void Response_GetAttribute(NetworkEventArgs e)
    {
        // A packet that is not EquipPropsData is ignored entirely.
        EquipPropsData msgAttribute = e.protoObj as EquipPropsData;
        if (msgAttribute == null)
        {
            return;
        }

        if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
        {
            // Move speed is applied to the player's Agent first, as long as the player object
            // exists.
            Agent agent = WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>();
            agent.UpdateSpeed(msgAttribute.MoverSpeed);
        }
        if (GameGlobal.Data.roleData != null)
        {
            // The old combat force must be read before roleProp is replaced at the end. Example:
            // old 1000, new 1250 gives an addCombatForce of +250.
            int old = GameGlobal.Data.roleData.roleProp.CombatForce;
            if (old != msgAttribute.CombatForce)
            {
                int addCombatForce = msgAttribute.CombatForce - old;
                bool isInCreatePage = UISystem.IsUIOpen(UIFramework.UIType.RoleSelector, true) || UISystem.IsUIOpen(UIFramework.UIType.RoleCreator, true);
                // No popup is shown while the role select or role create screen is open.
                if (!isInCreatePage)
                {
                    // If the change view is already in the context stack, the event updates it.
                    // Otherwise a new view is pushed with the delta.
                    if (UIFramework.Core.ContextManager.Instance.ContaintUIType(UIFramework.UIType.FightingPointChangeView))
                    {
                        LogicEvnetSystem.Publish(LogicEventType.Eve_FightPointValueChange, addCombatForce);
                    }
                    else
                    {
                        UISystem.Push(new FightingPointChangeContent(addCombatForce));
                    }
                }
            }
            // roleProp is replaced even when combat force did not change, so every other attribute
            // stays current.
            GameGlobal.Data.roleData.roleProp = msgAttribute;
        }
    }

    /// <summary>
    /// Rebuilds lstCompare from scratch, with one check per listed attribute. Entries appear in the
    /// order of these calls.
    /// </summary>
    private static void compareEquipPropData(EquipPropsData epd)
    {
        lstCompare.Clear();
        compareOne(PlayerInfo.Type.EquipGrade,epd);
        compareOne(PlayerInfo.Type.MaxHp, epd);
        compareOne(PlayerInfo.Type.MaxMp, epd);
        compareOne(PlayerInfo.Type.pMinAttack, epd);
        compareOne(PlayerInfo.Type.pMaxAttack, epd);
        compareOne(PlayerInfo.Type.mMinAttack, epd);
        compareOne(PlayerInfo.Type.mMaxAttack, epd);
        compareOne(PlayerInfo.Type.pHit, epd);
        compareOne(PlayerInfo.Type.mHit, epd);
        compareOne(PlayerInfo.Type.pCrit, epd);
        compareOne(PlayerInfo.Type.pCritDamage, epd);
        compareOne(PlayerInfo.Type.mCrit, epd);
        compareOne(PlayerInfo.Type.mCritDamage, epd);
        compareOne(PlayerInfo.Type.pDefense, epd);
        compareOne(PlayerInfo.Type.mDefense, epd);
        compareOne(PlayerInfo.Type.pDodge, epd);
        compareOne(PlayerInfo.Type.mDodge, epd);
        compareOne(PlayerInfo.Type.pCritResistance, epd);
        compareOne(PlayerInfo.Type.mCritResistance, epd);
        compareOne(PlayerInfo.Type.pCritResistanceDatage, epd);
        compareOne(PlayerInfo.Type.mCritResistanceDatage, epd);
        compareOne(PlayerInfo.Type.FireResistance, epd);
        compareOne(PlayerInfo.Type.LightningResistance, epd);
        compareOne(PlayerInfo.Type.WindResistance, epd);
        compareOne(PlayerInfo.Type.IceResistance, epd);
        compareOne(PlayerInfo.Type.DrugResistance, epd);
    }

    private static void compareOne(PlayerInfo.Type t, EquipPropsData epd)
    {
        // Both values are truncated to int before comparing, so changes smaller than a whole unit
        // are not recorded.
        int oldV = (int)PlayerInfo.GetDouble(t);
        int newV = (int)PlayerInfo.GetDouble(t, epd);
        if (oldV != newV)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Each entry is name|old|new|Up or Down. For example, 100 to 120 gives
            // name|100|120|Up.
            sb.Append(PlayerInfo.GetStrName(t)); sb.Append("|");
            sb.Append(oldV.ToString()); sb.Append("|");
            sb.Append(newV.ToString()); sb.Append("|");
            if (newV > oldV) 
            { 
                sb.Append("Up"); 
            }
            else 
            { 
                sb.Append("Down"); 
            }
            lstCompare.Add(sb.ToString());
        }
    }

    /// <summary>
    /// 升级消息
    /// </summary>
    /// <param name="e"></param>
    public static void R_LevelChange(NetworkEventArgs e)
    {
    }


    /// <summary>
    /// 回复拜师或者收徒
    /// </summary>
    public static void Response_BaiShi(NetworkEventArgs e)
    {
        int result = 0;
        int roleId = 0;
        try
        {
            // fields[1] is the result and fields[2] is the other role's id. A parse or index
            // failure is logged and the handler returns with no hint.
            result = int.Parse(e.fields[1]);
            roleId = int.Parse(e.fields[2]);
        }
        catch (Exception ex)
        {
            NKDebugTool.LogErrorFormat("数据包解析失败: {0}",ex.Message);
            return;
        }
        string hintStr = string.Empty;


        switch (result)
        {

            case 1://成功
                // 拜师|收徒成功
                int index = UnityEngine.Random.Range(13, 18);
                // The int overload of Random.Range excludes its upper bound, so one of the
                // language ids 13 to 17 is picked as the friend message.
                string msg = DataTableManager.Get<ConfigLanguage>().GetValueByID(index, LanguageType.WrittenWords);
                FriendView.Par friendContext = new FriendView.Par();
                friendContext.tabType = FriendView.FriendTabEnum.FriendTab;
                friendContext.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
                friendContext.friendRoleID = roleId;
                // On success the friend tab opens on the other role with the chosen message set.
                friendContext.ignoreReality = true;
                friendContext.msg = msg;
                UISystem.Push(new FriendContext(friendContext));
                break;
            case 2://失败
                hintStr = "拜师失败";
                break;
            default:
                NKDebugTool.LogError("ERR: " + result);
                break;
        }

        // Only the failure case sets hintStr. Success and unknown codes leave it empty, so no hint
        // is shown.
        if (hintStr != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hintStr));
        }
    }


    /// <summary>
    /// 获取师徒申请的初始化数据 
    /// </summary>
    public static void Response_GetMasterAndPrenticData(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_GetMasterAndPrenticData");
        // The as cast stores null if the packet carries another type.
        GameGlobal.Data.masterData = e.protoObj as InitMasterAndPrenticData;
    }

    /// <summary>
    /// 发布师傅寻找徒弟
    /// </summary>
    public static void Response_SubmitWantedAsMaster(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_SubmitWantedAsMaster");
        // The handler stops unless exactly three fields arrived. The error text includes the field
        // count and the command id.
        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)(e.CmdID)))) return;

        int success = System.Convert.ToInt32(e.fields[1]);
        int MaxSetTime = System.Convert.ToInt32(e.fields[2]);
        // Seconds are converted to whole hours with a minimum of 1. For example, 1800 gives 0,
        // which becomes 1, and 7200 gives 2.
        int maxWaitingHour = MaxSetTime / 3600;
        if (maxWaitingHour == 0) maxWaitingHour = 1;
        switch (success)
        {
            case 1://成功
                HintMsgView.Hint(GameGlobal.GetLang("申请成功，您的信息将保留1周"));
                break;
            case 2:
                HintMsgView.Hint(GameGlobal.GetLang("当前服务器未开放收徒功能"));
                break;
            case 3:
                // Cases 3 and 6 put the raw fields[2] value into their text. Only case 4 uses the
                // value converted to hours.
                HintMsgView.Hint(GameGlobal.GetLang("等级大于" + MaxSetTime.ToString() + "级才可申请"));
                break;
            case 4:
                HintMsgView.Hint(GameGlobal.GetLang("由于您强制解除师徒关系，您将在" + maxWaitingHour.ToString() + "小时内无法收徒"));
                break;
            case 5:
                HintMsgView.Hint(GameGlobal.GetLang("您的徒弟数量已满，无法申请"));
                break;
            case 6:
                HintMsgView.Hint(GameGlobal.GetLang("无法收徒，一个玩家只可出师" + MaxSetTime.ToString() + "个徒弟"));
                break;
            default:
                Debug.LogError("ERR");
                break;
        }
    }

    /// <summary>
    /// 发布徒弟寻找师傅
    /// </summary>
    public static void Response_SubmitWantedAsStudent(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_SubmitWantedAsStudent");
        ReturnMathcInforData returnMathcInforData = e.protoObj as ReturnMathcInforData;
        if (returnMathcInforData == null)
        {
            return;
        }

        // The meaning of successNumber depends on the result code: it is a level for cases 3–5 and
        // 9–11, seconds for case 7, and a seal stage for case 2.
        int success = returnMathcInforData.success;
        // 未解锁封印等级|已解封印等级(int)|角色等级(int)
        int successNumber = returnMathcInforData.successNumber;
        // 强制解除师徒关系的小时数(int秒)
        int successNumberHours = successNumber / 3600;
        // The floor of one hour keeps the message from saying zero hours.
        if (successNumberHours == 0)
        {
            successNumberHours = 1;
        }
        switch (success)
        {
            case 1://成功
                // On success the master list opens in FindMaster mode, showing the returned match
                // data.
                MasterViewList.Par friendContext = new MasterViewList.Par();
                friendContext.type = MasterViewList.ViewType.FindMaster;
                friendContext.returnMathcInforData = returnMathcInforData;
                UISystem.Push(new MasterViewListContext(friendContext));
                break;
            case 2://未解锁X阶封印
                // Only here is successNumber a seal stage, the id of its row.
                int sealServerRank = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(successNumber, MasterApprenticeType.ServerRank);
                // The two looked-up config values fill the rank and level placeholders.
                // successNumber fills both stage placeholders.
                int sealLevelAverage = (int)DataTableManager.Get<ConfigMasterApprenticeShop>().GetMasterApprenticeValueById(successNumber, MasterApprenticeType.AverageLevel);
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("当前未解锁{0}阶封印，无法收徒/拜师（{1}阶封印解锁需要服务器内排名前{2}的角色达到{3}级）"), successNumber, successNumber, sealServerRank, sealLevelAverage));
                break;
            case 3://当前为一阶解封，等级小于XX可申请
                // Cases 3 to 5 and 9 to 11 differ only in stage wording and in whether the level
                // must be below or above successNumber.
                HintMsgView.Hint(GameGlobal.GetLang("当前拜师为一阶解封，等级小于") + successNumber.ToString() + GameGlobal.GetLang("级才可申请拜师"));
                break;
            case 4://当前为二阶解封，等级小于XX可申请
                HintMsgView.Hint(GameGlobal.GetLang("当前拜师为二阶解封，等级小于") + successNumber.ToString() + GameGlobal.GetLang("级才可申请拜师"));
                break;
            case 5://当前为三阶解封，等级小于XX可申请
                HintMsgView.Hint(GameGlobal.GetLang("当前拜师为三阶解封，等级小于") + successNumber.ToString() + GameGlobal.GetLang("级才可申请拜师"));
                break;
            case 6://未匹配到
                HintMsgView.Hint(GameGlobal.GetLang("未匹配出您所想要的师傅"));
                break;
            case 7://强制解除师徒关系的小时数
                // Case 7 is the only one that uses the hour value worked out above.
                HintMsgView.Hint(GameGlobal.GetLang("由于您强制解除师徒关系，您将在") + successNumberHours.ToString() + GameGlobal.GetLang("小时内无法拜师"));
                break;
            case 8://没有匹配到结果
                HintMsgView.Hint(GameGlobal.GetLang("没有匹配到结果,请稍后重新匹配"));
                break;
            case 9://当前为一阶解封，等级大于XX可申请
                HintMsgView.Hint(GameGlobal.GetLang("当前拜师为一阶解封，等级大于") + successNumber.ToString() + GameGlobal.GetLang("级才可申请拜师"));
                break;
            case 10://当前为二阶解封，等级大于XX可申请
                HintMsgView.Hint(GameGlobal.GetLang("当前拜师为二阶解封，等级大于") + successNumber.ToString() + GameGlobal.GetLang("级才可申请拜师"));
                break;
            case 11://当前为三阶解封，等级大于XX可申请
                HintMsgView.Hint(GameGlobal.GetLang("当前拜师为三阶解封，等级大于") + successNumber.ToString() + GameGlobal.GetLang("级才可申请拜师"));
                break;
            default:
                // Unknown result codes are logged with their value, and no hint is shown.
                Debug.LogError("ERR: " + success);
                break;
        }
    }
}
