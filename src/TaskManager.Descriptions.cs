/*
 * Builds the text shown for a task, both while it is in progress and once its goal is met, by
 * combining the task's configuration row (TaskNode) with the player's progress record (TaskData)
 * and with lookups in the monster, NPC and goods tables. GetDoingTaskDesc finds the node and data
 * and works out which of the two targets is active. For most types it calls GetTaskDescValue to
 * set the localized TaskBar header and the current/target counts, then appends a "name(cur/max)"
 * line. GetCompleteTaskDesc builds directions to the task's DestNPC, and for some types sends a
 * completion request to the server instead. The remaining static helpers count bag items, label
 * task classes, offset a position from an NPC and test whether a target count is reached, all
 * reading shared state from GameGlobal.Data.roleData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Returns the sentinel "Null" when the node is missing, or when there is no progress record
    /// and the type is not one of the three submit or transfer types. Those three read their
    /// progress from the bag rather than from TaskData, so they need no record. In every other case
    /// the result is the localized TaskBar header, usually followed by a line break and a line of
    /// the form "name(cur/max)".
    /// </summary>
    private static string GetDoingTaskDesc(TaskClasses taskClass, int taskID = 0)
    {
        // This value is returned unchanged by both guards and by the default branch, so callers
        // see "Null" for a missing task and for an unknown type alike.
        string desc = "Null";

        TaskNode taskNode = GetTaskNode(taskClass, taskID);
        TeldeRia.Common.Data.TaskData taskData = GetTaskData(taskClass, taskID);

        // The second guard below lets TransferSomething, SecretSocietySubmitGood and
        // TeacherSubmitGood through with a null taskData. Their branch never touches taskData,
        // while nearly every other branch dereferences it.
        if (taskNode == null)
        {
            return desc;
        }
        else if (taskData == null && taskNode.TargetType1 != (int)TeldeRia.Common.Enum.TaskTypes.TransferSomething && taskNode.TargetType1 != (int)TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood && taskNode.TargetType1 != (int)TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood)
        {
            return desc;
        }

        MonsterNode mn = null;
        NPCInfoNode npc = null;
        string monsterName = string.Empty;
        string goodName = string.Empty;
        int curNum = 0;
        int maxNum = 0;
        string isFuben = string.Empty;
        string targetMap = string.Empty;

        int npcID;

        // When this is true, GetTaskDescValue reads the second pair (DoingTaskVal2 against
        // TargetNum2) instead of the first. The talk branch also uses it to choose TargetNPC2 over
        // TargetNPC1.
        bool secondState = GetTaskCompleteSecond(taskNode, taskData);

        switch ((TeldeRia.Common.Enum.TaskTypes)taskNode.TargetType1)
        {
            case TeldeRia.Common.Enum.TaskTypes.KillMonster:
            case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
                // The header and counts are set first so that the monster line can be appended
                // beneath them.
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC1);
                // A missing monster only logs an error; the line is still appended with an empty
                // name, for example "\r\n(3/10)".
                if (mn == null)
                {
                    NKDebugTool.LogError("配置错误 TargetNPC1 = " + taskNode.TargetNPC1 + "找不到 任务id = " + taskNode.ID);
                }
                if (mn != null)
                {
                    monsterName = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.Talk:
            case TeldeRia.Common.Enum.TaskTypes.DestinyTalk:
            case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // The NPC to talk to follows the stage: TargetNPC1 while the first target is
                // active, TargetNPC2 once secondState is true.
                npcID = !secondState ? taskNode.TargetNPC1 : taskNode.TargetNPC2;
                npc = TeldeRia.Common.Manager.DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcID);
                if (npc == null)
                {
                    NKDebugTool.LogError("配置错误 targetNpc = " + npcID + "找不到 任务id = " + taskNode.ID);
                }

                if (npc != null)
                {
                    // The NPC's SName is what fills the progress line; when the NPC is missing the
                    // name part stays empty.
                    targetMap = npc.SName;
                }

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(targetMap), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.KillRobot:
            case TeldeRia.Common.Enum.TaskTypes.PickUp:
            case TeldeRia.Common.Enum.TaskTypes.MapFinishCaiJi:
                // These types show only the header set by GetTaskDescValue, with no extra progress
                // line.
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.LimitTimeKillMonster:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC1);
                if (mn == null)
                {
                    NKDebugTool.LogError("配置错误 TargetNPC1 = " + taskNode.TargetNPC1 + "找不到 任务id = " + taskNode.ID);
                }
                if (mn != null)
                {
                    monsterName = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                // curNum is replaced by DoingTaskVal2 whatever secondState is, while maxNum keeps
                // the value GetTaskDescValue chose. With secondState false, the line shows
                // DoingTaskVal2 against TargetNum1.
                curNum = taskData.DoingTaskVal2;
                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC1);
                if (mn == null)
                {
                    NKDebugTool.LogError("配置错误 TargetNPC1 = " + taskNode.TargetNPC1 + "找不到 任务id = " + taskNode.ID);
                }

                string name = string.Empty;
                if (mn != null)
                {
                    name = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(name), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // The first element of FallPercent1 is used as a goods ID, so the array must have
                // at least one element for this type.
                GoodNode somethingGood = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(taskNode.FallPercent1[0]);
                if (somethingGood != null)
                {
                    goodName = somethingGood.Title;
                }

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(goodName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.UseSomething:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyUseGood:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyLucky:
            case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                GoodNode good = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(taskNode.FallPercent1[0]);
                // A missing goods row gives an empty title, so the appended line becomes
                // "\r\n(cur/max)".
                string title = good != null ? TeldeRia.Common.Data.GameGlobal.GetLang(good.Title) : string.Empty;
                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(title), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.Answer:
            case TeldeRia.Common.Enum.TaskTypes.TeacherAnswer:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // The format places the localized label, argument 2, ahead of the counts, giving
                // "label(cur/max)".
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("完成答题"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood:
            case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
            case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
                // This branch neither calls GetTaskDescValue nor reads taskData, which is why the
                // guard above may let a null record through. Progress comes from the player's bag
                // via GetGoodCountInPack.
                desc = TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.TaskBar);
                string transferGoodName = string.Empty;
                // When TargetNPC1 is 9999, the count matches the exact goods ID in FallPercent1[0]
                // and the name comes from the goods table. Otherwise PropsName1 is shown and the
                // count matches by Categoriy with goodtype 1. That mode also skips forged,
                // socketed and appended items.
                if (taskNode.TargetNPC1 == 9999)
                {
                    GoodNode targetGood = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(taskNode.FallPercent1[0]);
                    if (targetGood != null)
                    {
                        transferGoodName = targetGood.Title;
                    }

                    curNum = GetGoodCountInPack(taskNode.FallPercent1[0]);
                }
                else
                {
                    transferGoodName = taskNode.PropsName1;
                    curNum = GetGoodCountInPack(taskNode.FallPercent1[0], 1);
                }

                // The target is always TargetNum1 here; secondState plays no part. With 2 matching
                // items and TargetNum1 = 5, the line reads "name(2/5)".
                maxNum = taskNode.TargetNum1;
                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(transferGoodName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.EnterCopy:
                // EnterCopy works only from the second target: the monster comes from TargetNPC2
                // and the counts from DoingTaskVal2 against TargetNum2.
                desc = TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.TaskBar);

                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC2);
                if (mn == null)
                {
                    NKDebugTool.LogError("配置错误 TargetNPC2 = " + taskNode.TargetNPC2 + "找不到 任务id = " + taskNode.ID);
                }

                if (mn != null)
                {
                    monsterName = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                curNum = taskData.DoingTaskVal2;
                maxNum = taskNode.TargetNum2;

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.FreightTaskAutoOpenUI:
                // The counts here pair DoingTaskVal1 with TargetNum2 and go on the same line as
                // the header, with no line break: a header "X" with 2 of 5 gives "X(2/5)".
                desc = TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.TaskBar);
                curNum = taskData.DoingTaskVal1;
                maxNum = taskNode.TargetNum2;
                string finishNumDesc = string.Format("({0}/{1})", curNum, maxNum);

                desc = string.Format("{0}{1}", desc, finishNumDesc);
                break;
            case TeldeRia.Common.Enum.TaskTypes.YTL:
                // Like EnterCopy, this reads the second pair of counts, but the monster name comes
                // from TargetNPC1.
                desc = TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.TaskBar);

                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC1);
                if (mn == null)
                {
                    NKDebugTool.LogError("配置错误 TargetNPC1 = " + taskNode.TargetNPC1 + "找不到 任务id = " + taskNode.ID);
                }

                if (mn != null)
                {
                    monsterName = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                curNum = taskData.DoingTaskVal2;
                maxNum = taskNode.TargetNum2;
                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.PlayDice:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // Each fixed-label type from here on appends its own localized label key before
                // the counts, in the same "label(cur/max)" layout.
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("掷骰"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.EightDiagrams:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("八卦天机锁"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.EwmLoginPC:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("登陆PC端"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.EXTACTION_CutStone:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("切石"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.PetDrama:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("能力觉醒"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.Erase:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("擦画像"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.Pintu:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("完成拼图"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("完成拼图"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("完成拜师"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.eDisciple:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("完成收徒"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // The instance name comes from TargetMapCode1, and the localized label in argument
                // 3 is written before it, so the line reads "label + name(cur/max)".
                string isCamp = GlobalMethod.GetFubenNameByCode(taskNode.TargetMapCode1);
                desc += string.Format("\r\n{3}{0}({1}/{2})", isCamp, curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("进入"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // LoseGoodsId holds "id,count" entries separated by '|'. Each non-empty entry
                // whose goods row exists adds one line showing the shared curNum against that
                // entry's own count. For "1001,2|1002,5" the result is two lines, "A(cur/2)" and
                // "B(cur/5)". A non-numeric part makes int.Parse throw, and an entry without a
                // comma makes items[1] throw.
                goodName = taskNode.LoseGoodsId;
                if (string.IsNullOrEmpty(goodName) == false)
                {
                    string[] targets = goodName.Split('|');
                    for (int i = 0; i < targets.Length; ++i)
                    {
                        if (!string.IsNullOrEmpty(targets[i]))
                        {
                            string[] items = targets[i].Split(',');
                            int goodId = int.Parse(items[0]);
                            int count = int.Parse(items[1]);

                            GoodNode info = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
                            if (info != null)
                            {
                                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(info.Title), curNum, count);
                            }
                        }
                    }
                }
                break;
            case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("加入公会"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("开店"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("强化装备"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // The arguments are placed out of order. Argument 4 (a localized label) comes
                // first, then TargetNum1, then argument 5 (a second label), then the localized
                // PropsName1, then the counts. With TargetNum1 = 3, the line reads label 3 label
                // name(1/3).
                desc += string.Format("\r\n{4}{0}{5}{1}({2}/{3})",
                    taskNode.TargetNum1,
                    TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.PropsName1),
                    curNum, maxNum,
                    TeldeRia.Common.Data.GameGlobal.GetLang("完成"),
                    TeldeRia.Common.Data.GameGlobal.GetLang("次"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC1);
                if (mn != null)
                {
                    monsterName = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                // The name comes straight from GetNPCNameByID on TargetNPC1 rather than from an
                // NPC node's SName.
                monsterName = TeldeRia.Common.Manager.DataTableManager.Get<ConfigNPCs>().GetNPCNameByID(taskNode.TargetNPC1);
                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.UseAction:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.PropsName1), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.ArenaView:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("\r\n{2}({0}/{1})", curNum, maxNum, TeldeRia.Common.Data.GameGlobal.GetLang("职业挑战"));
                break;
            case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                mn = TeldeRia.Common.Manager.DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(taskNode.TargetNPC1);
                if (mn != null)
                {
                    monsterName = TeldeRia.Common.Data.GameGlobal.GetLang(mn.SName);
                }

                desc += string.Format("\r\n{0}({1}/{2})", TeldeRia.Common.Data.GameGlobal.GetLang(monsterName), curNum, maxNum);
                break;
            case TeldeRia.Common.Enum.TaskTypes.KillMonsterAssignAimType:
            case TeldeRia.Common.Enum.TaskTypes.UseActionGroup:
            case TeldeRia.Common.Enum.TaskTypes.TakeInAnima:
            case TeldeRia.Common.Enum.TaskTypes.RefiningSoul:
            case TeldeRia.Common.Enum.TaskTypes.TalkNeedJinBi:
            case TeldeRia.Common.Enum.TaskTypes.OnFubenTime:
            case TeldeRia.Common.Enum.TaskTypes.ShowCallSoul:
                // The counts go onto the header without a line break. A progress line is then put
                // above it, holding roleData.nCallSoulCount against a fixed 100. With a count of
                // 40, a header "X" and counts 1 of 2, the result is "label40/100\r\nX(1/2)".
                GetTaskDescValue(taskData, taskNode, secondState, ref desc, ref curNum, ref maxNum);
                desc += string.Format("({0}/{1})", curNum, maxNum);
                desc = string.Format("{0}{1}/100\r\n{2}", TeldeRia.Common.Data.GameGlobal.GetLang("当前进度："), TeldeRia.Common.Data.GameGlobal.Data.roleData.nCallSoulCount, desc);
                break;
            default:
                // Unknown types only log an error, so desc stays "Null".
                NKDebugTool.LogErrorFormat("未知任务类型 {0}", (TeldeRia.Common.Enum.TaskTypes)taskNode.TargetType1);
                break;
        }

        return desc;
    }

    /// <summary>
    /// Fills desc, curNum and maxNum for the caller and dereferences both taskNode and taskData, so
    /// neither may be null. With secondState false, DoingTaskVal1 = 3 and TargetNum1 = 10, it
    /// yields 3 and 10. With secondState true it reads DoingTaskVal2 and TargetNum2 instead.
    /// </summary>
    private static void GetTaskDescValue(TeldeRia.Common.Data.TaskData taskData, TaskNode taskNode, bool secondState, ref string desc, ref int curNum, ref int maxNum)
    {
        desc = TeldeRia.Common.Data.GameGlobal.GetLang(taskNode.TaskBar);
        if (taskNode.TaskClass == (int)TaskClasses.BaoTuTask
            && desc.Contains("{0}"))
        {
            // Only BaoTuTask headers containing the "{0}" placeholder are formatted, with
            // taskData.FanctionName filled in. All other headers are used exactly as localized.
            desc = string.Format(desc, taskData.FanctionName);
        }

        curNum = !secondState ? taskData.DoingTaskVal1 : taskData.DoingTaskVal2;
        maxNum = !secondState ? taskNode.TargetNum1 : taskNode.TargetNum2;
    }

    /// <summary>
    /// Returns "Go to map X and find NPC Y" style text for most types. It stays "Null" when the
    /// DestNPC row is missing, and for the types that only send a request. For EnterCopy, and for
    /// the CallSoul class in the group further down, every call also sends S_CompleteTask. Calling
    /// this method repeatedly therefore sends repeated requests.
    /// </summary>
    private static string GetCompleteTaskDesc(TaskClasses taskClass, int taskID = 0)
    {
        string desc = "Null";

        TaskNode taskNode = GetTaskNode(taskClass, taskID);
        TeldeRia.Common.Data.TaskData taskData = GetTaskData(taskClass, taskID);

        switch ((TeldeRia.Common.Enum.TaskTypes)taskNode.TargetType1)
        {
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyGather:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyUseGood:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietyLucky:
            case TeldeRia.Common.Enum.TaskTypes.SecretSocietySubmitGood:
            case TeldeRia.Common.Enum.TaskTypes.Answer:
            case TeldeRia.Common.Enum.TaskTypes.Pintu:
            case TeldeRia.Common.Enum.TaskTypes.eSubmitProp:
            case TeldeRia.Common.Enum.TaskTypes.ePromiseToMarry:
            case TeldeRia.Common.Enum.TaskTypes.eMasterApprient:
            case TeldeRia.Common.Enum.TaskTypes.eDisciple:
            case TeldeRia.Common.Enum.TaskTypes.eCopyMapTask:
            case TeldeRia.Common.Enum.TaskTypes.eStrenghthen:
            case TeldeRia.Common.Enum.TaskTypes.eJionSociety:
            case TeldeRia.Common.Enum.TaskTypes.eShopOpen:
            case TeldeRia.Common.Enum.TaskTypes.eKillFuBenMonster:
            case TeldeRia.Common.Enum.TaskTypes.FinishTaskType:
            case TeldeRia.Common.Enum.TaskTypes.KillSummonMonster:
            case TeldeRia.Common.Enum.TaskTypes.VisitNpc:
            case TeldeRia.Common.Enum.TaskTypes.UseAction:
            case TeldeRia.Common.Enum.TaskTypes.ArenaView:
            case TeldeRia.Common.Enum.TaskTypes.UseGoodSubGuildMoney:
            case TeldeRia.Common.Enum.TaskTypes.UseGoodSummonMonster:
            case TeldeRia.Common.Enum.TaskTypes.PlayDice:
            case TeldeRia.Common.Enum.TaskTypes.Erase:
            case TeldeRia.Common.Enum.TaskTypes.StroyTalk:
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
            case TeldeRia.Common.Enum.TaskTypes.TeacherSubmitGood:
            case TeldeRia.Common.Enum.TaskTypes.Talk:
            case TeldeRia.Common.Enum.TaskTypes.KillMonster:
            case TeldeRia.Common.Enum.TaskTypes.MonsterSomething:
            case TeldeRia.Common.Enum.TaskTypes.UseSomething:
            case TeldeRia.Common.Enum.TaskTypes.TransferSomething:
                // The destination NPC's map code and name fill a localized template. Both the
                // template and the two inserted names go through GetLang.
                NPCInfoNode destNpc = TeldeRia.Common.Manager.DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(taskNode.DestNPC);
                if (destNpc != null)
                {
                    int mapCode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(taskNode.DestNPC);
                    string mapName = GlobalMethod.GetMapNameByCode(mapCode, false);
                    string npcName = destNpc.SName;
                    desc = string.Format(TeldeRia.Common.Data.GameGlobal.GetLang("任务完成,前往{0}找{1}提交任务"),
                        TeldeRia.Common.Data.GameGlobal.GetLang(mapName),
                        TeldeRia.Common.Data.GameGlobal.GetLang(npcName));
                }
                break;
            case TeldeRia.Common.Enum.TaskTypes.KillMonsterAssignAimType:
            case TeldeRia.Common.Enum.TaskTypes.UseActionGroup:
            case TeldeRia.Common.Enum.TaskTypes.TakeInAnima:
            case TeldeRia.Common.Enum.TaskTypes.RefiningSoul:
            case TeldeRia.Common.Enum.TaskTypes.TalkNeedJinBi:
            case TeldeRia.Common.Enum.TaskTypes.OnFubenTime:
                // Only the CallSoul class sends the completion request for these types. Any other
                // class returns "Null" and sends nothing.
                if (taskClass == TaskClasses.CallSoul)
                {
                    GameNetworkManager.S_CompleteTask(0, taskData.DoingTaskID, taskData.DbID, 0, 0);
                }
                break;
            case TeldeRia.Common.Enum.TaskTypes.EnterCopy:
                // EnterCopy sends the request for any task class; the returned text stays "Null".
                GameNetworkManager.S_CompleteTask(0, taskData.DoingTaskID, taskData.DbID, 0, 0);
                break;
            default:
                NKDebugTool.LogErrorFormat("未知任务类型 {0}", (TeldeRia.Common.Enum.TaskTypes)taskNode.TargetType1);
                break;
        }
        return desc;
    }

    /// <summary>
    /// Maps a task class number to a bracketed label. The labels are returned as written, without
    /// GetLang. An unknown class logs an error and returns an empty string.
    /// </summary>
    public static string GetTaskTypeNameByTaskClass(int taskClass)
    {
        string taskName = string.Empty;
        switch ((TaskClasses)taskClass)
        {
            case TaskClasses.FightDragon:
                taskName = "[刺探]";
                break;
            case TaskClasses.SecretSociety:
                taskName = "[成帝]";
                break;
            case TaskClasses.BaoTuTask:
                taskName = "[仙珍]";
                break;
            case TaskClasses.FreightTask:
                taskName = "[货运]";
                break;
            case TaskClasses.YTLTask:
                taskName = "[日常]";
                break;
            case TaskClasses.TeacherTask:
            // Both teacher classes share one label.
            case TaskClasses.TeacherCompleteTask:
                taskName = "[师徒]";
                break;
            case TaskClasses.SideTask:
                taskName = "[支线]";
                break;
            case TaskClasses.CallSoul:
                taskName = "[招魂]";
                break;
            case TaskClasses.MainTask:
                taskName = "[主线]";
                break;
            default:
                NKDebugTool.LogErrorFormat("未知任务类型 {0}", (TaskClasses)taskClass);
                break;
        }

        return taskName;
    }

    /// <summary>
    /// 在背包中的物品数
    /// </summary>
    /// <param name="goodInfo"></param>
    public static int GetGoodCountInPack(int goodInfo, int goodtype = 0)
    {
        // The count sums GCount, not the number of slots, so two stacks of 3 and 4 give 7. A null
        // goods list gives 0.
        int GoodsCount = 0;
        List<TeldeRia.Common.Data.GoodsData> goodsList = TeldeRia.Common.Data.GameGlobal.Data.roleData.GoodsDataList;
        if (goodsList != null)
        {
            for (int i = 0; i < goodsList.Count; i++)
            {
                GoodNode goodNode = TeldeRia.Common.Manager.DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsList[i].GoodsID);
                if (goodsList[i].Using == 1
                    || goodNode.QualityID == 4 || goodNode.QualityID == 5)
                {
                    //已装备物品,橙装物品,紫装物品不算进去
                    continue;
                }

                if (goodtype == 1)
                {
                    // In Categoriy mode, items that are forged, have any hole with State 1, or
                    // have an appended property level above zero are left out of the count.
                    if (goodsList[i].Forge_level > 0) continue;
                    if (goodsList[i].HoleStates != null
                        && goodsList[i].HoleStates.Count > 0
                        && goodsList[i].HoleStates.Exists(q => q.State == 1)) continue;
                    if (goodsList[i].AppendPropLev > 0) continue;
                }

                //神兵任务判断的是部位
                if (goodtype == 0
                    && goodNode.ID == goodInfo
                    || goodtype == 1
                    && goodNode.Categoriy == goodInfo)
                {
                    // && binds tighter than ||, so an item counts when goodtype is 0 and its ID
                    // matches, or when goodtype is 1 and its Categoriy matches. Any other goodtype
                    // value always returns 0.
                    GoodsCount += goodsList[i].GCount;
                }
            }
        }

        return GoodsCount;
    }

    public static void GetNpcPosOffset(int mapCode, int npcId, float distance, ref Vector3 pos)
    {
        // A zero vector is treated as "no position", and pos is left unchanged.
        if (pos == Vector3.zero)
        {
            return;
        }

        // The direction is passed to Mathf.Sin and Mathf.Cos, which take radians. The offset lies
        // on the XZ plane with length distance: x = sin(dir) and z = cos(dir). A dir of 0 with
        // distance 2 moves pos by +2 on z, and a negative distance moves it the opposite way.
        float dir = GlobalMethod.GetNPCDirByID(mapCode, npcId);
        Vector3 offset = new Vector3(Mathf.Sin(dir), 0, Mathf.Cos(dir)) * distance;

        pos += offset;
    }

    /// <summary>
    /// 任务需完成的目标是否已完成
    /// </summary>
    /// <param name="taskVO"></param>
    /// <param name="num"></param>
    /// <param name="taskVal"></param>
    /// <returns></returns>
    public static bool JudgeTaskTargetComplete(TaskNode taskVO, int num, int taskVal)
    {
        // num picks target 1 or 2. Any other value leaves targetNum at 0, which is then raised to
        // 1, so the test becomes taskVal >= 1.
        int targetNum = 0;
        if (num == 1)
        {
            // A negative TargetNPC1 means there is nothing to reach, so the target counts as done.
            // SecretSociety and FreightTask tasks are excluded from this shortcut and always
            // compare counts.
            if (taskVO.TaskClass != (int)TaskClasses.SecretSociety
                && taskVO.TaskClass != (int)TaskClasses.FreightTask
                && taskVO.TargetNPC1 < 0)
            {
                return true;
            }

            targetNum = taskVO.TargetNum1;
        }
        else if (num == 2)
        {
            // For the second target only FreightTask is excluded from the negative-NPC shortcut.
            if (taskVO.TaskClass != (int)TaskClasses.FreightTask && taskVO.TargetNPC2 < 0)
            {
                return true;
            }

            targetNum = taskVO.TargetNum2;
        }

        // A zero or negative target is treated as 1, so a progress value of 0 never counts as
        // complete. With TargetNum1 = 0, taskVal 0 returns false and taskVal 1 returns true.
        if (targetNum <= 0)
        {
            targetNum = 1;
        }

        return taskVal >= targetNum;
    }
}
