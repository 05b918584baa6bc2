/*
 * Drives task auto-pathing for the local player as a singleton MonoBehaviour. A task node is
 * chosen and stored in GameGlobal.Data.selectTargetTask, turned into the static taskInfo (target,
 * map, point, action type), and then pathing starts right away, after a delay, or once a drama
 * ends. Each frame Update checks whether taskInfo.point has been reached; if so it clears
 * IsAutoFinding and runs the end action for GameGlobal.Data.AutoRoadExtActionType. Update also
 * asks the server to enter a task instance when the player nears a task's configured image
 * position. Several ids and texts are read lazily from ConfigSystemParams and cached in fields.
 */
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System;

using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

using TeldeRia.Common;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine.EventSystems;
using UIFramework.Core;

public partial class TaskManager : MonoBehaviour
{
    #region 自动寻路相关

    /// <summary>
    /// Set in Awake, so the last TaskManager to wake is the one other code reaches through this
    /// field.
    /// </summary>
    public static TaskManager shared;

    /// <summary>
    /// Shared by every task-pathing entry point: SetTaskInfo and StartFubenTaskAutoFindRoad replace
    /// it, m_bDoingTask needs it non-null, and Update reads its point and taskId.
    /// </summary>
    public static TaskInfo taskInfo;
    
    public TaskClasses currentCompletedTaskClass = TaskClasses.None;

    public Dictionary<int, List<SingleTaskState>> npcState = new Dictionary<int, List<SingleTaskState>>();

    /// <summary>
    /// Backing list for SideTask, whose getter clears and refills this same instance on every read.
    /// </summary>
    public List<TaskNode> sideTask = new List<TaskNode>();

    //对话的偏移值
    public const float TALK_DISTANCE_OFFSET = 0.2f;

    //对话的距离
    public const float TALK_DISTANCE = 0.5f;//寻路到距离目标0.5米，开始对话

    /// <summary>
    /// -1 means the param has not been read yet; autoFightLevel replaces it with the parsed value,
    /// or 0 if parsing fails.
    /// </summary>
    private int _autoFightLevel = -1;

    private static int LastBaoTuTaskDbID;

    public static TransTaskData ytlTaskData;

    public static TeacherTaskInfo teacherTaskInfo;

