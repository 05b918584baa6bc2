/*
 * Handles server replies for the master–apprentice system, the master–apprentice (teacher) task,
 * freight tasks and two currency balances. Each static handler reads either positional string
 * fields or a deserialized protoObj from the network event. Most handlers switch on a result code:
 * success updates client state (GameGlobal.Data, TaskManager) or opens a UI context, while failure
 * codes pick a hint text that is localized and shown once after the switch, and only if it is
 * non-empty. The disciple-invite prompt keeps the inviting master's ID in the shared stateMaster
 * field until the player answers through Request_FromMasterInvite.
 */
using TeldeRia.Client.Kernel;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
using JalraNia;
using System;
using UIFramework;
using UnityEngine;

public partial class GameNetworkManager : Singleton<GameNetworkManager>, IGameNetworkManager
{
    public static void Response_AutoPushMasterQueue(EventArgs args)
    {
        // The explicit cast throws InvalidCastException if args is any other EventArgs type.
        TeldeRia.Network.EventSystem.NetworkEventArgs e = (TeldeRia.Network.EventSystem.NetworkEventArgs) args;
        int queueValue = Convert.ToInt32(e.fields[0]);
        int state = Convert.ToInt32(e.fields[1]);
        // Any state other than 1 does nothing. With state 1 the master popup is pushed only when
        // the auto checkbox option is on and the current main game has not set noShowBaishiPop.
        if (state == 1)
        {
            if (!GameGlobal.Data.IsAutocheckBox)
            {
                return;
            }
            if (!MainGame.currentMainGame.noShowBaishiPop)
            {
                UISystem.Push(new MasterPopupUIContext(), false);
            }
        }
    }

    /// <summary>
    /// Applies the same rule as Response_AutoPushMasterQueue but takes the typed event directly and
    /// reads only fields[1].
    /// </summary>
    public static void Response_AutoPushMaster(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        int state = Convert.ToInt32(e.fields[1]);
        if (state == 1)
        {
            if (!GameGlobal.Data.IsAutocheckBox)
            {
                return;
            }
            if (!MainGame.currentMainGame.noShowBaishiPop)
            {
                UISystem.Push(new MasterPopupUIContext(), false);
            }
        }
    }

