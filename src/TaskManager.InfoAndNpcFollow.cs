/*
 * Keeps the role's client-side task list ordered for the side panel, answers task-state questions,
 * sends task accept and complete requests, and drives an NPC that follows the player during a
 * follow task. RefreshSideBoxTaskAndSort rebuilds roleData.TaskDataList and the static
 * tempAllTasks copy. It puts a given or main task first, can move a teacher task to the front,
 * then redraws the side box and records the doing task that has Isimage set. The removal helpers
 * drop one task of a class, clear it from NPC state through shared, then rerun that refresh and
 * request task info from the server. FollowNpc and its timer handlers attach an Agent to the NPC,
 * start the follow state machine and post rotating talk bubbles every ten seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Manager;
using TeldeRia.Client.GameObjects;
using TeldeRia.Util;
using TeldeRia.Common;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Enum;
using System.Xml.Linq;
using MimeRio.ObjectPool;
using TeldeRia.Common.EvnetSystem;

public class PetDrammaArgs : System.EventArgs
{
	public int taskId;
}

public class SingleTaskState
{
	public int taskId;
	public int taskClass;
	public int npcId;
	public int taskState;
	public string taskName;
}

public partial class TaskManager : MonoBehaviour
{
    #region 静态变量

    //请空服务器任务，临时修改
    public static bool ytlFail = false;
    /// <summary>
    /// 挖宝使用的物品，临时修改
    /// </summary>
    public static GoodsData waBaoGood = null;

    public static bool bTaskCellClick = true;
    public static List<int> isCallMonster = new List<int>();
    public static int curImageTaskID = 0;
    /// <summary>
    /// Copy of the task list kept next to roleData.TaskDataList. RefreshSideBoxTaskAndSort removes
    /// the replaced or main task from it and inserts the new front entries. It is replaced as a
    /// whole only when TaskDataList was null and there is something to add.
    /// </summary>
    public static List<TaskData> tempAllTasks = new List<TaskData>();
    public class TaskAllInfo
    {
        public TaskData      taskData;
        public TaskNode      taskNode;
    }

    public class TaskInfo
    {
        public int taskId;
		public int mapCode;
		public int lineId = -1;
		public int targetID;
        public ExtActionTypes actionType;
        public Vector3 point;
		public int guildId;
        public string packid;
        public string autoFindRoldTargetName;
        public System.Object expandObj;
        public int TaskClass;
        public string title;
    }

	public class TeacherTaskInfo
	{
		public int curRound;
		public int maxRound;
		public int curCount;
		public int maxCount;
		public int giftID;
	}

    private static int _taskOffset = 0;

    static bool _isFollowAutoFind = false;
    #endregion

    public static bool isWaiting = false;	

    /// <summary>
    /// When taskData is null, the held main task (the class Main lookup with id 0) is put at the
    /// front; otherwise the given task replaces any entry with the same DoingTaskID and goes first.
    /// teacherTaskOder has an effect only when teacherTaskInfo reports a positive curCount.
    /// showProgress is passed on to the side box refresh.
    /// </summary>
    public static void RefreshSideBoxTaskAndSort(TaskData taskData = null, bool teacherTaskOder = false, bool showProgress = true)
    {
        // Without role data there is no list to rebuild, so the side box is not redrawn either.
        if (null == GameGlobal.Data.roleData)
        {
            return;
        }

        TaskData mainTaskData = null;

#region AddTaskData

        List<TaskData> addTaskDataList = new List<TaskData>();
        if (null == taskData)
        {
            mainTaskData = TaskManager.GetTaskData(TaskClasses.Main, 0);
            if (mainTaskData != null)
            {
                addTaskDataList.Add(mainTaskData);
            }
        }
        else
        {
            addTaskDataList.Add(taskData);
        }

        int allTcCount = 0;
        if(null != TaskManager.teacherTaskInfo)
        {
            allTcCount = TaskManager.teacherTaskInfo.curCount;
        }

        #region add

        // With no list yet, the new front list becomes the role's list as is; if no main task was
        // found it is empty, and tempAllTasks keeps its old contents.
        if (GameGlobal.Data.roleData.TaskDataList == null)
        {
            GameGlobal.Data.roleData.TaskDataList = addTaskDataList;
            if (addTaskDataList.Count > 0)
            {
                tempAllTasks = new List<TaskData>(addTaskDataList);
            }
        }
        else
        {
            // Drop the old copy of the updated task from both lists before it is re-added at the
            // front, so it appears once; the break right after Remove keeps the foreach from
            // continuing over a changed list.
            if (null != taskData)
            {
                foreach (TaskData v in GameGlobal.Data.roleData.TaskDataList)
                {
                    if (v.DoingTaskID == taskData.DoingTaskID)
                    {
                        GameGlobal.Data.roleData.TaskDataList.Remove(v);
                        break;
                    }
                }
                foreach (TaskData v in tempAllTasks)
                {
                    if (v.DoingTaskID == taskData.DoingTaskID)
                    {
                        tempAllTasks.Remove(v);
                        break;
                    }
                }
            }

            // mainTaskData is set only when taskData was null, so this pass matters only on a
            // main-task refresh. It removes the old main entry and, when the shared instance
            // exists, clears its NPC state so the entry can go back in at the front.
            foreach (TaskData v in GameGlobal.Data.roleData.TaskDataList)
            {
                if (mainTaskData != null && mainTaskData.DoingTaskID == v.DoingTaskID)
                {
                    GameGlobal.Data.roleData.TaskDataList.Remove(mainTaskData);
                    if (shared != null)
                    {
                        shared.RemoveTaskFromNpcState(mainTaskData, null);
                    }
                    break;
                }
            }
            foreach (TaskData v in tempAllTasks)
            {
                if (mainTaskData != null && mainTaskData.DoingTaskID == v.DoingTaskID)
                {
                    tempAllTasks.Remove(mainTaskData);
                    break;
                }
            }

            // Example: list [B, C] refreshed with A gives [A, B, C]; refreshed with B gives [B,
            // C], because the old B was removed above and the new B is prefixed.
            tempAllTasks.InsertRange(0, addTaskDataList);
            addTaskDataList.AddRange(GameGlobal.Data.roleData.TaskDataList);
            GameGlobal.Data.roleData.TaskDataList = addTaskDataList;
        }
#endregion
#endregion

        #region 师徒排序

        // Moves the first TeacherTask found at index 1 or later to index 0, for example [Main,
        // Daily, Teacher] becomes [Teacher, Main, Daily]. Index 0 is skipped, so a teacher task
        // that is already first stays there. If none is found, outIndex stays 0 and the first
        // entry is removed and put back in the same place. Every listed task must have a config
        // node, because the lookup result is used directly.
        if (teacherTaskOder && allTcCount > 0 && null != GameGlobal.Data.roleData && GameGlobal.Data.roleData.TaskDataList != null)
        {
            int outIndex = 0;
            int i = 0;
            TaskNode taskNode = null;

            for (i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
            {
                taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID);

                if (taskNode.TaskClass == (int)TaskClasses.TeacherTask && i != 0)
                {
                    outIndex = i;
                    break;
                }
            }
            TaskData outTaskData = GameGlobal.Data.roleData.TaskDataList[outIndex];
            GameGlobal.Data.roleData.TaskDataList.RemoveAt(outIndex);
            GameGlobal.Data.roleData.TaskDataList.Insert(0, outTaskData);
        }

        #endregion
        #region 刷新文案
        if (MainUI_SideBox.shared != null)
        {
            MainUI_SideBox.shared.RefreshTask(showProgress);
        }
        // Reset, then scan the whole list: the last doing task with Isimage == 1 wins, and the
        // value stays 0 if there is none.
        TaskManager.curImageTaskID = 0;
        for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
        {
            TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID);
            if (node.Isimage == 1 && TaskManager.GetTaskState(node) == TaskState.Doing)
            {
                TaskManager.curImageTaskID = GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID;
            }
        }
        #endregion
    }

    /// <summary>
    /// Returns -2 when the dragon task has no config node or the role does not hold it. Otherwise
    /// the result depends on its state, and any state other than Doing, Complete or CouldGet logs
    /// an error and also returns -2.
    /// </summary>
    public static int GetDragonIsCurrenMap(int dragonId)
    {
        int factionId = -2;
        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(dragonId);
        if (node == null)
        {
            return factionId;
        }
        TaskData taskData = TaskManager.GetTaskData(TaskClasses.FightDragon, node.ID);
        if (taskData == null)
        {
            return factionId;
        }
        TaskState state = GetTaskState(node);

        switch (state)
        {
            case TaskState.Doing:
                factionId = taskData.FanctionID;
                break;
            // Once the task is finished or can be handed in, the role's own faction is used rather
            // than the FanctionID stored on the task.
            case TaskState.Complete:
            case TaskState.CouldGet:
                factionId = GameGlobal.Data.roleData.Faction;
                break;
            default:
                NKDebugTool.LogError("this fight dragon task state is amazing");
                break;
        }
        return factionId;
    }

    /// <summary>
    /// Handles an NPC's task: when the task is not taken yet, only Main and SecretSociety tasks are
    /// requested, with Main sent as class None; when it is complete, the held task's completion is
    /// sent. Every other state or class does nothing.
    /// </summary>
    public void DisposeTaskState(TaskNode taskNode, int npcID)
    {
        TaskData task = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
        switch (GetTaskState(taskNode))
        {
            case TaskState.NoTask:
                switch ((TaskClasses)taskNode.TaskClass)
                {
                    case TaskClasses.Main:
                        // ( 主线：等级不够 ) 以人物通用等级为准
                        if (GameGlobal.Data.roleData.Level + GameGlobal.Data.roleData.ChangeLifeCount * 100 < taskNode.MinLevel)
                        {
                            string tip = string.Format(GameGlobal.GetLang("您的等级未达到{0}, 无法接取该任务"), taskNode.MinLevel);
                            HintMsgView.Hint(tip);
                            return;
                        }

                        GameNetworkManager.Request_NewTask(npcID, taskNode.ID, TaskClasses.None);
                        break;
                    case TaskClasses.SecretSociety:
                        GameNetworkManager.Request_NewTask(npcID, taskNode.ID, (TaskClasses)taskNode.TaskClass);
                        break;
                }
                break;
            case TaskState.Complete:
                // In the Complete state the task is expected to be held, since task is used
                // without a null check.
                GameNetworkManager.S_CompleteTask(npcID, task.DoingTaskID, task.DbID, 0, 0);
                break;
        }
    }

	/// <summary>
	/// 移除幻听湖任务
	/// </summary>
	public static void RemoveYTLTask()
	{
		if(GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList == null)
		{
			return;
		}
		
		// Only the first YTLTask entry is removed. The break is required because the list was just
		// changed inside the foreach.
		foreach(TaskData taskData in GameGlobal.Data.roleData.TaskDataList)
		{
			TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskData.DoingTaskID);
			if(node != null && node.TaskClass == (int)TaskClasses.YTLTask)
			{
				GameGlobal.Data.roleData.TaskDataList.Remove(taskData);
				shared.RemoveTaskFromNpcState(taskData, node);
				break;
			}
		}
		// After the removal the side box is rebuilt with the main task in front, the server is
		// asked for task info, and EVE_YTLStart is published.
		RefreshSideBoxTaskAndSort(null, false, true);
		GameNetworkManager.S_MeetTaskInfo();
		LogicEvnetSystem.Publish(LogicEventType.EVE_YTLStart);
	}

	public static void CompleteTask()
	{
		// Sends completion for the held TeacherCompleteTask task with the fixed NPC id 132; when
		// no such task is held, nothing is sent.
		TaskData taskData = TaskManager.GetTaskData(TaskClasses.TeacherCompleteTask, 0);
		if(taskData != null)
		{
			GameNetworkManager.S_CompleteTask(132, taskData.DoingTaskID, taskData.DbID, 0, 0);
		}
	}

	/// <summary>
	/// 师徒任务移除
	/// </summary>
	public static void RemoveTeacherTask()
	{
		if(GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList == null)
		{
			return;
		}
		
		// Same removal as RemoveYTLTask, but for the first TeacherTask, and no event is published
		// afterwards.
		foreach(TaskData taskData in GameGlobal.Data.roleData.TaskDataList)
		{
			TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskData.DoingTaskID);
			if(node != null && node.TaskClass == (int)TaskClasses.TeacherTask)
			{
				GameGlobal.Data.roleData.TaskDataList.Remove(taskData);
				shared.RemoveTaskFromNpcState(taskData, node);
				break;
			}
		}
		RefreshSideBoxTaskAndSort(null, false, true);
		GameNetworkManager.S_MeetTaskInfo();
	}

    #region for pet dramma

    #region for npc follow
    /// <summary>
    /// Reads the bubble lines from the comma-separated NpcFollowTalks parameter, then looks up the
    /// follow NPC by its id plus the fixed constant used throughout this file. If both the NPC and
    /// its object exist, it binds an Agent, starts the follow state machine and the talk timer, and
    /// returns. A missing NPC is created at the player's x and z position. In that case, and when
    /// the NPC exists without an object, a short timer repeats FollowNpcTick until the object
    /// appears.
    /// </summary>
    public void FollowNpc()
    {
        followNpcTalks = DataTableManager.Get<ConfigSystemParams>().Dict["NpcFollowTalks"].Value.Split(',');

        int npcId = shared.npcFollowTaskNpcId;

        NpcInfo npc = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + npcId);
        if (null != npc)
        {
            if (null != npc.GameObj)
            {
                // An existing Agent is reused, so repeated calls do not add a second component.
                Agent follower = npc.GameObj.GetComponent<Agent>();
                if (null == follower)
                {
                    follower = npc.GameObj.AddComponent<Agent>();
                }
                follower.BindRole(1610612736 + npcId);
                AIFollowNPCStateMachineMgr.Instance.OnCreateNPCFollowStateMachine(npc, WorldSystem.Instance.PlayerSelf);

                NKTimer timer = new NKTimer("FollowNpcTalkTimer");
                timer.Tick += FollowNpcTalkTick;
                timer.Interval = System.TimeSpan.FromSeconds(10);
                timer.Start();
                return;

            }
        }
        else
        {
            WorldSystem.Instance.CreateNpcEntity(npcId, WorldSystem.Instance.PlayerSelf.GameObj.transform.position.x, WorldSystem.Instance.PlayerSelf.GameObj.transform.position.z, 0, null);
        }

        NKTimer t = new NKTimer("FollowNpcTimer");
        t.Tick += FollowNpcTick;
        t.Interval = System.TimeSpan.FromSeconds(Time.deltaTime * 2);
        t.Start();
    }

    /// <summary>
    /// Returns true only for the listed numeric task types; every other value is false.
    /// </summary>
    public static bool IsTalkTask(int taskTypes)
    {
        switch (taskTypes)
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
            case 55:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing until the NPC and its object exist, then binds the Agent as FollowNpc does and
    /// disposes this polling timer so it stops firing. It then starts the ten-second talk timer.
    /// </summary>
    void FollowNpcTick(object sender, System.EventArgs args)
    {
        int npcId = shared.npcFollowTaskNpcId;

        NpcInfo npc = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + npcId);
        if (null != npc && null != npc.GameObj)
        {
            Agent follower = npc.GameObj.GetComponent<Agent>();
            if (null == follower)
            {
                follower = npc.GameObj.AddComponent<Agent>();
            }
            follower.BindRole(1610612736 + npcId);
            AIFollowNPCStateMachineMgr.Instance.OnCreateNPCFollowStateMachine(npc, WorldSystem.Instance.PlayerSelf);
            
            NKTimer timer = sender as NKTimer;
            timer.Dispose();
            
            NKTimer talkTimer = new NKTimer("FollowNpcTalkTimer");
            talkTimer.Tick += FollowNpcTalkTick;
            talkTimer.Interval = System.TimeSpan.FromSeconds(10);
            talkTimer.Start();
        }
    }

    void FollowNpcTalkTick(object sender, System.EventArgs args)
    {
        NKTimer t = sender as NKTimer;

        if (!isDoingFollowTaskId)
        {
            t.Dispose();
            return;
        }

		LogicEvnetSystem.Publish(LogicEventName.EVE_RoleBubble, LogicEventName.GROUP_UI, 1610612736 + shared.npcFollowTaskNpcId, followNpcTalks[t.CurrentTimes % followNpcTalks.Length], 5, 0);
    }

    /// <summary>
    /// Parsed lazily from the TaskHideNpc parameter split on '|'. For a value like "101,102|7,8",
    /// part 0 lists task ids and part 1 lists NPC ids. It stays null, and is checked again on each
    /// access, while the parameter is missing.
    /// </summary>
    string[] HideTasks
    {
        get
        {
            if(_hideTasks == null)
            {
                if(DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("TaskHideNpc"))
                {
                    _hideTasks = DataTableManager.Get<ConfigSystemParams>().Dict["TaskHideNpc"].Value.Split('|');
                }
            }
            
            return _hideTasks;
        }
    }

    /// <summary>
    /// Task ids from the first '|' part, split on commas.
    /// </summary>
    string[] tasks
    {
        get
        {
            if (_tasks == null)
            {
                if (HideTasks != null && HideTasks.Length > 0)
                {
                    _tasks = HideTasks[0].Split(',');
                }
            }

            return _tasks;
        }
    }

    /// <summary>
    /// NPC ids from the second '|' part; this is null when the parameter has no '|'.
    /// </summary>
    string[] hideNpc
    {
        get
        {
            if (_hideNpc == null)
            {
                if (HideTasks != null && HideTasks.Length > 1)
                {
                    _hideNpc = HideTasks[1].Split(',');
                }
            }

            return _hideNpc;
        }
    }

    /// <summary>
    /// When taskID equals any entry in tasks, every listed NPC found by the NPC manager has its
    /// object deactivated. Each entry must parse as an integer, since int.Parse throws otherwise.
    /// </summary>
    public void TaskHideNpc(int taskID)
    {
        if(tasks != null && hideNpc != null)
        {
            for (int i = 0; i < tasks.Length; i++)
            {
                if (taskID == int.Parse(tasks[i]))
                {
                    for (int j = 0; j < hideNpc.Length; j++)
                    {
                        NpcInfo npc = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + int.Parse(hideNpc[j]));
                        if (npc != null)
                        {
                            npc.GameObj.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    #endregion

    #endregion
}
