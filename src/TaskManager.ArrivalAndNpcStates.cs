/*
 * Decides what the player does on reaching the end of an auto-path and keeps the task markers
 * above NPC heads up to date. MoveEndActionType dispatches on an extended action type. Depending
 * on that type it sends a server request, opens a UI context, starts auto fight, or paths again
 * using the shared taskInfo and the selected target task. GetMeetTasks rebuilds the meetTasks
 * dictionary from the per-class GetMeet* helpers. It then calls ResetAllTaskOfNpc, which clears
 * npcState, adds takeable entries, adds doing and completed entries from the role's task list, and
 * writes one resolved state onto each NPC's display component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Client;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Resource;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Network;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;

public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Runs two switches in a row. The first handles actions that finish on their own and return.
    /// Cases there that only break (LifeSkill, CAIJI) fall into the second switch together with
    /// every unmatched value, and there they reach its default branch.
    /// </summary>
    private void MoveEndActionType(ExtActionTypes AutoRoadExtActionType)
    {
        switch (AutoRoadExtActionType)
        {
            case ExtActionTypes.EXTACTION_CLICKNPC:

                // Sets the click flag on the player's Agent, stops auto pathing with false, then
                // sends the click with the map code, the target id offset by 1610612736, and the
                // raw target id.
                WorldSystem.Instance.PlayerSelf.GameObj.GetComponent<Agent>().IsClickNPC = true;
                WorldSystem.Instance.StopAutoFindRoad(false);
                TCPGameManager.Instance.OnClickNPC(GameGlobal.Data.roleData.MapCode, taskInfo.targetID + 1610612736, taskInfo.targetID);
                // Keeps the player's local position at the moment of the click in the global
                // ClickNPCPos.
                GameGlobal.ClickNPCPos = WorldSystem.Instance.PlayerSelf.GameObj.transform.localPosition;

                return;

            case ExtActionTypes.EXTACTION_GETGOODSPACK:
                {
                    // The pack id comes from the shared taskInfo, so taskInfo must already be set
                    // for this action.
                    GameNetworkManager.SpriteNotifyGetGoodsPack(taskInfo.packid);
                    return;
                }
            case ExtActionTypes.EXTACTION_LifeSkill:
                {
                    // expandObj is cast with as, so a value of another type reaches the popup
                    // context as null rather than throwing.
                    UISystem.Push(new LifeSkillSmallPopContext(taskInfo.expandObj as LifeSKData), false);
                    break;
                }
            case ExtActionTypes.EXTACTION_DIG://挖宝
                // A configured ShanHeTu id of zero never matches here, so ordinary treasure
                // digging always takes the else branch.
                int wbitemid = DataTableManager.Get<ConfigShanHeTu>().GetShanHetuIDs();
                if (taskInfo.targetID == wbitemid && wbitemid != 0)
                {
                    TreasureMapViewData data = new TreasureMapViewData(waBaoGood);
                    data.m_type = WabaoType.ShanHetu;
                    data.wabaoitem = taskInfo.expandObj as ConfigShanHeTu.WaBaoPosition;
                    TreasureMapView.Wabao(data);
                }
                else
                {
                    // If the item is missing from the bag, shows a hint built from the localized
                    // goods title in the goods config and stops without opening the map.
                    if (GlobalMethod.GetGoodsDataByID(taskInfo.targetID) == null)
                    {
                        GoodNode go = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(taskInfo.targetID);
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("背包中不存在{0}"), GameGlobal.GetLang(go.Title)));
                        return;
                    }

                    UISystem.Push(new TreasureMapContext(new TreasureMapViewData(waBaoGood)));
                }
                return;
            case ExtActionTypes.EXTACTION_CAIJI:
                // Dismounts before the gather request is sent for the target id.
                HouseView.DownHorse();
                GameNetworkManager.S_CaijiStart(taskInfo.targetID);
                break;
            case ExtActionTypes.EXTACTION_GET_SOULTASK:
                {
                    // Uses the selected target task, not taskInfo; with none selected it returns
                    // without opening anything.
                    var selectTask = GameGlobal.Data.selectTargetTask;
                    if (selectTask == null)
                        return;
                    UISystem.Push(new SoulTaskContext(selectTask));
                    return;
                }
            default:
                break;
        }

        switch (AutoRoadExtActionType)
        {
            // Passes null to AutoFindRoad right after SetTaskInfo, so the path relies on the task
            // info just stored.
            case ExtActionTypes.EXTACTION_ContinueMainTask:
                //必须先获取主线任务
                SetTaskInfo(GameGlobal.Data.selectTargetTask);

                //直接走到任务完成点
                AutoFindRoad(null, 2000);
                break;
            // Same click request as EXTACTION_CLICKNPC, but without setting the Agent flag,
            // stopping auto pathing, or recording the click position.
            case ExtActionTypes.EXTACTION_NPCDLG:
            case ExtActionTypes.EXTACTION_YTL:
                TCPGameManager.Instance.OnClickNPC(GameGlobal.Data.roleData.MapCode, taskInfo.targetID + 1610612736, taskInfo.targetID);
                break;
            case ExtActionTypes.EXTACTION_OPENNPCSALE:
                // A direct cast, so an expandObj that is not an NPCSaleContext throws
                // InvalidCastException.
                UISystem.Push((NPCSaleContext)taskInfo.expandObj, false);
                break;
            case ExtActionTypes.EXTACTION_OPENARENAVIEW:
                {
                    ArenaCallInfo info = new ArenaCallInfo(ArenaPageEnum.None, -1);
                    UISystem.Push(new ArenaContext(info), false);
                    break;
                }
            default:
                {
                    // Prefers the selected target task and falls back to the config node for
                    // taskInfo.taskId. If neither can be found, it returns. For example, with no
                    // selection and taskInfo.taskId 5, node 5 from ConfigTasks is used.
                    TaskNode tempTask = GameGlobal.Data.selectTargetTask;
                    if (tempTask == null && taskInfo == null)
                    {

                        return;
                    }

                    if (tempTask == null)
                    {
                        tempTask = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskInfo.taskId);
                    }
                    if (tempTask == null)
                    {
                        return;
                    }

                    switch (AutoRoadExtActionType)
                    {
                        case ExtActionTypes.EXTACTION_NONE:
                            break;
                        case ExtActionTypes.EXTACTION_CALLNPC:
                            // If no scene object exists for the target NPC (id offset by
                            // 1610612736), opens the item-use view for the first FallPercent1
                            // entry. Otherwise it paths to that NPC with a dialog action.
                            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.GoodsDataList != null)
                            {
                                if (GameSystem.Instance.GetGameObject(1610612736 + tempTask.TargetNPC1) == null)
                                {
                                    UISystem.Push(new UserItemViewContext(new UserItemView.Par(tempTask.FallPercent1[0], (TaskTypes)tempTask.TargetType1, 0f, string.Empty, null)));
                                }
                                else
                                {
                                    TaskInfo info = GetAutoFindNPCInfo(tempTask.TargetNPC1, ExtActionTypes.EXTACTION_NPCDLG);
                                    AutoFindRoad(info, 2000);
                                }
                            }
                            break;
                        case ExtActionTypes.EXTACTION_CALLMONSTER:
                            if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.GoodsDataList == null)
                                return;

                            // Without a matching summoned monster the player is sent to the
                            // item-use view; with one, auto fight starts.
                            bool HaveCallMonster = GetActionCallMonster(tempTask);
                            //需要道具
                            if (!HaveCallMonster)
                            {
                                UISystem.Push(new UserItemViewContext(new UserItemView.Par(tempTask.FallPercent1[0], (TaskTypes)tempTask.TargetType1, 0f, string.Empty, null)));
                            }
                            else //招怪逻辑
                            {
                                GlobalMethod.StartAutoFight();
                            }
                            break;
                        case ExtActionTypes.EXTACTION_FinishTaskType:
                            // FallPercent1[0] is passed as a task class. Only a positive NPC id
                            // starts pathing, so a class that maps to -1 or 0 does nothing.
                            int ExcuteTaskID = GetNpcIdForTaskState(tempTask.FallPercent1[0], 0);
                            if (ExcuteTaskID > 0)
                            {
                                TaskInfo npcRouteInfo = GetAutoFindNPCInfo(ExcuteTaskID, ExtActionTypes.EXTACTION_NPCDLG);
                                AutoFindRoad(npcRouteInfo, 2000);
                            }
                            break;
                        case ExtActionTypes.EXTACTION_KILLMONSTER:
                            // Auto fight starts only when the role level is at least
                            // autoFightLevel and auto fighting is not already on.
                            if (GameGlobal.Data.roleData.Level >= autoFightLevel)
                            {
                                if (!GameGlobal.IsAutoFighting())
                                {
                                    GlobalMethod.StartAutoFight();
                                }
                            }
                            break;
                        case ExtActionTypes.EXTACTION_CAIJI:
                            HouseView.DownHorse();
                            // The gather request uses the instance Id of the monster found for
                            // TargetNPC1; if none is found, nothing is sent.
                            NpcInfo gatherTarget = GlobalMethod.GetMonster(tempTask.TargetNPC1);
                            if (gatherTarget != null)
                            {
                                GameNetworkManager.S_CaijiStart(gatherTarget.Id);
                            }
                            break;
                        case ExtActionTypes.EXTACTION_USER_GOODS:
                            // Three paths. A special task with at least one item opens the
                            // special-use view. An empty Description uses the default item view.
                            // Otherwise Description is read as "text,number", so "abc,3" passes 3
                            // and "abc"; a non-numeric second part makes int.Parse throw
                            // FormatException.
                            if (tempTask.IsSpecial == 1 && tempTask.FallPercent1.Length > 0)
                            {
                                UISystem.Push(new UseSpecialItemContext(tempTask.FallPercent1[0], tempTask.SpecialResources));
                            }
                            else if (tempTask.Description == string.Empty)
                            {
                                UISystem.Push(new UserItemViewContext(new UserItemView.Par(tempTask.FallPercent1[0], (TaskTypes)tempTask.TargetType1, 0f, string.Empty, tempTask)));
                            }
                            else
                            {
                                //handle special case
                                string[] str = tempTask.Description.Split(',');
                                UISystem.Push(new UserItemViewContext(new UserItemView.Par(tempTask.FallPercent1[0], (TaskTypes)tempTask.TargetType1, int.Parse(str[1]), str[0], tempTask)));
                            }
                            break;
                        case ExtActionTypes.EXTACTION_SUBMIT_GOODS:
                            // A TargetNPC1 of 9999 submits without visiting an NPC. If the owned
                            // count is short, a guide opens for the difference (need 5, have 2, so
                            // m_NeedNum is 3), except for item 924, which shows nothing.
                            if (tempTask.TargetNPC1 == 9999)
                            {
                                int haveNum = GameGlobal.GetTotalGoodsCountByID(tempTask.FallPercent1[0]);
                                if (haveNum < tempTask.TargetNum1)
                                {
                                    if (tempTask.FallPercent1[0] != 924)
                                    {
                                        GonglueGuideUIViewContent guide = new GonglueGuideUIViewContent(tempTask.FallPercent1[0]);
                                        guide.m_NeedNum = tempTask.TargetNum1 - haveNum;
                                        UISystem.Push(guide, false);
                                    }
                                }
                                else
                                {
                                    // With enough items, Main sends a transfer request and
                                    // SecretSociety or MonsterTaskY send a donate request. Any
                                    // other class sends nothing.
                                    switch (tempTask.TaskClass)
                                    {
                                        case (int)TaskClasses.Main:
                                            GameNetworkManager.S_SpriteTransferSomething(-1, tempTask.TargetNum1, tempTask.ID, tempTask.FallPercent1[0]);
                                            break;
                                        case (int)TaskClasses.SecretSociety:
                                        case (int)TaskClasses.MonsterTaskY:
                                            GameNetworkManager.S_SpriteDonateBGGoods(0, 0, 0, 0, 0, tempTask.TaskClass, -1, tempTask.TargetNum1, tempTask.FallPercent1[0]);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Finds items by the category in FallPercent1[0]. With none, the
                                // player paths to the target NPC. With some, only Main,
                                // TeacherTask and SecretSociety open the submit view, as MainTask
                                // for Main and GuidTask for the others.
                                TaskInfo submitInfo = GetAutoFindNPCInfo(tempTask.TargetNPC1, ExtActionTypes.EXTACTION_NPCDLG);
                                List<GoodsData> goods = GlobalMethod.GetGoodsDatasByCategoriy(tempTask.FallPercent1[0], false);
                                if (goods == null || goods.Count == 0)
                                {
                                    AutoFindRoad(submitInfo, 2000);
                                }
                                else if (tempTask.TaskClass == (int)TaskClasses.Main
                                    || tempTask.TaskClass == (int)TaskClasses.TeacherTask
                                    || tempTask.TaskClass == (int)TaskClasses.SecretSociety)
                                {
                                    SubmitItemView.Par par = new SubmitItemView.Par();
                                    par.Type = tempTask.TaskClass == (int)TaskClasses.Main ? SubmitItemView.ViewType.MainTask : SubmitItemView.ViewType.GuidTask;
                                    par.items = goods;
                                    par.taskID = tempTask.ID;
                                    par.taskInfo = submitInfo;
                                    UISystem.Push(new SubmitItemViewContext(par), false);
                                }
                            }
                            break;
                        case ExtActionTypes.EXTACTION_INTOCOPY:
                            // LastBaoTuTaskDbID is updated whenever BaoTu task data exists, even
                            // if its task node cannot be found below.
                            TaskData data = GetTaskData(TaskClasses.BaoTuTask);
                            if (data != null)
                                LastBaoTuTaskDbID = data.DbID;
                            TaskNode btnode = GetTaskNode(TaskClasses.BaoTuTask);
                            if (data != null && btnode != null)
                            {
                                //直接点击杨披风npc
                                TCPGameManager.Instance.OnClickNPC(GameGlobal.Data.roleData.MapCode, GameGlobal.Data.roleData.RoleID, btnode.TargetNPC1, 1);

                                TaskNode task = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(data.DoingTaskID);
                                int targetnpc = task.TargetNPC1;
                                // Enters the copy only if the doing task's target NPC is within
                                // distance 12, using TargetMapCode2 as the level.
                                if (SpeechBubbleManager.single.judgeNpcIsInDistance(targetnpc,12))
                                {
                                    int enterLevel = task.TargetMapCode2;
                                    GameNetworkManager.BaoTuEnterCopy(enterLevel);
                                }
                            }
                            break;
                        case ExtActionTypes.EXTACTION_PLAYDICE:
                            UISystem.Push(new PlayDiceViewNewContext(tempTask), false);
                            break;
                        case ExtActionTypes.EXTACTION_ERASE:
                            UISystem.Push(new ErasViewContext(tempTask), false);
                            break;
                        case ExtActionTypes.EXTACTION_EightDiagrams:
                            UISystem.Push(new EightDiagramsContext(tempTask.ID), false);
                            break;
                        case ExtActionTypes.EXTACTION_PETDRAMA:
                            PetDrammaArgs dramaArgs = new PetDrammaArgs();
                            dramaArgs.taskId = tempTask.ID;
                            // Plays the "pangding" drama with the task id in its args;
                            // PetDramaPlayComplete receives those args when it ends.
                            DramaManager.Share.StartPlay(new ClientDrama(), true, DramaManager.Share.dramaCamera, "pangding", dramaArgs, PetDramaPlayComplete);
                            break;
                        case ExtActionTypes.EXTACTION_KillRobot:
                            // Sends the robot change command with 0 and 3, starts auto fight, then
                            // shows the localized hint.
                            GameNetworkManager.RequestRobotChangeCMD(0, 3);
                            GlobalMethod.StartAutoFight();
                            HintMsgView.Hint(GameGlobal.GetLang("请帮助姬家大帝和姬紫月一同剿灭敌对玩家！"));
                            break;
                        default:
                            // The logged value is the global
                            // GameGlobal.Data.AutoRoadExtActionType, which can differ from this
                            // method's parameter.
                            NKDebugTool.LogErrorFormat("未知行为 {0}", GameGlobal.Data.AutoRoadExtActionType);
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Casts args to PetDrammaArgs, so other args throw. It registers a load callback for the pet
    /// bundle, and the lambda captures the task id. When the asset arrives, it is instantiated,
    /// given a PetDramaView, and initialized with that id.
    /// </summary>
    private void PetDramaPlayComplete(EventArgs args)
    {
        PetDrammaArgs petDramaArgs = (PetDrammaArgs)args;
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack("Monster/pet_21_chibang.unity3d", (req) =>{
            GameObject go = Instantiate(req.m_loadObj) as GameObject;
            PetDramaView view = go.AddComponent<PetDramaView>();
            view.Init(petDramaArgs.taskId);
        });
    }


    /// <summary>
    /// Returns false for a null task. For classes other than ShenYuanTask, it is true when any id
    /// in isCallMonster resolves to an NpcInfo whose LinkId equals TargetNPC1. For ShenYuanTask, it
    /// is true when any role has BattleWhichSide 998.
    /// </summary>
    private bool GetActionCallMonster(TaskNode callTask)
    {
        if (callTask == null)
        {
            return false;
        }
        if (callTask.TaskClass != (int)TaskClasses.ShenYuanTask)
        {
            for (int i = 0; i < isCallMonster.Count; i++)
            {
                NpcInfo info = WorldSystem.Instance.GetNpcInfo(isCallMonster[i]);
                if (info != null)
                {
                    if (info.LinkId == callTask.TargetNPC1)
                    {
                        return true;
                    }
                }
            }

        }
        else//探渊任务，去掉BossView后判断是否捡起来夏侯淳
        {
            // Walks the Roles dictionary by enumerator; entries with null RoleData are skipped.
            var roles = WorldSystem.Instance.Roles.GetEnumerator();
            while (roles.MoveNext())
            {
                if (roles.Current.Value.RoleData != null)
                {
                    if (roles.Current.Value.RoleData.BattleWhichSide == 998)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A任务到B任务之间的时间差。减少自动寻路过渡动画的体验效果。
    /// </summary>
    /// <param name="timer"></param>
    /// <returns></returns>
    private static IEnumerator SyncAutoFind(float timer = 1.0f)
    {
        // Waits timer seconds before pathing. A LifeSkill action paths with _taskOffset and every
        // other action with 2000.
        yield return new UnityEngine.WaitForSeconds(timer);
        if (taskInfo != null && taskInfo.actionType == ExtActionTypes.EXTACTION_LifeSkill)
        {
            AutoFindRoad(taskInfo, _taskOffset);
        }
        else
        {
            AutoFindRoad(taskInfo, 2000);
        }
    }

    private IEnumerator SyncAutoFind(int npcid)
    {
        // Waits a fixed half second, then paths to the given NPC id.
        yield return new UnityEngine.WaitForSeconds(0.5f);

        FindRoadToNpc(npcid);
    }

    public void CallBackMeetTaskData(List<DailyTaskViewData> data)
    {
        // Stores the list first, because GetMeetTasks and HideTakeGetTask read MeetTaskData. The
        // event is published after the rebuild, so listeners see the new markers.
        MeetTaskData = data;
        GetMeetTasks();
        LogicEvnetSystem.Publish("TaskViewMeet", "ReceivedMsg");
    }


    /// <summary>
    /// With true it only sends the meet-info request. With false it rebuilds right away from the
    /// cached MeetTaskData.
    /// </summary>
    public void RefreshAllTaskState(bool havaTakeTask = true)
    {
        if (havaTakeTask)
            GameNetworkManager.S_MeetTaskInfo();
        else
            GetMeetTasks();

    }

    /// <summary>
    /// Reuses one dictionary that is cleared on each call, so any caller holding the returned
    /// reference sees it change. Entries are grouped under each helper's taskName, so two
    /// categories with the same name share one list.
    /// </summary>
    public Dictionary<string, List<TaskViewDoubleToggle.sToggleData>> GetMeetTasks()
    {
        if (meetTasks == null)
        {
            meetTasks = new Dictionary<string, List<TaskViewDoubleToggle.sToggleData>>();
        }
        meetTasks.Clear();

        TaskViewDoubleToggle.sToggleData e = new TaskViewDoubleToggle.sToggleData();
        // Side tasks come back as a list in listE, so that call passes listE and SetMeetTaskCache
        // appends all of it instead of e.
        List<TaskViewDoubleToggle.sToggleData> listE = null;
        string taskName = string.Empty;
        //主线任务
        if (GetMeetMainTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        //门派任务
        if (GetMeetSocietyTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        // 宝图任务
        if (GetMeetBaoTuTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        // 镖车任务
        if (GetMeetFreightTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        // 一天价任务
        if (GetMeetYTLTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        //师门任务
        if (GetMeetTeacheTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        //章节屠龙
        if (GetMeetFightDragonTask(ref e, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks);

        //支线任务
        if (GetMeetSideTask(ref listE, ref taskName))
            SetMeetTaskCache(taskName, e, meetTasks, listE);

        // NPC markers are rebuilt only after every category has been added.
        ResetAllTaskOfNpc(meetTasks);
        return meetTasks;
    }

    /// <summary>
    /// 退出角色的时候需要清理
    /// </summary>
    public static void ClearLastTaskState()
    {
        // Static, so it clears shared state: the YTL data, the summoned monster ids, and, if a
        // shared instance exists, its next main task node and its task collections.
        ytlTaskData = null;
        isCallMonster.Clear();
        if (null != shared)
        {
            shared.NextMainTaskNode = null;
            shared.ClearTask();
        }
    }

    public void ClearTask()
    {
        // Collections are emptied rather than set to null, so later calls can keep using them.
        currentCompletedTaskClass = TaskClasses.None;
        if (npcState != null)
        {
            npcState.Clear();
        }
        if (MeetTaskData != null)
        {
            MeetTaskData.Clear();
        }
        if (meetTasks != null)
        {
            meetTasks.Clear();
        }
    }


    //重置NPC头顶的任务状态。设置可接、可交、进行中、未完成
    private void ResetAllTaskOfNpc(Dictionary<string, List<TaskViewDoubleToggle.sToggleData>> toggleList)
    {
        // Order matters: clear, then takeable entries, then doing and completed ones, then write
        // to NPCs. Without the clear, entries from the previous rebuild would pile up.
        npcState.Clear();
        SetStateCouldGet(toggleList);
        SetStateDoingAndDone();
        SetTaskStates();
    }

    public void RemoveTaskFromNpcState(TaskData data, TaskNode node = null)
    {
        // Without a node, looks one up from the task data's DoingTaskID.
        if (node == null)
            node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(data.DoingTaskID);
        TaskState state = GetTaskState(node);
        // A takeable or default state clears the source NPC, and also the destination NPC for
        // SecretSociety. Doing, Complete and InsufficientConditions clear only the destination
        // NPC. Any other state leaves markers as they are.
        if (state == TaskState.CouldGet || state == default(TaskState))
        {
            if (node.TaskClass == (int)TaskClasses.SecretSociety)
                ResetNpcTaskState(node.DestNPC, data.DoingTaskID);
            ResetNpcTaskState(node.SourceNPC, data.DoingTaskID);
        }
        else if (state == TaskState.Doing || state == TaskState.Complete || state == TaskState.InsufficientConditions)
        {
            ResetNpcTaskState(node.DestNPC, data.DoingTaskID);
        }
    }

    private void SetStateCouldGet(Dictionary<string, List<TaskViewDoubleToggle.sToggleData>> toggleList)
    {
        // Each toggle entry becomes a CouldGet state grouped by NPC id. An id of 0 or -1 from
        // GetNpcIdForTaskState becomes a key too.
        foreach (List<TaskViewDoubleToggle.sToggleData> ls in toggleList.Values)
        {
            for (int i = 0; i < ls.Count; i++)
            {
                SingleTaskState ss = this.GetTaskState(ls[i]);
                if (!npcState.ContainsKey(ss.npcId))
                {
                    npcState[ss.npcId] = new List<SingleTaskState>();
                }
                npcState[ss.npcId].Add(ss);
            }
        }
    }

    private SingleTaskState GetTaskState(TaskViewDoubleToggle.sToggleData data)
    {
        // Only the NPC id is derived: it comes from the task class, plus the task id for Main and
        // Chapter tasks.
        SingleTaskState state = new SingleTaskState();
        state.taskId = data.id;
        state.taskName = data.name;
        state.taskClass = data.taskClass;
        state.taskState = (int)TaskState.CouldGet;
        state.npcId = GetNpcIdForTaskState(state.taskClass, state.taskId);		//确定任务接取npc id
        return state;
    }

    public void SetStateDoingAndDone()
    {
        // Only Doing and Complete tasks from the role's task list are recorded; every other state
        // adds no entry.
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.TaskDataList != null)
        {
            List<TaskData> doingTasks = GameGlobal.Data.roleData.TaskDataList;
            for (int d = 0; d < doingTasks.Count; d++)
            {
                TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(doingTasks[d].DoingTaskID);
                TaskState state = GetTaskState(node);
                if (state == TaskState.Doing || state == TaskState.Complete)
                {
                    //当前追加一个临时的完成状态判定
                    //交收集物，条件已达成，不再显示为"进行中",而是显示为"完成"
                    if (state == TaskState.Doing && node.TargetType1 == 0 && node.TargetNPC1 == node.DestNPC)
                    {
                        state = TaskState.Complete;
                    }


                    SingleTaskState ss = this.GetTaskState(node, (int)state);
                    if (!npcState.ContainsKey(ss.npcId))
                    {
                        npcState[ss.npcId] = new List<SingleTaskState>();
                    }
                    npcState[ss.npcId].Add(ss);
                }
            }
        }
    }

    private SingleTaskState GetTaskState(TaskNode node, int state)
    {
        SingleTaskState ss = new SingleTaskState();
        ss.taskId = node.ID;
        // The display name is the class's type name followed by the node title.
        ss.taskName = GetTaskTypeNameByTaskClass(node.TaskClass) + node.Title;
        ss.taskClass = node.TaskClass;
        ss.taskState = state;

        // For Doing, Main tasks and SecretSociety tasks with TargetType1 1 point at DestNPC; the
        // rest use GetNPCStateTargetId. Complete always uses DestNPC, and other states set no
        // npcId.
        if (state == (int)TaskState.Doing)				//确定任务npc id
        {
            if (node.TaskClass == (int)TaskClasses.Main ||
                (node.TaskClass == (int)TaskClasses.SecretSociety && node.TargetType1 == 1))
            {
                ss.npcId = node.DestNPC;
            }
            else
            {
                ss.npcId = GetNPCStateTargetId(node);
            }
        }
        else if (state == (int)TaskState.Complete)		//确定任务npc id
        {
            ss.npcId = node.DestNPC;
        }
        return ss;
    }

    public int GetNPCStateTargetId(TaskNode node)
    {
        // The -1 start value is always overwritten. The second target wins once
        // GetTaskCompleteSecond holds; otherwise SecretSociety uses DestNPC and other classes use
        // TargetNPC1.
        int target = -1;
        if (GetTaskCompleteSecond(node))
        {
            target = node.TargetNPC2;
        }
        else if (node.TaskClass == (int)TaskClasses.SecretSociety)
        {
            target = node.DestNPC;
        }
        else
        {
            target = node.TargetNPC1;
        }
        return target;
    }

    public int GetTargetNPCId(TaskNode node)
    {
        // Like GetNPCStateTargetId, but chosen by the target id rather than the class: a
        // TargetNPC1 of 9999 or -1 falls back to DestNPC.
        int target = -1;

        if (GetTaskCompleteSecond(node))
        {
            target = node.TargetNPC2;
        }
        else if (node.TargetNPC1 == 9999 || node.TargetNPC1 == -1)
        {
            target = node.DestNPC;
        }
        else
        {
            target = node.TargetNPC1;
        }
        return target;
    }

    private void SetTaskStates()
    {
        // Each NPC key gets one combined state from all its entries.
        foreach (var item in npcState)
        {
            int state = SetNpcDisplayTaskState(item.Value);
            SetStateForNpcDisplay(item.Key, state);
        }
    }

    //taskState:0--不显示,2--进行中,3--完成,4--可接
    public int SetNpcDisplayTaskState(List<SingleTaskState> states)
    {
        // Priority is Complete over Doing over CouldGet, whatever the order entries were added in;
        // with none of these the result stays TS_NULL.
        int state = (int)UIOverHeadTaskState.TS_NULL;
        if (states.Exists(q => q.taskState == (int)TaskState.Complete))//完成
        {
            state = (int)UIOverHeadTaskState.TS_COMPLETE;
        }
        else if (states.Exists(q => q.taskState == (int)TaskState.Doing))//进行中
        {
            state = (int)UIOverHeadTaskState.TS_DOING;
        }
        else if (states.Exists(q => q.taskState == (int)TaskState.CouldGet))//可接
        {
            state = (int)UIOverHeadTaskState.TS_CANRECV;
        }


        // For SecretSociety, and for BaoTu below, the shared instance's meet data hides the marker
        // once HuanID + 1 exceeds MaxHuanNum. For example, HuanID 9 with a max of 10 keeps it, and
        // HuanID 10 returns TS_NULL whatever the priority result was.
        if (states.Exists(q => q.taskClass == (int)TaskClasses.SecretSociety) && shared.MeetTaskData != null)
        {
            if (shared.MeetTaskData != null)
            {
                DailyTaskViewData taskdata = shared.MeetTaskData.Find(q => q.TaskType == (int)TaskClasses.SecretSociety);
                if (taskdata != null && taskdata.HuanID + 1 > taskdata.MaxHuanNum)
                {
                    return (int)UIOverHeadTaskState.TS_NULL;
                }
            }
        }

        if (states.Exists(q => q.taskClass == (int)TaskClasses.BaoTuTask) && shared.MeetTaskData != null)
        {
            if (shared.MeetTaskData != null)
            {
                DailyTaskViewData taskdata = shared.MeetTaskData.Find(q => q.TaskType == (int)TaskClasses.BaoTuTask);
                if (taskdata != null && taskdata.HuanID + 1 > taskdata.MaxHuanNum)
                {
                    return (int)UIOverHeadTaskState.TS_NULL;
                }
            }
        }

        return state;
    }


    private void SetStateForNpcDisplay(int npcid, int state)
    {
        //set header state of npc
        GameObject npc = GameSystem.Instance.GetGameObject(1610612736 + npcid);
        int m_taskState = state;
        if (npc == null)
        {
            //添加代码，户外隐士只在户外显示，而在户室地图上找不到所属的店def文件
            NpcInfo info = WorldSystem.Instance.GetNpcInfo(npcid);
            // When only NpcInfo provides the object, the state comes from
            // GlobalMethod.GetTaskNpcHeadState instead of the computed value.
            if (info != null)
            {
                npc = info.GameObj;
                m_taskState = GlobalMethod.GetTaskNpcHeadState(info);
            }
        }

        if (npc != null)
        {
            NPCInfoDisplay display = npc.GetComponent<NPCInfoDisplay>();
            display.TaskState = m_taskState;
        }
    }

    /// <summary>
    /// 提取NPC头上任务状态的唯一指定代码。提升任务显示状态的准确性
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private int GetNpcIdForTaskState(int type, int toggleTaskid = 0)
    {
        // Fixed ids for single-NPC classes. Main and ChapterTask read SourceNPC from the config
        // node for toggleTaskid, -1 keeps 0, and any other class gives -1.
        int npcid = 0;
        switch (type)
        {
            case (int)TaskClasses.MonsterTaskY:
                npcid = 132;
                break;
            case (int)TaskClasses.ChallengeTask://王者を目指せ
                npcid = 125;
                break;
            case (int)TaskClasses.SecretSociety://门派
                npcid = 150;
                break;
            case (int)TaskClasses.TransformTask://护送镖车
                npcid = 4001;
                break;
            case (int)TaskClasses.BaoTuTask://宝图任务
                npcid = 110;
                break;
            case (int)TaskClasses.ShenYuanTask://探渊任务
                npcid = 4006;
                break;
            case (int)TaskClasses.Main:
            case (int)TaskClasses.ChapterTask://屠龙
                TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(toggleTaskid);
                npcid = node.SourceNPC;
                break;
            case -1:
                break;
            default:
                npcid = -1;
                break;
        }
        return npcid;
    }


    private void SetMeetTaskCache(string taskName, TaskViewDoubleToggle.sToggleData e, Dictionary<string, List<TaskViewDoubleToggle.sToggleData>> toggleList, List<TaskViewDoubleToggle.sToggleData> es = null)
    {
        // Creates the list on first use of a name. A non-null es is appended whole and e is
        // ignored.
        if (!toggleList.ContainsKey(taskName))
        {
            toggleList[taskName] = new List<TaskViewDoubleToggle.sToggleData>();
        }
        if (es != null)
            toggleList[taskName].AddRange(es);
        else
            toggleList[taskName].Add(e);
    }

    /// <summary>
    /// 判断是否隐藏任务的接取
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isSide"></param>
    /// <returns></returns>
    private bool HideTakeGetTask(TaskClasses type, bool isSide = false)
    {
        // Returns false when MeetTaskData is null. For non-side tasks it is true only when the
        // class's meet entry has MaxNum above FinishNum (10 and 4 gives true), and SecretSociety
        // past its last round gives false. The result is always false when the role is already
        // doing a task of that class.
        if (MeetTaskData == null)
            return false;
        bool hide = true;
        if (!isSide)
        {
            if (shared.MeetTaskData == null)
            {
                hide = false;
            }
            else
            {
                DailyTaskViewData MeetTaskInfo = MeetTaskData.Find(q => q.TaskType == (int)type);
                hide = MeetTaskInfo != null ? (MeetTaskInfo.MaxNum > MeetTaskInfo.FinishNum) : false;
                if (MeetTaskInfo != null && type == TaskClasses.SecretSociety && MeetTaskInfo.HuanID + 1 > MeetTaskInfo.MaxHuanNum)
                {
                    hide = false;
                }
            }
        }
        // This scan runs for side tasks too; with isSide true it is the only check, starting from
        // true.
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.TaskDataList != null)
        {
            for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
            {
                int taskID = GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID;
                TaskNode taskinfo = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
                if (taskinfo != null && taskinfo.TaskClass == (int)type)
                {
                    hide = false;
                }
            }
        }
        return hide;
    }

    private bool GetMeetSocietyTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        // When nothing can be taken, clears NPC 14's marker and reports no entry; otherwise it
        // fills e and taskName for the society category.
        bool have = HideTakeGetTask(TaskClasses.SecretSociety);
        if (!have)
        {
            ResetNpcTaskState(14, 0);
            return false;
        }
        e = GetSigleTaskMeetInfo(3, 2, TaskClasses.SecretSociety, ref taskName);
        return have;
    }

    private bool GetMeetBaoTuTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        // Same pattern for BaoTu, clearing NPC 25's marker when nothing can be taken.
        bool have = HideTakeGetTask(TaskClasses.BaoTuTask);
        if (!have)
        {
            //hard code 清除NPCID头顶上宝图任务的Icon
            ResetNpcTaskState(25, 0);
            return false;
        }
        e = GetSigleTaskMeetInfo(3, 5, TaskClasses.BaoTuTask, ref taskName);
        return have;
    }

}