    /// <summary>
    /// Reply to a request to take a disciple. fields[0] is the result code, fields[1] is a value
    /// whose meaning depends on the code (seconds, a count or a level), and fields[2] is a player
    /// name for the codes that show one.
    /// </summary>
    public static void Response_AcceptDisciple(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_AcceptDisciple", new object[0]);
        int result = int.Parse(e.fields[0]);
        string hintText = string.Empty;
        // This runs for every code, so fields[1] must always parse as an integer. Integer division
        // by 3600 turns seconds into whole hours and drops the remainder. Case 3 then adds one:
        // 5400 seconds gives 1 here and is shown as 2 hours.
        int banHours = int.Parse(e.fields[1]) / 0xe10;
        // The break-level node for the server's seal ID is looked up before the switch, even for
        // codes that never use it. Its Limitlevel fills the first placeholder of the seal-related
        // messages.
        ConfigBreakLevel configBreakLevel = DataTableManager.Get<ConfigBreakLevel>();
        BreakLevelNode breakLevelNode = configBreakLevel.GetBackBreakLevelNode(GameGlobal.Data.roleData.ServerSealID);
        switch (result)
        {
            // Success only writes a log line, so hintText stays empty and no hint is shown.
            case 1:
                LogSystem.Info("成功", new object[0]);
                break;
            case 2:
                hintText = string.Format(GameGlobal.GetLang("当前服务器未开放拜师/收徒功能"), new object[0]);
                break;
            case 3:
                hintText = string.Format(GameGlobal.GetLang("由于您强制解除师徒关系，您将在{0}小时内无法收徒"), (banHours + 1).ToString());
                break;
            case 4:
                hintText = string.Format(GameGlobal.GetLang("您所拥有的徒弟名额已达上限"), new object[0]);
                break;
            case 5:
                hintText = string.Format(GameGlobal.GetLang("无法收徒，一个玩家只可出师{0}个徒弟"), e.fields[1]);
                break;
            // Codes 6, 7 and 8 use the same text, with Limitlevel and fields[1] as a level. Codes
            // 12/13 and 0x17/0x18 are paired the same way.
            case 6:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，师傅等级大于{1}级才可收徒"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 7:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，师傅等级大于{1}级才可收徒"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 8:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，师傅等级大于{1}级才可收徒"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 9:
                hintText = string.Format(GameGlobal.GetLang("请将您所要收的徒弟组进您的队伍"), new object[0]);
                break;
            case 10:
                hintText = string.Format(GameGlobal.GetLang("您不是队伍的队长，无法收徒"), new object[0]);
                break;
            case 12:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，徒弟等级小于{1}级才可申请拜师"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 13:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，徒弟等级小于{1}级才可申请拜师"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 14:
                hintText = string.Format(GameGlobal.GetLang("徒弟等级小于{0}级才可申请拜师"), e.fields[1]);
                break;
            case 15:
                hintText = string.Format(GameGlobal.GetLang("【{0}】未在您的身边"), e.fields[2]);
                break;
            case 0x10:
                hintText = string.Format(GameGlobal.GetLang("师傅等级必须大于等于徒弟{0}级"), e.fields[1]);
                break;
            case 0x11:
                {
                    // Uses the same seconds-to-hours rounding as banHours, but names the other
                    // player from fields[2].
                    int hours = (int.Parse(e.fields[1]) / 0xe10) + 1;
                    hintText = string.Format(GameGlobal.GetLang("{0}距离上次强制结束师徒关系时间未到{1}小时，当前无法拜师"), e.fields[2], hours.ToString());
                    break;
                }
            case 0x12:
                hintText = string.Format(GameGlobal.GetLang("【{0}】已有师傅，无法收徒"), e.fields[2]);
                break;
            case 0x13:
                hintText = string.Format(GameGlobal.GetLang("请将您所要收的徒弟组进您的队伍，且队伍人数不可超过2人"), new object[0]);
                break;
            case 20:
                hintText = string.Format(GameGlobal.GetLang("徒弟未找到"), new object[0]);
                break;
            case 0x15:
                hintText = string.Format(GameGlobal.GetLang("物品id不对"), new object[0]);
                break;
            case 0x16:
                hintText = string.Format(GameGlobal.GetLang("一分钟内不能重复发送申请"), new object[0]);
                break;
            case 0x17:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，徒弟等级大于{1}级才可申请拜师"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 0x18:
                hintText = string.Format(GameGlobal.GetLang("当前服务器为{0}封印，徒弟等级大于{1}级才可申请拜师"), breakLevelNode.Limitlevel, e.fields[1]);
                break;
            case 0x19:
                hintText = string.Format(GameGlobal.GetLang("徒弟等级大于{0}级才可申请拜师"), e.fields[1]);
                break;
            // Codes with no case, such as 11, only log an error and show no hint.
            default:
                UnityEngine.Debug.LogError("ERR");
                break;
        }
        // The message was already formatted from a GetLang result and is passed through GetLang a
        // second time before it is shown.
        if (hintText != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hintText));
        }
    }

    /// <summary>
    /// fields[0] selects the gift type for the first-disciple gift view. The log text names
    /// Response_AcceptDisciple.
    /// </summary>
    public static void Response_FirstAcceptDisciplePush(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_AcceptDisciple", new object[0]);
        int giftType = int.Parse(e.fields[0]);
        UISystem.Push(new MasterViewFirstGiftContext(giftType), false);
    }

    /// <summary>
    /// A master has invited this player to become a disciple. fields[1] is the master's ID and
    /// fields[2] is the name shown in the prompt.
    /// </summary>
    public static void Response_AcceptDiscipleView(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_AcceptDiscipleView", new object[0]);
        int masterID = int.Parse(e.fields[1]);
        string masterName = e.fields[2];
        // Stored before branching, so stateMaster holds the inviting master for as long as the
        // prompt is open. Every handled choice resets it to 0.
        stateMaster = masterID;
        // If a map change is in progress, no prompt is shown and the invite is answered at once
        // with 0, the same answer sent for a refusal. stateMaster is not reset on this path.
        if (ChangeMapMgr.Share.IsChanging)
        {
            Request_FromMasterInvite(masterID, 0);
        }
        else
        {
            // The refuse label is first and the accept label second. In the callback, choice 2
            // sends 1 (accept), while choices 1 and 4 send 0. Any other choice sends nothing and
            // leaves stateMaster set.
            string[] buttons = new string[] { GameGlobal.GetLang("狠心拒绝"), GameGlobal.GetLang("欣然接受") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("师徒"), masterName + GameGlobal.GetLang("将收您为徒弟, 是否同意？"), buttons, (int choice) =>
            {
                switch (choice)
                {
                    case 1:
                        stateMaster = 0;
                        Request_FromMasterInvite(masterID, 0);
                        break;
                    case 2:
                        stateMaster = 0;
                        Request_FromMasterInvite(masterID, 1);
                        break;
                    case 4:
                        stateMaster = 0;
                        Request_FromMasterInvite(masterID, 0);
                        break;
                }
            }, "default", false, 60, 0, true, true, null, false);
        }
    }

    /// <summary>
    /// Reply to this player's answer to a master's invite. On code 1, fields[2] and fields[3] are
    /// parsed as integers and passed to MasterCG.InitMasterCG. Code 9 puts fields[1] into the
    /// message as given; it is not converted from seconds as in Response_AcceptDisciple.
    /// </summary>
    public static void Response_FromMasterInvite(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_FromMasterInvite", new object[0]);
        int result = int.Parse(e.fields[0]);
        string hintText = string.Empty;
        switch (result)
        {
            case 1:
                MasterCG.InitMasterCG(int.Parse(e.fields[2]), int.Parse(e.fields[3]));
                break;
            case 2:
                hintText = string.Format(GameGlobal.GetLang("当前服务器未开放拜师/收徒功能"), new object[0]);
                break;
            case 3:
                hintText = string.Format(GameGlobal.GetLang("您所拜的师傅徒弟名额已达上限"), new object[0]);
                break;
            case 4:
                hintText = string.Format(GameGlobal.GetLang("师傅不在您的队伍里"), new object[0]);
                break;
            case 5:
                hintText = string.Format(GameGlobal.GetLang("当前拜师为一阶解封，等级小于180级才可申请拜师"), new object[0]);
                break;
            case 6:
                hintText = string.Format(GameGlobal.GetLang("当前拜师为二阶解封，等级小于250级才可申请拜师"), new object[0]);
                break;
            case 7:
                hintText = string.Format(GameGlobal.GetLang("徒弟等级小于300级才可申请拜师"), new object[0]);
                break;
            case 8:
                hintText = string.Format(GameGlobal.GetLang("师傅等级必须大于等于徒弟20级"), new object[0]);
                break;
            case 9:
                hintText = string.Format(GameGlobal.GetLang("距离上次强制结束师徒关系时间未到{0}小时，当前无法拜师"), e.fields[1]);
                break;
            case 10:
                hintText = string.Format(GameGlobal.GetLang("请将您所要收的徒弟组进您的队伍，且队伍人数不可超过2人"), new object[0]);
                break;
            case 11:
                hintText = string.Format(GameGlobal.GetLang("拜师等级不足"), new object[0]);
                break;
            case 12:
                hintText = string.Format(GameGlobal.GetLang("因长时间未接受, 超时"), new object[0]);
                break;
            // Unknown codes are only logged, so nothing is shown to the player.
            default:
                UnityEngine.Debug.LogError("ERR");
                break;
        }
        if (hintText != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hintText));
        }
    }

    /// <summary>
    /// fields[1], not fields[0], carries the gift type used to open the gift view.
    /// </summary>
    public static void Response_SendGiftType(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_SendGiftType", new object[0]);
        int giftType = int.Parse(e.fields[1]);
        UISystem.Push(new MasterViewGiftContext(giftType), false);
    }

    /// <summary>
    /// fields[1] carries the evaluation type passed to the opinion view.
    /// </summary>
    public static void Response_MasterEvaluate(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_MasterEvaluate", new object[0]);
        int evaluateType = int.Parse(e.fields[1]);
        UISystem.Push(new MasterViewOpinionContext(evaluateType), false);
    }

    /// <summary>
    /// fields[1] is the result. -2 and -1 map to raw text keys that are localized once when shown,
    /// 1 only logs, and any other value is logged as an error.
    /// </summary>
    public static void Response_UpgradeMasterTitle(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        int result = Convert.ToInt32(e.fields[1]);
        string hintText = string.Empty;
        switch (result)
        {
            case -2:
                hintText = "未知错误";
                break;
            case -1:
                hintText = "师徒教导值不足";
                break;
            case 1:
                LogSystem.Info("成功", new object[0]);
                break;
            default:
                UnityEngine.Debug.LogError("ERR");
                break;
        }
        if (hintText != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hintText));
        }
    }

    /// <summary>
    /// Delivers a master–apprentice quiz question. fields[0] to fields[3] fill the proto (question,
    /// answer, already-answered ID and index), and fields[4] is the result code.
    /// </summary>
    public static void Response_MASTER_PRENTICE_QUESTION(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        MasterPrenticeQuestionProto proto = new MasterPrenticeQuestionProto();
        proto.QusetionID = Convert.ToInt32(e.fields[0]);
        proto.AnswerID = Convert.ToInt32(e.fields[1]);
        proto.AlreadyAnswerID = Convert.ToInt32(e.fields[2]);
        proto.AlreadyAnswerIndex = Convert.ToInt32(e.fields[3]);
        int result = Convert.ToInt32(e.fields[4]);
        switch (result)
        {
            // On success an open answer view receives the proto through the EVE_Teacher_Question
            // event, so it updates in place. Otherwise a new AnswerTeacherContext is pushed
            // carrying the proto.
            case 0:
                if (UISystem.IsUIOpen(UIType.AnswerTeacherView, true))
                {
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_Teacher_Question, new object[] { proto });
                }
                else
                {
                    UISystem.Push(new AnswerTeacherContext(proto), false);
                }
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("您当前不在队伍中，无法获取师徒题目"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("师徒任务没有达到开放时间"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("必须是师徒关系才能接取题目"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("无此任务信息"));
                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("师傅和徒弟必须同时接取任务"));
                break;
            case -7:
                HintMsgView.Hint(GameGlobal.GetLang("无此师徒答题题目"));
                // There is no default case, so result codes not listed here are ignored without
                // any log.
                break;
        }
    }

    /// <summary>
    /// Result of submitting an answer. fields[0] is the role that has already answered and
    /// fields[1] is the result code.
    /// </summary>
    public static void Response_MASTER_PRENTICE_SELECT(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        MasterPrenticeSelectProto proto = new MasterPrenticeSelectProto();
        proto.AlreadyAnswerRoleID = Convert.ToInt32(e.fields[0]);
        int result = Convert.ToInt32(e.fields[1]);
        switch (result)
        {
            // Success is forwarded only when the answer view is open; if it is closed, the reply
            // is dropped.
            case 0:
                if (UISystem.IsUIOpen(UIType.AnswerTeacherView, true))
                {
                    TeldeRia.Common.EvnetSystem.LogicEvnetSystem.Publish(TeldeRia.Common.EvnetSystem.LogicEventType.EVE_Teacher_Answer, new object[] { proto });
                }
                break;
            case -2:
                HintMsgView.Hint(GameGlobal.GetLang("您当前不在队伍中，无法回答问题"));
                break;
            case -3:
                HintMsgView.Hint(GameGlobal.GetLang("师徒任务没有达到开放时间"));
                break;
            case -4:
                HintMsgView.Hint(GameGlobal.GetLang("必须是师徒关系才能接取题目"));
                break;
            case -5:
                HintMsgView.Hint(GameGlobal.GetLang("无此任务信息"));
                break;
            case -6:
                HintMsgView.Hint(GameGlobal.GetLang("师傅和徒弟必须同时接取任务"));
                break;
            case -7:
                HintMsgView.Hint(GameGlobal.GetLang("无此师徒答题题目"));
                break;
            case -8:
                HintMsgView.Hint(GameGlobal.GetLang("你已经回答过问题"));
                break;
            case -9:
                HintMsgView.Hint(GameGlobal.GetLang("不存在的答案"));
                break;
            // -10 and -11 report whether the two answers matched. They arrive as error codes but
            // are shown as ordinary hints.
            case -10:
                HintMsgView.Hint(GameGlobal.GetLang("答案一致"));
                break;
            case -11:
                HintMsgView.Hint(GameGlobal.GetLang("答案不一致"));
                break;
        }
    }

    /// <summary>
    /// Reply to a request to accept the teacher task. The payload is a MasterTaskData in protoObj;
    /// if protoObj is missing or of another type, the "as" cast gives null and the handler logs and
    /// stops.
    /// </summary>
    public static void Response_GetTeacherTask(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_GetTeacherTask", new object[0]);
        TeldeRia.Common.Data.MasterTaskData taskData = e.protoObj as TeldeRia.Common.Data.MasterTaskData;
        if (taskData == null)
        {
            UnityEngine.Debug.LogError("获取师徒任务失败!");
            return;
        }
        int result = taskData.ret;
        string hintText = string.Empty;
        switch (result)
        {
            // On success the new task goes into the side box list, the remaining task count is
            // requested from the server, the task tab is redrawn if the side box exists, and all
            // task states are refreshed with true. The success hint is shown directly, so hintText
            // stays empty.
            case 1:
                TaskManager.RefreshSideBoxTaskAndSort(taskData.task, false, true);
                GameNetworkManager.SendGetTeacherTaskNum();
                if (MainUI_SideBox.shared != null)
                {
                    MainUI_SideBox.shared.Refresh(MainUI_SideBox.ViewType.Task);
                }
                HintMsgView.Hint(GameGlobal.GetLang("师徒任务接受成功"));
                TaskManager.shared.RefreshAllTaskState(true);
                break;
            case 2:
                // From here on the hints are raw text keys, localized once by the GetLang call
                // after the switch. Codes 4/5 and 7/13 use the same text.
                hintText = "师徒任务未开启，每周六系统将自动开启";
                break;
            case 3:
                hintText = "只有师傅组上徒弟，才可领取师徒任务";
                break;
            case 4:
                hintText = "只有师傅，且师傅为队长，才可领取师徒任务";
                break;
            case 5:
                hintText = "只有师傅，且师傅为队长，才可领取师徒任务";
                break;
            case 6:
                hintText = "只有师徒关系的两人组队才可领取师徒任务";
                break;
            case 7:
                hintText = "您的徒弟已经完成本周师徒任务";
                break;
            case 8:
                hintText = "师傅当前完成任务次数必须小于5次";
                break;
            case 9:
                hintText = "玩家与队伍内徒弟的距离必须小于等于30米";
                break;
            case 10:
                hintText = "玩家当前未接受师徒任务";
                break;
            case 11:
                hintText = "师傅完成任务奖励未领取，无法接取新任务";
                break;
            case 12:
                hintText = "师傅已经接过师徒任务，无法重复接取";
                break;
            case 13:
                hintText = "您的徒弟已经完成本周师徒任务";
                break;
            case 14:
                hintText = "徒弟已经接过师徒任务，无法重复接取";
                break;
            case 15:
                hintText = "背包已满，请先清理背包再来接取任务";
                break;
            case 0x10:
                hintText = "徒弟背包已满，请徒弟清理背包后再接取任务";
                break;
            case 0x11:
                hintText = "本周已没有任务次数";
                break;
            // Unlike the other handlers, the unknown-code log includes the numeric result.
            default:
                UnityEngine.Debug.LogError("ERR: " + result);
                break;
        }
        if (hintText != string.Empty)
        {
            HintMsgView.Hint(GameGlobal.GetLang(hintText));
        }
    }

    /// <summary>
    /// Progress update for the teacher task. fields[1] is the task ID, fields[2] the state,
    /// fields[3] and fields[4] the two progress values, and fields[5] the focus value. All six
    /// fields are converted before anything else runs.
    /// </summary>
    public static void Response_UpdateTeacherTask(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_UpdateTeacherTask", new object[0]);
        int roleID = Convert.ToInt32(e.fields[0]);
        int taskID = Convert.ToInt32(e.fields[1]);
        int state = Convert.ToInt32(e.fields[2]);
        int taskVal1 = Convert.ToInt32(e.fields[3]);
        int taskVal2 = Convert.ToInt32(e.fields[4]);
        int taskFocus = Convert.ToInt32(e.fields[5]);
        // The task ID is recorded before the check below, so it is set even when the update is
        // then ignored.
        TaskManager.shared.SetCurrentUpdateTaskID(taskID);
        TaskData taskData = TaskManager.GetTaskData(TaskClasses.TeacherTask, 0);
        // The update applies only if a teacher task exists locally and the one in progress has
        // this ID. Otherwise the handler returns before the final state refresh.
        if ((taskData == null) || (taskData.DoingTaskID != taskID))
        {
            return;
        }
        switch (state)
        {
            // In-progress update: the three values are copied into the local task and the side box
            // entry is re-sorted. Once the first progress value reaches the configured TargetNum1,
            // an open answer view is closed; for example, a target of 3 with taskVal1 = 3 closes
            // it.
            case 1:
                {
                    taskData.DoingTaskVal1 = taskVal1;
                    taskData.DoingTaskVal2 = taskVal2;
                    taskData.DoingTaskFocus = taskFocus;
                    TaskManager.RefreshSideBoxTaskAndSort(taskData, false, true);
                    ConfigTasks configTasks = DataTableManager.Get<ConfigTasks>();
                    TaskNode taskNode = configTasks.GetTaskXmlNodeByID(taskID);
                    if ((taskNode != null) && (taskVal1 >= taskNode.TargetNum1) && UISystem.IsUIOpen(UIType.AnswerTeacherView, true))
                    {
                        UISystem.Pop(UIType.AnswerTeacherView, true);
                    }
                    break;
                }
            // States 2, 3 and 4 end the task locally, with one hint for completion, one for a
            // disbanded team and one for a change of team leader.
            case 2:
                TaskManager.RemoveTeacherTask();
                HintMsgView.Hint(GameGlobal.GetLang("目标完成"));
                break;
            case 3:
                TaskManager.RemoveTeacherTask();
                HintMsgView.Hint(GameGlobal.GetLang("因您的队伍被解散，任务失败"));
                break;
            case 4:
                TaskManager.RemoveTeacherTask();
                HintMsgView.Hint(GameGlobal.GetLang("队长变更，师徒任务失败"));
                break;
        }
        // This runs after any matching update, including states the switch does not handle.
        TaskManager.shared.RefreshAllTaskState(false);
    }

    /// <summary>
    /// Receives a newly assigned teacher task as a TaskData in protoObj; if it is null, the handler
    /// logs and stops.
    /// </summary>
    public static void Response_NewTeacherTask(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_NewTeacherTask", new object[0]);
        TaskData taskData = e.protoObj as TaskData;
        if (taskData == null)
        {
            UnityEngine.Debug.LogError("获取新师徒任务失败");
            return;
        }
        TaskManager.RefreshSideBoxTaskAndSort(taskData, false, true);
        TaskManager.shared.RefreshAllTaskState(false);
        GameNetworkManager.SendGetTeacherTaskNum();
        // Calls StartAutoFight(false) before the new task is selected as the current target and
        // auto pathing is started.
        GlobalMethod.StartAutoFight(false);
        // The target must be set before SetTaskInfo and SyncStartTaskAutoFindRoad, since both work
        // from GameGlobal.Data.selectTargetTask. The path start is requested with a 2f argument
        // after SyncRoadAutoFinding is turned on.
        GameGlobal.Data.selectTargetTask = TaskManager.GetTaskNode(TaskClasses.TeacherTask, 0);
        TaskManager.SetTaskInfo(GameGlobal.Data.selectTargetTask);
        GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
        TaskManager.shared.SyncStartTaskAutoFindRoad(2f);
    }

    /// <summary>
    /// Rebuilds the teacher-task summary. The current round is the sum of fields[1] and fields[2]:
    /// for example, 2 and 1 give round 3, shown against a fixed maximum of 5.
    /// </summary>
    public static void Response_GetMasterTaskInfo(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->Response_GetMasterTaskInfo", new object[0]);
        int curRound = int.Parse(e.fields[1]) + int.Parse(e.fields[2]);
        int maxRound = 5;
        int curCount = 0;
        int maxCount = 0;
        int giftID = 0;
        // A reply with more than three fields is taken to carry the current count, maximum count
        // and gift ID in fields[3] to fields[5]. Shorter replies leave all three at 0.
        if (e.fields.Length > 3)
        {
            curCount = int.Parse(e.fields[3]);
            maxCount = int.Parse(e.fields[4]);
            giftID = int.Parse(e.fields[5]);
        }
        TaskManager.TeacherTaskInfo info = new TaskManager.TeacherTaskInfo();
        info.curRound = curRound;
        info.maxRound = maxRound;
        info.curCount = curCount;
        info.maxCount = maxCount;
        info.giftID = giftID;
        // The summary object is replaced as a whole, and the side box is then re-sorted with no
        // task and the first flag set so it picks up the new info.
        TaskManager.teacherTaskInfo = info;
        TaskManager.RefreshSideBoxTaskAndSort(null, true, false);
        // The task-state refresh is skipped while TaskManager.shared does not exist yet.
        if (TaskManager.shared != null)
        {
            TaskManager.shared.RefreshAllTaskState(false);
        }
    }

    /// <summary>
    /// Stores the master and apprentice relive times from fields[1] and fields[2] as longs. If no
    /// role data exists yet, the values are parsed and then discarded.
    /// </summary>
    public static void R_RefreshMasterReliveTime(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("CMD->R_RefreshMasterReliveTime", new object[0]);
        long masterReliveTime = long.Parse(e.fields[1]);
        long prenticeReliveTime = long.Parse(e.fields[2]);
        if (GameGlobal.Data.roleData != null)
        {
            GameGlobal.Data.roleData.masterReliveTime = masterReliveTime;
            GameGlobal.Data.roleData.prenticeReliveTime = prenticeReliveTime;
        }
    }

    public static void Response_MasterShopLimitInfo(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
    }

    /// <summary>
    /// Reply to accepting a freight task. The FreightTaskSaveClientData comes from protoObj and its
    /// ret field is the result; 0 means success and negative values are failures.
    /// </summary>
    public static void Response_ReceiveFreightTask(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("收到消息: CMD_SPR_RECEIVE_FREIGHTTASK", new object[0]);
        FreightTaskSaveClientData data = e.protoObj as FreightTaskSaveClientData;
        int result = data.ret;
        string hintText = string.Empty;
        switch (result)
        {
            // On success the data is stored globally before the task refresh and before the
            // player's own freight view is pushed, so both read the new data. A task end event is
            // then sent through SDKManager.
            case 0:
                LogSystem.Info("请求接受货运任务", new object[0]);
                GameGlobal.Data.freightTaskClientData = data;
                TaskManager.shared.RefreshAllTaskState(true);
                UISystem.Push(new FreightTaskUIContent(FreightUIType.MyUIView), false);
                SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
                break;
            case -1:
                hintText = "必须加入公会才能接任务";
                break;
            case -2:
                hintText = "没有相关配置";
                break;
            case -3:
                hintText = "未到开启时间";
                break;
            case -4:
                hintText = "没有数据缓存";
                break;
            case -5:
                hintText = "已达上限";
                break;
            case -6:
                hintText = "任务已接取";
                break;
            case -7:
                hintText = "添加新任务失败";
                break;
            case -8:
                hintText = "没有到达开启等级";
                break;
            default:
                UnityEngine.Debug.LogErrorFormat("未知错误: {0}", result);
                break;
        }
        if (hintText != string.Empty)
        {
            // The hint key is localized, then formatted with no arguments.
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(hintText), new object[0]));
        }
    }

    /// <summary>
    /// Overwrites the stored freight data with whatever protoObj holds. Because of the "as" cast,
    /// this stores null if the payload is not a FreightTaskSaveClientData.
    /// </summary>
    public static void Response_UpdateFreightData(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("收到消息: CMD_SPR_INFROM_UPDATEFREIGHT", new object[0]);
        FreightTaskSaveClientData data = e.protoObj as FreightTaskSaveClientData;
        GameGlobal.Data.freightTaskClientData = data;
    }

    /// <summary>
    /// Reply to viewing another freight order. On ret 0 the FirmOrderClientData is stored in
    /// GameGlobal.Data and the view for another player's order is pushed; negative codes map to
    /// hints.
    /// </summary>
    public static void Response_GetFreightTaskData(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("收到消息: CMD_SPR_GET_FREIGHTTASK_DATA", new object[0]);
        FirmOrderClientData data = e.protoObj as FirmOrderClientData;
        int result = data.ret;
        string hintText = string.Empty;
        switch (result)
        {
            case 0:
                GameGlobal.Data.FirmOrderClientData = data;
                UISystem.Push(new FreightTaskUIContent(FreightUIType.OtherUIView), false);
                break;
            case -1:
                hintText = "没有到达开启等级";
                break;
            case -2:
                hintText = "没有帮会";
                break;
            case -3:
                hintText = "没有配置数据";
                break;
            case -4:
                hintText = "没有货运数据";
                break;
            case -5:
                hintText = "任务已过期";
                break;
            case -6:
                hintText = "没有检索到此物品";
                break;
            case -7:
                hintText = "消息已过期";
                break;
            case -8:
                hintText = "获取货运数据失败";
                break;
            default:
                UnityEngine.Debug.LogErrorFormat("未知错误: {0}", result);
                break;
        }
        if (hintText != string.Empty)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(hintText), new object[0]));
        }
    }

    /// <summary>
    /// Result of finishing a freight task, read from fields[0]. Success sends the end event to
    /// SDKManager and removes the freight task from the side box.
    /// </summary>
    public static void Response_FreightTaskFinish(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        LogSystem.Info("收到消息: CMD_SPR_FREIGHTTASK_FINISH", new object[0]);
        int result = Convert.ToInt32(e.fields[0]);
        string hintText = string.Empty;
        switch (result)
        {
            case 0:
                SDKManager.SendTaskAndCarbon(TaskAndCarbonType.EndGame);
                LogSystem.Info("完成货运任务事件", new object[0]);
                MainUI_SideBox.shared.RemoveTask(TaskClasses.FreightTask, 0);
                break;
            case -1:
                hintText = "未到开启时间";
                break;
            case -2:
                hintText = "请先加入公会";
                break;
            case -3:
                hintText = "没有相关配置";
                break;
            case -4:
                hintText = "没有找到货运数据";
                break;
            case -5:
                hintText = "当前订单数据为空";
                break;
            case -6:
                hintText = "装填未完成";
                break;
            case -7:
                hintText = "奖励发送失败";
                break;
            case -8:
                hintText = "完成任务处理失败";
                break;
            default:
                UnityEngine.Debug.LogErrorFormat("未知错误: {0}", result);
                break;
        }
        if (hintText != string.Empty)
        {
            HintMsgView.Hint(string.Format(GameGlobal.GetLang(hintText), new object[0]));
        }
    }

    /// <summary>
    /// Update of the first currency. Exactly four fields are required; if AssertException returns
    /// false, the command ID (cast to TCPServerCmds) and the field count go into its message and
    /// the handler stops.
    /// </summary>
    public static void Respose_Money1Change(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (!GameGlobal.AssertException(e.fields.Length == 4, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds) e.CmdID)))
        {
            return;
        }
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        // Only an update for the local role changes the stored balance. fields[1] is the new
        // total, not a delta.
        if (Convert.ToInt32(e.fields[0]) == GameGlobal.Data.roleData.RoleID)
        {
            long newMoney = Convert.ToInt64(e.fields[1]);
            long oldMoney = GameGlobal.Data.roleData.Money1;
            // A gain is announced in battle chat and as a hint unless fields[3] is 1. The amount
            // shown is the difference: going from 100 to 150 reports 50. Decreases are stored
            // without any message.
            if ((newMoney > oldMoney) && (Convert.ToInt32(e.fields[3]) != 1))
            {
                JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您获得{0}{1}"), newMoney - oldMoney, PlayerInfo.GetStrName(PlayerInfo.Type.Money1)));
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("您获得了{0}") + PlayerInfo.GetStrName(PlayerInfo.Type.Money1), newMoney - oldMoney));
            }
            GameGlobal.Data.roleData.Money1 = newMoney;
        }
        // The coin display refresh runs even when the update was for another role ID.
        PlayerInfo.RefreshCoin(1);
    }

    /// <summary>
    /// Same flow as Respose_Money1Change for the second currency. It requires three fields, reads
    /// the announcement flag from fields[2], checks GameGlobal.IsRoleExist instead of testing
    /// roleData, and stores the total in YinLiang.
    /// </summary>
    public static void Respose_Money2Change(TeldeRia.Network.EventSystem.NetworkEventArgs e)
    {
        if (!GameGlobal.AssertException(e.fields.Length == 3, string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds) e.CmdID)))
        {
            return;
        }
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        if (Convert.ToInt32(e.fields[0]) == GameGlobal.Data.roleData.RoleID)
        {
            long newMoney = Convert.ToInt64(e.fields[1]);
            long oldMoney = GameGlobal.Data.roleData.YinLiang;
            if ((newMoney > oldMoney) && (Convert.ToInt32(e.fields[2]) != 1))
            {
                JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.AddBattleChatMessage(string.Format(GameGlobal.GetLang("您获得{0}{1}"), newMoney - oldMoney, PlayerInfo.GetStrName(PlayerInfo.Type.Money2)));
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("您获得了{0}") + PlayerInfo.GetStrName(PlayerInfo.Type.Money2), newMoney - oldMoney));
            }
            GameGlobal.Data.roleData.YinLiang = newMoney;
        }
        PlayerInfo.RefreshCoin(2);
    }
}
