/*
 * Works out, for a task node, where the player should head next: which target ID, on which map,
 * and at which world point. It also holds two small builders for auto-path requests. Each resolver
 * loads the player's TaskData for the node and classifies it through GetTaskState. GetTaskState
 * calls CanTakeTask and TaskIsComplete, and TaskIsComplete compares the DoingTaskVal counters with
 * the node's targets through GetTaskCompleteState. GetTargetMapCode and GetTargetPoint take the
 * kinds of values GetTargetID and GetTargetMapCode return, and their per-type switches follow
 * matching branches, including the treasure-copy check. GetTaskState also changes shared state: on
 * completion it drops a matching entry from isCallMonster.
 */
using UnityEngine;
using System.Collections.Generic;
using TeldeRia.Client.Network;
using TeldeRia.Util;
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Config;
using System;

public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Builds a dig-action TaskInfo for a goods target at a given map and point. It only fills in
    /// the request and starts no pathing, unlike FindRoadToNpc.
    /// </summary>
    public static TaskInfo GetInfoBaotu(int goodsID, int mapCode, Vector3 targetPos)
    {
        TaskInfo info = new TaskManager.TaskInfo();
        info.targetID = goodsID;
        info.mapCode = mapCode;
        info.point = targetPos;
        // The display name is the localized text returned by GetLang, not the goods name.
        info.autoFindRoldTargetName = TeldeRia.Common.Data.GameGlobal.GetLang("寻宝");
        info.actionType = TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_DIG;
      
        return info;
    }

    /// <summary>
    /// Builds an NPC-dialog TaskInfo from the NPC config table and starts auto pathing to that NPC
    /// through AutoFindRoad.
    /// </summary>
    public static void FindRoadToNpc(int npcid)
    {
        NPCInfoNode npc = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcid);
        TaskManager.TaskInfo info = new TaskManager.TaskInfo();
        info.targetID = npcid;
        info.actionType = TeldeRia.Common.Enum.ExtActionTypes.EXTACTION_NPCDLG;
        info.mapCode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(npcid);
        // The NPC's stored point on its configured map supplies world X and Z, with height 0,
        // scaled by 0.001. A stored (25000, 40000) becomes (25, 0, 40).
        NKPoint pos = GlobalMethod.GetNPCPointByID(info.mapCode, npcid);
        info.point = new Vector3(pos.X, 0, pos.Y) * 0.001f;
        info.autoFindRoldTargetName = TeldeRia.Common.Data.GameGlobal.GetLang(npc.SName);
        AutoFindRoad(info, 2000);
    }

    /// <summary>
    /// 获得任务是否完成
    /// </summary>
    /// <param name="node">任务节点</param>
    /// <returns></returns>
    public static bool TaskIsComplete(TaskNode node)
    {
        // A null node or missing TaskData both count as not complete, so a task the player does
        // not hold never reads as complete.
        if (node == null)
            return false;
        TaskData task = GetTaskData((TaskClasses)(node.TaskClass), node.ID);
        if (task == null)
            return false;

        // The treasure-map and freight classes return here and skip the stage logic below.
        switch ((TaskClasses)node.TaskClass)//特殊的两个任务
        {
            case TaskClasses.BaoTuTask:
                // Both counters must reach their targets. With TargetNum1 = 1 and TargetNum2 = 3,
                // this needs DoingTaskVal1 >= 1 and DoingTaskVal2 >= 3.
                return task.DoingTaskVal2 >= node.TargetNum2 &&
                    task.DoingTaskVal1 >= node.TargetNum1;
            case TaskClasses.FreightTask:
                // Freight compares the first counter against the second target with a strict
                // greater-than. With TargetNum2 = 3, a counter of 3 gives false and 4 gives true.
                return task.DoingTaskVal1 > node.TargetNum2;
        }

        //多阶段任务，都完成；第二阶段可以不存在
        //TargetType1 = 223（2阶段任务） TargetType2 = 0（阶段目标类型为任务） type2 >= 0 指定第二阶段任务ID
        bool bMultilevel = node.TaskClass == (int)TaskClasses.FightDragon && node.TargetType1 == 0 && node.type2 >= 0;
        // Only a FightDragon-class node that passes both field checks needs both counters. Every
        // other class is judged by the first counter alone.
        if (bMultilevel)
        {
            return GetTaskCompleteState(CompleteState.AllState, node, task);
        }
        else
        {
            return GetTaskCompleteState(CompleteState.FirstState, node, task);
        }
    }

    /// <summary>
    /// Selects which counter or counters GetTaskCompleteState compares.
    /// </summary>
    public enum CompleteState
    {
        AllState,     //两个阶段都完成
        FirstState,   //一阶段完成
        SecondState   //二阶段完成
    }

    /// <summary>
    /// Compares DoingTaskVal1 and DoingTaskVal2 with TargetNum1 and TargetNum2 for the requested
    /// stage. When no TaskData is passed, it loads one for the node and returns false if the player
    /// has none.
    /// </summary>
    public static bool GetTaskCompleteState(CompleteState state, TaskNode node, TaskData taskData = null)
    {
        if (taskData == null)
        {
            taskData = GetTaskData((TaskClasses)(node.TaskClass), node.ID);
            if (taskData == null)
                return false;
        }

        switch (state)
        {
            case CompleteState.AllState:
                return taskData.DoingTaskVal1 >= node.TargetNum1
                && taskData.DoingTaskVal2 >= node.TargetNum2;
            case CompleteState.FirstState:
                return taskData.DoingTaskVal1 >= node.TargetNum1;
            case CompleteState.SecondState:
                return taskData.DoingTaskVal2 >= node.TargetNum2;
        }
        // Reached only for values outside the three named members, such as an int cast into the
        // enum. It logs and reports not complete.
        NKDebugTool.LogError("Task Complete State Is Error:State " + state);
        return false;
    }

    /// <summary>
    /// True only for multilevel FightDragon nodes whose first stage is done. GetTargetID uses this
    /// flag to switch from the first-stage target fields to the second-stage ones. A null node or
    /// missing data gives false.
    /// </summary>
    public static bool GetTaskCompleteSecond(TaskNode node, TaskData taskData = null)
    {
        if (taskData == null && node != null)
        {
            taskData = GetTaskData((TaskClasses)(node.TaskClass), node.ID);
        }
        if (node == null || taskData == null)
            return false;
        bool bMultilevel = node.TaskClass == (int)TaskClasses.FightDragon && node.TargetType1 == 0 && node.type2 >= 0;
        // Checks FirstState, not SecondState, so the flag means the task has moved past stage one.
        return bMultilevel && GetTaskCompleteState(CompleteState.FirstState, node, taskData);

    }

    /// <summary>
    /// 获得任务节点ClassType=0的是主线任务
    /// </summary>
    /// <param name="ID">任务ClassType ，0的时候，代表主线任务节点</param>
    /// <returns></returns>
    public static TaskNode GetTaskNode(TaskClasses taskClass, int ID = 0)
    {
        // Stays 0 when nothing is found, and 0 maps to a null return.
        int taskID = 0;
        TaskData taskData = GetTaskData(taskClass, ID);
        if (taskData == null)
        {
            // Without TaskData, only the main line falls back to the shared next-main-task node. A
            // main task not yet accepted still resolves to a node, while other classes give null.
            if (taskClass == TaskClasses.MainTask)
            {
                if (shared.NextMainTaskNode != null)
                {
                    taskID = shared.NextMainTaskNode.ID;
                }
            }
        }
        else
        {
            // With TaskData, the node returned is the one in progress (DoingTaskID), which may
            // differ from the ID passed in.
            taskID = taskData.DoingTaskID;
        }
        if (taskID == 0)
        {
            return null;
        }
        return DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
    }

    /// <summary>
    /// 获得任务阶段
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static TaskState GetTaskState(TaskNode node)
    {
        // The state starts as Doing, and later checks overwrite it in order: NoTask, then
        // InsufficientConditions, then Complete, then Fail only if it is still Doing. A task the
        // player does not hold and cannot take ends as InsufficientConditions, and Complete wins
        // over unmet conditions.
        TaskState taskState = TaskState.Doing;
        TaskData taskData = GetTaskData((TaskClasses)node.TaskClass, node.ID);
        if (taskData == null)
            taskState = TaskState.NoTask;

        //限制条件是否满足
        if (CanTakeTask((TaskClasses)node.TaskClass, node.ID) == false)
        {
            // This also overrides NoTask, so an untaken task whose conditions fail is reported as
            // blocked rather than absent.
            taskState = TaskState.InsufficientConditions;
        }

        //检查是否符合条件，可完成任务
        if (TaskIsComplete(node))
            taskState = TaskState.Complete;

        //任务完成就移除召唤检查
        if (taskState == TaskState.Complete)
        {
            // This is a side effect of what looks like a read. Every call that sees a completed
            // summon task removes at most one entry from isCallMonster, so GetTargetID,
            // GetTargetMapCode and GetTargetPoint all trigger it.
            RemoveCallMonster(node);
        }

        //判断阶段(检查目标阶段目标合法性)
        if (taskState == TaskState.Doing && taskData != null)
        {
            // A negative TaskOver marks failure. Fail is reported only for a held task that is
            // neither complete nor blocked by conditions.
            if (taskData.TaskOver < 0)
            {
                taskState = TaskState.Fail;
            }
        }

        return taskState;
    }

    /// <summary>
    /// 接受召唤怪物后
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    private static void RemoveCallMonster(TaskNode node)
    {
        // Only the two summon target types touch the list.
        if (node.TargetType1 == (int)TeldeRia.Common.Enum.TaskTypes.KillSummonMonster || node.TargetType1 == (int)TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster)
        {
            // Each tracked entry is resolved through WorldSystem, and entries with no NPC info are
            // skipped.
            for (int i = 0; i < isCallMonster.Count; i++)
            {
                NpcInfo info = WorldSystem.Instance.GetNpcInfo(isCallMonster[i]);
                if (info != null)
                {
                    if (info.LinkId == node.TargetNPC1)
                    {
                        // The break ends the loop right after the removal. Only the first entry
                        // whose LinkId matches TargetNPC1 is removed, and the shifted list is not
                        // walked further.
                        isCallMonster.Remove(isCallMonster[i]);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获得任务目标对象ID
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static int GetTargetID(TaskNode node)
    {
        // Stays 0 for a null node, for the InsufficientConditions and Fail states, and for types
        // that carry no target.
        int id = 0;
        if (node != null)
        {
            // Whenever the state is Doing, data is non-null, because GetTaskState keeps Doing only
            // when TaskData exists. The Doing branches below read data on that basis.
            TaskData data = TaskManager.GetTaskData((TaskClasses)node.TaskClass, node.ID);
            TaskState taskState = TaskManager.GetTaskState(node);
            TeldeRia.Common.Enum.TaskTypes taskType = (TeldeRia.Common.Enum.TaskTypes)node.TargetType1;
            bool isComp = false;
            // isComp selects between the stage-one and stage-two fields in several branches below.
            isComp = TaskManager.GetTaskCompleteSecond(node, data);
            switch (taskState)
            {
                case TaskState.NoTask:
                    // For a task not yet taken, the target is the NPC that gives the task.
                    id = node.SourceNPC;//获取任务npc

                    break;
                case TaskState.Doing:
                    switch (taskType)
                    {
                        case TeldeRia.Common.Enum.TaskTypes.Talk:
                        case TeldeRia.Common.Enum.TaskTypes.KillMonster:
                        case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
                        case TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster:
                        case TeldeRia.Common.Enum.TaskTypes.Pintu:
                        case TeldeRia.Common.Enum.TaskTypes.UseActionGroup:
                        case TeldeRia.Common.Enum.TaskTypes.TakeInAnima:
                        case TeldeRia.Common.Enum.TaskTypes.RefiningSoul:
                        case TeldeRia.Common.Enum.TaskTypes.TalkNeedJinBi:
                        case TeldeRia.Common.Enum.TaskTypes.ShowCallSoul:
                        case TeldeRia.Common.Enum.TaskTypes.OnFubenTime:
                        case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
                        case TeldeRia.Common.Enum.TaskTypes.eMarry:
                        case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
                        case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
                        case TeldeRia.Common.Enum.TaskTypes.eDisciple:
                        case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
                        case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
                        case TeldeRia.Common.Enum.TaskTypes.PlayDice:
                        case TeldeRia.Common.Enum.TaskTypes.KillMonsterAssignAimType:
                        case TeldeRia.Common.Enum.TaskTypes.Erase:
                        case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.EightDiagrams:
                        case TeldeRia.Common.Enum.TaskTypes.PetDrama:
                        case TeldeRia.Common.Enum.TaskTypes.DestinyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.TeacherAnswer:
                        case TeldeRia.Common.Enum.TaskTypes.KillRobot:
                        case TeldeRia.Common.Enum.TaskTypes.PickUp:
                            // Stage two of a multilevel task targets TargetNPC2; otherwise the
                            // target is TargetNPC1.
                            id = isComp ? node.TargetNPC2 : node.TargetNPC1;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.MapFinishCaiJi:
                            // The system parameter is split into ints and indexed by the number of
                            // gathers done. After 0 gathers the first ID is used, after 1 the
                            // second, and so on.
                            int[] dx = TeldeRia.Common.Data.GameGlobal.GetSystemParamIntArrayByName("PlayerCaijiID", ',');//产集资源表 用途：địa điểm cần thu thập
                            id = dx[data.DoingTaskVal1];//DoingTaskVal1：任务已完成产集数量
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.UseSomething:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyUseGood:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyLucky:
                            // Item-use types take the target ID from FallPercent2 or from the
                            // first FallPercent1 entry, not from an NPC field.
                            id = isComp ? node.FallPercent2 : node.FallPercent1[0];
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.Answer://TargetType1 = 19，答题类型的无具体目标对象（id）
                            // Answer tasks return the task record's DbID as the ID.
                            id = data.DbID;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.FreightTaskAutoOpenUI:
                        case TeldeRia.Common.Enum.TaskTypes.ArenaView:
                        case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
                        case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
                        case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
                        case TeldeRia.Common.Enum.TaskTypes.UseAction:
                        case TeldeRia.Common.Enum.TaskTypes.EXTACTION_CutStone:
                        // These types leave id at 0.
                        case TeldeRia.Common.Enum.TaskTypes.EwmLoginPC:
                            // 双开策划：此类型任务 植入指定Id，在产集时进行判断
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.YTL:
                            id = node.DestNPC;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
                            int stateTaskID = isComp ? node.FallPercent2 : node.FallPercent1[0];
                            // Picks the referenced task ID by stage, then asks the shared instance
                            // for the NPC tied to that task together with the current DoingTaskID.
                            id = shared.GetNpcIdForTaskState(stateTaskID, data.DoingTaskID);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EnterCopy:
                            TeldeRia.Common.Enum.SceneUIClasses curScene = TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1);
                            // In the treasure-copy scene, the stage-two NPC is used. If a nonzero
                            // LastBaoTuTaskDbID differs from this task's DbID, it falls back to
                            // TargetNPC1. GetTargetMapCode and GetTargetPoint repeat this check so
                            // all three resolve to the same place.
                            if (curScene == TeldeRia.Common.Enum.SceneUIClasses.BaoTuCopy)
                            {//如果进入寻宝宝箱副本
                                id = node.TargetNPC2;
                                if (LastBaoTuTaskDbID != data.DbID && LastBaoTuTaskDbID != 0)
                                {
                                    id = node.TargetNPC1;
                                }
                            }
                            else
                            {
                                id = node.TargetNPC1;
                            }
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood://交付物品
                        case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
                        case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
                            // A TargetNPC1 of 9999 sends the player straight to DestNPC.
                            if (node.TargetNPC1 == 9999)
                            {
                                id = node.DestNPC;
                            }
                            else
                            {
                                List<GoodsData> list = GlobalMethod.GetGoodsDatasByCategoriy(node.FallPercent1[0], false);
                                // If the goods lookup for the category in FallPercent1[0] returns
                                // null or an empty list, the target is TargetNPC1. Once goods are
                                // returned, the target is DestNPC.
                                id = list == null || list.Count == 0 ? node.TargetNPC1 : node.DestNPC;
                            }
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
                        case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
                            // Copy-map types target SpecialNPC1 whatever the stage.
                            id = node.SpecialNPC1;
                            break;
                        default:
                            // Unlisted types log an error and leave id at 0.
                            NKDebugTool.LogErrorFormat("未知任务类型 {0}", taskType);
                            break;
                    }
                    break;
                case TaskState.Complete:
                    // Completed tasks point at DestNPC for hand-in.
                    id = node.DestNPC;//目标npc id
                    break;
            }
        }
        return id;
    }

    /// <summary>
    /// 获取窗体类型打开的的任务目标对象的地图ID
    /// </summary>
    /// <param name="targetID"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public static int GetTargetMapCode(int targetID, TaskNode node)
    {
        // Stays 0 for a null node, for the InsufficientConditions and Fail states, and for types
        // that have no map.
        int mapcode = 0;
        if (node != null)
        {
            TaskData data = GetTaskData((TaskClasses)node.TaskClass, node.ID);
            TeldeRia.Common.Enum.TaskTypes taskType = (TeldeRia.Common.Enum.TaskTypes)node.TargetType1;
            TaskState taskState = GetTaskState(node);
            switch (taskState)
            {
                case TaskState.NoTask:
                    // For a task not yet taken, targetID is treated as an NPC ID and its
                    // configured map is returned.
                    mapcode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(targetID);
                    break;
                case TaskState.Doing:
                    switch (taskType)
                    {
                        case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
                        case TeldeRia.Common.Enum.TaskTypes.KillMonster:
                        case TeldeRia.Common.Enum.TaskTypes.MapFinishCaiJi:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
                        case TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster:
                            // Monster and gathering types treat targetID as a monster ID and read
                            // its map from the monster table.
                            mapcode = DataTableManager.Get<ConfigMonsters>().GetMonsterMapCodeByID(targetID);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.PickUp:
                            string bossMapCodes = TeldeRia.Common.Data.GameGlobal.GetSystemParamByName("WorldBossTaskMapCode");
                            string[] bossMapCodeArray = bossMapCodes.Split(new char[] { ',' });
                            // Takes the first comma-separated entry of the system parameter, so
                            // "101,102" gives 101. Convert.ToInt32 throws FormatException if that
                            // entry is not an integer, and targetID is not used here.
                            mapcode = Convert.ToInt32(bossMapCodeArray[0]);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.UseSomething:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
                            // A positive Isimage with a non-empty Isimage_value switches to
                            // Isimage_valueMap. Otherwise the node's first target map is used.
                            if (node.Isimage > 0 && !string.IsNullOrEmpty(node.Isimage_value))
                            {
                                mapcode = node.Isimage_valueMap;
                            }
                            else
                                mapcode = node.TargetMapCode1;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyUseGood:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyLucky:
                        case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
                        case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
                        case TeldeRia.Common.Enum.TaskTypes.UseAction:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
                            mapcode = node.TargetMapCode1;//轨迹任务目标地图ID
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EnterCopy:
                            TeldeRia.Common.Enum.SceneUIClasses curScene = TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1);
                            if (curScene == TeldeRia.Common.Enum.SceneUIClasses.BaoTuCopy)
                            {
                                // Same treasure-copy rule as in GetTargetID. The copy uses the
                                // second target map, and it switches to the NPC's map when a
                                // different treasure task was last recorded.
                                mapcode = node.TargetMapCode2;
                                if (LastBaoTuTaskDbID != data.DbID && LastBaoTuTaskDbID != 0)
                                {
                                    mapcode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(targetID);
                                }
                            }
                            else
                            {
                                mapcode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(targetID);
                            }
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
                            if (node.Isimage > 0 && !string.IsNullOrEmpty(node.Isimage_value))
                            {
                                // Uses the same Isimage test as the item-use branch, but the
                                // fallback is the NPC's map instead of TargetMapCode1.
                                mapcode = node.Isimage_valueMap;
                            }
                            else
                                mapcode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(targetID);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillRobot:
                            // KillRobot IDs are resolved through the robot table rather than the
                            // NPC table.
                            mapcode = DataTableManager.Get<TeldeRia.Common.Config.ConfigRobot>().GetRobotMapCodeByID(targetID);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.FreightTaskAutoOpenUI:
                        case TeldeRia.Common.Enum.TaskTypes.Answer:
                        case TeldeRia.Common.Enum.TaskTypes.Pintu:
                        case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
                        case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
                        case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
                        case TeldeRia.Common.Enum.TaskTypes.ArenaView:
                        case TeldeRia.Common.Enum.TaskTypes.KillMonsterAssignAimType:
                        case TeldeRia.Common.Enum.TaskTypes.UseActionGroup:
                        case TeldeRia.Common.Enum.TaskTypes.TakeInAnima:
                        case TeldeRia.Common.Enum.TaskTypes.RefiningSoul:
                        case TeldeRia.Common.Enum.TaskTypes.TalkNeedJinBi:
                        case TeldeRia.Common.Enum.TaskTypes.OnFubenTime:
                        case TeldeRia.Common.Enum.TaskTypes.ShowCallSoul:
                        case TeldeRia.Common.Enum.TaskTypes.EXTACTION_CutStone:
                        case TeldeRia.Common.Enum.TaskTypes.EwmLoginPC:
                            // 双开策划：此类型任务 植入指定Id，在产集时进行判断
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.Talk:
                        case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood:
                        case TeldeRia.Common.Enum.TaskTypes.YTL:
                        case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
                        case TeldeRia.Common.Enum.TaskTypes.eMarry:
                        case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
                        case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
                        case TeldeRia.Common.Enum.TaskTypes.eDisciple:
                        case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
                        case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
                        case TeldeRia.Common.Enum.TaskTypes.PlayDice:
                        case TeldeRia.Common.Enum.TaskTypes.Erase:
                        case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.EightDiagrams:
                        case TeldeRia.Common.Enum.TaskTypes.PetDrama:
                        case TeldeRia.Common.Enum.TaskTypes.DestinyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.TeacherAnswer:
                        case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
                            // NPC-based types look up the map of the NPC given by targetID.
                            mapcode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(targetID);
                            break;
                        default:
                            NKDebugTool.LogErrorFormat("未知任务类型 {0}", taskType);
                            break;
                    }
                    break;
                case TaskState.Complete:
                    // On completion, targetID is expected to be the hand-in NPC, and its map is
                    // looked up.
                    mapcode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(targetID);
                    break;
            }
        }
        return mapcode;
    }

    /// <summary>
    /// 获取目标点位置
    /// </summary>
    /// <param name="targetID"></param>
    /// <param name="mapCode"></param>
    /// <param name="node"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static Vector3 GetTargetPoint(int targetID, int mapCode, TaskNode node, TeldeRia.Common.Enum.TaskTypes type = TeldeRia.Common.Enum.TaskTypes.None)
    {
        // (-1, -1, 0) is the fallback for cases that set no point: InsufficientConditions, Fail,
        // PickUp and the no-target types.
        Vector3 point = new Vector3(-1, -1);
        if (node != null)
        {
            TaskData data = GetTaskData((TaskClasses)node.TaskClass, node.ID);
            // A type argument greater than zero overrides the node's own TargetType1, so a caller
            // can resolve a point as a different type.
            TeldeRia.Common.Enum.TaskTypes taskType = type > 0 ? type : (TeldeRia.Common.Enum.TaskTypes)node.TargetType1;
            TaskState taskState = GetTaskState(node);
            switch (taskState)
            {
                case TaskState.NoTask:
                case TaskState.Complete:
                    // NPC positions are scaled by 0.001, then GetNpcPosOffset adjusts the point in
                    // place with 0.5f.
                    point = GlobalMethod.GetNPCPosByID(mapCode, targetID) * 0.001f;

                    GetNpcPosOffset(mapCode, targetID, 0.5f, ref point);

                    break;
                case TaskState.Doing:

                    switch (taskType)
                    {
                        case TeldeRia.Common.Enum.TaskTypes.Talk:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood:
                        case TeldeRia.Common.Enum.TaskTypes.YTL:
                        case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
                        case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
                        case TeldeRia.Common.Enum.TaskTypes.eMarry:
                        case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
                        case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
                        case TeldeRia.Common.Enum.TaskTypes.eDisciple:
                        case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
                        case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
                        case TeldeRia.Common.Enum.TaskTypes.PlayDice:
                        case TeldeRia.Common.Enum.TaskTypes.Erase:
                        case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.EightDiagrams:
                        case TeldeRia.Common.Enum.TaskTypes.PetDrama:
                        case TeldeRia.Common.Enum.TaskTypes.DestinyTalk:
                        case TeldeRia.Common.Enum.TaskTypes.TeacherAnswer:
                        case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
                            point = GlobalMethod.GetNPCPosByID(mapCode, targetID) * 0.001f;
                            GetNpcPosOffset(mapCode, targetID, 0.5f, ref point);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
                            if (node.Isimage <= 0 || string.IsNullOrEmpty(node.Isimage_value))
                            {
                                point = GlobalMethod.GetNPCPosByID(mapCode, targetID) * 0.001f;
                                GetNpcPosOffset(mapCode, targetID, 0.5f, ref point);
                                // TryGetFishPoint may replace the offset NPC point with the
                                // trigger's target position. When it returns false, the offset NPC
                                // point stays.
                                TryGetFishPoint(node.TriggerId, mapCode, ref point);//捕鱼任务配置上编永怪的触发点坐标会过远，导致此类型任务无法触发（异图未接受到封包回复导致前端一直等待）
                            }
                            else
                            {
                                // The configured X and Z are used as they are, and the height is
                                // sampled from the terrain at that spot.
                                float height = GameSystem.Instance.SampleTerrainHeight(node.Isimage_valuePosX, node.Isimage_valuePosZ);
                                point = new Vector3(node.Isimage_valuePosX, height, node.Isimage_valuePosZ);
                            }
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillMonster:
                        case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
                        case TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
                        case TeldeRia.Common.Enum.TaskTypes.MapFinishCaiJi:
                            // Monster points are scaled the same way as NPC points but get no
                            // offset.
                            point = GlobalMethod.GetMonsterPointByID(mapCode, targetID) * 0.001f;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.UseSomething:
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyLucky:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
                            if (node.Isimage <= 0 || string.IsNullOrEmpty(node.Isimage_value))
                            {
                                // Item-use points come from TargetPos1 through ConfigPos2WorldPos
                                // instead of the 0.001 scaling.
                                point = GlobalMethod.ConfigPos2WorldPos(node.TargetPos1);
                            }
                            else
                            {
                                float height = GameSystem.Instance.SampleTerrainHeight(node.Isimage_valuePosX, node.Isimage_valuePosZ);
                                point = new Vector3(node.Isimage_valuePosX, height, node.Isimage_valuePosZ);
                            }
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.SecretSocietyUseGood:
                        case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
                        case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
                        case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
                        case TeldeRia.Common.Enum.TaskTypes.UseAction:
                            point = GlobalMethod.ConfigPos2WorldPos(node.TargetPos1);
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.EnterCopy:
                            TeldeRia.Common.Enum.SceneUIClasses curScene = TeldeRia.Common.Data.GameGlobal.GetMapSceneUIClass(-1);
                            if (curScene == TeldeRia.Common.Enum.SceneUIClasses.BaoTuCopy)
                            {
                                // In the treasure copy, the point comes from TargetPos2. It is
                                // replaced by the offset NPC point when a different nonzero
                                // LastBaoTuTaskDbID is recorded, matching the ID and map branches.
                                point = GlobalMethod.ConfigPos2WorldPos(node.TargetPos2);
                                if (LastBaoTuTaskDbID != data.DbID && LastBaoTuTaskDbID != 0)
                                {
                                    point = GlobalMethod.GetNPCPosByID(mapCode, targetID) * 0.001f;
                                    GetNpcPosOffset(mapCode, targetID, 0.5f, ref point);
                                }
                            }
                            else
                            {
                                point = GlobalMethod.GetNPCPosByID(mapCode, targetID) * 0.001f;
                                GetNpcPosOffset(mapCode, targetID, 0.5f, ref point);
                            }
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.KillRobot:
                            // The robot lookup uses only the ID; mapCode is not passed.
                            point = GlobalMethod.GetRobotPointByID(targetID) * 0.001f;
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.PickUp:
                            // Logs and leaves the (-1, -1, 0) fallback in place.
                            Debug.LogError("获取物品默认掉落位置");
                            break;
                        case TeldeRia.Common.Enum.TaskTypes.Answer:
                        case TeldeRia.Common.Enum.TaskTypes.FreightTaskAutoOpenUI:
                        case TeldeRia.Common.Enum.TaskTypes.Pintu:
                        case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
                        case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
                        case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
                        case TeldeRia.Common.Enum.TaskTypes.ArenaView:
                        case TeldeRia.Common.Enum.TaskTypes.KillMonsterAssignAimType:
                        case TeldeRia.Common.Enum.TaskTypes.UseActionGroup:
                        case TeldeRia.Common.Enum.TaskTypes.TakeInAnima:
                        case TeldeRia.Common.Enum.TaskTypes.RefiningSoul:
                        case TeldeRia.Common.Enum.TaskTypes.TalkNeedJinBi:
                        case TeldeRia.Common.Enum.TaskTypes.OnFubenTime:
                        case TeldeRia.Common.Enum.TaskTypes.ShowCallSoul:
                        case TeldeRia.Common.Enum.TaskTypes.EXTACTION_CutStone:
                        case TeldeRia.Common.Enum.TaskTypes.EwmLoginPC:
                            // 双开策划：此类型任务 植入指定Id，在产集时进行判断
                            break;
                        default:
                            NKDebugTool.LogErrorFormat("未知任务类型 {0}", taskType);
                            break;
                    }
                    break;
            }
        }
        else
        {
            // With no node, targetID and mapCode are treated as an NPC and resolved the same way
            // as the NoTask case.
            point = GlobalMethod.GetNPCPosByID(mapCode, targetID) * 0.001f;
            GetNpcPosOffset(mapCode, targetID, 0.5f, ref point);
        }
        return point;
    }

    /// <summary>
    /// Replaces point with the trigger's target position when the player stands over ground whose
    /// collider is not named "COL01", and returns whether it did. The trigger ID must be positive
    /// and the player object must exist.
    /// </summary>
    private static bool TryGetFishPoint(int targetTriggerId, int mapCode, ref Vector3 point)
    {
        if (targetTriggerId <= 0)
            return false;

        if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.GameObj == null)
            return false;

        // The ray starts at the player's current position, not at the point passed in.
        Vector3 pos = WorldSystem.Instance.PlayerSelf.Pos;

        RaycastHit hitInfo;
        // Casts a ray of length 5 straight down. If nothing is hit, point is left unchanged and
        // the method returns false.
        if (Physics.Raycast(pos, Vector3.down, out hitInfo, 5))
        {
            // A hit on a collider named "COL01" leaves point unchanged and returns false.
            if (hitInfo.collider.gameObject.name != "COL01")
            {
                point = SenceTextManager.Instance.GetTriggerTargetPos(mapCode, targetTriggerId);
                return true;
            }
            return false;
        }
        return false;
    }
}
