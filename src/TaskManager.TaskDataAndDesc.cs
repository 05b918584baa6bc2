/*
 * Maps task config nodes and the role's live task records to answers the task UI needs: which
 * extended action a task target triggers, which guild it points at, which task record belongs to a
 * class or ID, whether a mainline task can be taken, and what text to show. Most methods read
 * GameGlobal.Data.roleData (TaskDataList, MyDailyTaskDataList, Faction) and resolve config nodes
 * through DataTableManager.Get<ConfigTasks>(). Methods whose answer depends on progress call
 * GetTaskState first and branch on its result. GetTaskDesc routes each state to its own
 * description builder, and each builder looks the node up again through GetTaskNode by class and
 * ID. These methods hold no state of their own and rescan the lists on every call.
 */
using UnityEngine;
using System;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using UnityEngine.UI;

public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// 获得任务目标类型
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static ExtActionTypes GetTargetActionType(TaskNode node)
    {
        // NPC dialog is the fallback result: it is returned for a null node, for NoTask and
        // Complete, for states with no case here (such as InsufficientConditions), and for unknown
        // target types, which log an error but leave this value unchanged.
        ExtActionTypes retType = ExtActionTypes.EXTACTION_NPCDLG;

        if (node != null)
        {
            // Only TargetType1 decides the action. The int is cast without a range check, so a
            // value with no matching case reaches the default branch.
            TeldeRia.Common.Enum.TaskTypes taskType = (TeldeRia.Common.Enum.TaskTypes)node.TargetType1;
            TaskState state = GetTaskState(node);
            switch (state)
            {
                case TaskState.NoTask:
                    retType = ExtActionTypes.EXTACTION_NPCDLG;
                    break;
                // Doing is the only state that looks at the target type. For example, a
                // KillMonster node gives EXTACTION_KILLMONSTER while Doing, but the same node
                // gives EXTACTION_NPCDLG once its state is Complete.
                case TaskState.Doing:
                    switch (taskType)
                    {
                        case TeldeRia.Common.Enum.TaskTypes.Talk:
                        case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
                        case TeldeRia.Common.Enum.TaskTypes.eDisciple:
                        case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
                        case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
                        case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
                        case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
                        case TeldeRia.Common.Enum.TaskTypes.DestinyTalk:
                            retType = ExtActionTypes.EXTACTION_NPCDLG;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillMonster:
                        case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
                        case TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster:
                            retType = ExtActionTypes.EXTACTION_KILLMONSTER;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.UseSomething:
                        case TeldeRia.Common.Enum.TaskTypes.UseAction:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyUseGood:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyLucky:
                            retType = ExtActionTypes.EXTACTION_USER_GOODS;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillRobot:
                            retType = ExtActionTypes.EXTACTION_KillRobot;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.PickUp:
                            retType = ExtActionTypes.EXTACTION_GETGOODSPACK;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
                        case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood:
                            retType = ExtActionTypes.EXTACTION_SUBMIT_GOODS;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.MapFinishCaiJi:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
                            retType = ExtActionTypes.EXTACTION_CAIJI;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EnterCopy:
                            retType = ExtActionTypes.EXTACTION_INTOCOPY;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.YTL:
                            retType = ExtActionTypes.EXTACTION_YTL;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.Pintu:
                            retType = ExtActionTypes.EXTACTION_PINTU;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.PetDrama:
                            retType = ExtActionTypes.EXTACTION_PETDRAMA;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.PlayDice:
                            retType = ExtActionTypes.EXTACTION_PLAYDICE;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.Erase:
                            retType = ExtActionTypes.EXTACTION_ERASE;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EightDiagrams:
                            retType = ExtActionTypes.EXTACTION_EightDiagrams;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EwmLoginPC:
                            retType = ExtActionTypes.EXTACTION_NONE;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EXTACTION_CutStone:
                            retType = ExtActionTypes.EXTACTION_CutStone;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.FreightTaskAutoOpenUI:
                            retType = ExtActionTypes.EXTACTION_FREIGHT;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.TeacherAnswer:
                            retType = ExtActionTypes.EXTACTION_TeacherAnswer;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.Answer:
                            retType = ExtActionTypes.EXTACTION_ANSWER;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
                            retType = ExtActionTypes.EXTACTION_JIONSOCIETY;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
                            retType = ExtActionTypes.EXTACTION_SHOPOPEN;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
                            retType = ExtActionTypes.EXTACTION_STRENGTHEQUIP;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
                            retType = ExtActionTypes.EXTACTION_CALLMONSTER;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
                            retType = ExtActionTypes.EXTACTION_CALLNPC;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
                            retType = ExtActionTypes.EXTACTION_FinishTaskType;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.ArenaView:
                            retType = ExtActionTypes.EXTACTION_OPENARENAVIEW;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillMonsterAssignAimType:
                        case TeldeRia.Common.Enum.TaskTypes.UseActionGroup:
                        case TeldeRia.Common.Enum.TaskTypes.TakeInAnima:
                        case TeldeRia.Common.Enum.TaskTypes.RefiningSoul:
                        case TeldeRia.Common.Enum.TaskTypes.TalkNeedJinBi:
                        case TeldeRia.Common.Enum.TaskTypes.OnFubenTime:
                        case TeldeRia.Common.Enum.TaskTypes.ShowCallSoul:
                            retType = ExtActionTypes.EXTACTION_GET_SOULTASK;
                            break;
                        // A TaskTypes value without a case here logs an error and keeps the NPC
                        // dialog default, so a new task type needs its own case or it falls back
                        // to that action.
                        default:
                            NKDebugTool.LogErrorFormat("未知任务类型 {0}", taskType);
                            break;

                    }
                    break;
                case TaskState.Complete:
                    retType = ExtActionTypes.EXTACTION_NPCDLG;
                    break;
                // Fail ignores the target type entirely, so every failed task maps to the same
                // failure action.
                case TaskState.Fail:
                    retType = ExtActionTypes.EXTACTION_TaskFail;
                    break;
            }
        }

        return retType;
    }

    /// <summary>
    /// 获得任务目标帮派
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public static int GetTargetGuildId(TaskNode info)
    {
        if (info == null)
        {
            return 0;
        }
        // Looks up the role's live record for this node. If the role does not hold the task, the
        // method returns 0 even when the config names a guild.
        TaskData data = GetTaskData((TaskClasses)info.TaskClass, info.ID);
        if (data == null)
        {
            return 0;
        }

        int guildId = 0;
        // A FanctionID of 0 or below means the task has no guild target, and the method returns 0.
        if (data.FanctionID > 0)
        {
            TaskState state = GetTaskState(info);
            // Before completion the target is the configured FanctionID; once the task is Complete
            // it becomes the role's own Faction. Example: FanctionID 5 with role faction 2 gives 5
            // while Doing and 2 when Complete.
            if (state != TaskState.Complete)
            {
                guildId = data.FanctionID;
            }
            else
            {
                guildId = GameGlobal.Data.roleData.Faction;
            }
        }
        return guildId;
    }

    /// <summary>
    /// 根据任务类型取任务数据
    /// </summary>
    /// <param name="taskClass">任务大类型</param>
    /// <param name="taskID">接取任务时为0，接取任务后有值</param>
    /// <returns></returns>
    public static TaskData GetTaskData(TaskClasses taskClass, int taskID = 0)
    {
        // Returns null when the role data or its task list is missing or empty, so callers must
        // handle a null result.
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList == null || GameGlobal.Data.roleData.TaskDataList.Count == 0)
        {
            return null;
        }
        TaskData data = null;
        // Returns the first match in list order. Records whose DoingTaskID has no config node are
        // skipped before either comparison runs, so a record with a matching ID but no config
        // entry is never returned.
        foreach (var item in GameGlobal.Data.roleData.TaskDataList)
        {
            TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(item.DoingTaskID);
            if (taskNode == null)
            {
                continue;
            }
            // With taskID 0 the match is by class through the config node. Only the first record
            // of that class is returned, and any later records of the same class are ignored.
            if (taskID == 0)
            {
                if (taskNode.TaskClass == (int)taskClass)
                {
                    data = item;
                    break;
                }
            }
            else
            {
                // With a nonzero taskID the class argument is not checked at all; only DoingTaskID
                // has to equal taskID.
                if (item.DoingTaskID == taskID)
                {
                    data = item;
                    break;
                }
            }
        }
        return data;
    }

    /// <summary>
    /// 获得最接近的支线任务
    /// </summary>
    /// <returns></returns>
    public static TaskData GetSideTaskMaxID()
    {
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList == null || GameGlobal.Data.roleData.TaskDataList.Count == 0)
        {
            return null;
        }
        // Starting at 0 means a record is only picked if its DoingTaskID is positive, and the
        // result stays null if no OtherTask record qualifies.
        int doingID = 0;
        TaskData data = null;
        foreach (var item in GameGlobal.Data.roleData.TaskDataList)
        {
            if (item == null)
                continue;
            TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(item.DoingTaskID);
            // Keeps the OtherTask record with the highest DoingTaskID. Example: records 1150 and
            // 1203 give 1203. Because the comparison is strict, the first of two equal IDs wins.
            if (taskNode != null && taskNode.TaskClass == (int)TaskClasses.OtherTask && item.DoingTaskID > doingID)
            {
                doingID = item.DoingTaskID;
                data = item;
            }
        }

        return data;
    }

    /// <summary>
    /// Returns the first daily record whose TaskClass equals the requested class. An empty list
    /// falls through the loop and returns null.
    /// </summary>
    public static DailyTaskData GetDailyTaskData(TaskClasses taskClass)
    {
        if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.MyDailyTaskDataList == null)
        {
            return null;
        }
        foreach (var item in GameGlobal.Data.roleData.MyDailyTaskDataList)
        {
            if (item.TaskClass == (int)taskClass)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 能否接取任务
    /// </summary>
    /// <param name="taskClass">任务分类</param>
    /// <param name="taskID">任务ID，如果为0,则是主线任务</param>
    /// <returns></returns>
    public static bool CanTakeTask(TaskClasses taskClass, int taskID = 0)
    {
        // The node is resolved before the switch, but only the Mainline branch uses it.
        TaskNode taskNode = GetTaskNode(taskClass, taskID);
        // Only Mainline has a check. Every other class returns true whatever the node or level is,
        // including when the node is null.
        switch (taskClass)
        {
            case TaskClasses.Mainline:
                int playerLevel = 0;
                //如果角色的转生数大于0，则用人物等级*转生数作为判断，处于兼容旧数据
                if (PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount) > 0)
                {
                    // With rebirths, the effective level is level multiplied by rebirth count.
                    // Example: level 80 with 2 rebirths gives 160.
                    playerLevel = PlayerInfo.GetInt(PlayerInfo.Type.Level) * PlayerInfo.GetInt(PlayerInfo.Type.RebirthCount);
                }
                else
                {
                    playerLevel = PlayerInfo.GetInt(PlayerInfo.Type.Level);
                }
                // The requirement is MinLevel plus 100 per required rebirth. Example: MinLevel 50
                // and MinZhuanSheng 1 give 150, so the effective level of 160 above passes. A null
                // mainline node also returns false.
                if (taskNode == null || playerLevel < taskNode.MinLevel + taskNode.MinZhuanSheng * 100)
                {
                    return false;
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// 获得目标等级
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static int GetTargetLevel(TaskNode node)
    {
        if (node == null)
        {
            return 0;
        }
        // Uses the same MinLevel + MinZhuanSheng * 100 value that CanTakeTask compares against.
        // Example: MinLevel 30 with no rebirth requirement gives 30.
        int targetLevel = node.MinLevel + node.MinZhuanSheng * 100;
        return targetLevel;
    }

    #region 描述

    /// <summary>
    /// Chooses the description builder from the node's current state. Each builder receives the
    /// node's class and ID rather than the node itself.
    /// </summary>
    public static string GetTaskDesc(TaskNode node)
    {
        TaskState taskState = GetTaskState(node);
        switch (taskState)
        {
            case TaskState.NoTask://还没有接任务
                return GetNoTaskDesc((TaskClasses)node.TaskClass, node.ID);
            case TaskState.InsufficientConditions:
                return GetInsufficientConditionsDesc((TaskClasses)node.TaskClass, node.ID);
            // Doing and Fail share one description, so a failed task shows the same text as one
            // still in progress.
            case TaskState.Doing:
            case TaskState.Fail:
                return GetDoingTaskDesc((TaskClasses)node.TaskClass, node.ID);
            case TaskState.Complete:
                return GetCompleteTaskDesc((TaskClasses)node.TaskClass, node.ID);
            // The literal "Null" is the fallback text, the same value GetNoTaskDesc returns for an
            // unlisted target type.
            default:
                return "Null";
        }
    }

    private static string GetNoTaskDesc(TaskClasses taskClass, int taskID = 0)
    {
        // The node is looked up again from class and ID, so the text reflects whatever GetTaskNode
        // returns for that pair.
        TaskNode node = GetTaskNode(taskClass, taskID);
        // Stays "Null" unless the target type is one of the listed cases.
        string result = "Null";
        TeldeRia.Common.Enum.TaskTypes taskType = (TeldeRia.Common.Enum.TaskTypes)node.TargetType1;
        switch (taskType)
        {
            case TeldeRia.Common.Enum.TaskTypes.Talk:
            case TeldeRia.Common.Enum.TaskTypes.KillMonster:
            case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
            case TeldeRia.Common.Enum.TaskTypes.UseSomething:
            case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
            case TeldeRia.Common.Enum.TaskTypes.Pintu:
            case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
            case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
            case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
            case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
            case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
            case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
            case TeldeRia.Common.Enum.TaskTypes.eDisciple:
            case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
            case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
            case TeldeRia.Common.Enum.TaskTypes.UseAction:
            case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
            case TeldeRia.Common.Enum.TaskTypes.ArenaView:
            case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
            case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
            case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
            case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
            case TeldeRia.Common.Enum.TaskTypes.PlayDice:
            case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
            case TeldeRia.Common.Enum.TaskTypes.Erase:
            case TeldeRia.Common.Enum.TaskTypes.EightDiagrams:
            case TeldeRia.Common.Enum.TaskTypes.PetDrama:
            case TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster:
            case TeldeRia.Common.Enum.TaskTypes.EXTACTION_CutStone:
            case TeldeRia.Common.Enum.TaskTypes.KillRobot:
            case TeldeRia.Common.Enum.TaskTypes.PickUp:
            case TeldeRia.Common.Enum.TaskTypes.EwmLoginPC:
            case TeldeRia.Common.Enum.TaskTypes.DestinyTalk:
            case TeldeRia.Common.Enum.TaskTypes.MapFinishCaiJi:
            case TeldeRia.Common.Enum.TaskTypes.TeacherAnswer:
            case TeldeRia.Common.Enum.TaskTypes.Answer:
            case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood:
                // Every listed type produces the same hint, built from the config's source NPC:
                // its map, resolved from the map code, and its display name.
                NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(node.SourceNPC);
                int mapCode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(node.SourceNPC);
                string mapName = GlobalMethod.GetMapNameByCode(mapCode, false);
                string npcName = npcNode.SName;
                // The template is localized first and then filled with the localized map name and
                // NPC name.
                result = string.Format(GameGlobal.GetLang("前往{0}找{1}接取任务"), GameGlobal.GetLang(mapName), GameGlobal.GetLang(npcName));
                break;
            default:
                NKDebugTool.LogErrorFormat("未知任务类型 {0}", (TeldeRia.Common.Enum.TaskTypes)node.TargetType1);
                break;
        }

        return result;
    }

    private static string GetInsufficientConditionsDesc(TaskClasses taskClass, int taskID = 0)
    {
        TaskNode node = GetTaskNode(taskClass, taskID);
        // Only MinLevel is formatted into the message, as a plain decimal string.
        string levelDesc = string.Format("{0}", node.MinLevel);
        // The whole sentence, including its advice in parentheses, comes from one localized
        // template, and the level is its only placeholder.
        return string.Format(GameGlobal.GetLang("等级达到{0}级才能接取下一个任务(参加一条龙或成帝之路可快速升级，一条龙队长可额外获得奖励)"), levelDesc);
    }
    #endregion
}
