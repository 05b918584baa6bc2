/*
 * Drives a collapsible side panel on the main UI that has two tabs: a task list and a team panel.
 * Awake finds the child transforms, wires the buttons, selects the task tab and builds the task
 * and team parts; Update then waits for role data and asks TaskManager for one refresh.
 * RefreshTask rebuilds the task list from pooled cells in a fixed order. RefreshTeamInfo either
 * shows the create buttons or fills four member cells, and clicking a member opens a button popup
 * whose actions go to TeamManager, the network manager or the friend screen. The static shared
 * field points at the instance that last ran Awake, and ClearLastState and the popup actions use
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MimeRio.ObjectPool;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;

public class MainUI_SideBox : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the instance that was awakened last; ClearLastState does nothing
    /// while it is null.
    /// </summary>
    public static MainUI_SideBox shared;
    /// <summary>
    /// None is matched by neither switch, so Refresh(None) only stores the value and changes
    /// nothing on screen.
    /// </summary>
    public enum ViewType :int
    {
        None = 0,
        Task = 1,
        Team = 2,
    }
    /// <summary>
    /// Invoked at the very end of RefreshTask, and only when a handler is attached.
    /// </summary>
    public OnTaskRefreshEvent onTaskRefreshEvent;

    private Transform transComponent;
    private CanvasGroup transComponentCanvasGroup;
    private Transform transTask;
    private Transform transTeam;
    private Button btn_task;
    private Button btn_team;
    private Transform teamTipIcon;
    /// <summary>
    /// Starts as None so that the first MainType = Task in Awake differs from it and goes through
    /// Refresh.
    /// </summary>
    private ViewType mainType = ViewType.None;
    private bool hidComponent = false;
    private Transform hideComponentArrow;
    public Transform teamText;
    /// <summary>
    /// Time.time of the last accepted toggle; HideComponent compares against it together with
    /// hideComponentCD.
    /// </summary>
    private float currentCDTime = 0;
    private float hideComponentCD = 0.3f;

    /// <summary>
    /// Selecting the tab that is already active acts on it: Task pushes the task view (only while
    /// the panel is active in the hierarchy) and Team pushes the team UI with type 3. Selecting a
    /// different tab redraws through Refresh. Switching to Team while the player has no team also
    /// pushes the team UI with type 3 before the redraw.
    /// </summary>
    public ViewType MainType
    {
        set
        {
            if (mainType == value)
            {
                //真正的逻辑在mianuview,为了做对称状态机
                switch (value)
                {
                    case ViewType.Task:
                        if (gameObject.activeInHierarchy)
                        {
                            UISystem.Push(new TaskViewContext());

                        }
                        break;
                    case ViewType.Team:
                        OnClickTeamBtn(3);
                        break;
                }
            }
            else
            {
                if (value == ViewType.Team)
                {
                    if (GameGlobal.Data.CurrentTeamData == null)
                    {
                        OnClickTeamBtn(3);
                    }
                }
                Refresh(value);
            }
        }
        get
        {
            return mainType;
        }
    }

    /// <summary>
    /// True hides the component: it fades the CanvasGroup alpha from 1 to 0 over 0.2 s and slides
    /// the component to local x 0. False reactivates it, slides it to local x 44 and fades it back
    /// in. Both branches rotate the arrow (90 versus -90 degrees) and look the arrow up lazily if
    /// it has not been cached.
    /// </summary>
    public bool HidComponent
    {
        set
        {
            hidComponent = value;
            if (value)
            {
                if (hideComponentArrow == null)
                    hideComponentArrow = transform.Find("btn_hideAndShow/Image");
                hideComponentArrow.localEulerAngles = new Vector3(0, 0, 90);

                Sequence se = DOTween.Sequence();
                Tweener tween = transComponent.DOLocalMoveX(0, 0.2f);
                se.Append(tween);
                // Runs once the 0.2 s slide has finished and moves the component a further 500
                // units to the left of where the tween left it.
                se.OnComplete(() =>
                {
                    transComponent.localPosition = transComponent.localPosition - Vector3.right * 500;
                });

                DOTween.To((v) =>
                {
                    transComponentCanvasGroup.alpha = v;
                }, 1, 0, 0.2f);


            }
            else
            {
                if (hideComponentArrow == null)
                    hideComponentArrow = transform.Find("btn_hideAndShow/Image");
                hideComponentArrow.localEulerAngles = new Vector3(0, 0, -90);
                // Reactivated before any tweening so that the slide and fade are visible.
                transComponent.gameObject.SetActive(true);
                transComponent.localPosition = transComponent.localPosition + Vector3.right * transComponent.localPosition.x;
                Sequence se = DOTween.Sequence();
                Tweener tween = transComponent.DOLocalMoveX(44, 0.2f);
                se.Append(tween);

                DOTween.To((v) =>
                {
                    transComponentCanvasGroup.alpha = v;
                }, 0, 1, 0.2f);

            }
        }
        get
        {
            return hidComponent;
        }
    }

    /// <summary>
    /// The order matters here: the tab buttons and the Task/Team containers are found before
    /// MainType = Task, because Refresh reads all four of them.
    /// </summary>
    void Awake()
    {
        shared = this;
        hideComponentArrow = transform.Find("btn_hideAndShow/Image");
        transComponent = transform.Find("Component");
        transComponentCanvasGroup = transComponent.GetComponent<CanvasGroup>();

        transTask = transform.Find("Component/Task");
        transTeam = transform.Find("Component/Team");

        // The press plays the sound; the click toggles visibility through HideComponent, which
        // applies the cooldown.
        EventTriggerListener.Get(transform.Find("btn_hideAndShow").gameObject).onDown = (go) =>
        {
            GlobalMethod.PlayUISound("tankuang", "ui");
        };
        transform.Find("btn_hideAndShow").GetComponent<Button>().onClick.AddListener(() =>
        {
            HideComponent();
        });

        btn_task = transform.Find("btn_task").GetComponent<Button>();
        btn_team = transform.Find("btn_team").GetComponent<Button>();
        teamTipIcon = transform.Find("btn_team/ActivityTipIcon");
        // Both tab buttons route through the MainType setter, so clicking the active tab opens its
        // full view instead of redrawing it, and the team guide is checked afterwards.
        btn_task.onClick.AddListener(() =>
        {
            MainType = ViewType.Task;
            UISystem.guideManager.CheckTeamGuide();
        });

        EventTriggerListener.Get(btn_team.gameObject).onDown = (go) =>
        {
            GlobalMethod.PlayUISound("ui_4", "ui");
        };
        btn_team.onClick.AddListener(() =>
        {
            MainType = ViewType.Team;
            UISystem.guideManager.CheckTeamGuide();
        });

        MainType = ViewType.Task;

        TaskAwake();
        TeamAwake();
        // The team cells are built here and again in Start; AddCells clears Members first, so the
        // second build replaces the first.
        TeamOnEnter();

        // The team tip icon is shown only when the activity is active and the local player is the
        // team leader.
        GameActivityTipsManager.RegActivityTipItem(7000, (s, e) =>
        {
            if (teamTipIcon != null)
            {
                teamTipIcon.gameObject.SetActive(e.IsActive && TeamManager.MyIsLeader());
            }
        });
    }
    /// <summary>
    /// Ignores clicks that come within hideComponentCD of the last accepted toggle. For example,
    /// with a toggle at t = 10.0, a click at 10.2 is dropped (10.2 is not greater than 10.3) and a
    /// click at 10.31 toggles. Because currentCDTime starts at 0, clicks during the first 0.3 s of
    /// game time are also dropped.
    /// </summary>
    void HideComponent()
    {
        if (Time.time > currentCDTime + hideComponentCD)
        {
            HidComponent = !HidComponent;
            currentCDTime = Time.time;
        }
    }

    /// <summary>
    /// Sets the icon directly, without the leader check that the activity callback in Awake
    /// applies.
    /// </summary>
    public void showTeamRedPoint(bool isSHow)
    {
        if (teamTipIcon != null)
        {
            teamTipIcon.gameObject.SetActive(isSHow);
        }
    }

    public void Start()
    {
        TeamOnEnter();

    }
    /// <summary>
    /// Re-arms the one-shot refresh in Update every time the panel is enabled.
    /// </summary>
    private void OnEnable()
    {
        isLoadOver = false;
    }
    bool isLoadOver = false;
    /// <summary>
    /// Polls every frame until role data exists, then requests one task refresh and sort; after
    /// that it does nothing until the next OnEnable resets the flag.
    /// </summary>
    public void Update()
    {
        if (!isLoadOver)
        {
            if (GameGlobal.Data.roleData != null)
            {
                isLoadOver = true;


                TaskManager.RefreshSideBoxTaskAndSort(null, false, true);
            }
        }

    }


    /// <summary>
    /// The selected tab's Image is tinted white and the other tab's Image fully transparent. Both
    /// containers stay active, and the unselected one is hidden by scaling it to zero, so its
    /// objects remain active in the hierarchy.
    /// </summary>
    public void Refresh(ViewType type)
    {
        mainType = type;
        switch (type)
        {
            case ViewType.Task:

                btn_task.transform.Find("Image").GetComponent<Image>().color = Color.white;
                btn_team.transform.Find("Image").GetComponent<Image>().color = new Color(0, 0, 0, 0);

                transTask.gameObject.SetActive(true);
                transTask.localScale = Vector3.one;
                transTeam.gameObject.SetActive(true);
                transTeam.localScale = Vector3.zero;
                break;
            case ViewType.Team:

                btn_task.transform.Find("Image").GetComponent<Image>().color = new Color(0, 0, 0, 0);
                btn_team.transform.Find("Image").GetComponent<Image>().color = Color.white;

                transTask.gameObject.SetActive(true);
                transTask.localScale = Vector3.zero;
                transTeam.gameObject.SetActive(true);
                transTeam.localScale = Vector3.one;
                break;
        }
    }

    #region Task
    /// <summary>
    /// Content transform of the task scroll view; pooled task cells and section widgets are
    /// parented under it.
    /// </summary>
    Transform transTaskCellParent;
    public ScrollRect scrollRect;
    public Mask mask;
    /// <summary>
    /// Inactive template that AddTask clones through the TASK_CELL pool.
    /// </summary>
    GameObject objTaskCell;

    AncientBattleInfo ancientInfo;
    /// <summary>
    /// Both the ancient battle event and the world boss event open the same battle info view.
    /// </summary>
    void TaskAwake()
    {
        transTaskCellParent = transform.Find("Component/Task/Scroll View/Viewport/Content");
        scrollRect = transform.Find("Component/Task/Scroll View").GetComponent<ScrollRect>();
        objTaskCell = transform.Find("Component/Task/Cell").gameObject;
        objTaskCell.SetActive(false);
        mask = scrollRect.transform.Find("Viewport").GetComponent<Mask>();

        ancientInfo = transform.Find("Component/Task/AncientBattleInfo").GetComponent<AncientBattleInfo>();
        MonoEventManager.Subscribe(gameObject, "ShowAncientBattle", "mainui", ShowBattleInfo);
        MonoEventManager.Subscribe(gameObject, "ShowWorldBoss", "mainui", ShowBattleInfo);
        MonoEventManager.Subscribe(gameObject, "HideBattleInfo", "mainui", HideBattleInfo);
    }
    /// <summary>
    /// transTaskCellParent.parent.parent is the Scroll View (Content, then Viewport, then Scroll
    /// View), so these two methods swap the whole scroll view with the battle info panel.
    /// </summary>
    void HideBattleInfo()
    {
        transTaskCellParent.parent.parent.gameObject.SetActive(true);
        ancientInfo.gameObject.SetActive(false);
    }
    void ShowBattleInfo()
    {
        transTaskCellParent.parent.parent.gameObject.SetActive(false);
        ancientInfo.gameObject.SetActive(true);

        ancientInfo.Refresh();
    }

    /// <summary>
    /// Returns without touching any cells during PreEnter, when no role exists, or when role data
    /// is missing. Otherwise it recycles every child and rebuilds in this order: the call-soul task
    /// first, then the role's task list with the next main task inserted at a computed position,
    /// then the chapter sections, and finally it fires onTaskRefreshEvent.
    /// </summary>
    public void RefreshTask(bool showProgress = false)
    {
        if(NewBeeFightMgr.Mgr.PreEnter)
        {
            return;
        }
        if (!GameGlobal.IsRoleExist())
        {
            return;
        }
        if (GameGlobal.Data.roleData == null)
        {
            return;
        }
        RecycleWidgetInTaskCellParent();

        //召唤之魂任务必须放到第一

        TaskData callSoulTask = TaskManager.GetTaskData(TaskClasses.CallSoul);
        if (callSoulTask != null)
        {
            AddTask(callSoulTask.DoingTaskID);
        }

        // With a real main task present, the loop keeps the last entry in tempAllTasks whose
        // DoingTaskID is -1, and that one entry is removed; any earlier -1 entries stay.
        TaskData mainTask = TaskManager.GetTaskData(TaskClasses.Main);
        if (mainTask != null)
        {
            GuideManager.ConditionChanged(GuideCondition.missionGot, mainTask.DoingTaskID);
            TaskData removeTask = null;
            if (TaskManager.tempAllTasks != null)
            {
                for (int i = 0; i < TaskManager.tempAllTasks.Count; i++)
                {
                    if (TaskManager.tempAllTasks[i].DoingTaskID == -1)
                    {
                        removeTask = TaskManager.tempAllTasks[i];
                    }

                }
            }
            if (removeTask != null)
            {
                TaskManager.tempAllTasks.Remove(removeTask);
            }

        }
        TaskData sideTask = TaskManager.GetSideTaskMaxID();
        if (sideTask != null)
        {
            GuideManager.ConditionChanged(GuideCondition.missionGot, sideTask.DoingTaskID); //支线任务
        }

        //do 填入主线下一个任务
        int hasTaskClassMainIndex = -1;
        // With no main task but a known next main task node, the index of the last -1 entry in
        // tempAllTasks becomes the insertion position. If there is no such entry, a -1 entry is
        // appended (only when the list exists) and the position is 0. In all other cases the
        // position stays -1, so nothing is inserted.
        if (mainTask == null && TaskManager.shared.NextMainTaskNode != null)
        {
            if (TaskManager.tempAllTasks != null)
            {
                for (int i = 0; i < TaskManager.tempAllTasks.Count; i++)
                {
                    if (TaskManager.tempAllTasks[i].DoingTaskID == -1)
                    {
                        hasTaskClassMainIndex = i;
                    }

                }
            }
            if (hasTaskClassMainIndex == -1)
            {
                TaskData tempMainTask = new TaskData();
                tempMainTask.DoingTaskID = -1;
                if (TaskManager.tempAllTasks != null)
                    TaskManager.tempAllTasks.Add(tempMainTask);
                hasTaskClassMainIndex = 0;
            }
        }

        //add词条
        int i1 = 0;
        // If TaskDataList is null, nothing is added here, including the next main task.
        if (GameGlobal.Data.roleData.TaskDataList != null)
        {
            foreach (TaskData task in GameGlobal.Data.roleData.TaskDataList)
            {
                #region do主线任务设置
                // The next main task cell goes in just before the task at that position. Example:
                // position 2 with four tasks gives task0, task1, next main, task2, task3.
                if (i1 == hasTaskClassMainIndex && mainTask == null && TaskManager.shared.NextMainTaskNode != null)
                {
                    AddTask(TaskManager.shared.NextMainTaskNode.ID);
                }
                #endregion

                // Tasks with no config node are skipped without logging, and call-soul tasks are
                // skipped because they were already added first.
                TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(task.DoingTaskID);
                if (node != null)
                {
                    if (node.TaskClass != (int)TaskClasses.CallSoul)
                        AddTask(task.DoingTaskID);
                }

                i1++;
            }

            //防止主线位于最后一个的逻辑
            if (hasTaskClassMainIndex >= GameGlobal.Data.roleData.TaskDataList.Count)
            {
                if (mainTask == null && TaskManager.shared.NextMainTaskNode != null)
                {
                    AddTask(TaskManager.shared.NextMainTaskNode.ID);
                }
            }
        }
        //add 章节
        TaskSectionManager.share.RefreshSectionBox(mainTask, showProgress);

        if (onTaskRefreshEvent != null)
            onTaskRefreshEvent();
    }

    #region cell widget recycle
    /// <summary>
    /// Walking from the last child keeps the remaining indices valid in case recycling detaches a
    /// child. Names containing "Cell" are checked first: those children are reset and returned to
    /// the TASK_CELL pool, which assumes each one carries a task cell component. Names containing
    /// "Section" go to TASK_SECTION. Any other child is logged and left in place.
    /// </summary>
    void RecycleWidgetInTaskCellParent()
    {
        int count = transTaskCellParent.childCount;
        for (int i = count - 1; i >= 0; i--)
        {
            Transform child = transTaskCellParent.GetChild(i);

            if (child.name.Contains("Cell"))
            {

                child.gameObject.SetActive(false);
                MainUI_SideBox_TaskCell component = child.GetComponent<MainUI_SideBox_TaskCell>();
                // Re-enabled before ResetCell, so the reset runs on an enabled component and a
                // later spawn receives it enabled.
                component.enabled = true;
                component.ResetCell();
                MiObjectPoolMgr.Instance.Recycle("TASK_CELL", child.gameObject);

            }
            else if (child.name.Contains("Section"))
            {
                child.gameObject.SetActive(false);
                MiObjectPoolMgr.Instance.Recycle("TASK_SECTION", child.gameObject);

            }
            else
            {
                NKDebugTool.LogError("a new cell name:" + child.gameObject.name);
            }

        }
    }
    #endregion


    /// <summary>
    /// ID 0 is ignored silently. An ID with no config node is logged and ignored, and a failed pool
    /// spawn is ignored too. Because cells are appended as they are created, the order of AddTask
    /// calls in RefreshTask sets the display order.
    /// </summary>
    void AddTask(int taskID)
    {
        if (taskID == 0)
            return;
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID);
        if (taskNode == null)
        {
            NKDebugTool.LogErrorFormat("错误的任务ID {0}", taskID);
            return;
        }
        GameObject item = MiObjectPoolMgr.Instance.Spawn("TASK_CELL", objTaskCell);
        if (item == null)
            return;
        item.SetActive(true);
        item.transform.SetParent(transTaskCellParent);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;

        MainUI_SideBox_TaskCell taskCell = item.GetComponent<MainUI_SideBox_TaskCell>();
        // The component is added only when the spawned object lacks it.
        if (taskCell == null)
            taskCell = item.AddComponent<MainUI_SideBox_TaskCell>();
        taskCell.enabled = true;
        taskCell.scrollRect = scrollRect;
        // TaskID is assigned last, after the scroll rect, and after the cell is parented and
        // enabled.
        taskCell.TaskID = taskID;
    }

    /// <summary>
    /// Does nothing if no matching task data is found. Otherwise it removes the data from the
    /// role's list and from tempAllTasks, clears its NPC state, then asks TaskManager to re-sort
    /// the side box and refresh every task state.
    /// </summary>
    public void RemoveTask(TaskClasses taskClass, int taskID = 0)
    {
        TaskData tdata = TaskManager.GetTaskData(taskClass, taskID);

        if (tdata == null)
            return;
        GameGlobal.Data.roleData.TaskDataList.Remove(tdata);
        if (TaskManager.tempAllTasks != null)
        {
            if (TaskManager.tempAllTasks.Contains(tdata))
            {
                TaskManager.tempAllTasks.Remove(tdata);
            }
        }
        //清理本地任务
        TaskManager.shared.RemoveTaskFromNpcState(tdata, null);
        TaskManager.RefreshSideBoxTaskAndSort(null, false, true);
        TaskManager.shared.RefreshAllTaskState(true);
    }

    #endregion

    #region TeamUI
    Transform createTeamBtns, teamMembers, memberCtlBtns;
    GameObject memberCtlBtnsCell, memberCell, teamMatchCell, followBtnCell;
    GameObject teamMatch, followBtns;
    List<MainUI_SideBox_TeamCell> teamCells;
    Button CallFollowMembersBtn, CancelFollowMembersBtn, FollowLeaderBtn;
    /// <summary>
    /// Set by ShowBtns; the message, view-info and add-friend actions in OnClickApplyBtnCell return
    /// early while it is null.
    /// </summary>
    StreamRoleDataToClient OtherRoleInfo = null;
    /// <summary>
    /// Resets the team side of the shared instance: it destroys every child of Members, hides the
    /// templates, closes the member popup, rebuilds the team cells, and switches to the task tab.
    /// </summary>
    public static void ClearLastState()
    {
        if (shared != null)
        {
            UIUtility.DestroyAllChild(shared.teamMembers);
            shared.RefreshTeamInfo();
            shared.memberCell.SetActive(false);
            shared.memberCtlBtnsCell.SetActive(false);
            shared.teamMatchCell.SetActive(false);
            shared.followBtnCell.SetActive(false);
            shared.ShowBtns(null, false);
            shared.TeamOnEnter();
            shared.Refresh(ViewType.Task);

        }
    }
    /// <summary>
    /// The four template objects are hidden here; TeamOnEnter clones them into Members. The create
    /// button stops following the leader before opening the team UI with type 1, and the quick-team
    /// button opens it with type 3.
    /// </summary>
    void TeamAwake()
    {
        createTeamBtns = transTeam.Find("CreateBtns");
        teamMembers = transTeam.Find("Members");
        memberCtlBtns = transTeam.Find("MemberCtlBtns");
        memberCtlBtnsCell = transTeam.Find("BtnCell").gameObject;
        memberCell = transTeam.Find("Cell").gameObject;
        teamMatchCell = transTeam.Find("Match").gameObject;
        followBtnCell = transTeam.Find("Btns").gameObject;

        ///创建队伍
        transTeam.Find("CreateBtns/BulidButton/Text").GetComponent<Text>().text = GameGlobal.GetLang("创建队伍");
        transTeam.Find("CreateBtns/BulidButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            TeamManager.StopFollorLeader();
            OnClickTeamBtn(1);
            GlobalMethod.PlayUISound("ui_1", "ui");
        });

        ///快速组队
        transTeam.Find("CreateBtns/AutoButton/Text").GetComponent<Text>().text = GameGlobal.GetLang("快捷组队");
        transTeam.Find("CreateBtns/AutoButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickTeamBtn(3);
            GlobalMethod.PlayUISound("ui_1", "ui");
        });

        memberCell.SetActive(false);
        memberCtlBtnsCell.SetActive(false);
        teamMatchCell.SetActive(false);
        followBtnCell.SetActive(false);
        ShowBtns(null, false);
    }

    /// <summary>
    /// Clones four member cells, one match row and one follow-button row into Members, then
    /// attaches fresh listeners to the clones. Every call adds a new set of clones, which is why
    /// ClearLastState destroys the old children first.
    /// </summary>
    void TeamOnEnter()
    {
        teamCells = UIUtility.AddCells<MainUI_SideBox_TeamCell>(memberCell, teamMembers, 4);
        teamMatch = UIUtility.AddCell(teamMatchCell, teamMembers);
        followBtns = UIUtility.AddCell(followBtnCell, teamMembers);

        CallFollowMembersBtn = followBtns.transform.Find("CallFollowMembersBtn").GetComponent<Button>();
        LanguagesManager.Instance.ResumeLocalizationInfo(CallFollowMembersBtn.transform.Find("Text").GetComponent<Text>(), "召唤跟随");
        CallFollowMembersBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            TeamManager.CallTeamFollow(1);
            GlobalMethod.PlayUISound("ui_1", "ui");
        });

        CancelFollowMembersBtn = followBtns.transform.Find("CancelFollowMembersBtn").GetComponent<Button>();
        LanguagesManager.Instance.ResumeLocalizationInfo(CancelFollowMembersBtn.transform.Find("Text").GetComponent<Text>(), "取消跟随");
        CancelFollowMembersBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            TeamManager.CallTeamFollow(0);
            GlobalMethod.PlayUISound("ui_1", "ui");
        });

        FollowLeaderBtn = followBtns.transform.Find("FollowLeaderBtn").GetComponent<Button>();
        FollowLeaderBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            // Toggles the follow state: if the current state is 1 it sends 0, and any other value
            // sends 1.
            int state;
            if (TeamManager.GetMyFollowState() == 1)
                state = 0;
            else
                state = 1;
            TeamManager.NotifyServerFollowState(state);
            GlobalMethod.PlayUISound("ui_1", "ui");
        });

        RefreshTeamInfo();
        RefreshFolloLeaderState();
    }

    public void OnClickTeamBtn(int type)
    {
        UISystem.Push(new TeamUIContext(type));
    }

    /// <summary>
    /// With no team, it shows only the create buttons and returns. Otherwise it shows the members
    /// and the count, for example "(3/5)" for three roles. The follow row is hidden for a team with
    /// one role. Leaders see the call and cancel buttons, while others see the follow-leader
    /// button.
    /// </summary>
    public void RefreshTeamInfo()
    {
        if (GameGlobal.Data.CurrentTeamData == null)
        {
            createTeamBtns.gameObject.SetActive(true);
            teamMembers.gameObject.SetActive(false);
            teamText.gameObject.SetActive(false);
            memberCtlBtns.gameObject.SetActive(false);
            return;
        }
        createTeamBtns.gameObject.SetActive(false);
        teamMembers.gameObject.SetActive(true);
        teamText.gameObject.SetActive(true);
        teamText.GetComponent<Text>().text = string.Format("({0}/5)", GameGlobal.Data.CurrentTeamData.TeamRoles.Count);
        followBtns.gameObject.SetActive(!NoMember());
        CallFollowMembersBtn.gameObject.SetActive(TeamManager.MyIsLeader());
        CancelFollowMembersBtn.gameObject.SetActive(TeamManager.MyIsLeader());
        FollowLeaderBtn.gameObject.SetActive(!TeamManager.MyIsLeader());

        bool isActive = teamMatch.gameObject.activeSelf;
        // The match row is shown when there are fewer than five roles and auto-match is 1, or
        // whenever the team has only one role. Its text depends only on the AutoMatch flag.
        teamMatch.gameObject.SetActive((GameGlobal.Data.CurrentTeamData.TeamRoles.Count < 5 && GameGlobal.Data.CurrentTeamData.AutoMatch == 1) || GameGlobal.Data.CurrentTeamData.TeamRoles.Count == 1);
        Text text = teamMatch.transform.Find("Text").GetComponent<Text>();
        LanguagesManager.Instance.ResumeLocalizationInfo(text, GameGlobal.Data.CurrentTeamData.AutoMatch != 1 ? "请匹配队友..." : "正在自动匹配...");


        // The team-change guide event is published only when the match row's visibility actually
        // changed during this refresh.
        if (isActive != teamMatch.gameObject.activeSelf)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_TEAMCHANGE, LogicEventName.GROUP_GUIDE);
        }

        var team = GameGlobal.Data.CurrentTeamData.TeamRoles;

        if (team.Count > 0)
        {

            int teamId = team[0].RoleID;
            // Sorts TeamRoles in place. The role that was first stays first. The rest are ordered
            // by Level, then InnerBeauty, then Practice (each highest first), and then by RoleID
            // (lowest first). Example: levels 30 and 40 put 40 first, and at equal levels,
            // InnerBeauty 8 comes before 5.
            team.Sort((x, y) =>
            {
                if (x.RoleID == teamId && y.RoleID != teamId)
                {
                    return -1;
                }
                if (x.RoleID != teamId && y.RoleID == teamId)
                {
                    return 1;
                }
                if (x.RoleID == teamId && y.RoleID == teamId)
                {
                    return 0;
                }
                if (x.Level < y.Level)
                    return 1;
                if (x.Level > y.Level)
                    return -1;
                if (x.InnerBeauty < y.InnerBeauty)
                    return 1;
                if (x.InnerBeauty > y.InnerBeauty)
                    return -1;
                if (x.Practice < y.Practice)
                    return 1;
                if (x.Practice > y.Practice)
                    return -1;
                if (x.RoleID < y.RoleID)
                    return -1;
                if (x.RoleID > y.RoleID)
                    return 1;
                return 0;
            });
        }

        // Fills four cells and skips the local player. The skip undoes cellIndex++ so that the
        // same cell takes the next member, and i still advances by one per pass. Example: [A, Me,
        // B] gives A, B, empty, empty. With five roles that include the local player, the four
        // cells hold the other four.
        int i = 0;
        for (int cellIndex = 0; cellIndex < 4; cellIndex++)
        {
            if (i < team.Count)
            {
                if (team[i].RoleID == GameGlobal.Data.RoleID)
                {
                    cellIndex--;
                    i += 1;
                    continue;
                }

                teamCells[cellIndex].Data = team[i];
            }
            else
            {
                teamCells[cellIndex].Data = null;
            }
            i += 1;
        }
    }

    /// <summary>
    /// A follow state of 1 shows the cancel label; any other value shows the follow label.
    /// </summary>
    public void RefreshFolloLeaderState()
    {
        //在这里把状态改成按钮上的文字
        LanguagesManager.Instance.ResumeLocalizationInfo(FollowLeaderBtn.transform.Find("Text").GetComponent<Text>(), TeamManager.GetMyFollowState() != 1 ? "跟随队长" : "取消跟随");
    }
    /// <summary>
    /// The role data is stored even when the popup is being hidden, so calling with null clears it.
    /// Buttons are rebuilt only when showing.
    /// </summary>
    public void ShowBtns(MainUI_SideBox_TeamCell cellInfo, bool b, StreamRoleDataToClient streamRoleData = null)
    {
        OtherRoleInfo = streamRoleData;
        memberCtlBtns.gameObject.SetActive(b);
        if (b)
            AddCellBtns(cellInfo);
    }
    /// <summary>
    /// Destroys the previous buttons, then creates one per name from the team button list. A
    /// non-leader viewer skips the promote, summon and remove names, and a leader viewer skips the
    /// apply-leader name. The apply-leader name is also kept only when the clicked member is the
    /// leader. Each button is named after its key, so the click handler can dispatch on the name.
    /// </summary>
    void AddCellBtns(MainUI_SideBox_TeamCell cellInfo)
    {
        UIUtility.DestroyAllChild(memberCtlBtns);
        foreach (string btnName in TeamUIView.GetBtnNames(TeamUIViewCell.ViewType.Team))
        {
            
            // 申请队长按钮不可以显示在自己头上，但是他人可见
            if (cellInfo != null && !TeamManager.MyIsLeader())
            {
                if (btnName == "升为队长")
                    continue;

                if (btnName == "召唤跟随")
                    continue;

                if(btnName == "请离队伍")
                {
                    continue;
                }
            }
            else
            if (cellInfo != null && TeamManager.MyIsLeader() && btnName == "申请队长")
                continue;

            if (!TeamManager.IsLeader(cellInfo.Data.RoleID) && btnName == "申请队长")
                continue;


            GameObject go = GameObject.Instantiate<GameObject>(memberCtlBtnsCell);
            if (go == null)
                return;
            go.SetActive(true);
            go.name = btnName;
            go.transform.SetParent(memberCtlBtns);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(btnName);
            LanguagesManager.Instance.ResumeLocalizationInfo(FollowLeaderBtn.transform.Find("Text").GetComponent<Text>(), TeamManager.GetMyFollowState() != 1 ? "跟随队长" : "取消跟随");
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                GlobalMethod.PlayUISound("ui_5", "ui");
                OnClickApplyBtnCell(go, cellInfo);
            });
        }
    }
    /// <summary>
    /// Dispatches on the button name. The message, view-info and add-friend actions need
    /// OtherRoleInfo and return early, leaving the popup open. Messaging a role with ID below
    /// 10000000 shows a refusal hint instead. The remaining actions send team commands for the
    /// clicked member. Every path that reaches the end closes the popup, including unknown names.
    /// </summary>
    void OnClickApplyBtnCell(GameObject go, MainUI_SideBox_TeamCell cellInfo)
    {
        string clickName = go.name;
        switch (clickName) 
        {
            case "发送消息":
                if(OtherRoleInfo == null)
                {
                    return;
                }
                if(OtherRoleInfo.olineData.RoleID < 10000000)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("对方拒绝接受陌生人信息！"));
                    return;
                }
                //得判断他是否在你的好友列表里面
                if (OtherRoleInfo.olineData.IsFrend == 0)
                {
                    //切换到添加好友的界面
                    FriendView.Par par = new FriendView.Par();
                    par.tabType = FriendView.FriendTabEnum.FriendTab;
                    par.friendPageEnum = FriendView.MainFriendPageEnum.Friend;
                    //如果没有则添加(切换到新朋友界面)
                    par.friendRoleID = OtherRoleInfo.olineData.RoleID;
                    UISystem.Push(new FriendContext(par));
                }
                else
                {
                    //切换到朋友界面，并把他加入到聊天队列里面
                    FriendView.Par par = new FriendView.Par();
                    par.tabType = FriendView.FriendTabEnum.FriendTab;
                    par.friendPageEnum = FriendView.MainFriendPageEnum.Lately;
                    par.friendRoleID = OtherRoleInfo.olineData.RoleID;
                    par.ChatData = new FriendChatRoleData
                    {
                        ID = OtherRoleInfo.olineData.RoleID,
                        Name = OtherRoleInfo.olineData.Name,
                        Level = OtherRoleInfo.olineData.Level,
                        Occupation = OtherRoleInfo.olineData.Occupation,
                    };
                    UISystem.Push(new FriendContext(par));
                }
                break;
            case "查看信息":
                if (OtherRoleInfo == null)
                {
                    return;
                }
                GameNetworkManager.Request_OtherRoleInfoImport(OtherRoleInfo.olineData.RoleID);
                break;
            case "加为好友":
                if (OtherRoleInfo == null)
                {
                    return;
                }
                if (OtherRoleInfo.olineData.IsFrend != 0)
                {
                    //已经是好友了
                    HintMsgView.Hint(GameGlobal.GetLang("已经是好友"));
                }
                else
                {
                    GameNetworkManager.ModifyFriend(OtherRoleInfo.olineData.RoleID, OtherRoleInfo.olineData.Name, FriendType.Friend);
                }
                break;
            case "升为队长":
                shared.showTeamRedPoint(false);
                TeamManager.SendCMD(TeamCmds.AppointLeader, cellInfo.Data.RoleID);
                break;
            case "申请队长":
                TeamManager.SendCMD(TeamCmds.ApplyLeader, cellInfo.Data.RoleID);
                break;
            case "召唤跟随":
                TeamManager.CallMemberFollow(cellInfo.Data.RoleID, 1);
                break;
            case "请离队伍":
                TeamManager.SendCMD(TeamCmds.Remove, cellInfo.Data.RoleID);
                break;
            case "离开队伍":
                TeamManager.TryQuitTeam();
                break;
        }
        memberCtlBtns.gameObject.SetActive(false);
    }

    bool MemberIsNull()
    {
        if (GameGlobal.Data.CurrentTeamData == null)
        {
            return false;
        }
        if (GameGlobal.Data.CurrentTeamData.TeamRoles.Count == 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns true only when a team exists with exactly one role; with no team it returns false.
    /// RefreshTeamInfo uses it to hide the follow row.
    /// </summary>
    bool NoMember()
    {
        if (GameGlobal.Data.CurrentTeamData == null)
        {
            return false;
        }
        if (GameGlobal.Data.CurrentTeamData.TeamRoles.Count == 1)
        {
            return true;
        }
        return false;
    }
    #endregion
}
