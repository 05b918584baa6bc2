/*
 * Builds the task panel's prompt entries for several recurring activities and for main and side
 * quests, resolves display names from the system task list table, and runs three soul-related task
 * actions. Each GetMeet method fills a toggle entry (or a list of them) and a header name through
 * ref parameters. It also asks HideTakeGetTask or the main-task state whether the prompt applies,
 * and clears the related NPC marker through ResetNpcTaskState when it does not. Names come from
 * GetTaskTypeName, where kind 1 yields a plain type name and any other kind a bracketed one. The
 * soul tasks compare positions on the client, then either show a localized hint or send a request
 * to the server.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia;
using TeldeRia.Common;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Kernel;


public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// 獲取押鏢活動的任務提示信息。
    /// </summary>
    private bool GetMeetFreightTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        // The entry and header name are filled before the check, so callers receive them even when
        // false is returned.
        bool hideTip = HideTakeGetTask(TaskClasses.FreightTask, false);
        e = GetSigleTaskMeetInfo(2, 3, TaskClasses.FreightTask, ref taskName);

        if (!hideTip)
        {
            ResetNpcTaskState(15, 0);
            return false;
        }

        return hideTip;
    }

    /// <summary>
    /// 獲取引天雷活動的任務提示信息。
    /// </summary>
    private bool GetMeetYTLTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        // Same flow as the freight prompt but without an early return; the entry is built whatever
        // hideTip turns out to be.
        bool hideTip = HideTakeGetTask(TaskClasses.YTLTask, false);
        e = GetSigleTaskMeetInfo(3, 10, TaskClasses.YTLTask, ref taskName);

        if (!hideTip)
        {
            ResetNpcTaskState(13, 0);
        }
        return hideTip;
    }

    /// <summary>
    /// 獲取師門任務的任務提示信息。
    /// </summary>
    private bool GetMeetTeacheTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        bool hideTip = HideTakeGetTask(TaskClasses.TeacherTask, false);
        e = GetSigleTaskMeetInfo(12, 12, TaskClasses.TeacherTask, ref taskName);

        if (!hideTip)
        {
            ResetNpcTaskState(10, 0);
        }
        return hideTip;
    }

    /// <summary>
    /// 獲取戰龍堂的任務提示信息。
    /// </summary>
    private bool GetMeetFightDragonTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return false;
        }

        // The level must be strictly above the configured minimum: with minLevel 40, a level-40
        // role fails and a level-41 role passes. The role must also have a faction above 0. Either
        // failure leaves e and taskName untouched.
        bool Isopen = GameGlobal.Data.roleData.Level > DataTableManager.Get<ConfigGuildZhanLongTang>().minLevel
            && GameGlobal.Data.roleData.Faction > 0;
        if (!Isopen)
        {
            return false;
        }

        bool hideTip = HideTakeGetTask(TaskClasses.FightDragon, true);

        if (!hideTip)
        {
            ResetNpcTaskState(27, 0);
            return false;
        }

        // Unlike the freight prompt, e and taskName are filled only after the check passes.
        e = GetSigleTaskMeetInfo(2, 16, TaskClasses.FightDragon, ref taskName);

        return hideTip;
    }

    /// <summary>
    /// 獲取主線任務的任務提示信息。
    /// </summary>
    private bool GetMeetMainTask(ref TaskViewDoubleToggle.sToggleData e, ref string taskName)
    {
        TaskData taskdata = GetTaskData(TaskClasses.Main, 0);
        // True only when no main task is held, a next main task exists, and the role has reached
        // its MinLevel; MinLevel 30 with level 30 gives true.
        bool HideTip = taskdata == null && NextMainTaskNode != null
            && GameGlobal.Data.roleData != null && NextMainTaskNode.MinLevel <= GameGlobal.Data.roleData.Level;

        if (!HideTip && NextMainTaskNode != null)
        {
            // SourceNPC values of 100 or more are used directly as NPC ids by ResetNpcTaskState.
            ResetNpcTaskState(NextMainTaskNode.SourceNPC, 0);
        }

        // The entry is built whenever no main task is held and a next one exists, even if the
        // level is still too low, so a name can come back alongside a false result.
        if (taskdata == null && NextMainTaskNode != null)
        {
            taskName = GetTaskTypeName(1, 2);   //1 = 主線任務類型   2 = 還未接
            e.id = NextMainTaskNode.ID;
            e.name = taskName + GameGlobal.GetLang(NextMainTaskNode.Title);
            e.taskClass = 0;
        }
        return HideTip;
    }

    /// <summary>
    /// 獲取支線任務的任務提示信息。
    /// </summary>
    private bool GetMeetSideTask(ref List<TaskViewDoubleToggle.sToggleData> e,ref string taskName)
    {
        bool hideTip = true;
        List<TaskNode> SideTask = shared.SideTask;
        // With no side tasks the method returns false and leaves e and taskName as the caller
        // passed them.
        if (SideTask == null || SideTask.Count == 0)
        {
            return hideTip = false;
        }
        else
        {
            e = new List<TaskViewDoubleToggle.sToggleData>();
            // One entry per side task: the bracketed subtype name from its type2, then the
            // localized title, with taskClass 26.
            for (int i = 0; i < SideTask.Count; i++)
            {
                taskName = GetTaskTypeName(SideTask[i].type2,2);
                TaskViewDoubleToggle.sToggleData data;
                data = new TaskViewDoubleToggle.sToggleData();
                data.id = SideTask[i].ID;
                data.name = taskName + GameGlobal.GetLang(SideTask[i].Title);
                data.taskClass = 26;
                e.Add(data);
            }

            // taskName is overwritten after the loop, so the header ends up as a plain type-1 name
            // rather than any entry's subtype.
            taskName = GetTaskTypeName(7, 1);   //7 = 支線任務類型

            hideTip = HideTakeGetTask(TaskClasses.SideTask, false);
            if (!hideTip)
            {
                for (int j = 0; j < SideTask.Count; j++)
                {
                    // Each task's own ID goes along so that the NPC lookup can depend on the task
                    // when SourceNPC is below 100.
                    ResetNpcTaskState(SideTask[j].SourceNPC,SideTask[j].ID);
                }             
            }
        }    
        return hideTip;
    }

    /// <summary>
    /// 内丹任务（感应找怪）
    /// </summary>
    /// <param name="taskInfo"></param>
    public static void InductionSoulTask(TaskAllInfo taskInfo)
    {
        GameGlobal.UIAudioSrc.StopPlay();

        // DoingTaskVal1 selects which '|'-separated segment of PosGroup1 is the current target;
        // each segment is read as map code, x, z separated by commas.
        int index = taskInfo.taskData.DoingTaskVal1;
        Int32 MapCode1 = Convert.ToInt32(taskInfo.taskNode.PosGroup1.Split('|')[index].Split(',')[0]);
        // Coordinates are integer-divided by 1000: the segment "5,12345,67890" gives x 12 and z
        // 67.
        Int32 PosX = Convert.ToInt32(taskInfo.taskNode.PosGroup1.Split('|')[index].Split(',')[1])/1000;
        Int32 PosZ = Convert.ToInt32(taskInfo.taskNode.PosGroup1.Split('|')[index].Split(',')[2])/1000;
        var TargetPos = new Vector3(PosX, 0, PosZ);

        Int32 PlayerMapCode = GameGlobal.Data.roleData.MapCode;
        // The player position is truncated to whole units and flattened to y = 0, so both points
        // lie on the same plane.
        var PlayerPos = new Vector3((int)GameSystem.Instance.PlayerSelf.transform.localPosition.x, 0, (int)GameSystem.Instance.PlayerSelf.transform.localPosition.z);
        var fromDir = TargetPos - PlayerPos;
        var toDir = new Vector3(1, 0, 0);
        var normal = new Vector3(0, 1, 0);
        // For fromDir (a,0,b) and +X, the cross product is (0,b,0), so dot equals b and angle is
        // atan2(b,a) in degrees, measured from +X toward +Z. A target 10 units along +Z gives 90.
        var dot = Vector3.Dot(normal, Vector3.Cross(fromDir, toDir));  
        var angle = System.Math.Atan2(dot, Vector3.Dot(fromDir, toDir)) * Mathf.Rad2Deg;
        // Only the x/z distance is compared. Within 3 units the server is asked to complete the
        // induction; farther away, a direction hint is shown.
        if (Vector3.Distance(PlayerPos, TargetPos) > 3)
        {
            FindDir(MapCode1, PlayerMapCode, angle);
        }
        else
        {
            GameNetworkManager.Request_InductionSoul(taskInfo.taskNode.ID);
        }
    }

    /// <summary>
    /// Looks up the display levels of the target's and the player's maps in the world map table; a
    /// map code that is not found keeps level 0.
    /// </summary>
    private static void FindDir(Int32 TargetMapCode, Int32 PlayerMapCode, double angle)
    {
        Int32 TargetMapLev = 0;
        Int32 PlayerMapLev = 0;
        Dictionary<int, WorldMapNode> MapDic = DataTableManager.Get<ConfigWorldMap>().WorldMapXmlDic;
        // Every node is scanned because the match is on the MapCode field, not the dictionary key.
        foreach (WorldMapNode item in MapDic.Values)
        {
            if (item.MapCode == TargetMapCode)
            {
                TargetMapLev = item.DisplayLevel;
            }
            if (item.MapCode == PlayerMapCode)
            {
                PlayerMapLev = item.DisplayLevel;
            }
        }
        // Different levels give a higher-level or lower-level map hint with no direction; equal
        // levels on different maps give no hint at all.
        if (TargetMapLev > PlayerMapLev)
        {
            HintMsgView.Hint(GameGlobal.GetLang("感应到目标在怪物等级更高的野外地图"));
        }
        else if (TargetMapLev < PlayerMapLev)
        {
            HintMsgView.Hint(GameGlobal.GetLang("感应到目标在怪物等级更低的野外地图"));
        }
        else if (TargetMapCode == PlayerMapCode)
        {
            // The angle falls into eight 45-degree sectors centred on the axes, with +X as east
            // and +Z as north; 30 lies in (22.5, 67.5] and gives the north-east hint.
            if (angle <= 22.5 && angle > -22.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在正东方向"));
            }
            else if (angle > 22.5 && angle <= 67.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在东北方向"));
            }
            else if (angle > 67.5 && angle <= 112.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在正北方向"));
            }
            else if (angle > 112.5 && angle <= 157.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在西北方向"));
            }
            else if ((angle > 157.5 && angle <= 202.5) || (angle > -180 && angle <= -157.5))
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在正西方向"));
            }
            else if (angle > -157.5 && angle <= -112.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在西南方向"));
            }
            else if (angle > -112.5 && angle <= -67.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在正南方向"));
            }
            else if (angle > -67.5 && angle <= -22.5)
            {
                HintMsgView.Hint(GameGlobal.GetLang("感应到目标在东南方向"));
            }
        }
    }

    /// <summary>
    /// 吸取灵气
    /// </summary>
    /// <param name="taskInfo"></param>
    public static void AbsorbNimbusTask(TaskAllInfo taskInfo)
    {
        // Acts on whichever character is currently targeted in WorldSystem.
        NKCharacterInfo tragetCharInfo = WorldSystem.Instance.TragetCharInfo;
        var PlayerPos = new Vector3((int)GameSystem.Instance.PlayerSelf.transform.localPosition.x, 0, (int)GameSystem.Instance.PlayerSelf.transform.localPosition.z);
        var TargetPos = new Vector3(tragetCharInfo.Pos.x, 0, tragetCharInfo.Pos.z);
        // Distance is measured on the x/z plane; beyond 12 units a hint is shown and no request is
        // sent.
        if (Vector3.Distance(TargetPos, PlayerPos) > 12)
        {
            HintMsgView.Hint(GameGlobal.GetLang("目标距离过远！"));
            return;
        }

        GameNetworkManager.Request_Absorb(taskInfo.taskNode.ID, tragetCharInfo.CastRoleInfo().Id);
    }

    /// <summary>
    /// 提炼内丹
    /// </summary>
    /// <param name="taskInfo"></param>
    public static void RefiningSoulTask(TaskAllInfo taskInfo)
    {
        // Sends the request straight away, with no client-side range or state check.
        GameNetworkManager.Request_RefiningSoul(taskInfo.taskNode.ID);
    }

    private void ResetNpcTaskState(int value,int taskId = 0)
    {
        int NPCid = 0;
        // A value below 100 is a lookup key, resolved together with taskId by
        // GetNpcIdForTaskState; 100 or more is already an NPC id. So 15 is looked up while 20001
        // is used as it is. Display state 0 is then applied.
        if (value < 100)
        {
            NPCid = GetNpcIdForTaskState(value, taskId);
        }
        else
        {
            NPCid = value;
        }
        SetStateForNpcDisplay(NPCid, 0);
    }

    /// <summary>
    /// 獲取單個任務的信息提示。
    /// </summary>
    private TaskViewDoubleToggle.sToggleData GetSigleTaskMeetInfo(int firstId, int secondId,TaskClasses type, ref string taskName)
    {
        // firstId gives the plain header name; secondId gives a bracketed subtype that the
        // missed-daily-task config turns into the entry name. Both id and taskClass hold the enum
        // value.
        taskName = GetTaskTypeName(firstId, 1);
        TaskViewDoubleToggle.sToggleData data;
        data = new TaskViewDoubleToggle.sToggleData();
        string str = GetTaskTypeName(secondId, 2);
        data.id = (int)type;
        data.name = DataTableManager.Get<ConfigMissedDailyTask>().GetTaskMeetName((int)type, str);
        data.taskClass = (int)type;
        return data;
    }

    /// <param name="Id">任務分類表中的ID</param>
    /// <param name="type">1：type1     2  type:2</param>
    private string GetTaskTypeName(int Id,int type)
    {
        SystemTasksListNode Node = null;
        StringBuilder str = new StringBuilder();
        string taskName = string.Empty;
        // Returns an empty string when Id is not in the table or the chosen column is empty. Kind
        // 1 returns TypeList1 as is; any other kind returns TypeList2 wrapped as "[name]".
        if (DataTableManager.Get<ConfigSystemTasksList>().SystemTasksListXmlDic.TryGetValue(Id, out Node))
        {
            if (type == 1)
            {
                taskName = Node.TypeList1;
            }
            else
            {
                taskName = Node.TypeList2;
            }

            if (taskName != string.Empty && type != 1)
            {
                str.Append("[");
                str.Append(taskName);
                str.Append("]");
            }
            else if (taskName != string.Empty && type == 1)
            {
                str.Append(taskName);
            }
        }
        return str.ToString();
    }

    public static string GetMainToggleName(int taskID)
    {
        SystemTasksListNode bigTypeNode = null;
        // Caches the TypeList1 of table id 1 into TaskView.mainTaskName while it is unset; the
        // cached value plays no part in this method's result.
        if (TaskView.mainTaskName == null || TaskView.mainTaskName == String.Empty)
        {
            if (DataTableManager.Get<ConfigSystemTasksList>().SystemTasksListXmlDic.TryGetValue(1, out bigTypeNode))
            {
                TaskView.mainTaskName = bigTypeNode.TypeList1;
            }
        }

        string toggleName = string.Empty;


        Dictionary<int, SystemTasksListNode> TypeMap = DataTableManager.Get<ConfigSystemTasksList>().SystemTasksListXmlDic;
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
        bigTypeNode = getTaskType(TypeMap, taskNode.type1);
        SystemTasksListNode smallTypeNode = getTaskType(TypeMap, taskNode.type2);

        // The big type's TypeList1 is returned only when both type1 and type2 of the task resolve
        // in the table; otherwise the result is empty.
        if (bigTypeNode != null && smallTypeNode != null)
        {
            toggleName = bigTypeNode.TypeList1;
        }


        return toggleName;
    }

    public static string GetSubToggleName(int taskID)
    {
        string taskName = string.Empty;

        Dictionary<int, SystemTasksListNode> TypeMap = DataTableManager.Get<ConfigSystemTasksList>().SystemTasksListXmlDic;
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
        SystemTasksListNode bigTypeNode = getTaskType(TypeMap, taskNode.type1);
        SystemTasksListNode smallTypeNode = getTaskType(TypeMap, taskNode.type2);

        // The result has the form "[subtype]" followed by the localized title, and is empty if
        // either type fails to resolve.
        if (bigTypeNode != null && smallTypeNode != null)
        {
            string type2Name = smallTypeNode.TypeList2;

            taskName = string.Format("[{0}]{1}", type2Name, GameGlobal.GetLang(taskNode.Title));
        }



        return taskName;
    }

    public static SystemTasksListNode getTaskType(Dictionary<int, SystemTasksListNode> configDic, int type)
    {

        SystemTasksListNode returnNode = null;
        // A linear scan compares item.ID rather than using the dictionary key; the first match
        // wins, and a type of zero or below always yields null.
        foreach (SystemTasksListNode item in configDic.Values)
        {
            int Id = item.ID;
            if (type > 0 && Id == type)
            {
                returnNode = item;
                break;
            }
            else
            {
                continue;
            }
        }

        return returnNode;
    }
}