    /// <summary>
    /// A cached value of 0 means not loaded, so the config lookup repeats on each read while the
    /// key is missing or its value is 0; int.Parse throws on a non-numeric value.
    /// </summary>
    private int _transerTaskId;
    public int transerTaskId
    {
        get
        {
            if (_transerTaskId == 0 && DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("TranserTaskId"))
            {
                _transerTaskId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["TranserTaskId"].Value);
            }
            return _transerTaskId;
        }
    }
    
    private int _transerMapId;
    /// <summary>
    /// Loaded lazily from "TranserMapId" in the same way as transerTaskId.
    /// </summary>
    public int transerMapId
    {
        get
        {
            if (_transerMapId == 0 && DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("TranserMapId"))
            {
                _transerMapId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["TranserMapId"].Value);
            }
            return _transerMapId;
        }
    }

    private int _transerDoorId;
    /// <summary>
    /// Loaded lazily from "TranserDoorId" in the same way as transerTaskId.
    /// </summary>
    public int transerDoorId
    {
        get
        {
            if (_transerDoorId == 0 && DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("TranserDoorId"))
            {
                _transerDoorId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["TranserDoorId"].Value);
            }
            return _transerDoorId;
        }
    }

    private int _npcFollowTaskId;
    /// <summary>
    /// Loaded lazily from "NpcFollowTaskId" in the same way as transerTaskId.
    /// </summary>
    public int npcFollowTaskId
    {
        get
        {
            if (_npcFollowTaskId == 0 && DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("NpcFollowTaskId"))
            {
                _npcFollowTaskId = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["NpcFollowTaskId"].Value);
            }
            return _npcFollowTaskId;
        }
    }

    /// <summary>
    /// True if any entry of the role's TaskDataList has npcFollowTaskId as its DoingTaskID; false
    /// when role data or the list is null.
    /// </summary>
    public bool isDoingFollowTaskId
    {
        get
        {
            if ((GameGlobal.Data.roleData != null) && (GameGlobal.Data.roleData.TaskDataList != null))
            {
                for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
                {
                    if(GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID == npcFollowTaskId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Source NPC of the configured follow task, or 0 when no task node exists for that id.
    /// </summary>
    public int npcFollowTaskNpcId
    {
        get
        {
            int nID = npcFollowTaskId;
            TaskNode aTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(nID);
            if (aTask == null)
            {
                return 0;
            }
            else
            {
                return aTask.SourceNPC;
            }
        }
    }

    /// <summary>
    /// Each read rebuilds the list. A side task is skipped if it already appears in OldTaskData.
    /// Otherwise the first comma-separated entry of its NextTask is taken as its prerequisite, and
    /// the task is added only if that prerequisite is in OldTaskData. For example, NextTask
    /// "1010,1020" makes 1010 the prerequisite. Callers get the shared list, so keeping it across
    /// reads sees later rebuilds.
    /// </summary>
    public List<TaskNode> SideTask
    {
        get
        {
            sideTask.Clear();
            if (GameGlobal.Data != null && GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.OldTaskData != null)
            {
                foreach (var node in DataTableManager.Get<ConfigTasks>().SideTaskNodeDic.Values)
                {
                    int nID = node.ID;
                    if (GameGlobal.Data.roleData.OldTaskData.Exists(q => q.TaskID == nID)) continue;
                    string[] next = node.NextTask.Split(',');
                    int prevTask = int.Parse(next[0]);
                    if (GameGlobal.Data.roleData.OldTaskData.Exists(q => q.TaskID == prevTask))
                    {
                        sideTask.Add(node);
                    }
                }
            }

            return sideTask;
        }
        set { sideTask = value; }
    }

    private TaskNode nextMainTaskNode;
    /// <summary>
    /// The cached node is recomputed when it is null or its ID equals CompletedMainTaskID, that is,
    /// once the cached task has been completed. A CompletedMainTaskID of 0 is written back into
    /// role data as 1000 first. The next node is then the first NextTask entry of the completed
    /// node: if task 1000 has NextTask "1001", node 1001 is returned. With no role data the cached
    /// value is returned unchanged.
    /// </summary>
    public TaskNode NextMainTaskNode
    {
        get
        {
            if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
            {
                return nextMainTaskNode;
            }
            if (nextMainTaskNode == null || nextMainTaskNode.ID == GameGlobal.Data.roleData.CompletedMainTaskID)
            {
                if (GameGlobal.Data.roleData.CompletedMainTaskID == 0)
                {
                    GameGlobal.Data.roleData.CompletedMainTaskID = 1000;
                }

                int nID = GameGlobal.Data.roleData.CompletedMainTaskID;
                TaskNode aTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(nID);
                if (aTask != null && aTask.NextTask != null)
                {
                    string[] nextTaksIDs = aTask.NextTask.Split(',');
                    // A first next-task entry of "-1", or none, marks the end of the main line, and
                    // null is returned.
                    if (nextTaksIDs[0] == "-1" || nextTaksIDs[0] == string.Empty)
                    {
                        nextMainTaskNode = null;
                    }
                    else
                    {
                        nextMainTaskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(int.Parse(nextTaksIDs[0]));
                    }
                }
                else
                {
                    nextMainTaskNode = null;
                }
            }

            return nextMainTaskNode;
        }
        set { nextMainTaskNode = value; }
    }

    /// <summary>
    /// False if the player, its view or its animation info is missing; otherwise the animation
    /// info's IsTransFigure flag.
    /// </summary>
    private static bool IsTransFigure
    {
        get
        {
            if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.View == null || WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo == null)
            {
                return false;
            }
            return WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsTransFigure;
        }
    }

    void StartAutoQuickJoinTTeam()
    {
    }

    /// <summary> 自动取消匹配 </summary>
    public void StartAutoCancelQuickJionTeam()
    {
        // CancelInvoke comes first so that repeated calls restart one timer instead of queuing
        // several. After GetCancelAutoMatchTime seconds, CancelAutoJionTeam turns matching off.
        // Invoke finds the method by its string name, so renaming that method breaks this call.
        if (TeamManager.IsHasTeam() && GameGlobal.Data.CurrentTeamData.AutoMatch != 0)//队伍开始自动匹配时
        {
            CancelInvoke("CancelAutoJionTeam");
            Invoke("CancelAutoJionTeam", DataTableManager.Get<ConfigSystemParams>().GetCancelAutoMatchTime());
        }
    }

    //自动匹配时间到自动取消
    void CancelAutoJionTeam()
    {
        TeamManager.AutoMatch(0);
    }
    #endregion

    /// <summary>
    /// True only while pathing is active and a taskInfo exists; Update uses it to decide whether to
    /// check for arrival.
    /// </summary>
    public bool m_bDoingTask
    {
        get
        {
            return GameGlobalData.AutoFindRoadSetting.IsAutoFinding && taskInfo != null;
        }
    }

    /// <summary>
    /// The static access point is assigned in Awake, so it is ready before any Start runs.
    /// </summary>
    void Awake()
    {
        shared = this;
    }

    /// <summary>
    /// The five CompleteTaskBubble arrays run in parallel: index i in each holds a field of the
    /// i-th config entry. They stay null when the config key is absent.
    /// </summary>
    public int[] CompleteTaskBubble_taskids;
    public int[] CompleteTaskBubble_playertalktime;
    public string[] CompleteTaskBubble_playertalk;
    public int[] CompleteTaskBubble_pettalktime;
    public string[] CompleteTaskBubble_pettalk;
    /// <summary>
    /// CompleteTaskBubble entries are separated by '|' and their fields by ','. Each entry has five
    /// fields: task id, player talk time, player text, pet talk time, pet text. An entry like
    /// "5,3,a,2,b" fills index i with 5, 3, "a", 2, "b". An entry with fewer than five fields
    /// throws, and non-numeric numeric fields make int.Parse throw.
    /// </summary>
    private void Start()
    {
        if (DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("CompleteTaskBubble"))
        {
            string CompleteTaskBubble = DataTableManager.Get<ConfigSystemParams>().Dict["CompleteTaskBubble"].Value;
            string[] bubbleEntries = CompleteTaskBubble.Split('|');
            CompleteTaskBubble_taskids = new int[bubbleEntries.Length];
            CompleteTaskBubble_playertalktime = new int[bubbleEntries.Length];
            CompleteTaskBubble_playertalk = new string[bubbleEntries.Length];
            CompleteTaskBubble_pettalktime = new int[bubbleEntries.Length];
            CompleteTaskBubble_pettalk = new string[bubbleEntries.Length];
            for (int i = 0; i < bubbleEntries.Length; i++)
            {
                string[] bubbleFields = bubbleEntries[i].Split(',');
                CompleteTaskBubble_taskids[i] = int.Parse(bubbleFields[0]);
                CompleteTaskBubble_playertalktime[i] = int.Parse(bubbleFields[1]);
                CompleteTaskBubble_playertalk[i] = bubbleFields[2];
                CompleteTaskBubble_pettalktime[i] = int.Parse(bubbleFields[3]);
                CompleteTaskBubble_pettalk[i] = bubbleFields[4];
            }
        }
		
		// Subscriptions are bound to this gameObject and route drop-pack and auto-collect events
		// to static handlers elsewhere.
		MonoEventManager.Subscribe<string>(this.gameObject, LogicEventName.EVE_GameDropPack, "Pack", GameNetworkManager.SpriteNotifyGetGoodsPack);
        MonoEventManager.Subscribe<Vector3, string>(this.gameObject, LogicEventName.EVE_GameDropPack, "AutoFindPack", GlobalMethod.AutoFindDrop);
        MonoEventManager.Subscribe<NKCharacterInfo>(this.gameObject, "AutoCollectMonster", "TaskManager", GlobalMethod.AutoCollectMonster);

        // Meet-task info is requested once now and again each time the InitGame/OnPlayGame event
        // fires.
        MonoEventManager.Subscribe(this.gameObject, "InitGame", "OnPlayGame", GetMeetTaskInfo);

        GameNetworkManager.S_MeetTaskInfo();
    }

    /// <summary>
    /// Stored and returned without checks by the setter and getter below.
    /// </summary>
    public int currentUpdateTadkId;
    public void SetCurrentUpdateTaskID(int id)
    {
        currentUpdateTadkId = id;
    }

    public int GetCurrentUpdateTaskID()
    {
        return currentUpdateTadkId;
    }

    void GetMeetTaskInfo()
    {
        GameNetworkManager.S_MeetTaskInfo();
    }

    void Update()
    {
		// doing task auto find road
		if (m_bDoingTask)
        {
            // AutoRoadOffset is scaled by 0.001 before use, so an offset of 500 gives 0.5. Arrival
            // handling also waits until the UI has finished initialising.
            if (GlobalMethod.GetTargetDistance(taskInfo.point, GameGlobal.Data.AutoRoadOffset * 0.001f) && UIManager.Instance.UIInitDone)
            {
                // isGoingToImage also postpones arrival handling, so the end action waits until
                // that flag is cleared.
                if (!((taskInfo.taskId == 1050 && DramaManager.Share.IsPlaying) || isGoingToImage))//在播放长陶的剧情时不触发
                {
                    // Click-NPC, YTL and NPC-dialog endings set needAutoFindRoadClickNpc so that
                    // NPC interaction follows arrival.
                    if (GameGlobal.Data.AutoRoadExtActionType == ExtActionTypes.EXTACTION_CLICKNPC || GameGlobal.Data.AutoRoadExtActionType == ExtActionTypes.EXTACTION_YTL || GameGlobal.Data.AutoRoadExtActionType == ExtActionTypes.EXTACTION_NPCDLG)
                    {
                        GameGlobalData.needAutoFindRoadClickNpc = true;
                    }
                    // IsAutoFinding is cleared before the end action runs, so m_bDoingTask turns
                    // false and arrival is handled only once per pathing run.
                    GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;

                    // For ContinueMainTask the WorldSystem route is left running instead of being
                    // stopped.
                    if (GameGlobal.Data.AutoRoadExtActionType != ExtActionTypes.EXTACTION_ContinueMainTask)
                    {
                        WorldSystem.Instance.StopAutoFindRoad(true);    // 为了执行任务，这里停止线路切换下一张线路
                    }
                    MoveEndActionType(GameGlobal.Data.AutoRoadExtActionType);
                }
            }

            // This check can see IsAutoFinding already cleared by the arrival block above in the
            // same frame, and then it does nothing.
            if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding && GameGlobal.Data.selectTargetTask != null)
            {
                // This return also skips the manual-movement check below for that frame.
                if (GameGlobal.Data.selectTargetTask.ID == 1022) return;//1022 进入三清宫剧情体 不需要走过去触发
                if (GameGlobal.Data.selectTargetTask.Isimage == 1
                    && GameGlobal.Data.selectTargetTask.Isimage_value != string.Empty
                    && GetTaskState(GameGlobal.Data.selectTargetTask) == TaskState.Doing)
                {
                    AutoTriggerImage(GameGlobal.Data.selectTargetTask);
                }
            }
        }

        //直接继续自动任务
        if (GameGlobalData.AutoFindRoadSetting != null
            && !GameGlobalData.AutoFindRoadSetting.IsAutoFinding//在自动寻路结束后 20170330
            && !GameGlobal.Data.AutoFightData.Fighting
            && WorldSystem.Instance.PlayerSelf != null
            && WorldSystem.Instance.PlayerSelf.View != null
            && WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo != null
            && WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsMoving && curImageTaskID != 0)
        {
            // Reached only after pathing has ended, outside auto-fight, while the player moves on
            // their own and curImageTaskID is set; this lets walking into the image area still
            // trigger entry.
            TaskNode tn = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(curImageTaskID);
            if (tn != null && GetTaskState(tn) == TaskState.Doing)
            {
                AutoTriggerImage(tn);
            }
        }
    }
    
    #region 监听位面切换
    /// <summary>
    /// The request is throttled to once per 1.5 s of real time and requires the player to be on
    /// Isimage_valueMap. Distance is measured on the XZ plane only: a player at (10,y,5) and a
    /// target at (13,0,9) are 5 apart, which triggers when Isimage_valueDis is 6. timeLastSend is
    /// updated even when no request is sent, and a request goes out only when selectTargetTask is
    /// set and SpecialNPC1 is below 1.
    /// </summary>
    private void AutoTriggerImage(TaskNode tn)
    {
        if (GameGlobal.Data.roleData == null) return;
        if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.DramaCopy) return;
        if (tn == null) return;

        //防止频繁发送--1.5秒发送一次
        if (Time.realtimeSinceStartup - timeLastSend < 1.5f) return;

        if (GameGlobal.Data.roleData.MapCode == tn.Isimage_valueMap)
        {
            NKCharacterInfo shprit = WorldSystem.Instance.GetCharacterById(GameGlobal.Data.roleData.RoleID);
            if (shprit == null || shprit.GameObj == null) return;

            Vector3 tartgetPlayerPt1 = shprit.GameObj.transform.position;
            // Y is zeroed on both points so height differences do not count toward the distance.
            Vector3 playerPt1 = new Vector3(tartgetPlayerPt1.x, 0, shprit.GameObj.transform.position.z);
            Vector3 targetPt = new Vector3(tn.Isimage_valuePosX, 0, tn.Isimage_valuePosZ);

            float dis = Vector3.Distance(playerPt1, targetPt);
            NKDebugTool.Log(dis + "+++++AutoTriggerImage++++222+++" + tn.Isimage_valueDis);
            if (dis < tn.Isimage_valueDis)
            {
                timeLastSend = Time.realtimeSinceStartup;
                if (GameGlobal.Data.selectTargetTask != null)
                {
                    NKDebugTool.LogError("++++到达目标区域++开始进位面++" + GameGlobal.Data.selectTargetTask.ID);
                    if (tn.SpecialNPC1 < 1)
                    {
                        GameNetworkManager.Request_EnterTaskFuben(tn.ID, tn.TargetNPC1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts at 0, so AutoTriggerImage can fire only after 1.5 s of real time since startup.
    /// </summary>
    private float timeLastSend;

    string[] followNpcTalks;

    string[] _hideTasks;

    string[] _tasks;
    string[] _hideNpc;
    #endregion

    #region 进入副本自动寻路
    /// <summary>
    /// 开始任务自动寻路
    /// </summary>
    public void StartTaskAutoFindRoad(TaskClasses taskClass, int taskID = 0)
    {
        // IsTaskAutoFindRoad also sets GameGlobal.Data.selectTargetTask, which SetTaskInfo reads
        // next, so these two calls must stay in this order.
        if (!IsTaskAutoFindRoad(taskClass, taskID))
        {
            return;
        }

        //寻路开始瞬间,自动战斗为关闭状态
        GlobalMethod.StartAutoFight(false);

        SetTaskInfo(GameGlobal.Data.selectTargetTask);

        // While a drama is playing, pathing is deferred to its finish callback; otherwise it
        // starts now.
        if (DramaManager.Share != null && DramaManager.Share.IsPlaying)
        {
            DramaManager.Share.AddFinishCallBack(dramaCompleteCallBack, null);
        }
        else
        {
            AutoFindRoad();
        }
    }

    private void dramaCompleteCallBack(EventArgs args)
    {
        // Reads the static taskInfo when the drama ends, so any change made in the meantime is the
        // one used.
        AutoFindRoad(taskInfo);
    }

    /// <summary>
    /// 开始有限时间任务自动寻路
    /// </summary>
    public void StartTaskAutoFindRoad(TaskClasses taskClass, float delayiTmer, int taskID = 0)
    {
        // Runs the same validation and taskInfo setup as the overload above, but starts pathing
        // later through a coroutine instead of checking for a drama.
        if (!IsTaskAutoFindRoad(taskClass, taskID))
        {
            return;
        }

        //寻路开始瞬间,自动战斗为关闭状态
        GlobalMethod.StartAutoFight(false);

        SetTaskInfo(GameGlobal.Data.selectTargetTask);

        DelayStartTaskAutoFindRoad(delayiTmer);
    }

    public void StartFubenTaskAutoFindRoad(TaskClasses taskClass, int taskID = 0)
    {
        //寻路开始瞬间,自动战斗为关闭状态
        GlobalMethod.StartAutoFight(false);
        // selectTargetTask is set directly here, not through IsTaskAutoFindRoad, so the popup,
        // guide, follow and waiting checks do not apply, and the task stays selected when
        // CanTakeTask fails.
        GameGlobal.Data.selectTargetTask = GetTaskNode(taskClass, taskID);
        if (GameGlobal.Data.selectTargetTask == null)
        {
            return;
        }
        if (!CanTakeTask(taskClass, taskID))
        {
            return;
        }

        // Targets TargetNPC1 on the player's current map with a kill-monster action; taskId is not
        // set and keeps TaskInfo's default.
        taskInfo = new TaskInfo();
        taskInfo.targetID = GameGlobal.Data.selectTargetTask.TargetNPC1;
        taskInfo.mapCode = GameGlobal.Data.roleData.MapCode;
        taskInfo.point = GetTargetPoint(taskInfo.targetID, taskInfo.mapCode, GameGlobal.Data.selectTargetTask, TaskTypes.KillMonster);
        taskInfo.actionType = ExtActionTypes.EXTACTION_KILLMONSTER;
        taskInfo.autoFindRoldTargetName = GameGlobal.GetLang(GameGlobal.Data.selectTargetTask.Title);
        AutoFindRoad();
    }

    /// <summary>
    /// 超时任务开始自动寻路
    /// </summary>
    public void SyncStartTaskAutoFindRoad(float timer = 1)
    {
        // SyncRoadAutoFinding is consumed once: it is cleared before the delayed start. For the
        // transer task, the point is reset to Vector3.zero first.
        if (GameGlobalData.AutoFindRoadSetting != null && GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding)
        {
            if (taskInfo != null && shared != null && GameGlobal.Data != null && GameGlobal.Data.selectTargetTask != null && shared.transerTaskId == GameGlobal.Data.selectTargetTask.ID)
            {
                taskInfo.point = Vector3.zero;
            }
            GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
            DelayStartTaskAutoFindRoad(timer);
        }
    }

    public void DelayStartTaskAutoFindRoad(float timer = 1)
    {
        // No pathing starts while following the leader. The coroutine runs on
        // MainGame.currentMainGame, not on this component.
        if (!GameGlobalData.IsToFollowLeader)
        {
            MainGame.currentMainGame.StartCoroutine(SyncAutoFind(timer));
        }
    }

    /// <summary>
    /// The checks run in order: popup queue busy (task 1720 exempt), guide playing (task 1000
    /// exempt), following the leader, waiting, then node lookup and CanTakeTask. As a side effect
    /// the selected task is stored globally, and it is cleared again if CanTakeTask refuses.
    /// </summary>
    public bool IsTaskAutoFindRoad(TaskClasses taskClass, int taskID = 0)
    {
        //1.不能启动自动寻路的条件
        if (UIPopupQueueManager.Instance.IsBeasyForAutoFindRoad() && taskID != 1720)
        {
            return false;
        }

        if (GuideManager.IsPlaying3() && taskID != 1000)
        {
            return false;
        }

        if (TeamManager.IsFollowLeader())
        {
            // Of all the refusal cases, only following the leader shows the player a hint.
            HintMsgView.Hint(GameGlobal.GetLang("请先取消跟随"));
            return false;
        }

        if (isWaiting)
        {
            return false;
        }
        GameGlobal.Data.selectTargetTask = GetTaskNode(taskClass, taskID);
        if (GameGlobal.Data.selectTargetTask == null)
        {
            return false;
        }
        if (!CanTakeTask(taskClass, taskID))
        {
            GameGlobal.Data.selectTargetTask = null;
            return false;
        }
        return true;
    }

    /// <summary> 取消自动寻路 </summary>
    public void StopTaskAutoFindRoad(bool allAction = true)
    {
        // With allAction false, only the current movement stops: the end action, YTL auto-enter
        // flag, selected task and sync flag are kept, and false is passed on to WorldSystem.
        if (allAction)
        {
            GameGlobal.Data.AutoRoadExtActionType = ExtActionTypes.EXTACTION_NONE;
            GameGlobalData.AutoFindRoadSetting.IsAutoEnterCopy_YTL = false;
            GameGlobal.Data.selectTargetTask = null;
            //模式切换中止
            GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
        }
        GameGlobalData.AutoFindRoadSetting.IsAutoFinding = false;
        WorldSystem.Instance.StopAutoFindRoad(allAction);
    }

    /// <summary>
    /// A null node leaves the previous taskInfo in place. Target id, map code and point are
    /// resolved in that order because each step uses the one before; the point is resolved with
    /// TaskTypes.None.
    /// </summary>
    public static void SetTaskInfo(TaskNode node)
    {
        if (node != null)
        {
            taskInfo = new TaskInfo();
            taskInfo.taskId = node.ID;
            taskInfo.targetID = GetTargetID(node);
            taskInfo.mapCode = GetTargetMapCode(taskInfo.targetID, node);
            taskInfo.point = GetTargetPoint(taskInfo.targetID, taskInfo.mapCode, node, TaskTypes.None);
            taskInfo.actionType = GetTargetActionType(node);
            taskInfo.TaskClass = node.TaskClass;
            taskInfo.title = node.Title;
            string tastTyleName = GetTaskTypeNameByTaskClass(node.TaskClass);
            taskInfo.autoFindRoldTargetName = GameGlobal.GetLang(tastTyleName) + " " + GameGlobal.GetLang(node.Title);
            taskInfo.guildId = GetTargetGuildId(node);
        }
    }

    /// <summary>
    /// Builds a separate TaskInfo without touching the static one. Map and point come straight from
    /// TargetMapCode1 and TargetPos1 instead of being resolved, and a null node throws a
    /// NullReferenceException.
    /// </summary>
    public TaskInfo GetTargetTaskInfo(TaskNode node)
    {
        TaskInfo ti = new TaskInfo();
        ti.taskId = node.ID;
        ti.targetID = GetTargetID(node);
        ti.mapCode = node.TargetMapCode1;
        ti.point = GlobalMethod.ConfigPos2WorldPos(node.TargetPos1);
        ti.actionType = GetTargetActionType(node);
        ti.TaskClass = node.TaskClass;
        ti.title = node.Title;
        string tastTyleName = GetTaskTypeNameByTaskClass(node.TaskClass);
        ti.autoFindRoldTargetName = GameGlobal.GetLang(tastTyleName) + " " + GameGlobal.GetLang(node.Title);
        ti.guildId = GetTargetGuildId(node);

        return ti;
    }

    /// <summary>
    /// Read from the "TaskToAutoFight" param on first use. A failed parse stores 0, which is then
    /// cached, so the param is not read again.
    /// </summary>
    private int autoFightLevel
    {
        get
        {
            if (_autoFightLevel == -1)
            {
                string str = GameGlobal.GetSystemParamByName("TaskToAutoFight");
                int.TryParse(str, out _autoFightLevel);
            }
            return _autoFightLevel;
        }
    }

    #endregion

    #region 好友见面信息
    public List<DailyTaskViewData> MeetTaskData;
    public Dictionary<string, List<TaskViewDoubleToggle.sToggleData>> meetTasks;
    
    /// <summary>
    /// While true, Update does not run arrival actions for the current task.
    /// </summary>
    public bool isGoingToImage = false;
    #endregion
}
