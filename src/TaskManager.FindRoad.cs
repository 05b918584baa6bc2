/*
 * Client task auto-pathing: AutoFindRoad takes a TaskInfo and stores it in the shared static
 * taskInfo. It screens the request through guide, progress-bar and follow-leader checks. It
 * handles the action types that only open a window or send a request. It then switches map or line
 * when needed, resolves the target point, and either mounts first, asks WorldSystem to path, or
 * records arrival data in global state. Map and line change requests set SyncRoadAutoFinding,
 * which makes the next AutoFindRoad call clear the flag and return without doing anything else.
 * Transfigured players defer pathing through SetTraningDealyAutoFindRoad, and the remaining
 * helpers build TaskInfo values for NPCs and special bosses from positions scaled by 0.001.
 */
using GameModule.Skill;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System.Collections.Generic;
using System.Xml.Linq;
using UIFramework;
using UIFramework.Core;
using UnityEngine;
using TeldeRia.Client.Main.UISystem;

public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// info, when non-null, replaces the static taskInfo that every later step reads; passing null
    /// reruns the stored one. offset is in thousandths of a world unit: it is compared as offset *
    /// 0.001f, so the default 2000 becomes a 2f radius, and it is forwarded unchanged to
    /// WorldSystem.AutoFindRoad.
    /// </summary>
    public static void AutoFindRoad(TaskInfo info = null, int offset = 2000)
    {
        // Stored before any early return so a deferred SetTraningDealyAutoFindRoad uses this
        // call's offset; it keeps the passed value even when a branch below lowers the local
        // offset to 500.
        _taskOffset = offset;
        if (TeldeRia.Common.Data.GameGlobal.Data == null)
        {
            return;
        }
        // While the guide checked by IsPlaying3 runs, only selected task 1000, or no selected
        // task, may continue.
        if (GuideManager.IsPlaying3() && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask != null && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.ID != 1000)
        {
            return;
        }
        if (info != null)
        {
            taskInfo = info;
        }
        if (taskInfo == null)
        {
            return;
        }
        // Dig actions skip stopping the progress bar; their own case below refuses to start while
        // a bar plays. For other actions, TryStopBarTask returning false aborts the call. With
        // IsFollowLeader set and _isFollowAutoFind already true, no stop is attempted and the call
        // goes on.
        if (taskInfo.actionType != ExtActionTypes.EXTACTION_DIG)
        {
            if (TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsFollowLeader)
            {
                if (!_isFollowAutoFind)
                {
                    _isFollowAutoFind = true;
                    if (!MainGame.currentMainGame.ProgressBar.TryStopBarTask())
                    {
                        return;
                    }
                }
            }
            else
            {
                _isFollowAutoFind = false;
                if (!MainGame.currentMainGame.ProgressBar.TryStopBarTask())
                {
                    return;
                }
            }
        }
        // For a timed kill-monster task whose TaskOverTime is zero or less, the server is asked to
        // begin counting; this does not end the call.
        if (TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask != null && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.TargetType1 == (int)TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster)
        {
            TaskData taskData = GetTaskData((TaskClasses)TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.TaskClass, TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.ID);
            if (taskData != null && taskData.TaskOverTime <= 0L)
            {
                GameNetworkManager.BEGIN_KILLMONSTERCALNUM_TASK(TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.ID);
            }
        }
        // A player following the leader may only path to the entry whose target name equals the
        // localized follow-leader text. Anything else shows a hint, clears the ConfigShanHeTu
        // auto-find flag, and stops.
        if (TeamManager.IsFollowLeader() && taskInfo.autoFindRoldTargetName != TeldeRia.Common.Data.GameGlobal.GetLang("跟随队长"))
        {
            HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("请先取消跟随"));
            if (DataTableManager.Get<ConfigShanHeTu>().getShanhetuIsAutoFind())
            {
                DataTableManager.Get<ConfigShanHeTu>().setShanhetuIsAutoFind(false);
            }
            return;
        }
        // Cases ending in return handle the action without moving the player. Cases that break,
        // and action types with no case, continue to the map, line and point steps.
        switch (taskInfo.actionType)
        {
            case ExtActionTypes.EXTACTION_SUBMIT_GOODS:
                {
                    TaskNode selectedTask = TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask;
                    // Only TargetNPC1 9999 checks stock. Example: TargetNum1 5 with 2 of item
                    // FallPercent1[0] held opens the guide view with m_NeedNum 3 and no pathing.
                    // Item 924 is never redirected.
                    if (selectedTask != null && selectedTask.TargetNPC1 == 9999)
                    {
                        int totalGoodsCountByID = TeldeRia.Common.Data.GameGlobal.GetTotalGoodsCountByID(selectedTask.FallPercent1[0]);
                        if (totalGoodsCountByID < selectedTask.TargetNum1 && selectedTask.FallPercent1[0] != 924)
                        {
                            GonglueGuideUIViewContent gonglueGuideUIViewContent = new GonglueGuideUIViewContent(selectedTask.FallPercent1[0]);
                            gonglueGuideUIViewContent.m_NeedNum = selectedTask.TargetNum1 - totalGoodsCountByID;
                            UISystem.Push(gonglueGuideUIViewContent);
                            return;
                        }
                    }
                    break;
                }
            case ExtActionTypes.EXTACTION_ANSWER:
                {
                    GameNetworkManager.S_GetAnswer(taskInfo.targetID);
                    return;
                }
            case ExtActionTypes.EXTACTION_PINTU:
                {
                    // The puzzle opens only when the NPC dialog view is closed or in the default
                    // state; the call returns either way.
                    UIManager.UIState uIState = UIManager.GetUIState(UIType.NPCDialogView);
                    if (uIState == UIManager.UIState.CLOSED || uIState == default(UIManager.UIState))
                    {
                        UISystem.SwitchRoot(false, true);
                        PintuView.Par par = new PintuView.Par();
                        par.pintuID = taskInfo.targetID;
                        par.taskID = TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.ID;
                        UISystem.Push(new PintuContext(par));
                    }
                    return;
                }
            case ExtActionTypes.EXTACTION_FREIGHT:
                {
                    // TaskOver below zero opens the task list at the tabs of the freight task in
                    // progress; otherwise the freight window opens.
                    TaskData freightTaskData = GetTaskData(TaskClasses.FreightTask, 0);
                    if (freightTaskData.TaskOver < 0)
                    {
                        string mainToggleName = GetMainToggleName(freightTaskData.DoingTaskID);
                        string subToggleName = GetSubToggleName(freightTaskData.DoingTaskID);
                        UISystem.Push(new TaskViewContext(mainToggleName, subToggleName));
                    }
                    else
                    {
                        UISystem.Push(new FreightTaskUIContent(FreightUIType.MyUIView));
                    }
                    return;
                }
            case ExtActionTypes.EXTACTION_JIONSOCIETY:
                {
                    UISystem.Push(new GuildContext());
                    return;
                }
            case ExtActionTypes.EXTACTION_SHOPOPEN:
                {
                    GlobalMethod.SetTradeBankMode(false, 0, "0_0_1_0", 1);
                    TeldeRia.Common.Data.GameGlobal.Data.LANVAREX_macketIndex = 1;
                    JiaoYiSuoContext context = new JiaoYiSuoContext(-1, JiaoyisuoType.JinbiPlayerShop, JiaoyisuoType.Sell);
                    UISystem.Push(context);
                    return;
                }
            case ExtActionTypes.EXTACTION_STRENGTHEQUIP:
                {
                    UISystem.Push(new SmithyContext(smithyType.strengthen, 0));
                    return;
                }
            case ExtActionTypes.EXTACTION_OPENARENAVIEW:
                {
                    UISystem.Push(new ArenaContext(new ArenaCallInfo(ArenaPageEnum.None, -1)));
                    return;
                }
            case ExtActionTypes.EXTACTION_GET_SOULTASK:
                {
                    TaskNode selectedTask = TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask;
                    if (selectedTask == null)
                    {
                        return;
                    }
                    UISystem.Push(new SoulTaskContext(selectedTask));
                    return;
                }
            case ExtActionTypes.EXTACTION_CutStone:
                {
                    TaskNode selectedTask = TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask;
                    if (selectedTask == null)
                    {
                        return;
                    }
                    UISystem.Push(new StoneChooseContent(selectedTask.ID));
                    return;
                }
            case ExtActionTypes.EXTACTION_TaskFail:
                {
                    // The failure hint always shows; the task list opens only when the selected
                    // task and its TaskData both exist.
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("任务已失败，请重新接取任务"));
                    TaskNode taskNode;
                    if ((taskNode = TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask) != null)
                    {
                        TaskData failedTaskData = GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
                        if (failedTaskData != null)
                        {
                            string mainToggleName = GetMainToggleName(failedTaskData.DoingTaskID);
                            string subToggleName = GetSubToggleName(failedTaskData.DoingTaskID);
                            UISystem.Push(new TaskViewContext(mainToggleName, subToggleName));
                        }
                    }
                    return;
                }
            case ExtActionTypes.EXTACTION_TeacherAnswer:
                {
                    GameNetworkManager.GetMasterPrenticeQuestion();
                    return;
                }
            case ExtActionTypes.EXTACTION_CAIJI:
            case ExtActionTypes.EXTACTION_LifeSkill:
                {
                    // Gathering and life skills quietly ignore the request while a progress bar
                    // plays, whereas dig shows a hint.
                    if (MainUI_ProgressBar.IsPlaying)
                    {
                        return;
                    }
                    break;
                }
            case ExtActionTypes.EXTACTION_DIG:
                {
                    if (MainUI_ProgressBar.IsPlaying)
                    {
                        HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("在吟唱状态下不可以这么做"));
                        return;
                    }
                    break;
                }
        }
        // TaskChangeMap, TaskChangeLine and the teleport branch below set this flag. A set flag
        // absorbs exactly one call: it is reset and the method returns before any map, line or
        // path work.
        if (TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding)
        {
            TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
            return;
        }
        if (!IsEqualMap(taskInfo.mapCode, taskInfo.guildId))
        {
            // Off the target map, an incomplete teacher task of the use-item type opens an
            // item-use window instead of travelling, unless the player follows a leader.
            if (TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask != null && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.TaskClass == (int)TaskClasses.TeacherTask && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.TargetType1 == (int)TeldeRia.Common.Enum.TaskTypes.UseSomething && GetTaskState(TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask) != TaskState.Complete && !TeamManager.IsFollowLeader())
            {
                TaskNode selectedTask = TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask;
                // IsSpecial 1 with a FallPercent1 entry uses the special-item window; otherwise an
                // empty Description passes 0 and an empty string in place of the parsed pair.
                if (selectedTask.IsSpecial == 1 && selectedTask.FallPercent1.Length > 0)
                {
                    UISystem.Push(new UseSpecialItemContext(selectedTask.FallPercent1[0], selectedTask.SpecialResources));
                }
                else if (selectedTask.Description == string.Empty)
                {
                    UISystem.Push(new UserItemViewContext(new UserItemView.Par(selectedTask.FallPercent1[0], (TaskTypes)selectedTask.TargetType1, 0f, string.Empty, selectedTask) { }));
                }
                else
                {
                    // Description is expected as "text,number". descriptionParts[1] is parsed as an int and
                    // descriptionParts[0] is passed as text, so a value without a comma or with a non-numeric
                    // second part throws here.
                    string[] descriptionParts = selectedTask.Description.Split(',');
                    UISystem.Push(new UserItemViewContext(new UserItemView.Par(selectedTask.FallPercent1[0], (TaskTypes)selectedTask.TargetType1, int.Parse(descriptionParts[1]), descriptionParts[0], selectedTask) { }));
                }
                return;
            }
            // When the shared transfer data names the selected task, the player walks to a
            // teleport door instead of changing map. The flag is set so the next call is absorbed,
            // and this call goes on with the current map code.
            if (shared != null && TeldeRia.Common.Data.GameGlobal.Data != null && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask != null && shared.transerTaskId == TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.ID)
            {
                TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
                // The door is read from shared.transerMapId's teleports.xml; a null document
                // leaves taskInfo.point as it was.
                XElement gameMapSettingsXml = TeldeRia.Common.Data.GameGlobal.GetGameMapSettingsXml(shared.transerMapId, "teleports.xml");
                if (gameMapSettingsXml != null)
                {
                    List<XElement> xElementList = TeldeRia.Common.Data.GameGlobal.GetXElementList(TeldeRia.Common.Data.GameGlobal.GetXElement(gameMapSettingsXml, "Teleports"), "*");
                    // The first child whose Code equals transerDoorId wins; a missing Code reads
                    // as -1.
                    for (int i = 0; i < xElementList.Count; i++)
                    {
                        int doorCode = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xElementList[i], "Code", -1, false);
                        if (doorCode == shared.transerDoorId)
                        {
                            // Attributes are integer thousandths. Example: X 12500 and Y 8000 give
                            // the point (12.5, 0, 8); the file's Y becomes world Z.
                            float doorX = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xElementList[i], "X", -1, false) / 1000f;
                            float doorZ = TeldeRia.Common.Data.GameGlobal.GetXElementAttributeInt(xElementList[i], "Y", -1, false) / 1000f;
                            taskInfo.point = new Vector3(doorX, 0f, doorZ);
                            // The door uses a 0.5f radius; _taskOffset keeps the original value.
                            offset = 500;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Other off-map targets end here so the flag set in TaskChangeMap absorbs the next
                // call.
                TaskChangeMap(taskInfo.guildId);
                return;
            }
        }
        // A negative line on either side counts as a match, so only a known, different branch line
        // triggers a switch.
        if (!IsEqualLineId(taskInfo.lineId))
        {
            TaskChangeLine(taskInfo.lineId);
            return;
        }
        // A zero point means none was supplied, so GetTargetPoint derives one. If that is also
        // zero, SetTaskInfo runs for the selected task, and the check below decides whether a
        // usable point resulted.
        if (taskInfo.point == Vector3.zero)
        {
            taskInfo.point = GetTargetPoint(taskInfo.targetID, taskInfo.mapCode, TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask, TaskTypes.None);
            if (taskInfo.point == Vector3.zero && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask != null)
            {
                SetTaskInfo(TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask);
            }
        }
        if (taskInfo.point == Vector3.zero || taskInfo.mapCode == 0)
        {
            NKDebugTool.LogError("AutoFindRoad mapcode:" + taskInfo.mapCode + " npcpoint:" + taskInfo.point);
            return;
        }
        // The team-follow branch needs both team data and IsToFollowLeader.
        if (TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData != null && TeldeRia.Common.Data.GameGlobalData.IsToFollowLeader)
        {
            TeamMemberData leaderInfo = TeamManager.GetLeaderInfo();
            // When the leader and the player are both in guild scenes, a player whose team entry
            // has a SeatFunctionID different from the leader's does not path at all.
            if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(leaderInfo.MapCode) == SceneUIClasses.GuildSence && TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode) == SceneUIClasses.GuildSence)
            {
                for (int j = 0; j < TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.TeamRoles.Count; j++)
                {
                    if (TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID == TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.TeamRoles[j].RoleID && leaderInfo.SeatFunctionID != TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.TeamRoles[j].SeatFunctionID)
                    {
                        return;
                    }
                }
            }
            bool isLeaderMounted = false;
            // Loop keeps scanning after the leader is found. isLeaderMounted ends as the leader's mount
            // state, true only when IsMount is 1.
            for (int k = 0; k < TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.TeamRoles.Count; k++)
            {
                if (TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.TeamRoles[k].RoleID == TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.LeaderRoleID)
                {
                    if (TeldeRia.Common.Data.GameGlobal.Data.CurrentTeamData.TeamRoles[k].IsMount == 1)
                    {
                        isLeaderMounted = true;
                    }
                    else
                    {
                        isLeaderMounted = false;
                    }
                }
            }
            // Mounting is tried first only when the leader rides and every rider condition holds:
            // no transfiguration id above zero, LastHorseID not negative, HorseDbID zero or less,
            // CanShangma returning 1, not in the lost-soul state, and at least 5 seconds since the
            // last attack dismount.
            if (isLeaderMounted && TeldeRia.Common.Data.GameGlobal.GetTransfigrationId(0) <= 0 && TeldeRia.Common.Data.GameGlobal.Data.roleData.LastHorseID >= 0 && TeldeRia.Common.Data.GameGlobal.Data.roleData.HorseDbID <= 0 && GlobalMethod.CanShangma(TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode) == 1 && TeldeRia.Common.Data.GameGlobal.Data.roleData.nIsLoseSoul == 0 && Time.time - TeldeRia.Common.Data.GameGlobal.Data.LastMountOffByAttackTime >= 5f)
            {
                // A default mount id of zero or less skips riding and falls through to the
                // distance check.
                int defaultDbib = HouseView.getDefaultDbib();
                if (defaultDbib > 0)
                {
                    // Pathing waits until RideHorse calls back. The callback publishes the tag
                    // itself because the return below skips the publish at the end.
                    GlobalMethod.RideHorse(defaultDbib, delegate
                    {
                        GameSkillSystem.Instance.StopAttack();
                        WorldSystem.Instance.AutoFindRoad(taskInfo.mapCode, taskInfo.point, offset, taskInfo.actionType);
                        TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
                        LogicEvnetSystem.Publish(LogicEventName.EVE_ShowXunluTag, LogicEventName.GROUP_UI, taskInfo.autoFindRoldTargetName, false);
                    });
                    return;
                }
                // When GetTargetDistance returns false for the converted radius, a path request is
                // made now or deferred. When it returns true, no request is made.
                if (!GlobalMethod.GetTargetDistance(taskInfo.point, offset * 0.001f))
                {
                    // While transfiguring, the delegate assigned to m_isTraning later starts
                    // pathing via SetTraningDealyAutoFindRoad from the stored taskInfo and
                    // _taskOffset.
                    if (IsTransFigure)
                    {
                        WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning = delegate
                        {
                            SetTraningDealyAutoFindRoad();
                        };
                    }
                    else
                    {
                        GameSkillSystem.Instance.StopAttack();
                        WorldSystem.Instance.AutoFindRoad(taskInfo.mapCode, taskInfo.point, offset, taskInfo.actionType);
                        TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
                    }
                }
                else
                {
                    // No path request: only the offset, the action type and IsAutoFinding are
                    // written to global data.
                    TeldeRia.Common.Data.GameGlobal.Data.AutoRoadOffset = offset;
                    TeldeRia.Common.Data.GameGlobal.Data.AutoRoadExtActionType = taskInfo.actionType;
                    TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
                }
            }
            else if (!GlobalMethod.GetTargetDistance(taskInfo.point, offset * 0.001f))
            {
                if (IsTransFigure)
                {
                    WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning = delegate
                    {
                        SetTraningDealyAutoFindRoad();
                    };
                }
                else
                {
                    GameSkillSystem.Instance.StopAttack();
                    WorldSystem.Instance.AutoFindRoad(taskInfo.mapCode, taskInfo.point, offset, taskInfo.actionType);
                    TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
                }
            }
            else
            {
                TeldeRia.Common.Data.GameGlobal.Data.AutoRoadOffset = offset;
                TeldeRia.Common.Data.GameGlobal.Data.AutoRoadExtActionType = taskInfo.actionType;
                TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
            }
        }
        else if (!GlobalMethod.GetTargetDistance(taskInfo.point - Vector3.up * taskInfo.point.y, offset * 0.001f))
        {
            // Outside team-follow, the point is flattened to height 0 before distance checks.
            // Mounting needs the 20f check to return false as well, with the same rider conditions
            // minus the leader and transfiguration tests. Without a default mount, the code falls
            // through to plain pathing.
            if (!GlobalMethod.GetTargetDistance(taskInfo.point - Vector3.up * taskInfo.point.y, 20f) && TeldeRia.Common.Data.GameGlobal.Data.roleData.LastHorseID >= 0 && TeldeRia.Common.Data.GameGlobal.Data.roleData.HorseDbID <= 0 && GlobalMethod.CanShangma(TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode) == 1 && TeldeRia.Common.Data.GameGlobal.Data.roleData.nIsLoseSoul == 0 && Time.time - TeldeRia.Common.Data.GameGlobal.Data.LastMountOffByAttackTime >= 5f)
            {
                int defaultDbib = HouseView.getDefaultDbib();
                if (defaultDbib > 0)
                {
                    GlobalMethod.RideHorse(defaultDbib, delegate
                    {
                        GameSkillSystem.Instance.StopAttack();
                        WorldSystem.Instance.AutoFindRoad(taskInfo.mapCode, taskInfo.point, offset, taskInfo.actionType);
                        TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
                        LogicEvnetSystem.Publish(LogicEventName.EVE_ShowXunluTag, LogicEventName.GROUP_UI, taskInfo.autoFindRoldTargetName, false);
                    });
                    return;
                }
            }
            if (IsTransFigure)
            {
                WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.m_isTraning = delegate
                {
                    SetTraningDealyAutoFindRoad();
                };
            }
            else
            {
                GameSkillSystem.Instance.StopAttack();
                // Task 1390 gathering paths with a 0.5f radius. This affects only this request,
                // not _taskOffset.
                if (taskInfo.taskId == 1390 && taskInfo.actionType == ExtActionTypes.EXTACTION_CAIJI)
                {
                    offset = 500;
                }
                WorldSystem.Instance.AutoFindRoad(taskInfo.mapCode, taskInfo.point, offset, taskInfo.actionType);
                TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
            }
        }
        else
        {
            // The same state recording as the team branch, with no path request.
            TeldeRia.Common.Data.GameGlobal.Data.AutoRoadOffset = offset;
            TeldeRia.Common.Data.GameGlobal.Data.AutoRoadExtActionType = taskInfo.actionType;
            TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.IsAutoFinding = true;
        }
        // Every path that reaches here publishes once. When IsTransFigure is true, a hide message
        // goes out instead, and SetTraningDealyAutoFindRoad publishes the tag later.
        if (!IsTransFigure)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_ShowXunluTag, LogicEventName.GROUP_UI, taskInfo.autoFindRoldTargetName, false);
        }
        else
        {
            LogicEvnetSystem.Publish("HideXunlu", "Showxunlu");
        }
    }

    /// <summary>
    /// The deferred start after transfiguration stops attacking, then paths to taskInfo with
    /// _taskOffset and publishes the tag. With taskInfo null, it only stops attacking. It does not
    /// set IsAutoFinding.
    /// </summary>
    public static void SetTraningDealyAutoFindRoad()
    {
        GameSkillSystem.Instance.StopAttack();
        if (taskInfo != null)
        {
            WorldSystem.Instance.AutoFindRoad(taskInfo.mapCode, taskInfo.point, _taskOffset, taskInfo.actionType);
            LogicEvnetSystem.Publish(LogicEventName.EVE_ShowXunluTag, LogicEventName.GROUP_UI, taskInfo.autoFindRoldTargetName, false);
        }
    }

    /// <summary>
    /// Returns false with no role data. For a guild-scene target, when the scene class for -1 is a
    /// guild scene and guildId is positive, guild ids are compared through
    /// FubenSystemUIView.guildId. Otherwise the map codes are compared.
    /// </summary>
    public static bool IsEqualMap(int newMap, int guildId = -1)
    {
        if (TeldeRia.Common.Data.GameGlobal.Data.roleData == null)
        {
            return false;
        }
        if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(newMap) == SceneUIClasses.GuildSence)
        {
            if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.GuildSence && guildId > 0)
            {
                return FubenSystemUIView.guildId == guildId;
            }
            return newMap == TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode;
        }
        return newMap == TeldeRia.Common.Data.GameGlobal.Data.roleData.MapCode;
    }

    private static void TaskChangeMap(int guildId)
    {
        // Map codes 0 and -1 change nothing, and the flag stays as it was.
        if (taskInfo.mapCode == 0 || taskInfo.mapCode == -1)
        {
            return;
        }
        // Set before routing so the next AutoFindRoad call is absorbed; the ancient battle case
        // undoes it because no change happens there.
        TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
        SceneUIClasses mapSceneUIClass = TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1);
        switch (mapSceneUIClass)
        {
            case SceneUIClasses.AncientBattle:
                {
                    HintMsgView.Hint(TeldeRia.Common.Data.GameGlobal.GetLang("仙域战场中无法传送，必须通过仙域使者离开"));
                    TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
                    return;
                }
        }
        TeamMemberData leaderInfo = TeamManager.GetLeaderInfo();
        // A faction member following a leader in a guild scene uses the follow transfer, whatever
        // the task's map is.
        if (TeamManager.IsFollowLeader() && TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(leaderInfo.MapCode) == SceneUIClasses.GuildSence && TeldeRia.Common.Data.GameGlobal.Data.roleData.Faction > 0)
        {
            ChangeMapMgr.Share.ChangeMapInFollow();
        }
        else if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(taskInfo.mapCode) == SceneUIClasses.GuildSence)
        {
            // The player's own faction goes to its guild. Another guild needs a selected task,
            // whose TaskData with id 0 supplies DoingTaskID.
            if (guildId == TeldeRia.Common.Data.GameGlobal.Data.roleData.Faction && TeldeRia.Common.Data.GameGlobal.Data.roleData.Faction > 0)
            {
                ChangeMapMgr.Share.ChangeMapToGuild(TeldeRia.Common.Data.GameGlobal.Data.roleData.Faction);
            }
            else if (guildId != TeldeRia.Common.Data.GameGlobal.Data.roleData.Faction && TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask != null)
            {
                TaskData taskData = GetTaskData((TaskClasses)TeldeRia.Common.Data.GameGlobal.Data.selectTargetTask.TaskClass, 0);
                if (taskData != null)
                {
                    ChangeMapMgr.Share.ChangeMapToOtherGuild(taskInfo.guildId, taskData.DoingTaskID);
                }
            }
        }
        else if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.WorldBossMini)
        {
            // The mini world boss scene is left through the NPC script request, not a direct map
            // change.
            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
        }
        else if (TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.NormalCopy)
        {
            string[] boxButtons = new string[]
            {
                TeldeRia.Common.Data.GameGlobal.GetLang("取消"),
                TeldeRia.Common.Data.GameGlobal.GetLang("确定")
            };
            string boxTitle = TeldeRia.Common.Data.GameGlobal.GetLang("提示");
            string boxText = TeldeRia.Common.Data.GameGlobal.GetLang("即将离开副本，是否继续");
            // Result 1 clears the pending flag so the next call is not absorbed. Result 2 sends
            // the same script request as the world boss case. Any other result leaves the flag
            // set.
            HintMsgView.ShowMessageBox(boxTitle, boxText, boxButtons, delegate(int i)
            {
                switch (i)
                {
                    case 1:
                        {
                            if (TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding)
                            {
                                TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = false;
                            }
                            break;
                        }
                    case 2:
                        {
                            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                            break;
                        }
                }
            }, "quit", false, 30, 0, true, true, null, false);
        }
        else
        {
            ChangeMapMgr.Share.ChangeMapNormal(taskInfo.mapCode, 0);
        }
    }

    public static bool IsEqualLineId(int targetLineId)
    {
        if (MainUI_RadarMap.BranchLine < 0 || targetLineId < 0)
        {
            return true;
        }
        return MainUI_RadarMap.BranchLine == targetLineId;
    }

    /// <summary>
    /// The flag is set before the request so the next AutoFindRoad call is absorbed, as with map
    /// changes.
    /// </summary>
    public static void TaskChangeLine(int targetLineId)
    {
        TeldeRia.Common.Data.GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
        ChangeMapMgr.Share.ChangeOtherLine(targetLineId);
    }

    public static int GetSpecialBossLine(NPCRole specialBoss)
    {
        if (MainUI_RadarMap.BranchLine == -1 || specialBoss == null || specialBoss.lineID.Count == 0)
        {
            return -1;
        }
        List<int> lineID = specialBoss.lineID;
        if (lineID.Contains(MainUI_RadarMap.BranchLine))
        {
            return MainUI_RadarMap.BranchLine;
        }
        return specialBoss.lineID[0];
    }

    /// <summary>
    /// Map and position come from config, with the position scaled by 0.001. A positive
    /// SummonRoleID takes them from that live NPC in NpcMgr.Npcs instead. GetNpcPosOffset then
    /// adjusts the position in place using 0.5f. lineId stays at its default.
    /// </summary>
    public static TaskInfo GetAutoFindNPCInfo(int npcId, ExtActionTypes action = ExtActionTypes.EXTACTION_NPCDLG, int guildID = 0, int SummonRoleID = 0)
    {
        NPCInfoNode nPCVOByID = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcId);
        int npcMapCode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(npcId);
        Vector3 npcPos = GlobalMethod.GetNPCPosByID(npcMapCode, npcId) * 0.001f;
        if (SummonRoleID > 0)
        {
            NpcInfo npcInfo = WorldSystem.Instance.NpcMgr.Npcs[SummonRoleID];
            npcMapCode = npcInfo.npcRole.MapCode;
            npcPos = new Vector3(npcInfo.npcRole.PosX / 1000, 0f, npcInfo.npcRole.PosY / 1000);
        }
        GetNpcPosOffset(npcMapCode, npcId, 0.5f, ref npcPos);
        return new TaskInfo
        {
            targetID = npcId,
            mapCode = npcMapCode,
            point = npcPos,
            actionType = action,
            guildId = guildID
        };
    }

    /// <summary>
    /// The live boss's position is scaled by 0.001, and its line comes from GetSpecialBossLine.
    /// </summary>
    public static TaskInfo GetInfoSpecialBoss(NPCRole specialBoss)
    {
        return new TaskInfo
        {
            mapCode = specialBoss.MapCode,
            point = new Vector3(specialBoss.PosX, 0f, specialBoss.PosY) * 0.001f,
            targetID = specialBoss.NpcID,
            actionType = ExtActionTypes.EXTACTION_NPCDLG,
            lineId = GetSpecialBossLine(specialBoss)
        };
    }

    /// <summary>
    /// Keys missing from WealthDic are skipped. The first config whose NpcID matches records its
    /// key in SpecialBossManager.spriteKeyId as a side effect.
    /// </summary>
    public static TaskInfo GetInfoSpecialBoss(int npcId)
    {
        Dictionary<int, int>.KeyCollection keys = SpecialBossManager.keyIdBuffer.Keys;
        CaiFuBossData caiFuBossData = null;
        using (Dictionary<int, int>.KeyCollection.Enumerator enumerator = keys.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int wealthKeyId = enumerator.Current;
                CaiFuBossData wealthBossData;
                DataTableManager.Get<ConfigWealthMonsters>().WealthDic.TryGetValue(wealthKeyId, out wealthBossData);
                if (wealthBossData != null && wealthBossData.NpcID == npcId)
                {
                    caiFuBossData = wealthBossData;
                    SpecialBossManager.spriteKeyId = wealthKeyId;
                    break;
                }
            }
        }
        // No match gives map code 0, a zero point and EXTACTION_NONE, and spriteKeyId is left
        // unchanged.
        if (caiFuBossData == null)
        {
            return new TaskInfo
            {
                targetID = npcId,
                mapCode = 0,
                point = Vector3.zero,
                actionType = ExtActionTypes.EXTACTION_NONE
            };
        }
        // Config X and Y are in thousandths, and Y maps to world Z.
        Vector3 vector = new Vector3(caiFuBossData.X * 0.001f, 0f, caiFuBossData.Y * 0.001f);
        return new TaskInfo
        {
            targetID = caiFuBossData.NpcID,
            mapCode = caiFuBossData.mapID,
            point = vector,
            actionType = ExtActionTypes.EXTACTION_NPCDLG
        };
    }
}
