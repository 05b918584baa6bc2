/*
 * Shows a two-tab quest window: one page lists the player's current tasks, the other lists tasks
 * that can be taken, called the meet page. Awake finds the child UI, wires the tabs and buttons,
 * and hooks the side box's task refresh event. StartEx subscribes to the
 * "TaskViewMeet"/"ReceivedMsg" event so the meet page is rebuilt from TaskManager's cached meet
 * tasks. On either page, picking an entry in a TaskViewDoubleToggle stores the selection, and a
 * property setter then fills the texts and buttons. Each "go" button closes the view and starts
 * auto pathing, except in a WorldBoss scene.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UIFramework;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TaskView : BaseView
{
    /// <summary>
    /// Roots of the two pages. The tab handlers switch their visibility so that normally just one
    /// page shows.
    /// </summary>
    Transform Task;
    Transform Meet;
    TaskViewContext m_Context;
    ToggleGroup toggleGroup;
    Toggle taskToggle, meetToggle;
    /// <summary>
    /// Assigned later by the async callback in Awake, so it stays null until that arrives; PreExit
    /// checks for this.
    /// </summary>
    private CoinSpine coin;
    private SkeletonGraphic tabSpine;

    #region TaskMeet
    TaskViewDoubleToggle taskDT_Meet;
    Button meetGetTask;
    Text meetTitle1, meetDesc1, meetTitle2, meetDesc2;
    /// <summary>
    /// The current meet selection is held in this field, meetTaskClass and sideTaskId. All three
    /// are written by OnValueChangeForMeet.
    /// </summary>
    string curMeetTaskName = string.Empty;
    TaskClasses meetTaskClass = TaskClasses.None;
    int sideTaskId;
    /// <summary>
    /// Reused across refreshes: GetEveryMeetTaskState clears and refills this same instance, then
    /// assigns it back through MeetToggleList.
    /// </summary>
    Dictionary<string, TaskViewDoubleToggle.sToggleData[]> meetToggleList = new Dictionary<string, TaskViewDoubleToggle.sToggleData[]>();
    #endregion

    #region Task
    /// <summary>
    /// Static and not assigned in this class; RefreshTask reads it when deciding whether to create
    /// a group.
    /// </summary>
    public static string mainTaskName;
    TaskViewDoubleToggle taskDT;
    Text txtTitle1, txtTitle2, txtDesc1, txtDesc2;
    Button btnAbandon, btnGo;
    /// <summary>
    /// The selected entry on the task page and its runtime data. Both are set together in the
    /// TNode_Task setter, and a null node means nothing is selected, which the go and abandon
    /// handlers check.
    /// </summary>
    TaskNode taskNode_Task = null;
    TaskData taskData_Task = null;

    #endregion

    void Awake()
    {
        Task = transform.Find("Task");
        Meet = transform.Find("Meet");
        // The close button stays hidden; closing goes through the coin bar's back callback
        // instead, which pops the UI.
        transform.Find("Main/Btn_Close").gameObject.SetActive(false);
        taskToggle = transform.Find("Tabs/Tab (1)").GetComponent<Toggle>();
        taskToggle.onValueChanged.AddListener(ToggleValueChanged1);
        meetToggle = transform.Find("Tabs/Tab (2)").GetComponent<Toggle>();
        meetToggle.onValueChanged.AddListener(ToggleValueChanged2);
        toggleGroup = transform.Find("Tabs").GetComponent<ToggleGroup>();
        tabSpine = transform.Find("Tabs").GetComponent<SkeletonGraphic>();
        AwakeTask();
        AwakeMeet();
        // The coin bar is created asynchronously. The callback stores it and labels it, and its
        // back action pops the top view.
        UIUtility.AysnAddCoinSpine(transform.Find("CoinsPos"),
          (coinSpine) =>
          {
              coin = coinSpine;
              coin.SetMoneys(false, GameGlobal.GetLang("任务"), () => { UISystem.Pop(); });
          });
    }

    /// <summary>
    /// Rewinds the coin bar's animation when the view leaves, but only once the async load has
    /// delivered it.
    /// </summary>
    public override void PreExit()
    {
        base.PreExit();
        if (null != coin)
        {
            coin.ResetPlay();
        }
    }

    /// <summary>
    /// Subscribes to meet data messages so that later replies rebuild the meet page while the view
    /// is active.
    /// </summary>
    public override void StartEx()
    {
        base.StartEx();
        StartMeet();
    }

    /// <summary>
    /// The task page follows the tab. Meet is set to !v when the tab turns on, which hides it, or
    /// when it turns off while meet tasks exist, which shows it. If the tab turns off with no meet
    /// tasks, Meet is left as it is. Turning the tab on also plays a sound and rebuilds the task
    /// list.
    /// </summary>
    void ToggleValueChanged1(bool v)
    {
        Task.gameObject.SetActive(v);
        // Because && binds before ||, this reads as (!v && IsHaveMeetTask()) || v.
        if (!v && IsHaveMeetTask() || v)
        {
            Meet.gameObject.SetActive(!v);
        }

        if (v)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            RefreshTask();
        }
    }

    /// <summary>
    /// Mirror of the first tab. Meet is shown on selection only when meet tasks exist, and is
    /// always hidden on deselection, while Task takes !v unconditionally. Selecting the tab also
    /// asks the server for meet task info.
    /// </summary>
    void ToggleValueChanged2(bool v)
    {
        if (v && IsHaveMeetTask() || !v)
        {
            Meet.gameObject.SetActive(v);
        }
        Task.gameObject.SetActive(!v);
        if (v)
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
            GameNetworkManager.S_MeetTaskInfo();
        }
    }

    /// <summary>
    /// The context is cast before base.OnEnter and used without a null check, so it must be a
    /// TaskViewContext. With allowSwitchOff false, setting taskToggle on fires
    /// ToggleValueChanged1(true) if the toggle changes, which refreshes the list before the pointed
    /// toggle is selected.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        m_Context = context as TaskViewContext;
        base.OnEnter(context);
        toggleGroup.allowSwitchOff = false;
        taskToggle.isOn = true;
        SelectPointedToggle(m_Context.m_MainToggleTag, m_Context.m_SubToggleTag);
        if (tabSpine != null)
        {
            tabSpine.Play();
        }

        // Rebuilds the meet page from the data already cached, or hides Meet when there is none.
        ReceivedMeetTaskMsg();
    }

    /// <summary>
    /// allowSwitchOff is enabled before both toggles are turned off, because a ToggleGroup that
    /// forbids switching off keeps its last toggle on.
    /// </summary>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        toggleGroup.allowSwitchOff = true;
        taskToggle.isOn = false;
        meetToggle.isOn = false;
    }

    #region TaskMeet
    /// <summary>
    /// Returns false for a null or empty dictionary, and also when the dictionary has exactly one
    /// key whose list starts with a Main class entry. For example, one key with [Main, Side] gives
    /// false, and two keys give true whatever they hold.
    /// </summary>
    bool IsHaveMeetTask()
    {
        bool result = true;
        if (TaskManager.shared.meetTasks == null)
        {
            result = false;
        }
        else if (TaskManager.shared.meetTasks.Count <= 0)
        {
            result = false;
        }
        if (TaskManager.shared.meetTasks != null && TaskManager.shared.meetTasks.Count == 1)
        {
            foreach (KeyValuePair<string, List<TaskViewDoubleToggle.sToggleData>> item in TaskManager.shared.meetTasks)
            {
                if (item.Value != null && item.Value.Count > 0 &&
                     item.Value[0].taskClass == (int)TaskClasses.Main)
                {
                    result = false;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Does nothing while the view's GameObject is inactive. Otherwise it either refills the meet
    /// toggles or hides the Meet page.
    /// </summary>
    void ReceivedMeetTaskMsg()
    {
        bool haveMeetTask = IsHaveMeetTask();
        if (haveMeetTask && gameObject.activeSelf)
        {
            GetEveryMeetTaskState();
        }
        if (!haveMeetTask && gameObject.activeSelf)
        {
            Meet.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every assignment refills the page, even when the value is unchanged, so the selection fields
    /// must be set first.
    /// </summary>
    TaskClasses MeetTaskClass
    {
        get => meetTaskClass;
        set
        {
            meetTaskClass = value;
            SetPageInfoForTaskMeet();
        }
    }

    /// <summary>
    /// A non-empty value clears the double toggle and initializes it again, with
    /// OnValueChangeForMeet as its callback. A null or empty value instead shows the placeholder
    /// texts and hides the go button.
    /// </summary>
    Dictionary<string, TaskViewDoubleToggle.sToggleData[]> MeetToggleList
    {
        get => meetToggleList;
        set
        {
            meetToggleList = value;
            if (meetToggleList != null && meetToggleList.Count > 0)
            {
                taskDT_Meet.Clear();
                taskDT_Meet.Init(meetToggleList, OnValueChangeForMeet);
            }
            else
            {
                ResetPageInfo();
            }
        }
    }

    void AwakeMeet()
    {
        LanguagesManager.Instance.SetTextsInChildren(transform);
        taskDT_Meet = Meet.Find("TaskViewDoubleToggle").GetComponent<TaskViewDoubleToggle>();
        meetGetTask = Meet.Find("BtnGo").GetComponent<Button>();
        meetTitle1 = Meet.Find("Title1").GetComponent<Text>();
        meetTitle2 = Meet.Find("Title2").GetComponent<Text>();
        meetDesc1 = Meet.Find("Desc1").GetComponent<Text>();
        meetDesc2 = Meet.Find("Desc2").GetComponent<Text>();
        Meet.Find("BtnGo/Text").GetComponent<Text>().text = GameGlobal.GetLang("立即前往");
        Meet.Find("BtnGo").GetComponent<Button>().onClick.AddListener(GetMeetTaskToDoing);
    }

    void StartMeet()
    {
        MonoEventManager.Subscribe(gameObject, "TaskViewMeet", "ReceivedMsg", ReceivedMeetTaskMsg);
    }

    /// <summary>
    /// Blocked in a WorldBoss scene. Each daily class maps to a fixed NPC id. Main and SideTask
    /// leave npcId at 0 and, when sideTaskId is positive, request the configured task from its
    /// source NPC instead. Apart from the WorldBoss case, the view is always popped at the end.
    /// </summary>
    void GetMeetTaskToDoing()
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.WorldBoss)
        {
            HintMsgView.Hint(GameGlobal.GetLang("青铜仙殿场景不允许地图传送"));
            return;
        }
        int npcId = 0;
        switch (meetTaskClass)
        {
            case TaskClasses.TeacherTask:
                npcId = 132;
                break;
            case TaskClasses.YTLTask:
                npcId = 125;
                break;
            case TaskClasses.SecretSociety:
                npcId = 150;
                break;
            case TaskClasses.FreightTask:
                npcId = 4001;
                break;
            case TaskClasses.BaoTuTask:
                npcId = 110;
                break;
            case TaskClasses.FightDragon:
                npcId = 4006;
                break;
            case TaskClasses.Main:
            case TaskClasses.SideTask:
                if (sideTaskId > 0)
                {
                    var xmlNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(sideTaskId);
                    // Uses the config entry's own SourceNPC, ID and class for the request rather
                    // than the meet selection's class.
                    GameNetworkManager.Request_NewTask(xmlNode.SourceNPC, xmlNode.ID, (TaskClasses)xmlNode.TaskClass);
                }
                break;
            case TaskClasses.None:
            default:
                break;
        }

        if (npcId > 0 && meetTaskClass != TaskClasses.SideTask)
        {
            // Only FightDragon and FreightTask pass the role's faction to the NPC lookup; every
            // other class passes 0.
            int faction = meetTaskClass == TaskClasses.FightDragon || meetTaskClass == TaskClasses.FreightTask ?
                GameGlobal.Data.roleData.Faction : 0;
            TaskManager.TaskInfo info = TaskManager.GetAutoFindNPCInfo(npcId, ExtActionTypes.EXTACTION_NPCDLG, faction);
            TaskManager.AutoFindRoad(info, 2000);
        }
         UISystem.Pop(UIType.TaskView, true);
    }

    /// <summary>
    /// Copies each list from TaskManager.shared.meetTasks into an array under the same key. Keys
    /// containing the bracketed marker literal are skipped on every iteration, so they never get an
    /// entry. An empty list gives no key, because its loop body never runs.
    /// </summary>
    void GetEveryMeetTaskState()
    {
        meetToggleList.Clear();
        foreach (KeyValuePair<string, List<TaskViewDoubleToggle.sToggleData>> itm in TaskManager.shared.meetTasks)
        {
            for (int i = 0; i < itm.Value.Count; i++)
            {
                if (itm.Key.Contains("[主线]"))
                {
                    continue;
                }
                if (!meetToggleList.ContainsKey(itm.Key))
                {
                    // The array is sized to the full list length at the first index, and later
                    // indexes fill the slots that follow.
                    meetToggleList[itm.Key] = new TaskViewDoubleToggle.sToggleData[itm.Value.Count];
                }
                meetToggleList[itm.Key][i] = itm.Value[i];
            }
        }
        // Reassigns the same instance through the property so that its setter re-initializes the
        // toggles.
        MeetToggleList = meetToggleList;
    }
   
    /// <summary>
    /// curMeetTaskName must be set before MeetTaskClass, because the setter reads it to fill the
    /// page; sideTaskId is set before it too, so the description for main and side quests uses the
    /// selected id.
    /// </summary>
    void OnValueChangeForMeet(int i1, int i2, string s1, string s2, int taskID, int taskClass)
    {
        curMeetTaskName = s2;
        meetGetTask.gameObject.SetActive(true);
        sideTaskId = taskID;
        MeetTaskClass = (TaskClasses)taskClass;
    }
    /// <summary>
    /// Leaves meetDesc1 unchanged and hides the go button, so there is nothing left to act on.
    /// </summary>
    void ResetPageInfo()
    {
        meetTitle1.text = GameGlobal.GetLang("没有任务");
        meetTitle2.text = GameGlobal.GetLang("没有任务");
        meetDesc2.text = GameGlobal.GetLang("没有可接任务");
        meetGetTask.gameObject.SetActive(false);
    }

    void SetPageInfoForTaskMeet()
    {
        // Both a class and a name are needed; otherwise the placeholder page is shown.
        if (MeetTaskClass == TaskClasses.None || string.IsNullOrEmpty(curMeetTaskName))
        {
            ResetPageInfo();
            return;
        }
        meetTitle1.text = curMeetTaskName;
        meetTitle2.text = GameGlobal.GetLang("任务详情");
        meetDesc2.text = GetMeetTaskDesc(MeetTaskClass);
        meetGetTask.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds a multi-line text from the server's per-class progress entry and the config node's
    /// two descriptions. Rounds and counts are shown one-based: HuanID 0 and RecNum 2 give round 1,
    /// time 3. When no progress entry exists, the round and count lines stay empty but still take
    /// up lines.
    /// </summary>
    private string GetSingleMeetTaskDesc(TaskClasses taskClass)
    {
        string result = string.Empty;
        string roundStr = string.Empty;
        string times = string.Empty;
        string dayReceiveStr = string.Empty;
        string monthStr = string.Empty;
      
        DailyTaskViewData data = null;
        if (TaskManager.shared.MeetTaskData != null)
        {
            data = TaskManager.shared.MeetTaskData.Find(q => q.TaskType == (int)taskClass);
        }
        MissedDailyTaskNode node = null;
        // node stays null when the config has no entry for this class, so both config strings stay
        // empty.
        if (DataTableManager.Get<ConfigMissedDailyTask>().GetMissedDailyTaskNode((int)taskClass, out node))
        {
            if (node.Describe1 != null && node.Describe1 != string.Empty)
            {
                dayReceiveStr = GameGlobal.GetLang(node.Describe1);
                // The first config description is localized and colored green; the second is
                // localized but left uncolored.
                dayReceiveStr = GlobalMethod.ChangeStrColor(dayReceiveStr, "00ff00");
            }
            if (node.Describe2 != null && node.Describe2 != string.Empty)
            {
                monthStr = GameGlobal.GetLang(node.Describe2);
            }
        }
      

        if (data != null)
        {
            result = string.Format(GameGlobal.GetLang("当前任务轮次: 第{0}轮 第{1}次"), data.HuanID + 1, data.RecNum + 1);
            result = GlobalMethod.ChangeStrColor(result, "00ff00");
            if (taskClass == TaskClasses.TeacherTask)
            {
                times = string.Format(GameGlobal.GetLang("作为徒弟已完成次数: {0}次"), data.FinishNum);
            }
            else
            {
                times = string.Format(GameGlobal.GetLang("今日已完成次数: {0}次"), data.FinishNum);
            }

            times = GlobalMethod.ChangeStrColor(times, "00ff00");
        }
        else if (node != null)
        {
            // A FightDragon task without progress data reads Describe2 again here, without the
            // non-empty check used above.
            if (taskClass == TaskClasses.FightDragon)
            {
                monthStr = GameGlobal.GetLang(node.Describe2);
            }
        }

        // Layout: TeacherTask shows the count and second description. Without the first
        // description the order is round, count, second description; without the second it is
        // round, count, first description. Otherwise all four lines are shown.
        if (taskClass == TaskClasses.TeacherTask)
        {
            result = string.Format("{0}\r\n{1}", times, monthStr);
        }
        else if (dayReceiveStr == string.Empty)
        {
            result = string.Format("{0}\r\n{1}\r\n{2}", result, times, monthStr);
        }
        else if (monthStr == string.Empty)
        {
            result = string.Format("{0}\r\n{1}\r\n{2}", result, times, dayReceiveStr);
        }
        else
        {
            result = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", result, times, dayReceiveStr, monthStr);
        }
        return result;
    }

    /// <summary>
    /// The six daily classes get the progress text. Main and SideTask show the configured task
    /// information for sideTaskId, not passed through GetLang here. Any other class gives an empty
    /// string.
    /// </summary>
    private string GetMeetTaskDesc(TaskClasses taskClass)
    {
        string result = string.Empty;
        switch (taskClass)
        {
            case TaskClasses.TeacherTask:
            case TaskClasses.YTLTask:
            case TaskClasses.SecretSociety:
            case TaskClasses.FreightTask:
            case TaskClasses.BaoTuTask:
            case TaskClasses.FightDragon:
                result = GetSingleMeetTaskDesc(taskClass);
                break;
            case TaskClasses.SideTask:
            case TaskClasses.Main:
                if (sideTaskId > 0)
                {
                    var node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(sideTaskId);
                    if (node != null)
                    {
                        result = node.taskinformation;
                    }
                }
                break;
            default:
                break;
        }
        return result;
    }
    #endregion

    #region Task
    /// <summary>
    /// 设置每日任务
    /// </summary>
    TaskNode TNode_Task
    {
        // Assigning null only clears the field and leaves the texts and buttons as they were. For
        // a node, it loads the task data, fills the texts, shows go, and then picks abandon
        // visibility by class. Main, SideTask and TeacherCompleteTask cannot be abandoned, and a
        // failed YTL run also hides go.
        set
        {
            taskNode_Task = value;
            if (taskNode_Task != null)
            {
                taskData_Task = TaskManager.GetTaskData((TaskClasses)taskNode_Task.TaskClass, taskNode_Task.ID);
                SetTaskInfo();
                btnGo.gameObject.SetActive(true);
                switch ((TaskClasses)taskNode_Task.TaskClass)
                {
                    case TaskClasses.Main: //主线任务
                    case TaskClasses.SideTask://支线任务
                    case TaskClasses.TeacherCompleteTask:
                        btnAbandon.gameObject.SetActive(false);
                        break;
                    case TaskClasses.YTLTask://一条龙
                        if (TaskManager.ytlFail)//失败了，不让玩家前往
                        {
                            btnGo.gameObject.SetActive(false);
                        }
                        else
                        {
                            btnGo.gameObject.SetActive(true);

                        }
                        btnAbandon.gameObject.SetActive(true);
                        break;
                    case TaskClasses.TeacherTask:
                    case TaskClasses.SecretSociety:
                    case TaskClasses.BaoTuTask:
                    default:
                        btnAbandon.gameObject.SetActive(true);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 获取每日任务界面组件
    /// </summary>
    void AwakeTask()
    {
        taskDT = Task.Find("TaskViewDoubleToggle").GetComponent<TaskViewDoubleToggle>();
        txtTitle1 = Task.Find("Title1").GetComponent<Text>();
        txtTitle2 = Task.Find("Title2").GetComponent<Text>();
        txtDesc1 = Task.Find("Desc1").GetComponent<Text>();
        txtDesc2 = Task.Find("Desc2").GetComponent<Text>();
        Task.Find("BtnGo/Text").GetComponent<Text>().text = GameGlobal.GetLang("立即前往");

        btnGo = Task.Find("BtnGo").GetComponent<Button>();
        // Checks run in order: no selection, WorldBoss scene, then a failed freight or YTL task
        // (TaskOver below 0). Any of these shows a hint or does nothing; otherwise the view is
        // popped before auto pathing starts.
        btnGo.onClick.AddListener(() =>
        {
            if (taskNode_Task != null)
            {
                if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.WorldBoss)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("青铜仙殿场景不允许地图传送"));
                    return;
                }
                if (taskNode_Task.TaskClass == (int)TaskClasses.FreightTask && taskData_Task.TaskOver < 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("货运任务已失败，请先放弃任务"));
                    return;
                }
                if (taskNode_Task.TaskClass == (int)TaskClasses.YTLTask && taskData_Task.TaskOver < 0)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("一条龙任务已失败，请先放弃任务"));
                    return;
                }
                UISystem.Pop(UIType.TaskView, true);
                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode_Task.TaskClass, taskNode_Task.ID);
            }
        });
        // The click sound plays on press down, separately from the click handler.
        EventTriggerListener.Get(btnGo.gameObject).onDown = OoDowmGoTo;
        btnAbandon = Task.Find("BtnAbandon").GetComponent<Button>();
        btnAbandon.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("放弃任务");

        btnAbandon.onClick.AddListener(OnClickGiveUp);
        // The matching unsubscribe is in OnDestroy.
        MainUI_SideBox.shared.onTaskRefreshEvent += RefreshTask;
    }

    void OoDowmGoTo(GameObject go)
    {
        GlobalMethod.PlayUISound("ui_5", "ui");
    }

    /// <summary>
    /// SecretSociety, BaoTuTask and TeacherTask ask for confirmation first, in a dialog with two
    /// buttons. Any other class is abandoned straight away.
    /// </summary>
    void OnClickGiveUp()
    {
        if (taskNode_Task == null)
        {
            return;
        }
        if (taskNode_Task.TaskClass == (int)TaskClasses.SecretSociety)//帝王之路
        {
            string[] btns = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("放弃成帝之路，会损失本轮剩余的任务次数，确定要放弃吗？"), btns, GiveUpTaskTip, "OnClickGiveUp");
        }
        else if (taskNode_Task.TaskClass == (int)TaskClasses.BaoTuTask)//藏宝图
        {
            string[] btns = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("放弃本次任务，会损失本轮剩余的任务次数，确定要放弃吗？"), btns, GiveUpTaskTip, "OnClickGiveUp");
        }
        else if (taskNode_Task.TaskClass == (int)TaskClasses.TeacherTask)//师徒任务
        {
            string[] btns = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("放弃本次任务，会损失本周剩余的任务次数，确定要放弃吗？"), btns, GiveUpTaskTip, "OnClickGiveUp");
        }
        else
        {
            GiveUpTask();
        }
    }

    /// <summary>
    /// 放弃任务提示
    /// </summary>
    /// <param name="i"></param>
    void GiveUpTaskTip(int i)
    {
        // Only result 2 abandons the task; 1, 3 and any other value close the dialog without
        // acting.
        switch (i)
        {
            case 1:
                break;
            case 2:
                GiveUpTask();
                break;
            case 3:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 放弃任务
    /// </summary>
    void GiveUpTask()
    {
        // The config node is looked up by the data's DoingTaskID, not by taskNode_Task. YTL uses
        // its own abandon request. SecretSociety and BaoTu first clear the global target task if
        // it is of the same class. The sound plays even when no request is sent.
        if (taskData_Task != null)
        {
            var node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskData_Task.DoingTaskID);
            if (node != null)
            {
                switch ((TaskClasses)node.TaskClass)
                {
                    case TaskClasses.YTLTask:
                        GameNetworkManager.S_AbandonTransTask();
                        break;
                    case TaskClasses.SecretSociety:
                        if (GameGlobal.Data.selectTargetTask != null &&
                            GameGlobal.Data.selectTargetTask.TaskClass == (int)TaskClasses.SecretSociety)
                        {
                            GameGlobal.Data.selectTargetTask = null;
                        }
                        GameNetworkManager.S_AbandonTask(taskData_Task.DbID, taskData_Task.DoingTaskID);
                        break;
                    case TaskClasses.BaoTuTask:
                        if (GameGlobal.Data.selectTargetTask != null &&
                            GameGlobal.Data.selectTargetTask.TaskClass == (int)TaskClasses.BaoTuTask)
                        {
                            GameGlobal.Data.selectTargetTask = null;
                        }
                        GameNetworkManager.S_AbandonTask(taskData_Task.DbID, taskData_Task.DoingTaskID);
                        break;
                    default:
                        GameNetworkManager.S_AbandonTask(taskData_Task.DbID, taskData_Task.DoingTaskID);
                        break;
                }
            }
        }
        GlobalMethod.PlayUISound("ui_3", "ui");
    }

    /// <summary>
    /// OnDestroy
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The shared side box may be gone before this view, hence the null check before
        // unsubscribing.
        if (MainUI_SideBox.shared != null)
        {
            MainUI_SideBox.shared.onTaskRefreshEvent -= RefreshTask;
        }
    }

    /// <summary>
    /// 刷新每日任务
    /// </summary>
    void RefreshTask()
    {
        // Rebuilds the grouped task list while the view is active and the config is loaded. An
        // untaken next main task goes first, followed by each task from the role's list under its
        // toggle names. If any entry matches the current update id, the id is reset to -1 and only
        // the selected task's text is refreshed, without rebuilding the toggles. With no entries
        // at all, nothing changes.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        var configDic = DataTableManager.Get<ConfigSystemTasksList>().SystemTasksListXmlDic;
        if (configDic == null || configDic.Count == 0)
        {
            NKDebugTool.LogError("加载配置文件失败");
            return;
        }
        bool bCurUpdate = false;
        List<TaskViewDoubleToggle.sToggleData> list = null;
        string mainToggle = string.Empty;
        string tempMainToggle = string.Empty;
        Dictionary<string, List<TaskViewDoubleToggle.sToggleData>> dicData = new Dictionary<string, List<TaskViewDoubleToggle.sToggleData>>();

        // 如果下一个主线任务任务尚未接取 则强制显示到第一位
        var mainTask = TaskManager.GetTaskData(TaskClasses.Main);
        if (mainTask == null && TaskManager.shared.NextMainTaskNode != null)
        {
            // type1 and type2 are config IDs. The group key comes from TypeList1 of the first, and
            // the label prefix from the localized TypeList2 of the second.
            var type = getTaskType(configDic, TaskManager.shared.NextMainTaskNode.type1);
            var subType = getTaskType(configDic, TaskManager.shared.NextMainTaskNode.type2);
            if (type != null && subType != null)
            {
                mainToggle = type.TypeList1;
                tempMainToggle = GameGlobal.GetLang(subType.TypeList2);
                if (!dicData.TryGetValue(mainToggle, out list))
                {
                    dicData[mainToggle] = new List<TaskViewDoubleToggle.sToggleData>();
                }
                var data = new TaskViewDoubleToggle.sToggleData();
                // For a sub label "A" and a title "B", the entry name is "[A]B".
                data.name = string.Format("[{0}]{1}", tempMainToggle, GameGlobal.GetLang(TaskManager.shared.NextMainTaskNode.Title));
                data.id = TaskManager.shared.NextMainTaskNode.ID;
                dicData[mainToggle].Add(data);

                if (data.id == TaskManager.shared.GetCurrentUpdateTaskID())
                {
                    bCurUpdate = true;
                }
            }
        }

        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.TaskDataList != null)
        {
            foreach (var taskData in GameGlobal.Data.roleData.TaskDataList)
            {
                string dicKey = TaskManager.GetMainToggleName(taskData.DoingTaskID);
                string subKey = TaskManager.GetSubToggleName(taskData.DoingTaskID);
                var taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskData.DoingTaskID);
                // Tasks without both toggle names are left off the list.
                if (dicKey != string.Empty && subKey != string.Empty)
                {
                    // A new group is created when no group exists under mainToggle and none exists
                    // yet for dicKey; the block below covers the case where the mainTaskName group
                    // already exists.
                    if (!dicData.TryGetValue(mainToggle, out list) && !(dicData.ContainsKey(dicKey)))
                    {
                        dicData[dicKey] = new List<TaskViewDoubleToggle.sToggleData>();
                    }
                    var sValue = new TaskViewDoubleToggle.sToggleData();
                    sValue.name = subKey;
                    sValue.id = taskNode.ID;

                    if (dicKey != mainTaskName &&
                        dicData.ContainsKey(mainTaskName) &&
                        !(dicData.ContainsKey(dicKey)))
                    {
                        dicData[dicKey] = new List<TaskViewDoubleToggle.sToggleData>();
                    }
                    dicData[dicKey].Add(sValue);

                    if (sValue.id == TaskManager.shared.GetCurrentUpdateTaskID())
                    {
                        bCurUpdate = true;
                    }
                }
            }
        }

        // Dictionary order follows insertion, so the pending main task's group comes first when it
        // was added.
        Dictionary<string, TaskViewDoubleToggle.sToggleData[]> dataArr = new Dictionary<string, TaskViewDoubleToggle.sToggleData[]>();
        foreach (KeyValuePair<string, List<TaskViewDoubleToggle.sToggleData>> itm in dicData)
        {
            dataArr[itm.Key] = itm.Value.ToArray();
        }
        if (dataArr != null && dataArr.Count > 0)
        {
            if (bCurUpdate)
            {
                // Resetting the id stops the next refresh from taking this branch again.
                TaskManager.shared.SetCurrentUpdateTaskID(-1);
                SetTaskInfo();
            }
            else
            {
                taskDT.Clear();
                taskDT.Init(dataArr, OnValueChange);
            }
        }
    }

    /// <summary>
    /// Does nothing until the double toggle is found, or when either tag is null.
    /// </summary>
    public void SelectPointedToggle(string mainToggle, string subToggle)
    {
        if (null != taskDT )
        {
            if (null != mainToggle && null != subToggle)
            {
                taskDT.SelectPointedToggle(mainToggle, subToggle);
            }
        }
    }

    /// <summary>
    /// 设置任务信息
    /// </summary>
    void SetTaskInfo()
    {
        // With no selection, all four texts show placeholders.
        if (taskNode_Task == null)
        {
            txtTitle1.text = GameGlobal.GetLang("没有任务");
            txtDesc1.text = GameGlobal.GetLang("没有可做任务");
            txtTitle2.text = GameGlobal.GetLang("没有任务");
            txtDesc2.text = GameGlobal.GetLang("没有可做任务");
            return;
        }

        // A task whose conditions are not yet met keeps its title and first description but shows
        // placeholders in the details area.
        Boolean bLess = (TaskManager.GetTaskState(taskNode_Task) == TaskState.InsufficientConditions);
        txtTitle1.text = GameGlobal.GetLang(TaskManager.GetTaskTypeNameByTaskClass(taskNode_Task.TaskClass)) + GameGlobal.GetLang(taskNode_Task.Title);
        txtDesc1.text = GameGlobal.GetLang(TaskManager.GetTaskDesc(taskNode_Task));
        txtTitle2.text = bLess ? GameGlobal.GetLang("没有任务") : GameGlobal.GetLang("任务详情");
        txtDesc2.text = bLess ? GameGlobal.GetLang("没有可做任务") : GameGlobal.GetLang(GetTaskDesc2((TaskClasses)taskNode_Task.TaskClass));
    }

    void OnValueChange(int i1, int i2, string s1, string s2, int taskID, int taskClass)
    {
        // Resolves the picked entry to its config node, and the TNode_Task setter then fills the
        // page.
        TNode_Task = GetTaskType(taskID, taskClass);
    }

    TaskNode GetTaskType(int taskID, int taskClass)
    {
        TaskNode taskNode = null;
        switch (taskClass)
        {
            case (int)TaskClasses.SecretSociety://帝王之路
                taskNode = TaskManager.GetTaskNode(TaskClasses.SecretSociety, taskID);
                break;
            case (int)TaskClasses.BaoTuTask://藏宝图
                taskNode = TaskManager.GetTaskNode(TaskClasses.BaoTuTask, taskID);
                break;
            case (int)TaskClasses.FreightTask://运镖
                taskNode = TaskManager.GetTaskNode(TaskClasses.FreightTask, taskID);
                break;
            case (int)TaskClasses.YTLTask://一条龙
                taskNode = TaskManager.GetTaskNode(TaskClasses.YTLTask, taskID);
                break;
            case (int)TaskClasses.TeacherTask://师徒
                taskNode = TaskManager.GetTaskNode(TaskClasses.TeacherTask, taskID);
                break;
            case (int)TaskClasses.TeacherCompleteTask:
                taskNode = TaskManager.GetTaskNode(TaskClasses.TeacherCompleteTask, taskID);
                break;
            case (int)TaskClasses.SideTask://支线
                taskNode = TaskManager.GetTaskNode(TaskClasses.SideTask, taskID);
                break;
            case (int)TaskClasses.FightDragon://屠龙
                taskNode = TaskManager.GetTaskNode(TaskClasses.FightDragon, taskID);
                break;
            case (int)TaskClasses.Main:
                taskNode = TaskManager.GetTaskNode(TaskClasses.Main, taskID);
                break;
            default:
                NKDebugTool.LogErrorFormat("TaskSubType Error! {0}", name);
                break;
        }

        return taskNode;
    }

    string GetTaskDesc2(TaskClasses taskClass)
    {
        string result = taskNode_Task == null ? string.Empty : GameGlobal.GetLang(taskNode_Task.taskinformation);

        DailyTaskData dailyData = TaskManager.GetDailyTaskData(taskClass);

        int countNum = 0;
        int huanID = 0;
        string showStr1 = string.Empty;
        string showStr2 = string.Empty;
        string showStr3 = string.Empty;


        switch (taskClass)
        {
            case TaskClasses.SecretSociety:
                DailyTaskViewData data = null;
                if (TaskManager.shared.MeetTaskData != null)
                {
                    data = TaskManager.shared.MeetTaskData.Find(q => q.TaskType == (int)taskClass);
                }
                if (data != null)
                {
                    countNum = data.FinishNum;
                    huanID = data.HuanID;
                    // The round comes from the view data's HuanID, while the time comes from the
                    // daily data's RecNum; both are shown one-based.
                    showStr1 = string.Format(GameGlobal.GetLang("当前任务轮次: 第{0}轮 第{1}次"), huanID + 1, dailyData.RecNum + 1);
                    showStr1 = GlobalMethod.ChangeStrColor(showStr1, "00ff00");
                    
                    showStr2 = string.Format(GameGlobal.GetLang("今日已完成次数: {0}次"), countNum);
                    showStr2 = GlobalMethod.ChangeStrColor(showStr2, "00ff00");

                    showStr3 = string.Format(GameGlobal.GetLang("每日前10次为多倍奖励，10-20次为普通奖励"));
                    showStr3 = GlobalMethod.ChangeStrColor(showStr3, "00ff00");
                    result = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", showStr1, showStr2,showStr3, result);
                }
                break;
            case TaskClasses.TeacherTask://师徒任务
                showStr2 = string.Format(GameGlobal.GetLang("完成次数: {0}"), TaskManager.teacherTaskInfo.curRound);
                showStr2 = GlobalMethod.ChangeStrColor(showStr2, "00ff00");
                result = string.Format("{0}\r\n{1}", showStr2, result);
                break;
            case TaskClasses.TeacherCompleteTask://师徒任务完成
                {
                    showStr1 = string.Format(GameGlobal.GetLang("当前师徒任务环数: {0}"), GameGlobal.GetLang("任务已完成"));
                    showStr1 = GlobalMethod.ChangeStrColor(showStr1, "00ff00");
                    showStr2 = string.Format(GameGlobal.GetLang("可完成次数: {0}/{1}"), TaskManager.teacherTaskInfo.curRound, TaskManager.teacherTaskInfo.maxRound);
                    showStr2 = GlobalMethod.ChangeStrColor(showStr2, "00ff00");
                    showStr3 = string.Format(GameGlobal.GetLang("师徒任务10环任务奖励:"));
                    showStr3 = GlobalMethod.ChangeStrColor(showStr3, "00ff00");

                    result = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}", showStr1, showStr2, showStr3, result);
                }
                break;
            default:
                return result;
        }


        return result;
    }

    SystemTasksListNode getTaskType(Dictionary<int, SystemTasksListNode> configDic, int type)
    {
        SystemTasksListNode node = null;
        foreach (var itm in configDic.Values)
        {
            int taskType = itm.ID;
            if (type > 0 && taskType == type)
            {
                node = itm;
                break;
            }
        }
        return node;
    }
    #endregion
}
