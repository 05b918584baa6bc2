/*
 * Handles server replies for the quest system: a newly granted task, progress updates to an
 * existing task, deadline updates for timed monster-kill tasks and the daily task list.
 * Response_NewTask turns a negative DbID into a localized hint. Otherwise it refreshes task state,
 * may load a scene film trigger or start a drama whose FilmEnd callback repeats its auto-pathing
 * decision, and may start auto-pathing itself. R_TaskUpdate writes progress into the matching
 * TaskData and, once the task is complete, runs per-class follow-ups or hands the task to
 * TaskManager to be disposed of. The handlers share state through GameGlobal.Data.roleData, and
 * most also drive TaskManager.shared and publish LogicEvnetSystem events.
 */
using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;

/// <summary>
/// RPG 网络管理器
/// </summary>
public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    #region 任务系统

    //with TeacherTask
    /// <summary>
    /// 新任务数据返回
    /// </summary>
    /// <param name="e"></param>
    public static void Response_NewTask(NetworkEventArgs e)
    {
        // If protoObj is missing or of another type, the cast yields null instead of throwing, and
        // the null check below handles it.
        TaskData newTaskData = e.protoObj as TaskData;

        if (newTaskData == null)
        {
            HintMsgView.Hint(GameGlobal.GetLang("解析新任务数据有误") + "!!!" + e.ErrorMsg);
            return;
        }

        // This event and the reset below run before the DbID error check, so listeners see
        // EVE_BEGIN_TASK even when the server refused the task.
        LogicEvnetSystem.Publish("EVE_BEGIN_TASK", "EVE_GROUP_TASK", newTaskData.DoingTaskID);
        // Passing -1 clears the id that R_TaskUpdate records, because this reply is not a progress
        // update.
        TaskManager.shared.SetCurrentUpdateTaskID(-1);

        string errorstr = string.Empty;
        // The config node is looked up before the error check. The code after the error return
        // reads taskVO without a null check, so it relies on the id being present in ConfigTasks.
        TaskNode taskVO = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(newTaskData.DoingTaskID);
        #region Error Control
        // A negative DbID is an error code, not a database id. Several codes share the same
        // message, and any negative code not listed falls to the default message.
        if (newTaskData.DbID < 0)
        {
            int errorCode = newTaskData.DbID;
            switch (errorCode)
            {
                case -994:
                    errorstr = string.Format(GameGlobal.GetLang("今日任务已做完, 没有更多的任务了"));
                    break;
                case -995:
                    errorstr = string.Format(GameGlobal.GetLang("请先完成身上的成帝之路任务再来接取"));
                    break;
                case -996:
                    errorstr = string.Format(GameGlobal.GetLang("未能找到合适的任务"));
                    break;
                case -997:
                    errorstr = string.Format(GameGlobal.GetLang("背包空间不足，请清理背包"));
                    break;
                case -998:
                    errorstr = string.Format(GameGlobal.GetLang("必须加入公会才能接任务"));
                    break;
                case -999:
                    errorstr = string.Format(GameGlobal.GetLang("未达到开启任务等级"));
                    break;
                case -1000:
                    errorstr = string.Format(GameGlobal.GetLang("背包空间不足，请清理背包"));
                    break;
                case -1001:
                    errorstr = string.Format(GameGlobal.GetLang("当日宝图任务已做完"));
                    break;
                case -1002:
                    errorstr = string.Format(GameGlobal.GetLang("已经接取了宝图任务"));
                    break;
                case -2002:
                    errorstr = string.Format(GameGlobal.GetLang("没有合适的公会接取刺探任务"));
                    break;
                case -2003:
                    errorstr = string.Format(GameGlobal.GetLang("只能在自己公会场景接取刺探任务"));
                    break;
                case -2004:
                    errorstr = string.Format(GameGlobal.GetLang("已经拥有公会刺探任务不能重复接取"));
                    break;
                case -2005:
                    errorstr = string.Format(GameGlobal.GetLang("不是队长不能组队接取刺探任务"));
                    break;
                case -2006:
                    errorstr = string.Format(GameGlobal.GetLang("某队员已经拥有刺探任务不能重复接取"));
                    break;
                case -2007:
                    errorstr = string.Format(GameGlobal.GetLang("某队员等级过低不能接取"));
                    break;
                case -2008:
                    errorstr = string.Format(GameGlobal.GetLang("队伍人数过少"));
                    break;
                case -100:
                    errorstr = string.Format(GameGlobal.GetLang("背包空间不足，请清理背包"));
                    break;
                case -2010:
                    errorstr = string.Format(GameGlobal.GetLang("自己等级过低不能接取任务"));
                    break;
                case -2011:
                    errorstr = string.Format(GameGlobal.GetLang("某队员添加物品失败"));
                    break;
                case -2012:
                    errorstr = string.Format(GameGlobal.GetLang("队员不在附近，无法接取任务，请先召唤跟随"));
                    break;
                case -2013:
                    errorstr = string.Format(GameGlobal.GetLang("队伍中有不是同一公会的队员，无法接取任务"));
                    break;
                case -2014:
                    errorstr = string.Format(GameGlobal.GetLang("没有公会，无法接取战龙堂任务"));
                    break;

                default:
                    errorstr = string.Format(GameGlobal.GetLang("添加新任务失败"));
                    break;
            }
        }

        // This runs before errorstr is acted on, so the instance-entry request is sent whether or
        // not DbID was negative.
        if (MainGame.currentMainGame.pelrovoEnterID != null && MainGame.currentMainGame.pelrovoEnterID.Contains(newTaskData.DoingTaskID.ToString()))
        {
            Request_EnterTaskFuben(taskVO.ID, taskVO.TargetNPC1);
        }
        #endregion Error Control
        // errorstr stays string.Empty only when DbID was zero or positive, so this is the single
        // failure exit after the cases above.
        if (errorstr != string.Empty)
        {
            HintMsgView.Hint(errorstr);
            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.FailGame);
            return;
        }

        // The task that matches TaskManager's NPC-follow id also starts the follow behaviour
        // before the rest of the refresh.
        if (newTaskData.DoingTaskID == TaskManager.shared.npcFollowTaskId)
        {
            TaskManager.shared.FollowNpc();
        }
        SDKManager.SendTaskAndCarbon(TaskAndCarbonType.StartGame);

        LogicEvnetSystem.Publish("EVE_GetNew_TASK", "EVE_GROUP_TASK", newTaskData.DoingTaskID);
        // RefreshAllTaskState is called with true and then with false, so both variants are
        // refreshed for the new task.
        TaskManager.RefreshSideBoxTaskAndSort(newTaskData, false, true);
        TaskManager.shared.RefreshAllTaskState(true);
        TaskManager.shared.RefreshAllTaskState(false);

        // 播放场景剧情动画
        if (taskVO.hasSceneFilm && GameGlobal.Data.roleData.MapCode == taskVO.filmMapCode)
        {
            // taskVO is passed as user data. SceneObjLoadComplete gets it back as req.m_sysUser to
            // place the trigger, and only when the player is already on the film's map.
            NKAssetBundleLoadMgr.Instance.OnRegistCallBack("gamemodels/sceneobj/SceneFilmTrigger.unity3d", SceneObjLoadComplete, taskVO, null, null, false);
        }

        // This return also skips the EVE_UPDATETASK and EVE_TaskListRefresh publishes at the end
        // of the method.
        if (taskVO.TargetType1 == 17)
        {
            return;
        }

        // 是否播放剧情动画
        if (taskVO.IsShowFilm == 1)
        {
            // The task data and config node are packed into the event argument so FilmEnd can run
            // the auto-pathing decision after playback.
            EventNewTaskArg evntArg = new EventNewTaskArg();
            evntArg.taskVO = taskVO;
            evntArg.taskData = newTaskData;

            // StoryTalkStartTask is paired with the StoryTalkEndTask call at the top of FilmEnd.
            StoryTalkStartTask();

            DramaManager.Share.StartPlay(new ClientDrama(), true, DramaManager.Share.dramaCamera, taskVO.Film, evntArg, FilmEnd);
        }
        else if (taskVO.TaskClass == (int)TaskClasses.Main && TaskManager.shared.NextMainTaskNode != null)
        {
            // 1311 is only the fallback. When the system parameter exists, TryParse overwrites it,
            // and a value that fails to parse sets taskid to 0.
            int taskid = 1311;
            if (DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("shouchongTask"))
            {
                Int32.TryParse(DataTableManager.Get<ConfigSystemParams>().Dict["shouchongTask"].Value, out taskid);
            }

            if (newTaskData.DoingTaskID == taskid)
            {
                // A match opens the shop popup and returns without auto-pathing or the final event
                // publishes.
                UISystem.Push(new TaskGoShopPopContext(taskVO), false);
                return;
            }

            if (taskVO.AutoFindWay == 1)
            {
                // Pathing targets TaskManager's next main task node, not the task just received.
                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)TaskManager.shared.NextMainTaskNode.TaskClass, TaskManager.shared.NextMainTaskNode.ID);
            }
            // The main-task branch returns here, so the closing EVE_UPDATETASK and
            // EVE_TaskListRefresh publishes run only for the film and else branches.
            return;
        }
        else
        {
            // result starts false for SecretSociety and ClanTask1 tasks, so those never auto-path
            // from this branch.
            bool result = (taskVO.TaskClass != (int)TaskClasses.SecretSociety && taskVO.TaskClass != (int)TaskClasses.ClanTask1);

            // 获取到每日任务后，如果存在每日任务2 以及是成就剧情的完成一次的任务,自动开启每日任务
            if (taskVO.TaskClass == (int)TaskClasses.TeacherTask && TaskManager.shared.MeetTaskData != null)
            {
                // Find returns null when no entry matches, so curData is checked before it is read.
                DailyTaskViewData curData = TaskManager.shared.MeetTaskData.Find(p => p.TaskType == (int)TaskClasses.TeacherTask);
                // The check goes on only if the TeacherTask entry in MeetTaskData has been
                // finished at least once.
                if (curData != null && curData.FinishNum > 0)
                {
                    // Reads the main task at index 0. When its target is a finish-count target
                    // whose first FallPercent1 value names TeacherTask, auto-pathing for the
                    // teacher task is turned off.
                    TaskData data = TaskManager.GetTaskData(TaskClasses.Main, 0);
                    if (data != null)
                    {
                        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(data.DoingTaskID);
                        if (node != null && node.TargetType1 == (int)TaskTargetTypes.SpecailFinishTaskINum && node.FallPercent1 != null && node.FallPercent1.Length > 0 && node.FallPercent1[0] == (int)TaskClasses.TeacherTask)
                        {
                            result = false;
                        }
                    }
                }
            }

            if (result && taskVO.AutoFindWay == 1)
            {
                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskVO.TaskClass, taskVO.ID);
            }
        }

        LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, newTaskData.DoingTaskID);
        LogicEvnetSystem.Publish(LogicEventType.EVE_TaskListRefresh);
    }

    /// <summary>
    /// Asset-bundle callback registered by Response_NewTask. It spawns the film trigger object for
    /// the TaskNode carried in m_sysUser.
    /// </summary>
    static void SceneObjLoadComplete(NKAssetBundleLoadRequest req)
    {
        var obj = req.m_loadObj as GameObject;
        var taskNode = req.m_sysUser as TaskNode;

        // 场景剧情的触发机关
        GameObject gameObj = UnityEngine.Object.Instantiate(obj);
        gameObj.name = "Scene_FilmTrigger";
        // The node's 2D trigger position maps to world X and Z. The height comes from sampling the
        // terrain at that point, so the trigger sits on the ground.
        gameObj.transform.position = new Vector3(taskNode.filmTriggerPosX, GameSystem.Instance.SampleTerrainHeight(taskNode.filmTriggerPosX, taskNode.filmTriggerPosY), taskNode.filmTriggerPosY);
        gameObj.transform.localScale = Vector3.one * taskNode.filmTriggerScale;
        SceneFilmTrigger trigger = gameObj.GetComponent<SceneFilmTrigger>();
        if (trigger == null)
        {
            // The component is added only when the prefab lacks it, so an existing
            // SceneFilmTrigger keeps its other settings and only filmName is replaced.
            trigger = gameObj.AddComponent<SceneFilmTrigger>();
        }
        trigger.filmName = taskNode.Film1;
    }

    /// <summary>
    /// Drama-end callback from Response_NewTask. It expects the EventNewTaskArg built there, and
    /// the direct cast throws on any other EventArgs type.
    /// </summary>
    static void FilmEnd(EventArgs args)
    {
        StoryTalkEndTask();

        var newTaskEventArgs = (EventNewTaskArg)args;
        TaskData newTaskData = newTaskEventArgs.taskData;
        TaskNode taskVO = newTaskEventArgs.taskVO;

        // 播放型对话结束
        SpriteTalkTaskComplete(1610612736 + taskVO.TargetNPC1, taskVO.TargetNPC1, taskVO.ID);

        // Mirrors the auto-pathing rules of Response_NewTask, but without the shop-popup or
        // teacher-task checks.
        if (taskVO.TaskClass == (int)TaskClasses.Main && TaskManager.shared.NextMainTaskNode != null)
        {
            if (taskVO.AutoFindWay == 1)
            {
                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)TaskManager.shared.NextMainTaskNode.TaskClass, TaskManager.shared.NextMainTaskNode.ID);
            }

            return;
        }

        bool result = (taskVO.TaskClass != (int)TaskClasses.SecretSociety && taskVO.TaskClass != (int)TaskClasses.ClanTask1);
        if (result && taskVO.AutoFindWay == 1)
        {
            TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskVO.TaskClass, taskVO.ID);
        }

    }

    //with TeacherTask
    /// <summary>
    /// 任务数据更新
    /// </summary>
    /// <param name="e"></param>
    public static void R_TaskUpdate(NetworkEventArgs e)
    {
        LogSystem.Info("CMD->R_TaskUpdate");
        // Field layout is positional: 0 DbID, 1 task id, 2 and 3 progress values, 4 btnlink, 5
        // completion flag. Convert.ToInt32 throws if any of these is missing or not numeric.
        int dbid = Convert.ToInt32(e.fields[0]);
        int taskid = Convert.ToInt32(e.fields[1]);
        int val1 = Convert.ToInt32(e.fields[2]);
        int val2 = Convert.ToInt32(e.fields[3]);
        int over = Convert.ToInt32(e.fields[5]);
        int btnlink = Convert.ToInt32(e.fields[4]);

        // Records the task being updated, which Response_NewTask resets to -1 when a new task
        // arrives.
        TaskManager.shared.SetCurrentUpdateTaskID(taskid);

        // These events are published before the progress values below are written, so listeners
        // run against the previous values.
        LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, taskid);
        LogicEvnetSystem.Publish(LogicEventType.EVE_TaskListRefresh);

        if (GameGlobal.Data != null && GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.TaskDataList != null)
        {
            foreach (TaskData data in GameGlobal.Data.roleData.TaskDataList)
            {
                // Only the first entry whose DbID matches is updated, because the loop breaks
                // after handling it.
                if (data.DbID == dbid)
                {
                    data.DoingTaskVal1 = val1;
                    data.DoingTaskVal2 = val2;
                    data.TaskOver = over;

                    TaskNode taskVO = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskid);

                    // The state is computed after the new progress and TaskOver are stored, so a
                    // task can turn Complete on this update.
                    if (TaskManager.GetTaskState(taskVO) == TaskState.Complete)
                    {
                        SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);

                        switch ((TaskClasses)taskVO.TaskClass)
                        {
                            case TaskClasses.BaoTuTask:
                            case TaskClasses.SideTask:
                                if (GameGlobal.IsAutoFighting() == true)
                                {
                                    GlobalMethod.StartAutoFight(false);
                                }
                                break;
                            case TaskClasses.Main:
                                if (GameGlobal.IsAutoFighting() == true)
                                {
                                    GlobalMethod.StartAutoFight(false);
                                }
                                break;
                            case TaskClasses.FightDragon:
                                // FightDragon immediately paths on with the float overload of
                                // StartTaskAutoFindRoad instead of stopping auto-fight.
                                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskVO.TaskClass, 1.5f, taskVO.ID);
                                break;
                            case TaskClasses.TeacherTask:
                                if (taskVO.TargetType1 == (int)TaskTargetTypes.EnterTeacherQuest && UISystem.IsUIOpen(UIType.AnswerTeacherView))
                                    UISystem.Pop(UIType.AnswerTeacherView);
                                break;
                            case TaskClasses.SecretSociety:
                                // SubmitItemView.isContinue is a one-shot flag: it triggers
                                // pathing once and is cleared here. NPC id 9999 paths without it.
                                if (SubmitItemView.isContinue || taskVO.TargetNPC1 == 9999)
                                {
                                    TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskVO.TaskClass, taskVO.ID);
                                    SubmitItemView.isContinue = false;
                                }
                                break;
                            default:
                                break;
                        }

                        // A talk-to-end target whose target NPC is also the destination NPC is
                        // disposed of at once, the same as an auto-submit task.
                        bool diffID = taskVO.TargetNPC1 == taskVO.DestNPC && taskVO.TargetType1 == (int)TaskTargetTypes.TalkTypeTargetNPCEndTask;
                        if (diffID == true)
                        {
                            TaskManager.shared.DisposeTaskState(taskVO, taskVO.DestNPC);
                            // These returns skip the side-box refresh and the RefreshAllTaskState
                            // call at the end of the method.
                            return;
                        }
                        else if (taskVO.IsAutoSubmit == 1)
                        {
                            TaskManager.shared.DisposeTaskState(taskVO, taskVO.DestNPC);
                            return;
                        }
                    }

                    TaskManager.RefreshSideBoxTaskAndSort(data, false, true);
                    break;
                }
            }
        }

        // Runs even when no TaskData matched dbid or role data was missing.
        TaskManager.shared.RefreshAllTaskState(false);
    }

    /// <summary>
    /// 限时杀怪任务数据更新
    /// </summary>
    /// <param name="e"></param>
    public static void R_TaskLimitKillMonsterUpdate(NetworkEventArgs e)
    {
        // Only the UpdateTime operation is handled. Any other optype leaves the data as it is and
        // publishes nothing.
        int optype = Convert.ToInt32(e.fields[0]);
        if (optype == (int)TaskLimitKillMonsterType.UpdateTime)
        {
            int taskId = Convert.ToInt32(e.fields[1]);
            long overTime = Convert.ToInt64(e.fields[2]);
            // Unlike R_TaskUpdate, every entry with this DoingTaskID gets the new deadline,
            // because the loop never breaks.
            foreach (TaskData data in GameGlobal.Data.roleData.TaskDataList)
            {
                if (data.DoingTaskID == taskId)
                {
                    data.TaskOverTime = overTime;
                }
            }
            LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, taskId);
            LogicEvnetSystem.Publish(LogicEventType.EVE_TaskListRefresh);
            TaskManager.shared.RefreshAllTaskState(false);
        }
    }
    public static void R_DailyTaskData(NetworkEventArgs e)
    {
        // The list replaces MyDailyTaskDataList as a whole. A null or mistyped protoObj leaves the
        // previous list in place.
        List<DailyTaskData> data = e.protoObj as List<DailyTaskData>;
        if (data != null && GameGlobal.Data != null && GameGlobal.Data.roleData != null)
        {
            GameGlobal.Data.roleData.MyDailyTaskDataList = data;
        }
    }
    #endregion 任务系统
}
