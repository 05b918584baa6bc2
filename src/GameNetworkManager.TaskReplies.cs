/*
 * Turns server replies about tasks into client state, UI hints and scene effects: task completion,
 * gathering start and end, kicks, goods submission, answers, abandoning tasks and taking a team
 * task. R_CompleteTask is the main path. It parses the reply fields, looks up the task's config
 * node, and either shows a hint for a failure code or runs the completion side effects. When a
 * task plays a drama, the next-task requests and the final refresh move into CompleteFilmEnd,
 * which the drama calls when it finishes. All handlers read and write the shared role data on
 * GameGlobal.Data and the TaskManager.shared instance, and report through HintMsgView,
 * LogicEvnetSystem events and SDKManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

using TeldeRia.Network;
using TeldeRia.Network.EventSystem;
using TeldeRia.Client;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Client.Main.UISystem;

using Vector2 = UnityEngine.Vector2;
using Debug = UnityEngine.Debug;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    /// <summary>
    /// Reply to a task submission. Fields arrive in the order role id, NPC id, task id, result
    /// code. Only result 0 gets past the hint check below. Every other code sets a hint, including
    /// unlisted codes through the default branch, so the completion work further down runs only on
    /// success.
    /// </summary>
    public static void R_CompleteTask(NetworkEventArgs e)
	{
		// Nearly every later step reads or writes roleData, so the reply is dropped while no role
		// is loaded.
		if (GameGlobal.Data.roleData == null)
			return;

        int roleID = Convert.ToInt32(e.fields[0]);
        int npcID = Convert.ToInt32(e.fields[1]);
        int taskID = Convert.ToInt32(e.fields[2]);

        int result = Convert.ToInt32(e.fields[3]);
	    
		// An id that the task config does not know ends handling silently, even on success.
		TaskNode curTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
		if (curTask == null)
			return;

        string tips = string.Empty;

		// The complete-task event is published here only for tasks whose IsShowFilm is not 2.
		// Drama tasks publish it from CompleteFilmEnd after the drama, so the event fires once in
		// either case.
		if (result == 0)
		{
			if (curTask.IsShowFilm != 2)
            {
                LogicEvnetSystem.Publish("EVE_COMPLETE_TASK", "EVE_GROUP_TASK", taskID);
			}

            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
		}

		switch (result)
		{
			case 0:
				//完成一条龙任务
                if (curTask.TaskClass == (int)TeldeRia.Common.Enum.TaskClasses.Main)
                {
                    // Records the latest finished main-line task and lets the system-open config
                    // react to it before listeners of the main-task event run.
                    GameGlobal.Data.roleData.CompletedMainTaskID = taskID;
                    DataTableManager.Get<ConfigSystemOpen>().GetNewIconOnCompleteTask(taskID);
                    
                    LogicEvnetSystem.Publish(LogicEventType.EVE_MIANTASKCOMPLETED);
                }
                if (curTask.TaskClass == (int)TaskClasses.BaoTuTask)
                {
                    TeldeRia.Util.LogSystem.Info("宝图本轮任务完成！");
                }
                else if (curTask.TaskClass == (int)TaskClasses.GuildGhostTask)//活动_鬼王伏诛
                {
                    // Compares the counter stored in the role's int parameter array with the
                    // configured limit. The one-button box has an empty callback and only informs
                    // the player, and completion continues either way.
                    if (GameGlobal.Data.roleData.RoleCommonUseIntPamams[(int)TeldeRia.Common.Enum.eRoleSaveIntParamIndex.RSIPI_GUILD_GHOST_TASK_CONUT] >= DataTableManager.Get<ConfigGuildZhanLongTang>().limitNumber)
                    {
                        string[] btnlableStr = { GameGlobal.GetLang("确认") };
                        string title = GameGlobal.GetLang("提示");
                        string strMsg = string.Format(GameGlobal.GetLang("今日刺探次数已经完成{0}次，继续任务不会获得个人奖励"), DataTableManager.Get<ConfigGuildZhanLongTang>().limitNumber);
                        HintMsgView.ShowMessageBox(title, strMsg, btnlableStr, i =>
                        {

                        });
                    }
                }
				break;
			case 2:
                tips = GameGlobal.GetLang("当前师徒任务未开启");
				break;
			case 3:
                tips = GameGlobal.GetLang("师徒二人一起来提交任务吧");
				break;
			case 4:
                tips = GameGlobal.GetLang("只有师傅带队才能提交任务");
				break;
			case 6:
                tips = GameGlobal.GetLang("师徒二人一起来提交任务吧");
				break;
			case 7:
                tips = GameGlobal.GetLang("徒弟任务还没完成，先等他完成吧");
				break;
			case 8:
                tips = GameGlobal.GetLang("徒弟不在附近");
				break;
			case -1:
                tips = GameGlobal.GetLang("没有找到任务道具");
				break;
            case -2:
                tips = GameGlobal.GetLang("背包空间不足，请清理背包");
                break;
			case -300:
                tips = GameGlobal.GetLang("坐骑任务提交时，必须处于骑乘状态");
				break;
            case -1002:
                tips = GameGlobal.GetLang("绑金余额不足");
                break;
			default:
                tips = GameGlobal.GetLang("提交任务失败");
				// Unknown codes are logged with all four ids as well as shown as a generic hint.
				Debug.LogErrorFormat("提交任务失败 errcode = {0}, taskid = {1},roleID = {2},npcid = {3}", result, taskID, roleID, npcID);
				break;
		}

        // Returning here for any hint means the side box, next tasks and completion bookkeeping
        // below are left untouched for a failed submission.
        if (tips != string.Empty)
        {
            HintMsgView.Hint(tips);
            return;
        }
        else
        {
            MainUI_SideBox.shared.RemoveTask((TaskClasses)curTask.TaskClass, curTask.ID);
            TeldeRia.Util.LogSystem.Info(curTask.TaskClass.ToString());
        }
		
        // Same lookup with the same id as curTask, so both variables hold the same config node
        // from here on.
        TaskNode currentTaskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);

        // Stored before the class-specific handling so TaskManager code can tell which kind of
        // task just finished.
        TaskManager.shared.currentCompletedTaskClass = (TaskClasses)curTask.TaskClass;
		switch ((TaskClasses)curTask.TaskClass)
		{
			case TaskClasses.SecretSociety:
				{
					// Secret-society tasks set the task as the selected target and then auto-path
					// back to the replying NPC's dialog action.
					TaskManager.TaskInfo destNPCInfo = TaskManager.GetAutoFindNPCInfo(npcID, ExtActionTypes.EXTACTION_NPCDLG, 0, 0);

					GameGlobal.Data.selectTargetTask = curTask;
					TaskManager.AutoFindRoad(destNPCInfo, 2000);
				}
				break;
			case TaskClasses.Main:
			case TaskClasses.SideTask:
				{
                    // When the finished task is the one an NPC is following for, that follower is
                    // torn down. Its navigation components are destroyed, its follow state machine
                    // is removed and its object is hidden. The lookup id is npcFollowTaskNpcId
                    // plus the same 0x60000000 offset used for every NpcMgr lookup in this file.
                    if (currentTaskNode.ID == TaskManager.shared.npcFollowTaskId)
					{
						int npcDesID = TaskManager.shared.npcFollowTaskNpcId;
						NpcInfo info = WorldSystem.Instance.NpcMgr.GetNpcInfo(0x60000000 + npcDesID);
						var navAgent = info.GameObj.GetComponent<UnityEngine.AI.NavMeshAgent>();
						if (navAgent != null)
						{
							GameObject.Destroy(navAgent);
						}
						var agent = info.GameObj.GetComponent<Agent>();
						if (agent != null)
						{
							GameObject.Destroy(agent);
						}
						// 销毁NPC状态机
						AIFollowNPCStateMachineMgr.Instance.OnRemoveNPCFollowStateMachine(0x60000000 + npcDesID);
						info.GameObj.SetActive(false);
					}
				}
				break;
		}

        if ((TaskClasses)curTask.TaskClass == TaskClasses.Main || (TaskClasses)curTask.TaskClass == TaskClasses.SideTask)
        {
            // Publishing the dungeon-exit event is tied to the task id appearing in the current
            // game's pelrovoExitID.
            if (MainGame.currentMainGame.pelrovoExitID != null && MainGame.currentMainGame.pelrovoExitID.Contains(taskID.ToString()))
            {
                LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenExit, LogicEventName.GROUP_UI);
            }

            //通过任务弹出玩家气泡
            if (TaskManager.shared.CompleteTaskBubble_taskids != null)
            {
                // The CompleteTaskBubble arrays are read as parallel arrays by index i. Only the
                // first matching task id is used because of the break.
                for (int i = 0; i < TaskManager.shared.CompleteTaskBubble_taskids.Length; ++i)
                {
                    if (taskID == TaskManager.shared.CompleteTaskBubble_taskids[i])
                    {
                        LogicEvnetSystem.Publish(
                            LogicEventName.EVE_RoleBubble,
                            LogicEventName.GROUP_UI,
                            GameGlobal.Data.CurrentSession.RoleID,
                            TaskManager.shared.CompleteTaskBubble_playertalk[i],
                            TaskManager.shared.CompleteTaskBubble_playertalktime[i],
                            0);

                        // A pet bubble is added only while a pet is out (PetDbID nonzero). Its
                        // title id comes from int.Parse on the pet-talk entry at the same index.
                        if (GameGlobal.Data.roleData.PetDbID != 0)
                        {
                            PetBubbleData data = new PetBubbleData();
                            data.PetID = WorldSystem.Instance.PetSelfID;
                            data.StartTime = TeldeRia.Util.TimeManager.GetCorrectLocalTime();
                            data.SurvivalTime = TaskManager.shared.CompleteTaskBubble_pettalktime[i];
                            data.TtileID = int.Parse(TaskManager.shared.CompleteTaskBubble_pettalk[i]);

                            LogicEvnetSystem.Publish(LogicEventName.EVE_PetBubbleCreate, LogicEventName.GROUP_UI, data);
                        }
                        break;
                    }
                }
            }

            // 后继任务
            string[] arrNextTask = currentTaskNode.NextTask.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Scripted sequence for this one task id. The NPC plays Skill and the first effect is
            // shown. The camera is moved and blurred unless memory is low. At 1.65 s the NPC
            // returns to Stand, the second effect appears and camera rotation stops. At 3.4 s both
            // effects are hidden.
            if (taskID == 1130)
            {
                NpcInfo npc = WorldSystem.Instance.NpcMgr.GetNpcInfo(0x60000000 + npcID);
                npc.GameObj.GetComponent<Animator>().Play("Skill");
                GameObject hh01 = npc.GameObj.transform.Find("heihuang_bianshengshifa").gameObject;
                hh01.SetActive(true);
                GameObject hh02 = npc.GameObj.transform.Find("heihuang_fazhen1").gameObject;
                CameraControll cc = MainGame.currentMainGame.CameraControll;
                cc.SetCameraToForward(18f, 12f, 100, 0, false);
                // 只模糊自身
                if (!GameGlobal.ISLowMemory)
                {
                    GlobalMethod.SetOnlyLeaderBlur(true, 0.2f, 1.2f);
                }
                GlobalMethod.DelayAct(1.65f, () => {
                    npc.GameObj.GetComponent<Animator>().Play("Stand");
                    hh02.SetActive(true);
                    cc.StopRotateCamera();
                });
                // Player control and the UI root are switched off before the delays start. The 3.4
                // s callback is the only place here that switches them back on.
                MainGame.currentMainGame.EnableAllControl = false;
                UISystem.SwitchRoot(false);
                GlobalMethod.DelayAct(3.4f, () => {
                    //UI控件在全局中的缩放特别影响性能，动物摄像机时隐藏UI更新
                    hh02.SetActive(false);
                    hh01.SetActive(false);
                    MainGame.currentMainGame.EnableAllControl = true;
                    UISystem.SwitchRoot(true);
                });
            }
            //NPC消失
            if (DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcID).TaskLimit != 0 && DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcID).TaskLimit <= taskID)
            {
                // The NPC is hidden when its config TaskLimit is nonzero and no greater than the
                // finished task id. For example, TaskLimit 500 hides it on finishing task 500 or
                // any higher id, while 0 never hides it.
                NpcInfo nif = WorldSystem.Instance.NpcMgr.GetNpcInfo(0x60000000 + npcID);
                if (nif != null)
                {
                    nif.GameObj.SetActive(false);
                }
            }
            TaskManager.shared.TaskHideNpc(taskID);
            // NextTask is a comma-separated id list. RemoveEmptyEntries drops empty pieces, so ""
            // gives no entries and "12,,13" gives "12" and "13". int.Parse accepts surrounding
            // spaces but throws on any other non-numeric piece.
            if (arrNextTask != null && arrNextTask.Length > 0)
            {
                // Only the first listed follow-up becomes NextMainTaskNode, even when several are
                // listed.
                TaskManager.shared.NextMainTaskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(int.Parse(arrNextTask[0]));
            }

            // Drama tasks hand the task node to DramaManager inside an EventCompleteTaskArg and
            // stop auto-pathing first. Next-task requests for them happen in CompleteFilmEnd, not
            // in the else branch here.
            if (curTask.IsShowFilm == 2)//可自动进入的剧情对话  任务WENJURENWU——END行
            {
                EventCompleteTaskArg arg = new EventCompleteTaskArg();
                arg.taskVO = curTask;

                StoryTalkStartTask();
                WorldSystem.Instance.StopAutoFindRoad(true);
                DramaManager.Share.StartPlay(new ClientDrama(), false, DramaManager.Share.dramaCamera, curTask.Film, arg, new DramaManager.FinishCallback(CompleteFilmEnd));
            }
            else
            {
                //后续任务接取
                if (arrNextTask != null && arrNextTask.Length > 0)
                {
                    // Follow-up tasks are requested immediately only when AcceptSoon is 1. Any
                    // other value leaves the player to take them from the NPC.
                    int acceptSoon = currentTaskNode.AcceptSoon;
                    if (acceptSoon == 1)
                    {
                        for (int i = 0; i < arrNextTask.Length; ++i)
                        {
                            TaskNode nextTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(int.Parse(arrNextTask[i]));
                            if (nextTask == null)
                            {
                                continue;
                            }
                            // Effective level is Level plus 100 per ChangeLifeCount. Level 85 with
                            // one change gives 185, so a next task needing 150 is requested while
                            // one needing 190 shows a hint and is skipped. The remaining entries
                            // are still processed.
                            if (GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100 < nextTask.MinLevel)
                            {
                                HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的等级未达到{0}, 无法接取任务{1}"), nextTask.MinLevel, GameGlobal.GetLang(nextTask.Title)));
                                continue;
                            }
                            // Each follow-up is requested from its own source NPC, not from the
                            // NPC that accepted the submission.
                            Request_NewTask(nextTask.SourceNPC, nextTask.ID, TaskClasses.None);
                        }
                    }
                }
                TeldeRia.Util.LogSystem.Info("后续任务" + taskID);
            }
        }

        switch ((TaskClasses)curTask.TaskClass)
        {
            case TaskClasses.BaoTuTask:
                {
                    // Treasure-map tasks end auto-fighting and start a 10 count-down event, but
                    // only while the current map's UI class is BaoTuCopy.
                    SceneUIClasses curSceneUiClass = GameGlobal.GetMapSceneUIClass(-1);
                    if (curSceneUiClass == SceneUIClasses.BaoTuCopy)
                    {
                        if (GameGlobal.IsAutoFighting())
                            GlobalMethod.StartAutoFight(false);
                        LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenCountDown, LogicEventName.GROUP_UI, 10);
                    }
                    break;
                }
            case TaskClasses.CallSoul:
				// Call-soul tasks show the task title and the SoulSchedule amount as progress.
				string name = currentTaskNode.Title;
                int count = currentTaskNode.SoulSchedule;
				string infomation = string.Format(GameGlobal.GetLang("完成 {0} 任务，招魂进度 + {1}"), GameGlobal.GetLang(name), count);
                HintMsgView.Hint(infomation);
                break;
        }

		TaskManager.RefreshSideBoxTaskAndSort();

        LogicEvnetSystem.Publish(LogicEventType.EVE_TaskListRefresh);
        LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, taskID);
        // Drama tasks skip this refresh because CompleteFilmEnd calls RefreshAllTaskState after
        // the drama.
        if (curTask.IsShowFilm != 2)//剧情任务结束时更新星图不应该在此处
        {
            TaskManager.shared.RefreshAllTaskState();
        }

		// OldTaskData keeps one entry per task id with a completion count. The first completion
		// creates the list if needed and adds DoCount 1, and later completions increment it.
		// Finishing task 42 three times leaves a single entry with DoCount 3.
		if (GameGlobal.Data.roleData.OldTaskData == null ||
			!GameGlobal.Data.roleData.OldTaskData.Exists(q => q.TaskID == taskID))
		{
			if (GameGlobal.Data.roleData.OldTaskData == null)
				GameGlobal.Data.roleData.OldTaskData = new List<OldTaskData>();

			GameGlobal.Data.roleData.OldTaskData.Add(new OldTaskData() { TaskID = taskID, DoCount = 1 });
		}
		else
		{
			OldTaskData oldTask = GameGlobal.Data.roleData.OldTaskData.Find(q => q.TaskID == taskID);
			if (oldTask != null)
				oldTask.DoCount++;
		}
    }

	/// <summary>
	/// Limits how often the FiveStars view opens per id, using counts stored in ChannelComInfo on
	/// the role. Flag 1 blocks every id. Ids 1 and 2 open at most once, id 3 at most twice, and any
	/// other id has no limit. The count is raised before the view is pushed, so a view that never
	/// appears still uses up a showing.
	/// </summary>
	public static void OpenFiveStarView(int id, int goodsID = 0)
	{
		if (GameGlobal.Data.roleData == null)
			return;

		if (GameGlobal.Data.roleData.ChannelComInfo == null)
		{
			GameGlobal.Data.roleData.ChannelComInfo = new ChannelComData();
		}

		if (GameGlobal.Data.roleData.ChannelComInfo.Flag == 1)
			return;

		// shownCount stays 0 when the list has just been created or holds no entry for this id, so the
		// first call for any id gets through.
		int shownCount = 0;
		if (GameGlobal.Data.roleData.ChannelComInfo.ComInfoDataList == null)
			GameGlobal.Data.roleData.ChannelComInfo.ComInfoDataList = new List<ComInfoData>();
		else
		{
			foreach (ComInfoData data in GameGlobal.Data.roleData.ChannelComInfo.ComInfoDataList)
			{
				if (data.ID == id)
				{
					shownCount = data.Num;
					break;
				}
			}
		}

		bool isReturn = false;
		// Example for id 3: the first call sees 0 and opens, leaving Num 1. The second sees 1 and
		// opens, leaving Num 2. The third sees 2 and returns.
		switch (id)
		{
			case 1:
				if (shownCount >= 1)
					isReturn = true;
				break;
			case 2:
				if (shownCount >= 1)
					isReturn = true;
				break;
			case 3:
				if (shownCount >= 2)
					isReturn = true;
				break;
			default:
				break;
		}

		if (isReturn)
			return;

		// A second scan either increments the existing entry or adds a new one with Num 1.
		bool isFind = false;
		foreach (ComInfoData data in GameGlobal.Data.roleData.ChannelComInfo.ComInfoDataList)
		{
			if (data.ID == id)
			{
				isFind = true;
				data.Num++;
				break;
			}
		}

		if (!isFind)
		{
			ComInfoData data = new ComInfoData();
			data.ID = id;
			data.Num = 1;
			GameGlobal.Data.roleData.ChannelComInfo.ComInfoDataList.Add(data);
		}

		UISystem.Push(new FiveStarsContext(id, goodsID));
	}

	/// <summary>
	/// Callback passed to DramaManager.StartPlay for tasks with IsShowFilm 2. It finishes the steps
	/// R_CompleteTask deferred: ending story talk, the complete-task event, the NPC talk for the
	/// target, follow-up requests and the task-state refresh. The args must be the
	/// EventCompleteTaskArg built there, because the cast throws for any other type.
	/// </summary>
	private static void CompleteFilmEnd(System.EventArgs args)
	{
		StoryTalkEndTask();

		EventCompleteTaskArg arg = (EventCompleteTaskArg)args;
        TaskNode curTask = arg.taskVO;

        LogicEvnetSystem.Publish("EVE_COMPLETE_TASK", "EVE_GROUP_TASK", curTask.ID);

		TaskData curTaskData = TaskManager.GetTaskData((TaskClasses)curTask.TaskClass, curTask.ID);
		if (curTaskData != null)
		{
			int type;
			int npcid;
			// Picks the second target type and NPC when TaskManager reports the second completion
			// stage, otherwise the first.
			if (TaskManager.GetTaskCompleteSecond(curTask, curTaskData))
			{
				type = curTask.TargetType2;
				npcid = curTask.TargetNPC2;
			}
			else
			{
				type = curTask.TargetType1;
				npcid = curTask.TargetNPC1;
			}

			// Only the listed target types lead to SpriteTalkTaskComplete, using the offset NPC
			// id. Other types do nothing here.
			switch (type)
			{
				case 0:
				case 6:
				case 7:
				case 18:
				case 21:
				case 33:
				case 42:
				case 43:
				case 47:
					SpriteTalkTaskComplete(0x60000000 + npcid, type, curTask.ID);
					break;
			}
		}

		// The same comma-list rules as in R_CompleteTask apply.
		var arrNextTask = curTask.NextTask.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		// Follow-up acceptance follows the same rules as in R_CompleteTask: AcceptSoon must be 1,
		// unknown ids are skipped and entries below the effective level show a hint.
		if (arrNextTask != null && arrNextTask.Length > 0)
		{
			int acceptSoon = curTask.AcceptSoon;
			if (acceptSoon == 1)
			{
				for (int i = 0; i < arrNextTask.Length; ++i)
                {
                    TaskNode nextTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(int.Parse(arrNextTask[i]));
                    if (nextTask == null)
                        continue;
                    if (GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100 < nextTask.MinLevel)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的等级未达到{0}, 无法接取任务{1}"), nextTask.MinLevel, GameGlobal.GetLang(nextTask.Title)));
                        continue;
                    }
					Request_NewTask(nextTask.SourceNPC, nextTask.ID, TaskClasses.None);
				}
			}
		}

        TaskManager.shared.RefreshAllTaskState();
    }

    /// <summary>
    /// Reply to a gather request. Field 0 is the result, field 2 the NPC id and field 3 the
    /// duration, and field 1 is not read. Success publishes a Caiji progress bar carrying the timer
    /// and NPC id. Listed failures show a hint. The codes -302, -2 and -1 and any unlisted code
    /// show nothing.
    /// </summary>
    public static void R_CaijiStart(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        int npcid = Convert.ToInt32(e.fields[2]);
        int timer = Convert.ToInt32(e.fields[3]);
        
        string tips = string.Empty;
        switch (result)
        {
            case -303:
                tips = "采集中断";
                break;
            case -302:
                break;
            case -301:
                tips = "太远了";
                break;
            case -21:
                tips = "福袋被人抢先拾取，道友可去别处搜寻";
                break;
            case -20:
                tips = "背包中已有福袋，道友莫要贪心";
                break;
            case -9:
                tips = "骑乘时不能采集";
                break;
            case -8:
                tips = "背包空间不足，请清理背包";
                break;
            case -3:
				tips = "死亡不能采集";
                break;
			case -2:
				break;
			case -1:
				break;
			case 0:
				MainUI_ProgressBar.Par parArgs = new MainUI_ProgressBar.Par
                {
                    type = MainUI_ProgressBar.BarType.Caiji,
                    timer = timer,
                    param1 = npcid
                };
				
				LogicEvnetSystem.Publish(LogicEventName.EVE_ShowProgressBarAndPlay, LogicEventName.GROUP_UI, parArgs);
                break;
            case -80001:
                tips = "只能拥有一个战旗";
                break;
        }

        // Hint texts here are raw keys and are localized at display, unlike R_CompleteTask, which
        // localizes them in each case.
        if (tips != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(tips));
            return;
        }
    }

    /// <summary>
    /// Reply when gathering ends. On success the gathered object plays its Relax clip and, if it
    /// has a baoxiang_open child, shows that effect and starts its LifeTime. Failures -1 and -4
    /// share one message, and unknown codes are only logged.
    /// </summary>
    public static void R_CaijiEnd(NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[0]);
        int npcid = Convert.ToInt32(e.fields[2]);
        string tips = string.Empty;
        switch (result)
        {
            case 0:
                {
                    // This lookup goes through WorldSystem with the raw id from the reply, not
                    // through NpcMgr with the offset used elsewhere in this file.
                    NpcInfo npcinfo = WorldSystem.Instance.GetNpcInfo(npcid);
                    if (npcinfo != null && npcinfo.GameObj != null)
                    {
                        Animation animation = npcinfo.GameObj.GetComponent<Animation>();
                        // The effect is shown only when the Relax clip exists, so objects without
                        // that clip give no visual response.
                        if (animation != null && animation.GetClip("Relax") != null)
                        {
                            animation.Play("Relax");
                            Transform effect = npcinfo.GameObj.transform.Find("baoxiang_open");
                            if (effect != null)
                            {
                                effect.gameObject.SetActive(true);
                                effect.GetComponent<LifeTime>().Play();
                            }
                        }
                    }
                }
                break;
            case -1:
                tips = "未找到采集物品";
                break;
            case -2:
                tips = "太远了";
                break;
            case -3:
				tips = "死亡不能采集";
                break;
			case -4:
                tips = "未找到采集物品";
				break;
			case -5:
                tips = "采集时间不对";
				break;
            default:
                TalraTo.LogErrorFormat("未知错误: {0}", result);
                break;
        }

        if (tips != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(tips));
            return;
        }
    }

    //服务器关闭
    public static void KickReason(NetworkEventArgs e)
    {
        // The reconnect counter and waiting indicator are reset for every kick reason. Reason 1
        // marks the disconnect as intentional and shows the kick box. Any other reason starts the
        // ping-timeout path unless a disconnect was already intentional or the client is returning
        // to login.
        reconnectTimes = 0;
        HintMsgView.HideNetWaiting();
        int reason = Convert.ToInt32(e.fields[0]);
        if (reason == 1)
        {
            // Once this is set, a later non-1 kick no longer triggers PingTimeOut.
            ActiveDisconnect = true;
            UISystem.Push(new HintMsgKickBoxContent());
        }
        else
        {
            if(!ActiveDisconnect && !GameSceneNode.IsBackToLogin)
                PingTimeOut();
        }
    }


	/// <summary>
	/// Reply to submitting goods. The success hint depends only on the first field being 1. Any
	/// other value is logged as an error with that value.
	/// </summary>
	public static void R_SubmitGoods(NetworkEventArgs e)
	{
        TeldeRia.Util.LogSystem.Info("CMD->R_SubmitGoods");

        int roleID = Convert.ToInt32(e.fields[0]);
        int result = Convert.ToInt32(e.fields[1]);
        int npcid = Convert.ToInt32(e.fields[2]);
        int goodsid = Convert.ToInt32(e.fields[3]);
        int count = Convert.ToInt32(e.fields[4]);

        string tips = string.Empty;
        if (roleID == 1)
        {   
            tips = "提交成功";
        }
        else
        {
            UnityEngine.Debug.LogError("ERR: " + roleID);
        }

        if (tips != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(tips));
            return;
        }
    }

	/// <summary>
	/// 5.2 特殊接取任务回应答案 
	/// </summary>
	private static void R_GetAnswer(NetworkEventArgs e)
	{
        // Result codes: 0 shows nothing, -1 and -2 map to localized hints, and anything else is
        // only logged.
        int result = int.Parse(e.fields[0]);

		string strTips = string.Empty;
		switch (result)
		{
			case 0:
				//请求成功
				break;
			case -1://没有接此任务
                strTips = "没有接此任务";
				break;
			case -2://没有此任务的配置信息
                strTips = "没有此任务的配置信息";
				break;
			default:
                UnityEngine.Debug.LogErrorFormat("未知错误: {0}", result);
				break;
		}

		if (strTips != string.Empty)
		{
			HintMsgView.Hint(GameGlobal.GetLang(strTips));
			return;
		}
	}

	/// <summary>
	/// 9.1放弃任务-结果
	/// </summary>
	private static void R_AbandonTask(NetworkEventArgs e)
	{
		// Field 0 is not read. The refresh events are published before the result check, so task
		// lists refresh even when abandoning fails. On 0 the task is reported as failed to the
		// SDK, removed from the side box and confirmed with a hint, except for YiTiaoLong tasks,
		// which get no hint.
		int type = Convert.ToInt32(e.fields[1]);
	    int taskid = Convert.ToInt32(e.fields[2]);
	    int abandonRet = Convert.ToInt32(e.fields[3]);

		TaskNode abandonTaskVO = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskid);
        LogicEvnetSystem.Publish(LogicEventName.EVE_UPDATETASK, LogicEventName.EVE_SKILLUI, taskid);
        LogicEvnetSystem.Publish(LogicEventType.EVE_TaskListRefresh);


        string tips = string.Empty;
		if (abandonRet != 0)
		{
			tips = string.Format("未知错误: {0}", abandonRet);
		}

		if (tips != string.Empty)
		{
            HintMsgView.Hint(GameGlobal.GetLang(tips));
			return;
		}
        SDKManager.SendTaskAndCarbon(TaskAndCarbonType.FailGame);

		MainUI_SideBox.shared.RemoveTask((TaskClasses)abandonTaskVO.TaskClass, abandonTaskVO.ID);

        if (abandonTaskVO.TaskClass != (int)TaskClasses.YiTiaoLong)
        {
            HintMsgView.Hint(GameGlobal.GetLang("放弃任务成功"));
        }
    }

    /// <summary>
    /// 一条龙任务已失败
    /// </summary>
    private static Action<int> betweenSwitchAction;
    /// <summary>
    /// The button callback is created on the first call and reused afterwards. Button index 2
    /// abandons through S_AbandonTransTask and auto-paths to NPC 125's dialog. Index 1 only logs.
    /// </summary>
    private static void ShowAbandonYTLTaskMessageBox()
    {
        string[] LableStr = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("放弃") };
        string strMsg = GameGlobal.GetLang("一条龙已失败，是否放弃后重新接取？");
        string title = GameGlobal.GetLang("提示");
        if (betweenSwitchAction == null)
        {
            betweenSwitchAction = new Action<int>(delegate(int i)
                {
                    switch (i)
                    {
                        case 1:
                            Debug.LogErrorFormat("取消");
                            break;
                        case 2:
                            GameNetworkManager.S_AbandonTransTask();
                            TaskManager.TaskInfo destNPCInfo = TaskManager.GetAutoFindNPCInfo(125, ExtActionTypes.EXTACTION_NPCDLG, 0, 0);
                            TaskManager.AutoFindRoad(destNPCInfo, 2000);
                            break;
                        default:
                            break;
                    }
                });
        }
        HintMsgView.ShowMessageBox(title, strMsg, LableStr, betweenSwitchAction);
    }

    /// <summary>
    /// Reply to taking the team task. Every negative code reports FailGame to the SDK, including
    /// unlisted ones, which show no hint. -100, -101 and -103 share one message. -106 puts field 1
    /// before the level message, and -107 opens the abandon box. A non-negative result clears
    /// ytlFail, forces a full task refresh, reports EndGame and publishes the start event.
    /// </summary>
    public static void R_GetYTLTask(NetworkEventArgs e)
    {
        TeldeRia.Util.LogSystem.Info("CMD->R_YTLTask");

        int result = int.Parse(e.fields[0]);

        if (result < 0)
        {
            if (result == -100)
            {
                HintMsgView.Hint(GameGlobal.GetLang("队伍人数不足3人"));
            }
            else if (result == -101)
            {
                HintMsgView.Hint(GameGlobal.GetLang("队伍人数不足3人"));
            }
            else if (result == -102)
            {
                HintMsgView.Hint(GameGlobal.GetLang("只有队长才能接取一条龙任务"));
            }
            else if (result == -103)
            {
                HintMsgView.Hint(GameGlobal.GetLang("队伍人数不足3人"));
            }
            else if (result == -104)
            {
                HintMsgView.Hint(GameGlobal.GetLang("一条龙任务配置错误"));
            }
            else if (result == -105)
            {
                HintMsgView.Hint(GameGlobal.GetLang("任务已接取"));
            }
            else if (result == -107)
            {
                ShowAbandonYTLTaskMessageBox();                
            }
            else if (result == -106)
            {
                HintMsgView.Hint(string.Format("{0}{1}", e.fields[1], GameGlobal.GetLang("等级不足")));
            }
            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.FailGame);
        }
        else
        {
            HintMsgView.Hint(GameGlobal.GetLang("成功领取一条龙任务"));
            TaskManager.ytlFail = false;
            TaskManager.shared.RefreshAllTaskState(true);
            SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
            LogicEvnetSystem.Publish(LogicEventType.EVE_YTLStart);
        }
    }
}
