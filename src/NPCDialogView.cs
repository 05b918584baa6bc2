using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TeldeRia.Util;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Common.Manager;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UIFramework;
using TeldeRia.Client.Kernel;
using Spine.Unity;
using System.Linq;
using UnityEngine.SceneManagement;
using TeldeRia.Client.ResManager;
using TeldeRia.Common.Resource;
using GameModule.Skill;
using LitJson;
using TeldeRia.Network.Tool;
using JalraNia.TeldeRiaEngine.TeldeRiaUtils;
using TeldeRia.Client.Module.GUI;

/// <summary>
/// 对话NPC界面
/// </summary>
public class NPCDialogView : BaseView {
	/// <summary>
	/// The two panels NpcViewType can switch between. The TianMing panel has no value here;
	/// TaskOpen shows it directly while the type stays Task.
	/// </summary>
	private enum ViewType {
		Common = 0,								// 杂谈
		Task = 1,                               // 任务
	}

    private Transform Common;                   // 杂谈界面
    private Transform Task;                     // 任务界面
	private Transform TianMing;					// 天命界面
	/// <summary>
	/// Branch buttons on the TianMing panel. RefreshDestinyTalk fills the first entries with one
	/// next task each and disables the remaining entries.
	/// </summary>
	public List<Button> TianMingBtnList;
    #region 杂谈界面参数
    /// <summary>
    /// Backing field that many handlers read directly. Assigning through NpcID instead also reloads
    /// NpcNode and picks the panel again.
    /// </summary>
    private int npcID;
    public int NpcID {
        get { return npcID; }
        // Setting the ID loads the NPC config row and then chooses a panel. It is Task if
        // GetDoingTaskState finds exactly one usable in-progress task, which also sets taskNode.
        // Otherwise it is Task when the selected NPC has no operations and its only state is a
        // takeable normal, secret-society or BaoTu task. In every other case it is Common, and
        // each assignment to NpcViewType builds the chosen panel at once.
        set {
            npcID = value;
            NpcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcID);
            if (GetDoingTaskState(npcID)) {
                NpcViewType = ViewType.Task;
            } else {
                List<SingleTaskState> states = null;
                // The takeable-task fallback applies only when the selected target NPC has no
                // operation IDs, so an NPC with operations always falls through to Common here.
                if (GameGlobal.Data.selectTargetNpcData != null) {
                    if (GameGlobal.Data.selectTargetNpcData.OperationIDs == null || GameGlobal.Data.selectTargetNpcData.OperationIDs.Count == 0) {
                        // Only the first recorded state decides the class check, and the Count ==
                        // 1 test below rejects NPCs that list several states.
                        if (TaskManager.shared.npcState.TryGetValue(NpcID, out states)) {
                            if (states[0].taskClass == (byte)TaskClasses.NormalTask || states[0].taskClass == (byte)TaskClasses.SecretSociety || states[0].taskClass == (byte)TaskClasses.BaoTuTask) {
                                if (states.Count == 1 && states[0].taskState == (byte)TaskState.CouldGetTask) {
                                    if (states[0].taskClass == (byte)TaskClasses.SecretSociety) {
                                        //获取任务信息缓存数据
                                        if (TaskManager.shared.MeetTaskData != null) {
                                            // Looks up the cached ring progress for this task
                                            // class. A missing cache or entry skips the ring check
                                            // and still opens the task panel.
                                            DailyTaskViewData meeTaskData = TaskManager.shared.MeetTaskData.Find(q => q.TaskType == states[0].taskClass);
                                            // 判断当前是否环数已满.状态取消
                                            if (meeTaskData != null && meeTaskData.TaskType == (int)TaskClasses.SecretSociety) {
                                                // Falls back to Common when the next ring would pass
                                                // the limit or the finish count is used up. For
                                                // example, with HuanID 9 and MaxHuanNum 10, 10 > 10
                                                // is false and the panel opens; with HuanID 10 it
                                                // shows Common.
                                                if (meeTaskData.HuanID + 1 > meeTaskData.MaxHuanNum || meeTaskData.FinishNum >= meeTaskData.MaxNum) {
                                                    NpcViewType = ViewType.Common;
                                                    return;
                                                }
                                            }
                                        }
                                        // The secret-society panel shows the fixed task row 710000
                                        // rather than the state's own taskId.
                                        taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(710000);
                                        NpcViewType = ViewType.Task;
                                    } else if (states[0].taskClass == (byte)TaskClasses.BaoTuTask) {
                                        //获取任务信息缓存数据
                                        if (TaskManager.shared.MeetTaskData != null) {
                                            DailyTaskViewData meeTaskData = TaskManager.shared.MeetTaskData.Find(q => q.TaskType == states[0].taskClass);
                                            // 判断当前是否环数已满.状态取消
                                            if (meeTaskData != null && meeTaskData.TaskType == (int)TaskClasses.BaoTuTask) {
                                                // BaoTu checks only the ring limit; FinishNum is not
                                                // consulted for it.
                                                if (meeTaskData.HuanID + 1 > meeTaskData.MaxHuanNum) {
                                                    NpcViewType = ViewType.Common;
                                                    return;
                                                }
                                            }
                                        }
                                        // The BaoTu panel uses the fixed task row 900001.
                                        taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(900001);
                                        NpcViewType = ViewType.Task;
                                    } else {
                                        // A normal task opens on its own task row.
                                        taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(states[0].taskId);
                                        NpcViewType = ViewType.Task;
                                    }
                                    // This return stops the trailing Common assignment from
                                    // replacing the Task panel that was just built.
                                    return;
                                }
                            }
                        }
                    }
                }
                // Reached when no doing task claims the NPC and no single takeable task qualifies.
                NpcViewType = ViewType.Common;
            }
        }
    }
    /// <summary>
    /// True while Update waits for the Relax clip to end; false while it times Stand before
    /// returning to Relax.
    /// </summary>
    private bool isplayRelax = true;
    private NPCInfoNode npcNode;				// npc信息节点
    /// <summary>
    /// A null row is still stored after the error is logged. Later code reads NpcNode.ID directly,
    /// so the NPC ID must exist in the NPC table.
    /// </summary>
    public NPCInfoNode NpcNode {
        get { return npcNode; }
        set {
            npcNode = value;
            if (npcNode == null) {
                NKDebugTool.LogError("npcNode is null");
            }
        }
    }
    private ViewType type;                      // 杂谈界面/任务界面
    /// <summary>
    /// Each assignment, even of the current value, hides TianMing, shows one panel and runs its
    /// refresh, so it is also the way a panel gets rebuilt. It needs Awake to have found Common,
    /// Task and TianMing.
    /// </summary>
    private ViewType NpcViewType {
        get { return type; }
        set {
            type = value;
            switch (value) {
                case ViewType.Common:
                   
                    Task.gameObject.SetActive(false);
                    Common.gameObject.SetActive(true);
					TianMing.gameObject.SetActive(false);
                    CommonRefresh();
                    break;
                case ViewType.Task:
                    Common.gameObject.SetActive(false);
                    Task.gameObject.SetActive(true);
					TianMing.gameObject.SetActive(false);
                    TaskRefresh();
                    break;
            }
        }
    }
    /// <summary>
    /// Message box of the Common panel. Its height is tweened from -10 to 300 on open and back on
    /// close, with the width held at 20.
    /// </summary>
    RectTransform transCommonMessage;
    Transform transCommonBtnParent;             // 可交互按钮父节点
    /// <summary>
    /// Whole option area, hidden by CommonClose together with the content node.
    /// </summary>
    Transform btnsParent;
    /// <summary>
    /// Anchor for the Common panel's model side. It slides to x 0 on open and to x -1000 on close,
    /// and a leader model left under it is detached when opening finishes.
    /// </summary>
    Transform transCommonNpc3DPoint;
    RectTransform btnsScrollViewRect; // 普通对话按键 的 滑动列表
    ScrollRect btnsScrollView; // 普通对话按键 的 滑动列表
    GameObject obj_Arrow; // 滑动箭头表示有滑动
    /// <summary>
    /// Hidden template that AddBtn clones once for each option.
    /// </summary>
    GameObject btnCommonCell;
    Button btnCommonNext;
    /// <summary>
    /// Set to BtnClickOfClose in CommonAwake. CommonClose calls it with clickBtnIndex only when
    /// that value is positive, so the chosen operation runs after the panel has closed.
    /// </summary>
    Action<int> onClose;
    RectTransform nameTransCommen;              // 名字挂点，用于左右显示时的位置偏移
    GameObject objCommonNPC;                    // 当前3Dnpc
    /// <summary>
    /// Local positions of the left task point: the first for the player (talker -1), the second for
    /// an NPC on the left.
    /// </summary>
    private Vector3 leftRolePos = new Vector3(-300, -480, 1000);
    private Vector3 leftNpcPos = new Vector3(-300, -420, 500);
    /// <summary>
    /// Dialogue models keyed by NPC ID, with key -1 for the player model. Close and OnDestroy use
    /// the -1 entry to return the leader model, and OnDestroy unloads every value.
    /// </summary>
    Dictionary<int, GameObject> allNpcGameObjects = new Dictionary<int, GameObject>();  // npc信息

    /// <summary>
    /// For example, with 3 operation IDs deepBtn is 3, so task buttons get orders 3, 4 and so on
    /// and animate after the operation buttons.
    /// </summary>
    int deepBtn = 0;    //存储母树类型btn数量，接任务类型btn数量由于id为负值统一放在后面，所以需要这个对按扭-index
    /// <summary>
    /// The last clicked option, either an operation ID or minus a task ID; -1 means nothing is
    /// chosen. enterYTL also sets it to the first operation ID before closing.
    /// </summary>
    int clickBtnIndex = -1;


    List<DG.Tweening.Sequence> lstOpenCloseSequence = new List<DG.Tweening.Sequence>();    //用于记录开关窗口的动作产生的序列
    /// <summary>
    /// Kill(false) stops each sequence without completing it, so its OnComplete does not fire.
    /// Every open or close calls this before starting new sequences, which stops a pending close
    /// callback from firing after a reopen.
    /// </summary>
    void killAllSequence() {
        for (int i = 0; i < lstOpenCloseSequence.Count; ++i) {
            if (lstOpenCloseSequence[i] != null) {
                lstOpenCloseSequence[i].Kill(false);
            }
        }
        lstOpenCloseSequence.Clear();
    }
    #endregion
    /// <summary>
    /// Typewriter on the Common text. A click-driven close while text is still typing only reveals
    /// the rest of the text.
    /// </summary>
    TypewriterEffect writer_Common;
    private Animator anim;

    public static bool IsOpened() {
        return UISystem.IsUIOpen(UIType.NPCDialogView);
    }
    /// <summary>
    /// Seconds since Stand began, advanced in Update. Once it reaches 7 and the Stand clip has
    /// finished a pass, Relax plays again.
    /// </summary>
    private float timer = 0;
    /// <summary>
    /// Factor applied to the stored BGM volume while a line is shown; 0.4 turns a stored 0.5 into
    /// 0.2.
    /// </summary>
    private float NpcBGMVolume = 0.4f;
    #region fist
    /// <summary>
    /// Finds the three panels and hides them all, then caches each panel's controls and listeners.
    /// The NpcID setter depends on these transforms, so they must be set up before OnEnter runs.
    /// </summary>
    private void Awake() {
        Common = transform.Find("Common").transform;
        Task = transform.Find("Task").transform;
		TianMing = transform.Find("TianMing").transform;

		Common.gameObject.SetActive(false);
        Task.gameObject.SetActive(false);
		TianMing.gameObject.SetActive(false);

		CommonAwake();
        TaskAwake();

        // Closes the dialog whenever the NpcShow/Show event fires on this object.
        MonoEventManager.Subscribe(gameObject, "NpcShow", "Show", Close);

        LanguagesManager.Instance.SetTextsInChildren(transform);
    }
    // close
    private void OnDisable() {
        // Removes the auto-start handler from the logic event system and closes, so disabling the
        // view from outside still resets the dialog flag, camera and blur.
        TeldeRia.Common.EvnetSystem.LogicEvnetSystem.RemoveSubScribe(LogicEventType.EVE_AutoStartYTL, AutoStartYTL);
        Close();
    }
    /// <summary>
    /// 关闭对话界面
    /// </summary>
    void Close() {
        // Clears the dialog flag, puts the player model back on its skill animator, closes the
        // view, restores the UI root, blur and NPC camera, and then may request entry into a task
        // instance for this NPC.
        GameGlobal.InNpcDialog = false;
        // Key -1 holds the player model. A model with no parent was created free in the scene,
        // either by SetSceneLeaderModer or by being detached in CommonOpen, so the leader is
        // handed back to the world.
        if (allNpcGameObjects != null && allNpcGameObjects.ContainsKey(-1) && allNpcGameObjects[-1] != null) {
            if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.RoleData != null) {
                NDKRoleSpore.Instance.SetAnimator(allNpcGameObjects[-1], WorldSystem.Instance.PlayerSelf.RoleData.Occupation, WorldSystem.Instance.PlayerSelf.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Skill);
            }
            if (allNpcGameObjects[-1].transform.parent == null) {
                NKRolesSpore.Instance.OnSetLeaderModelBackToWorld();
            }
        }
        // Reads the taskNode left by the last task panel before the view closes.
        ShowInsufficient();
        UISystem.CloseView(UIType.NPCDialogView);
        UISystem.SwitchRoot(true);
        // 关闭背景模糊 
        NKSporeBloom.Instance.SetDOFEnable(false, 0.99f);
        NpcCameraManage.Instance.SetNpcCamBack();

        // Template场景去掉龙之试炼场
        if (GameGlobal.Data.selectTargetTask != null) {
            // All four must hold: Isimage 1, empty Isimage_value, state Doing and SpecialNPC1
            // equal to this NPC. isGoingToImage is raised now and cleared one second later by the
            // timer.
            if (GameGlobal.Data.selectTargetTask.Isimage == 1 && String.IsNullOrEmpty(GameGlobal.Data.selectTargetTask.Isimage_value) && TaskManager.GetTaskState(GameGlobal.Data.selectTargetTask) == TaskState.Doing && NpcNode.ID == GameGlobal.Data.selectTargetTask.SpecialNPC1) {
                if (TaskManager.shared != null)
                    TaskManager.shared.isGoingToImage = true;
                CreatGoToImageTimer();
                GameNetworkManager.Request_EnterTaskFuben(GameGlobal.Data.selectTargetTask.ID, GameGlobal.Data.selectTargetTask.SpecialNPC1);
            }
        } else {
            // Without a selected task, every task state listed for this NPC is checked with the
            // same rule, and each match sends its own enter request.
            List<SingleTaskState> states = new List<SingleTaskState>();
            // Template场景去掉龙之试炼场			
            if (TaskManager.shared.npcState.TryGetValue(NpcNode.ID, out states)) {
                for (int i = 0; i < states.Count; ++i) {
                    int taskId = states[i].taskId;
                    TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskId);
                    if (taskNode != null && taskNode.Isimage == 1 && String.IsNullOrEmpty(taskNode.Isimage_value) && TaskManager.GetTaskState(taskNode) == TaskState.Doing && NpcNode.ID == taskNode.SpecialNPC1) {
                        if (TaskManager.shared != null)
                            TaskManager.shared.isGoingToImage = true;
                        CreatGoToImageTimer();
                        GameNetworkManager.Request_EnterTaskFuben(taskNode.ID, taskNode.SpecialNPC1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// One-shot timer with a 1 second interval. Its single tick clears isGoingToImage, which was
    /// raised just before the enter request.
    /// </summary>
    private void CreatGoToImageTimer() {
        NKTimer timer = new NKTimer("CreatGoToImageTimer");
        timer.Interval = TimeSpan.FromSeconds(1);
        timer.Times = 1;
        timer.Tick += OnGoToImageTimerTick;
        timer.Start();
    }

    private void OnGoToImageTimerTick(object sender, EventArgs args) {
        if (TaskManager.shared != null) {
            TaskManager.shared.isGoingToImage = false;
        }
    }
    /// <summary>
    /// 退出场景
    /// </summary>
    protected override void OnDestroy() {
        // On destroy, movement control is handed back, a free-standing leader model is returned to
        // the world, and each cached dialog model is passed to NPCResManager for unloading before
        // the base teardown.
        MainGame.currentMainGame.EnableMoveControl = true;

		if (allNpcGameObjects != null && allNpcGameObjects.ContainsKey(-1) && allNpcGameObjects[-1] != null && allNpcGameObjects[-1].transform.parent == null) {
			NKRolesSpore.Instance.OnSetLeaderModelBackToWorld();
		}

		// This includes the -1 player entry.
		foreach (var item in allNpcGameObjects) {
            NPCResManager.Instance.UnloadDialogueNPCAB(item.Value);
        }

       
        base.OnDestroy();
    }
    /// <summary>
    /// Only a task whose state is InsufficientConditions can show the hint, and the required level
    /// in the text comes from TaskManager.GetTargetLevel.
    /// </summary>
    private void ShowInsufficient() {
        if (taskNode != null && TaskManager.GetTaskState(taskNode) == TaskState.InsufficientConditions) {
            //只有传法使者和灵明真人提示
            if (NpcID == 109 || NpcID == 122) {
                HintMsgView.Hint(string.Format(GameGlobal.GetLang("您的等级不足，请提升至{0}再来接取任务"), TaskManager.GetTargetLevel(taskNode)));
            }
        }
    }
    /// <summary>
    /// 打开对话界面
    /// </summary>
    public override void OnPreEnter(UIFramework.BaseContext context) {
        base.OnPreEnter(context);
    }
    /// <summary>
    /// 打开对话界面
    /// </summary>
    public override void OnEnter(UIFramework.BaseContext context) {
        // The order matters: the dialog flag is set and combat and path-finding are stopped first,
        // then NpcID is assigned, whose setter builds the panel; blur and guide events follow.
        base.OnEnter(context);
        GameGlobal.InNpcDialog = true;
        // 停止技能
        GameSkillSystem.Instance.StopAttack(true, true);
        // 停止寻路，UI和3d对话期间20秒禁用寻路
        WorldSystem.Instance.StopAutoFindRoad(true);
        // UItype.Data carries the NPC ID, and this assignment starts all panel selection and the
        // first refresh.
        NpcID = (int)UItype.Data;
        // 开启背景模糊 
        NKSporeBloom.Instance.SetDOFEnable(true, 0.99f);

        // Breaks off any running guide in the guide group.
        LogicEvnetSystem.Publish(LogicEventName.EVE_BREAKOFF, LogicEventName.GROUP_GUIDE);

        UISystem.guideManager.YTLGuideHandle(NpcID);
    }
	#endregion
	#region Motai
	/// <summary>
	/// 镜头
	/// </summary>
	/// <param name="_BlurRadius">模糊半径</param>
	/// <param name="_downSample">下采样次数，h和w均为2的n次方</param>
	/// <param name="_iteration">插值次数</param>
	public void CameraBlur(float _BlurRadius, int _downSample, int _iteration, bool isOpen, string expland) {
        // The performance tier replaces the caller's down-sample with 8, 4 or 2, and the high tier
        // also forces 2 iterations. Any other tier keeps the values passed in.
        switch (NKPerformanceControl.PerformanceType) {
            case PerformanceTypes.LowUsage:
                _downSample = 8;
                break;
            case PerformanceTypes.ZhongUsage:
                _downSample = 4;
                break;
            case PerformanceTypes.HiUsage:
                _downSample = 2;
                _iteration = 2;
                break;
        }
        // Opening only sets parameters on the component that TryGetComponent returns; closing
        // destroys the GaussianBlur component if the camera has one.
        if (isOpen) {
            var gausian = GameGlobal.MainCamera.TryGetComponent<GaussianBlur>();
            if (gausian != null) {
                gausian.SetParam(_BlurRadius, _downSample, _iteration);
            }
        } else {
            GaussianBlur comment = GameGlobal.MainCamera.GetComponent<GaussianBlur>();
            if (comment != null) {
                Destroy(comment);
            }
        }
    }
	#endregion
	#region other method

	/// <summary>
	/// Counts the role's in-progress tasks for which IsTaskNPC is true. It returns true only for
	/// exactly one match, no takeable state for this NPC, and no known operation on the selected
	/// NPC, and only then does it set taskNode. Two matches, or one match plus a CouldGetTask
	/// state, return false. IsTaskNPC overwrites taskData on every match even when false is
	/// returned here.
	/// </summary>
	private bool GetDoingTaskState(int npcid) {
        int count = 0; TaskNode node = null;
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.TaskDataList != null) {
            List<TaskData> taskData = GameGlobal.Data.roleData.TaskDataList;
            for (int i = 0; i < taskData.Count; ++i) {
                TaskNode curNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskData[i].DoingTaskID);
                if (IsTaskNPC(curNode, npcid)) {
                    node = curNode;
                    count++;
                }
            }
        }
        //如果当前有未提交的天命任务则不显示任务
        if (count == 1) {
            // Any takeable state stops a single doing task from claiming the panel.
            int n = 0;
            List<SingleTaskState> states = null;
            if (TaskManager.shared.npcState.TryGetValue(npcid, out states)) {
                for (int i = 0; i < states.Count; ++i) {
                    if ((TaskState)states[i].taskState == TaskState.CouldGetTask) {
                        n++;
                    }
                }
            }
            if (n > 0)
                return false;
        }
        // Needs the same single match and also no known operation on the selected NPC.
        if (count == 1 && !IsHaveOperation()) {
            taskNode = node;
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only if some operation ID of the selected NPC exists in the SystemOperations table; IDs
    /// the table does not contain are ignored.
    /// </summary>
    private bool IsHaveOperation() {
        if (GameGlobal.Data.selectTargetNpcData == null || GameGlobal.Data.selectTargetNpcData.OperationIDs == null)
            return false;
        var ids = GameGlobal.Data.selectTargetNpcData.OperationIDs;
        for (int i = 0; i < ids.Count; ++i) {
            if (DataTableManager.Get<ConfigSystemOperations>().dict.ContainsKey(ids[i])) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Works out which NPC the task currently points at: DestNPC once complete, TargetNPC1 or
    /// SourceNPC for BaoTu and secret-society tasks, and TargetNPC1 otherwise. It then drops
    /// classes and targets that should not claim the dialog, and a true result also loads taskData
    /// for this task.
    /// </summary>
    bool IsTaskNPC(TaskNode node, int theNpcId) {
        if (node != null && node != null) {
            //母树上报任务不显示在母树npc上
            if (node.TargetType1 == (int)TaskTargets.XianwangTask_ReportGuild && TaskManager.GetTaskState(node) == TaskState.Doing) {
                return false;
            }
            bool complete = TaskManager.TaskIsComplete(node);
            int npcId = 0;
            if (complete) {
                npcId = node.DestNPC;
            } else if (node.TaskClass == (int)TaskClasses.BaoTuTask || node.TaskClass == (int)TaskClasses.SecretSociety) {
                // For a secret-society task the target only counts before its End target type.
                // SourceNPC is checked last, so a source match wins over the target.
                if (node.TaskClass == (int)TaskClasses.SecretSociety) {
                    if ((node.TargetType1 != (int)TaskTargets.SecretSociety_End) && node.TargetNPC1 == theNpcId)
                        npcId = node.TargetNPC1;
                } else if (node.TargetNPC1 == theNpcId)
                    npcId = node.TargetNPC1;
                if (node.SourceNPC == theNpcId)
                    npcId = node.SourceNPC;
            } else {
                //目标npc
                npcId = node.TargetNPC1;
            }
            if (npcId == theNpcId) {
                //特殊处理抱图任务
                if (node.TaskClass == (int)TaskClasses.BaoTuTask && npcId == 110 && GameGlobal.Data.CurrentSession.roleData.MapCode == 1) {
                    return true;
                }
                //屏蔽特定的任务类型
                if (node.TargetType1 == (int)TaskTargets.BaoTuTask_GetWine) {
                    return false;
                }
                switch (node.TaskClass) {
                    case (int)TaskClasses.TeacherTask://收徒不显示师傅身上
                    case (int)TaskClasses.TeacherCompleteTask:
                        return false;
                    default:
                        // Each of these four target types, while Doing, leaves the NPC to show its
                        // normal panel instead.
                        if (node.TargetType1 == (int)TaskTargets.Welfare_Escort && TaskManager.GetTaskState(node) == TaskState.Doing) {
                            return false;
                        }
                        if (node.TargetType1 == (int)TaskTargets.SpecialTower_Activation && TaskManager.GetTaskState(node) == TaskState.Doing) {
                            return false;
                        }
                        if (node.TargetType1 == (int)TaskTargets.AncientBattle_Find && TaskManager.GetTaskState(node) == TaskState.Doing) {
                            return false;
                        }
                        if (node.TargetType1 == (int)TaskTargets.TheNorthJail && TaskManager.GetTaskState(node) == TaskState.Doing) {
                            return false;
                        }
                        //数据库读取的
                        taskData = TaskManager.GetTaskData((TaskClasses)node.TaskClass, node.ID);
                        return true;
                }
            }
        }
        return false;
    }
    RectTransform NameTrans;                    // 名字挂点，用于左右显示时的位置偏移
    /// <summary>
    /// Shown only for lines with ShowScene set, in place of the left/right name layout.
    /// </summary>
    RectTransform SceneNameBG;
    Text taskName;                              // npc名
    Text taskTitle;                             // npc称号
    Text taskDesc;                              // npc说话
    /// <summary>
    /// RefreshTalkTxt writes the 1-based target step into each button's GameObject name, and
    /// OnSelectChoosion parses it back.
    /// </summary>
    Button[] chooseBtns;						// 选择任务按钮
    Text[] chooseBtnTitles;						// 选择任务按钮文字
    Button playFilmBtn;							//再看一遍按钮

    /// <summary>
    /// 0 means no model on that side. TaskRefresh resets both sides so the first line always loads
    /// and shows its models.
    /// </summary>
    int leftNpcId = 0;   // 记录左边出现的npcid以用于切换
    int rightNpcId = 0;  // 记录右边出现的npcid
    /// <summary>
    /// While true, TaskNextBtnClick ignores advances until OnSelectChoosion clears it.
    /// </summary>
    bool needChoose = false;    // 当前对话是否需要选择选项
    /// <summary>
    /// Index into talks. NextOrder and choice targets are 1-based, so they are reduced by one when
    /// followed.
    /// </summary>
    int curIndex = 0; // 当前执行的lua步骤索引
    /// <summary>
    /// Decides which side is highlighted and animated, how the message box is mirrored, and which
    /// voice path is used.
    /// </summary>
    bool IsRightTalk = true;    // 当前说话的是否为右侧
    List<PlotdialogueDataItem> talks;    // lua 步骤
    /// <summary>
    /// Scale tweens that ChangeScale builds once per side and then replays forwards or backwards.
    /// </summary>
    Tween leftTweenSmall;
    Tween rightTweenSmall;
    #endregion
    TypewriterEffect writer_Task;
    /// <summary>
    /// Builds a UI-layer copy of an NPC model under parent. If the NPC exists in the world, its
    /// scene object is cloned at once; otherwise the bundle NPC/&lt;ResName&gt; is loaded and the
    /// copy is made in the load callback. Both paths record the copy in DialogueNPCObjDic, retag
    /// and relayer it, destroy it when parent is null, and pass it to callBack with the ID.
    /// </summary>
    private void CreateNpc3dModel(int npcID, Transform parent, int posX, int posY, int rotY, float scale = 180, bool bTask = false, Action<GameObject, int> callBack = null) {
        NPCInfoNode npcNode = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcID);
        if (npcNode == null) {
            NKDebugTool.LogErrorFormat("npc {0} is null", npcID);
            return;
        }
        // The world lookup adds the fixed offset 1610612736 to the NPC ID, the same id form this
        // view uses for every world NPC lookup.
        NpcInfo info = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + npcID);
        if (info != null && info.GameObj != null) {
            //策划需要用场景中的npc模型，而不要按照NPCs表中的模型作为资源
            GameObject newObj = GameObject.Instantiate<GameObject>(info.GameObj);
            //不需要播放场景中的npc表演动作，否则会导致动作不正常，如冲锋衣和孙悟空
            NpcAnimationPlayer player = newObj.GetComponent<NpcAnimationPlayer>();
            if (player != null) {
                player.enabled = false;
            }
            // The clone is filed under NPC/<Model>, the same key form as the bundle path used in
            // the fallback.
            string objectPath = string.Format("NPC/{0}", info.Model);
            if (NPCResManager.Instance.DialogueNPCObjDic.ContainsKey(objectPath)) {
                NPCResManager.Instance.DialogueNPCObjDic[objectPath].Add(newObj);
            } else {
                List<GameObject> _g = new List<GameObject> { newObj };
                NPCResManager.Instance.DialogueNPCObjDic.Add(objectPath, _g);
            }

            GameUtility.ReplaceTagInChildren(newObj, "NpcDialog");
            GameUtility.ReplaceLayerInChildren(newObj, LayerMask.NameToLayer("UI"));

            newObj.name = npcNode.SName;

            // 冰蝶特殊处理，排除自身光效特效
            if (npcID == 1109) {
                GameObject fazhen1 = newObj.transform.Find("heihuang_fazhen1").gameObject;
                GameObject shifa = newObj.transform.Find("heihuang_bianshengshifa").gameObject;
                if (fazhen1 != null && shifa != null) {
                    fazhen1.SetActive(false);
                    shifa.SetActive(false);
                }
            }
            // A null parent destroys the copy and skips the callback, so callers only ever receive
            // a parented model.
            if (parent != null) {
                newObj.transform.SetParent(parent);
            } else {
                GameObject.Destroy(newObj);
                return;
            }

            // Scale is uniform; callers pass 250 * TaskScale, so a TaskScale of 0.8 gives 200.
            newObj.transform.localRotation = Quaternion.Euler(0, rotY, 0);
            newObj.transform.localScale = Vector3.one * scale;//180.0f
            newObj.transform.localPosition = new Vector3(posX, posY, 0);
            if (callBack != null) {
                callBack(newObj, npcID);
            }
            return;
        }

        string name = string.Format("NPC/{0}", npcNode.ResName);
        // The callback runs after loading. If no object was loaded it logs and returns, and
        // callBack is never invoked.
        NKAssetBundleLoadMgr.Instance.OnRegistCallBack(name, (req) => {
            if (req.m_loadObj == null) {
                string str = String.Format("++++++++++++【剧情】创建失败: req.m_loadObj == null named == {0}", req.m_path);
                NKDebugTool.LogError(str);
                return;
            }
            GameObject newPet = UnityEngine.Object.Instantiate(req.m_loadObj as GameObject);
            string path = req.m_path;
            if (NPCResManager.Instance.DialogueNPCObjDic.ContainsKey(path)) {
                NPCResManager.Instance.DialogueNPCObjDic[path].Add(newPet);
            } else {
                List<GameObject> _g = new List<GameObject> { newPet };
                NPCResManager.Instance.DialogueNPCObjDic.Add(path, _g);
            }

            // Bundle copies lose their CharacterController here, while scene clones keep it and
            // the callers disable it.
            CharacterController graphicCollider = newPet.GetComponent<CharacterController>();
            if (graphicCollider != null)
                GameObject.Destroy(graphicCollider);

            GameUtility.ReplaceTagInChildren(newPet, "NpcDialog");
            GameUtility.ReplaceLayerInChildren(newPet, LayerMask.NameToLayer("UI"));

            newPet.name = npcNode.SName;

            // 冰蝶特殊处理，排除自身光效特效
            if (npcID == 1109) {
                GameObject fazhen1 = newPet.transform.Find("heihuang_fazhen1").gameObject;
                GameObject shifa = newPet.transform.Find("heihuang_bianshengshifa").gameObject;
                if (fazhen1 != null && shifa != null) {
                    fazhen1.SetActive(false);
                    shifa.SetActive(false);
                }
            }
            if (parent != null) {
                newPet.transform.SetParent(parent);
            } else {
                GameObject.Destroy(newPet);
                return;
            }

            newPet.transform.localRotation = Quaternion.Euler(0, rotY, 0);
            newPet.transform.localScale = Vector3.one * scale;//180.0f
            newPet.transform.localPosition = new Vector3(posX, posY, 0);
            if (callBack != null) {
                callBack(newPet, npcID);
            }
        });
    }
    /// <summary>
    /// Caches the Common panel parts and wires the Next button. A click while text is typing only
    /// reveals the text; otherwise the panel closes.
    /// </summary>
    private void CommonAwake() {
        var talk = Common.Find("Message/Desc");
        nameTransCommen = Common.Find("Message/Name").GetComponent<RectTransform>();
        writer_Common = talk.GetComponent<TypewriterEffect>();

        transCommonMessage = Common.Find("Message").GetComponent<RectTransform>();
        transCommonNpc3DPoint = Common.Find("Npc3DPoint");
        // 任意结束
        btnCommonNext = Common.Find("BtnNext").GetComponent<Button>();
        if (null != btnCommonNext) {
            btnCommonNext.interactable = true;
        }

		// NPCs 4006, 150 and 110 close with isBtnNext false, which skips the single-task follow-up
		// that CommonClose runs for the Next button.
		btnCommonNext.onClick.AddListener(() => {
			if (npcID == 4006 || npcID == 150 || npcID == 110)//玩法NPC特殊处理，不显示当前对话界面
			{
				CommonClose(false, false, true);
			} else {
				CommonClose(true, false, true);
			}
		});
        // 当前有可选操作
        transCommonBtnParent = Common.Find("Message/Btns/Scroll View/Viewport/Content");
        btnsScrollViewRect = Common.Find("Message/Btns/Scroll View").GetComponent<RectTransform>();
        btnsScrollView = Common.Find("Message/Btns/Scroll View").GetComponent<ScrollRect>();
        obj_Arrow = Common.Find("Message/Btns/Arrow").gameObject;
        btnsParent = Common.Find("Message/Btns");
        //说明台记录要求,iphonex机型,在此处手动改变坐标
        if (MainGame.IsIphoneX) {
            btnsParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-318, 76);
        }
        btnCommonCell = Common.Find("Message/Cell").gameObject;
        // Best-fit sizing is off for Korean and English cell text, and AddBtn also sets English
        // text to size 18.
        if (GameGlobal.currentLanguage == "Korean") {
            btnCommonCell.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
        }
        else if(GameGlobal.currentLanguage == "English") {
            btnCommonCell.transform.Find("Text").GetComponent<Text>().resizeTextForBestFit = false;
        }
        onClose = BtnClickOfClose;
        if (null != btnCommonCell) { btnCommonCell.SetActive(false); }

        // Restarts the YTL wait on the auto-start event; OnDisable removes this handler from the
        // logic event system.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_AutoStartYTL, AutoStartYTL);
    }
    /// <summary>
    /// Stops any running enterYTL first so only one wait loop runs. Every start in this view is by
    /// name, which lets StopCoroutine by name match it.
    /// </summary>
    void AutoStartYTL(LogicEventType e, params object[] T) {
        StopCoroutine("enterYTL");
        StartCoroutine("enterYTL");
    }
    #region common
    /// <summary>
    /// With -1 it shows the NPC's own talk, points the NPC camera and plays Relax; with an
    /// operation ID it shows that entry's Talk2Dic text. In both cases CommonOpen then rebuilds the
    /// options, and NPC 10112 also requests the friend list.
    /// </summary>
    void CommonRefresh(int selectOpIndex = -1) {
        if (NpcNode != null) {
            GlobalMethod.showNpcAudio(NpcNode.ID);
            // Lowers background music to 40% of the player's stored volume while the NPC talks.
            // For example, 0.5 becomes 0.2. CommonClose and TaskClose set the stored volume
            // back.
            GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(PlayerPrefs.GetFloat("BGMVolume", 1f) * NpcBGMVolume);
            Transform npcName = Common.Find("Message/Name/Name");
            Transform npcTitle = Common.Find("Message/Name/Title");
            Transform npcDesc = Common.Find("Message/Desc");
            // Missing text nodes return before CommonOpen, so no buttons are built.
            if (npcName == null || npcTitle == null || npcDesc == null)
                return;
            npcName.GetComponent<Text>().text = GameGlobal.GetLang(NpcNode.SName);
            npcTitle.GetComponent<Text>().text = GameGlobal.GetLang(NpcNode.Function);

            // -1 is the first-level view. An operation with no Talk2Dic entry keeps the text that
            // was already shown.
            if (selectOpIndex == -1) {
                npcDesc.GetComponent<Text>().text = GameGlobal.GetLang(GetTalkDesc(NpcNode));
            } else {
                if (NpcNode.Talk2Dic.ContainsKey(selectOpIndex)) {
                    npcDesc.GetComponent<Text>().text = GameGlobal.GetLang(NpcNode.Talk2Dic[selectOpIndex]);
                }
            }
            // Restarts the typewriter on the new text.
            npcDesc.GetComponent<TypewriterEffect>().ReloadText();
        }
        if (selectOpIndex == -1 && NpcNode != null) {
            NpcCameraManage.Instance.SetNpcCamById(NpcNode.ID);
            // Plays Relax on the world NPC's own Animator and keeps it in anim, so Update can
            // cycle it between Relax and Stand.
            var characterInfo = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + NpcNode.ID);
            if (characterInfo != null && characterInfo.GameObj != null) {
                anim = characterInfo.GameObj.GetComponent<Animator>();
                anim.Play("Relax", -1, 0);
            }
        }
        CommonOpen(selectOpIndex);

        if (NpcID == 10112) {
            GameNetworkManager.S_GetFriends();
        }
    }
    // 设置名字标签挂点
    private void SetNameTransPos() {
        // Runs every frame from Update. It centres the anchors, shifts the name left by half its
        // width (a 200-wide name gets x -100), then sets the anchors to top-centre.
        if (nameTransCommen == null) return;
        nameTransCommen.anchorMin = new Vector2(0.5f, 0.5f);
        nameTransCommen.anchorMax = new Vector2(0.5f, 0.5f);
        nameTransCommen.anchoredPosition = new Vector2(-nameTransCommen.rect.width / 2f, nameTransCommen.anchoredPosition.y);

        nameTransCommen.anchorMin = new Vector2(0.5f, 1f);
        nameTransCommen.anchorMax = new Vector2(0.5f, 1f);
    }
    /// <summary>
    /// 获取说话内容
    /// </summary>
    /// <param name="npcInfo"></param>
    /// <returns></returns>
    private string GetTalkDesc(NPCInfoNode npcInfo) {
        // Uses Talk2Dic[-1] instead of Talk when the map is a guild scene, the player has a
        // faction above 0, and that faction differs from FubenSystemUIView.guildId.
        string content = npcInfo.Talk;
        bool isGuildNpc = GameGlobal.GetMapSceneUIClass(-1) == TeldeRia.Common.Enum.SceneUIClasses.GuildSence &&
            GameGlobal.Data.roleData.Faction != FubenSystemUIView.guildId &&
            GameGlobal.Data.roleData.Faction > 0;
        if (isGuildNpc && npcInfo.Talk2Dic != null && npcInfo.Talk2Dic.ContainsKey(-1)) {
            content = GameGlobal.GetLang(npcInfo.Talk2Dic[-1]);
        }
        return content;
    }
    /// <summary>
    /// 打开Common（杂论）界面
    /// </summary>
    /// <param name="selectOpIndex"></param>
    private void CommonOpen(int selectOpIndex) {
        // Reports the NPC to the guide conditions, hides quick equip by scaling it to zero,
        // rebuilds the buttons, grows the box over 0.3 s, and slides the model point to x 0 after
        // a 0.05 s pause.
        if (NpcNode != null)
            GuideManager.ConditionChanged(GuideCondition.npcDialog, NpcNode.ID);

        // 隐藏快速装备
        if (null != HintMsgView.quickEquip) HintMsgView.quickEquip.transform.localScale = Vector3.zero;
        // 显示下一步按钮
        if (null != btnCommonNext) { btnCommonNext.gameObject.SetActive(true); }

        // Old cells are removed immediately, not at the end of the frame, so SetScrollViewSize
        // counts only the new children.
        if (null != transCommonBtnParent) { UIUtility.DestroyImmediateAllChild(transCommonBtnParent); }

        SetBtns(selectOpIndex);
        // The height runs from -10 to 300 in 0.3 s; CommonClose plays the reverse.
        var tween = DOTween.To(v => {
            transCommonMessage.sizeDelta = new Vector2(20, v);
        }, -10, 300, 0.3f);
        tween.OnComplete(() => {
            if (tween != null) {
                tween.Kill();
            }
        });

        // Kills pending sequences so a close still in flight cannot run its OnComplete after this
        // reopen.
        killAllSequence();
        var seq = DOTween.Sequence();
        var tween2 = transCommonNpc3DPoint.DOLocalMoveX(0, 0.3f);
        seq.AppendInterval(0.05f);
        seq.Append(tween2);
        // When the slide ends, the click state resets and the options appear. The auto-enter flag
        // is used once and then cleared.
        seq.OnComplete(() => {
            clickBtnIndex = -1;
            deepBtn = 0;
            transCommonBtnParent.gameObject.SetActive(true);
            //自动进龙之试炼场
            if (GameGlobalData.AutoFindRoadSetting.IsAutoEnterCopy_YTL) {
                GameGlobalData.AutoFindRoadSetting.IsAutoEnterCopy_YTL = false;
                StopCoroutine("enterYTL");
                StartCoroutine("enterYTL");
            }

            // A leader model left under the model point is detached to the scene root.
            if (transCommonNpc3DPoint != null) {
                Transform temp = transCommonNpc3DPoint.transform.Find("Leader(Clone)");
                if (temp != null) {
                    transCommonNpc3DPoint.transform.Find("Leader(Clone)").transform.SetParent(null);
                }
            }
        });
        lstOpenCloseSequence.Add(seq);
        
    }
    /// <summary>
    /// Checks again every 3 seconds until every team member is within 15 by CalcDistance, and shows
    /// a hint each time someone is farther. With no team data it ends without closing. It then
    /// takes the first operation ID of the selected NPC as clickBtnIndex and closes, which runs
    /// that operation through onClose.
    /// </summary>
    private IEnumerator enterYTL() {
        var waitSec3 = new WaitForSeconds(3);
        bool canEnter = false;
        while (!canEnter) {
            if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.TeamRoles != null) {
                canEnter = true;
                for (int i = 0; i < GameGlobal.Data.CurrentTeamData.TeamRoles.Count; ++i) {
                    TeamMemberData tmd = GameGlobal.Data.CurrentTeamData.TeamRoles[i];
                    float dis = MainUI_SideBox_TeamCell.CalcDistance(tmd);
                    if (dis > 15) {
                        HintMsgView.Hint(GameGlobal.GetLang("请耐心等待队员前来集结后再进入"));
                        canEnter = false;
                        yield return waitSec3;
                        // The break after the wait starts the next check again from the first
                        // member.
                        break;
                    }
                }
            } else {
                yield break;
            }
        }
        // Only the first operation ID is used, whatever the list holds.
        if (GameGlobal.Data != null && GameGlobal.Data.selectTargetNpcData != null && GameGlobal.Data.selectTargetNpcData.OperationIDs != null) {
            clickBtnIndex = GameGlobal.Data.selectTargetNpcData.OperationIDs[0];
        }
        CommonClose(false, false, false);
        yield break;
    }
    // 设置一级菜单/二级菜单按钮
    private void SetBtns(int selectOpIndex) {
        // At the first level, each operation ID of the selected NPC that passes the filters below
        // gets a button, and its loop index is the animation order, so skipped IDs leave gaps. For
        // a second-level menu, the entries come from that operation's TowLevelMenu. Task buttons
        // are appended in both cases.
        if (selectOpIndex == -1) {
            if (GameGlobal.Data.selectTargetNpcData != null && GameGlobal.Data.selectTargetNpcData.OperationIDs != null) {
                // deepBtn counts every operation ID, including those skipped below, so task orders
                // always start after the full count.
                deepBtn = GameGlobal.Data.selectTargetNpcData.OperationIDs.Count;
                for (int i = 0; i < GameGlobal.Data.selectTargetNpcData.OperationIDs.Count; ++i) {
                    bool isFinish = false;
                    //交任务按钮
                    if (GameGlobal.Data.selectTargetNpcData.OperationIDs[i] == 10000) {
                        if (GameGlobal.Data.roleData.TaskDataList != null) {
                            foreach (TaskData item in GameGlobal.Data.roleData.TaskDataList) {
                                TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(item.DoingTaskID);
                                if (taskNode.TaskClass != (int)TaskClasses.GuildExamination && taskNode.SpecialNPC1 == GameGlobal.Data.selectTargetNpcData.ExtensionID) {
                                    isFinish = true;
                                    break;
                                }
                            }
                        }
                        if (!isFinish) {
                            continue;
                        }
                    }
                    //脚本数据
                    {
                        SystemOperationsNode opNode = null;
                        if (DataTableManager.Get<ConfigSystemOperations>().dict.TryGetValue(GameGlobal.Data.selectTargetNpcData.OperationIDs[i], out opNode)) {
                            //进入教育活动
                            int oid = opNode.ID;
                            // Master submit is hidden while a TeacherCompleteTask exists, and
                            // master take is hidden while none exists, so at most one of the two
                            // shows.
                            if (oid == (int)SystemOperations.Master_SubmitTask) {
                                if (TaskManager.GetTaskData(TaskClasses.TeacherCompleteTask) != null) {
                                    continue;
                                }
                            }

                            if (oid == (int)SystemOperations.Master_TakeTask) {
                                if (TaskManager.GetTaskData(TaskClasses.TeacherCompleteTask) == null) {
                                    continue;
                                }
                            }

                            int minLevel = opNode.MinLevel;
                            int minZhuansheng = opNode.MinZhuanSheng;
                            int maxLevel = opNode.MaxLevel;
                            int maxZhuansheng = opNode.MaxZhuanSheng;
                            string text = opNode.Title;
                            // 需要符合判断条件
                            if (GlobalMethod.AvalidLevel(minLevel, maxLevel, minZhuansheng, maxZhuansheng) != 0) {
                                continue;
                            }
                            int showShou = opNode.showShouLevel;

                            // The recharge title depends on ShouchongType: the two unclaimed
                            // states show 首充, the claimed state shows 充值, and NONE keeps the table
                            // title.
                            if(oid == (int)SystemOperations.ShouChong){
                                switch (GlobalMethod.ShouchongType)
                                {
                                    case FirstRechargeType.NONE:
                                        break;
                                    case FirstRechargeType.NoRecharge:
                                    case FirstRechargeType.RechargeNoLingqv:
                                        text = "首充";
                                        break;
                                    case FirstRechargeType.RechargeYiLingqv:
                                        text = "充值";
                                        break;
                                    default:
                                        break;
                                }


                            }

                            // NPCLaba is hidden once NPCLabaCount reaches the first '|' field of
                            // NPCLabaConfig, or 1 if the param is missing. A value of '3|...'
                            // hides it at a count of 3 or more.
                            if (oid == (int)SystemOperations.NPCLaba) {
                                int labaNum = 1;
                                if (DataTableManager.Get<ConfigSystemParams>().Dict.ContainsKey("NPCLabaConfig")) {
                                    labaNum = int.Parse(DataTableManager.Get<ConfigSystemParams>().Dict["NPCLabaConfig"].Value.Split('|')[0]);
                                }
                                if (GameGlobal.Data.roleData.NPCLabaCount >= labaNum) {
                                    continue;
                                }

                            }


                            // The loop index goes in as the animation order and the operation ID
                            // as index, which click routing uses.
                            AddBtn(i, GameGlobal.Data.selectTargetNpcData.OperationIDs[i], text, true, showShou);
                        }
                    }
                }
            }
        } else {
            // The second level needs the selected NPC to still carry operations and the chosen ID
            // to exist; otherwise only task buttons are added.
            if (GameGlobal.Data.selectTargetNpcData != null && GameGlobal.Data.selectTargetNpcData.OperationIDs != null && DataTableManager.Get<ConfigSystemOperations>().dict.ContainsKey(selectOpIndex)) {
                SystemOperationsNode opNode = null;
                string[] secondMenu = DataTableManager.Get<ConfigSystemOperations>().dict[selectOpIndex].TowLevelMenu;
                deepBtn = secondMenu.Length;
                for (int i = 0; i < secondMenu.Length; ++i) {
                    // Each entry is parsed as an operation ID, and IDs missing from the table are
                    // skipped.
                    int operationIndex = int.Parse(secondMenu[i]);
                    if (!DataTableManager.Get<ConfigSystemOperations>().dict.TryGetValue(operationIndex, out opNode)) {
                        continue;
                    }
                    int minLevel = opNode.MinLevel;
                    int minZhuansheng = opNode.MinZhuanSheng;
                    int maxLevel = opNode.MaxLevel;
                    int maxZhuansheng = opNode.MaxZhuanSheng;
                    string text = opNode.Title;
                    // 需要符合判断条件
                    if (GlobalMethod.AvalidLevel(minLevel, maxLevel, minZhuansheng, maxZhuansheng) != 0) {
                        continue;
                    }
                    int showShou = opNode.showShouLevel;
                    AddBtn(i, operationIndex, text, true, showShou);
                }
            }
        }

        //npc的任务
        AddBtnsNpcTask();

        // Runs after all cells exist, since the sizes depend on the child count.
        SetScrollViewSize();
    }

    /// <summary>
    /// Clones the template under the option list and sets its text. A negative index marks a task
    /// button and adds a state icon. A Shou marker shows while the player's level is below
    /// showShou, and the click handler keeps index and order for BtnClickOfCell.
    /// </summary>
    void AddBtn(int order, int index, string name, bool isOperation, int showShou = 0) {
        GameObject cell = GameObject.Instantiate(btnCommonCell);
        if (cell == null) { return; }
        cell.GetComponent<Image>().LoadSprite("spineCommon", getBtnSpriteName(isOperation), false);
        cell.gameObject.SetActive(true);
        cell.transform.SetParent(transCommonBtnParent);
        cell.transform.localScale = Vector3.one;
        cell.transform.localPosition = Vector3.zero;

        // '[Tag]Name' becomes 'Tag]Name' and splits into 'Tag' and 'Name', each localized and
        // joined back as '[Tag]Name'. A title without ']' is localized whole.
        string[] chooseBtnStr = name.Replace("[", string.Empty).Split(']');
        Text text = cell.transform.Find("Text").GetComponent<Text>();
        if (chooseBtnStr.Length > 1) {
            text.text = string.Format("[{0}]{1}",GameGlobal.GetLang(chooseBtnStr[0]), GameGlobal.GetLang(chooseBtnStr[1]));
        }
        else {
            text.text = GameGlobal.GetLang(name);
        }
		if (GameGlobal.currentLanguage == "English") {
            text.fontSize = 18;
        }

        // Task buttons carry minus the task ID, which TaskStateOfSprite turns back into the ID.
        if (index < 0) { TaskStateOfSprite(index, cell); }//判断是否交给母树任务

        var shou = cell.transform.Find("Text/Shou");
        if (null != shou) {
            // Each cell switches the shared viewport Mask, so the last cell added decides whether
            // the mask is on; it is off whenever that cell shows the marker.
            if (showShou != 0 && GameGlobal.Data.roleData.Level < showShou) {
                btnsScrollView.transform.Find("Viewport").GetComponent<Mask>().enabled = false;
                shou.gameObject.SetActive(true);
                shou.transform.Find("Shou (1)").GetComponent<EnterFubenAnim>().StartPlay();
            } else {
                shou.gameObject.SetActive(false);
                btnsScrollView.transform.Find("Viewport").GetComponent<Mask>().enabled = true;
            }
        }

        cell.GetComponent<Button>().onClick.AddListener(() => {
            BtnClickOfCell(index, order, cell);
        });
        // At NPC 10112 the four marriage options get the Nbuttn_h sprite, and BtnClickOfCell
        // intercepts those same four.
        if (NpcID == 10112) {
            switch (((SystemOperations)index)) {
                case SystemOperations.Marray_Start:
                case SystemOperations.Marray_Skill:
                case SystemOperations.Engaged_MarrayReward:
                case SystemOperations.Marray_Divorce:
                    MeltaZoLoadAysnMgr.Instance.OnLoadSprite(cell.GetComponent<Image>(), "spineCommon", "Nbuttn_h", false, false);
                    break;
            }
        }
        // Staggered by order so the buttons rise in list order.
        GlobalMethod.PlayUIAnim(cell, order, UIMoveType.downToUp, 10, null, 80);

    }
    /// <summary>
    /// Sizes the list by child count. 1 to 4 rows fit without scrolling at heights 95, 163, 230 and
    /// 298, about 68 per extra row. Five or more get height 328 and the arrow, and an empty list
    /// hides the scroll view and arrow.
    /// </summary>
    void SetScrollViewSize() {
        switch (transCommonBtnParent.childCount) {
            case 0:
                btnsScrollViewRect.gameObject.SetActive(false);
                obj_Arrow.SetActive(false);
                break;
            case 1:
                btnsScrollViewRect.anchoredPosition = new Vector2(btnsScrollViewRect.anchoredPosition.x, -47.0f);
                btnsScrollViewRect.sizeDelta = new Vector2(btnsScrollViewRect.sizeDelta.x, 95.0f);
                btnsScrollView.enabled = false;
                obj_Arrow.SetActive(false);
                break;
            case 2:
                btnsScrollViewRect.anchoredPosition = new Vector2(btnsScrollViewRect.anchoredPosition.x, -13.0f);
                btnsScrollViewRect.sizeDelta = new Vector2(btnsScrollViewRect.sizeDelta.x, 163.0f);
                btnsScrollView.enabled = false;
                obj_Arrow.SetActive(false);
                break;
            case 3:
                btnsScrollViewRect.anchoredPosition = new Vector2(btnsScrollViewRect.anchoredPosition.x, 21.0f);
                btnsScrollViewRect.sizeDelta = new Vector2(btnsScrollViewRect.sizeDelta.x, 230.0f);
                btnsScrollView.enabled = false;
                obj_Arrow.SetActive(false);
                break;
            case 4:
                btnsScrollViewRect.anchoredPosition = new Vector2(btnsScrollViewRect.anchoredPosition.x, 55.0f);
                btnsScrollViewRect.sizeDelta = new Vector2(btnsScrollViewRect.sizeDelta.x, 298.0f);
                btnsScrollView.enabled = false;
                obj_Arrow.SetActive(false);
                break;
            default:
                btnsScrollViewRect.anchoredPosition = new Vector2(btnsScrollViewRect.anchoredPosition.x, 70);
                btnsScrollViewRect.sizeDelta = new Vector2(btnsScrollViewRect.sizeDelta.x, 328.0f);
                obj_Arrow.SetActive(true);
                break;
        }

        // Starts scrolled to the top, where the normalized position is 1.
        btnsScrollView.verticalNormalizedPosition = 1;

        btnsScrollView.onValueChanged.AddListener(OnDragValueChange);
    }
    //响应 滑动识别器 ，只要移动，就显示出箭头
    void OnDragValueChange(Vector2 v) {
        // The arrow hides once the list is scrolled to the bottom (below 0.001, with 0 at the
        // bottom) and shows anywhere else.
        if (btnsScrollView.verticalNormalizedPosition < 0.001f) {
            obj_Arrow.SetActive(false);
        }
        else {
            obj_Arrow.SetActive(true);
        }

    }

    /// <summary>
    /// Every option cell uses this sprite, whatever isOperation is.
    /// </summary>
    string getBtnSpriteName(bool isOperation) {
		return "Nbuttn_blue";
    }
    /// <summary>
    /// Adds one button per task state of this NPC, with index -taskId and order deepBtn + i. If the
    /// first state is BaoTu, secret society, or a normal task at NPC 150, states hidden by
    /// GetBtnState or whose ring is full are skipped. Otherwise the second block adds every state
    /// GetBtnState keeps, under its combined condition.
    /// </summary>
    void AddBtnsNpcTask() {
        List<SingleTaskState> states = null;
        if (TaskManager.shared.npcState.TryGetValue(NpcID, out states)) {
            if (states.Count > 0) {
                if (states[0].taskClass == (int)TaskClasses.BaoTuTask || states[0].taskClass == (int)TaskClasses.SecretSociety ||
                    (states[0].taskClass == (int)TaskClasses.NormalTask && this.NpcID == 150)) {
                    for (int i = 0; i < states.Count; ++i) {
                        SingleTaskState state = states[i];
                        if (GetBtnState(state)) { continue; }
                        // A missing MeetTaskData skips both ring checks, so the button is added.
                        if (TaskManager.shared.MeetTaskData != null) {
                            if (states[i].taskClass == (int)TaskClasses.SecretSociety) {
                                //获取任务信息缓存数据
                                DailyTaskViewData meeTaskData = TaskManager.shared.MeetTaskData.Find(q => { return q.TaskType == (int)TaskClasses.SecretSociety; });
                                // 判断当前是否环数已满.按钮隐藏
                                if (meeTaskData != null && meeTaskData.HuanID + 1 > meeTaskData.MaxHuanNum) {
                                    // For example, with HuanID 10 and MaxHuanNum 10, 11 > 10 hides
                                    // the button.
                                    continue;
                                }
                            }
                            if (states[i].taskClass == (int)TaskClasses.BaoTuTask) {
                                //获取任务信息缓存数据
                                DailyTaskViewData meeTaskData = TaskManager.shared.MeetTaskData.Find(q => { return q.TaskType == (int)TaskClasses.BaoTuTask; });
                                // 判断当前是否环数已满.按钮隐藏
                                if (meeTaskData != null && meeTaskData.HuanID + 1 > meeTaskData.MaxHuanNum) {
                                    continue;
                                }
                            }
                        }
                        // The negative ID tells BtnClickOfCell and TaskStateOfSprite that this
                        // button is a task.
                        AddBtn(deepBtn + i, -state.taskId, state.taskName, false);
                    }
                    return;
                }
            }
            //lua技能传进来的任务检查
            if (states.Count > 1 && GameGlobal.Data.selectTargetNpcData.OperationIDs == null || (GameGlobal.Data.selectTargetNpcData.OperationIDs != null && GameGlobal.Data.selectTargetNpcData.OperationIDs.Count > 0) ||
                (states.Count > 1 && GameGlobal.Data.selectTargetNpcData.OperationIDs.Count == 0)) {
                // Reached when the first state is none of the classes above and the condition on
                // state count and operation list holds.
                for (int i = 0; i < states.Count; ++i) {
                    SingleTaskState state = states[i];
                    if (GetBtnState(state)) { continue; }
                    AddBtn(deepBtn + i, -state.taskId, state.taskName, false);
                }
                return;
            }
        }
    }
    /// <summary>
    /// 任务状态判断
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    private bool GetBtnState(SingleTaskState state) {
        //任务进行中状态，且为非对话任务，不显示
        if (state.taskState == (byte)TaskState.Doing) {
            // A true result hides the task's button. A doing task is hidden unless its target type
            // is None or TianMing, or it is a freight task.
            TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(state.taskId);
            if (node.TargetType1 != (int)TaskTargets.None && node.TaskClass != (int)TaskClasses.FreightTask && node.TargetType1 != (int)TaskTargets.TianMingTask) {
                return true;
            }
        }
        //母树情况
        if (GameGlobal.GetMapSceneUIClass(-1) == TeldeRia.Common.Enum.SceneUIClasses.GuildSence &&
            state.taskClass != (int)TaskClasses.FightDragon && FubenSystemUIView.guildId > 0 && FubenSystemUIView.guildId != GameGlobal.Data.roleData.Faction) {
            // In a guild scene whose guildId is positive and differs from the player's faction,
            // every task except FightDragon is hidden.
            return true;
        }

        // A FightDragon task that is not takeable shows only while GetDragonIsCurrenMap matches
        // the current guildId.
        if (FubenSystemUIView.guildId > 0 && (state.taskState != (int)TaskState.CouldGetTask) && (state.taskClass == (int)TaskClasses.FightDragon)) {
            //公会刺探
            if (TaskManager.GetDragonIsCurrenMap(state.taskId) != FubenSystemUIView.guildId) {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region Close
    /// <summary>
    /// A click-driven close while text is typing only reveals the text. Otherwise it restores BGM,
    /// stops enterYTL, clears the guide condition, hides the options, and closes at once (noAni) or
    /// after the slide-out. Finishing resets the NPC's facing, calls Close, then runs
    /// onClose(clickBtnIndex) for a positive index. For the Next button, an NPC with no operations
    /// and exactly one task state instead continues that task.
    /// </summary>
    void CommonClose(bool isBtnNext = false, bool noAni = false, bool isClick = false) {
        if (writer_Common != null && writer_Common.isShowAll == false) {
            if (isClick) {
                writer_Common.ShowAll();
                return;
            }
        }
        // Puts back the volume that CommonRefresh lowered, using the stored BGMVolume.
        if (GameGlobal.BackgroundAudio43D != null && PlayerPrefs.HasKey("BGMVolume"))
            GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(PlayerPrefs.GetFloat("BGMVolume"));
        StopCoroutine("enterYTL");
        GuideManager.ConditionChanged(GuideCondition.npcDialog, 0);
        if (null != btnCommonNext) { btnCommonNext.interactable = false; }
        if (null != HintMsgView.quickEquip) { HintMsgView.quickEquip.transform.localScale = Vector3.one; }
        // 隐藏选项父节点
        if (null != transCommonBtnParent) { transCommonBtnParent.gameObject.SetActive(false); }
        if (null != btnsParent) { btnsParent.gameObject.SetActive(false); }
        killAllSequence();
        // noAni is used when a task click must act at once, without waiting for the animation.
        if (noAni) {
            OnClose();
            if (null != btnCommonNext) { btnCommonNext.gameObject.SetActive(false); }

            var npcInfo = WorldSystem.Instance.GetCharacterById(NpcID + 1610612736);
            if (npcInfo != null) {
                var info = npcInfo.CastNpcInfo();
                if (info != null) {
                    info.MovementStateInfo.SetFaceDir(info.OriginFace);
                }
            }
            Close();
            // Operation clicks leave a positive index; task clicks leave a negative one and fall
            // through to the Next-button branch.
            if (onClose != null && clickBtnIndex > 0) {
                onClose(clickBtnIndex);
            } else {
                if (isBtnNext) {
                    List<SingleTaskState> states = null;
                    if (GameGlobal.Data.selectTargetNpcData != null) {
                        if (GameGlobal.Data.selectTargetNpcData.OperationIDs == null || GameGlobal.Data.selectTargetNpcData.OperationIDs.Count == 0) {
                            if (TaskManager.shared.npcState.TryGetValue(NpcID, out states) && states.Count == 1) {
                                CommonCloseStateTask(states[0]);
                            }
                        }
                    }
                }
            }
        } else {
            if (transCommonMessage != null) {
                var tweenr = DOTween.To(v => {
                    transCommonMessage.sizeDelta = new Vector2(20, v);
                }, 300, -10, 0.3f);
                tweenr.OnComplete(() => {
                    if (tweenr != null) {
                        tweenr.Kill();
                    }
                });
            }
            if (transCommonNpc3DPoint != null) {
                var seq = DOTween.Sequence();
                var st = seq.Append(transCommonNpc3DPoint.DOLocalMoveX(-1000, 0.3f));
                seq.OnComplete(() => {
                    OnClose();
                    if (null != btnCommonNext) { btnCommonNext.gameObject.SetActive(false); }

                    var npcInfo = WorldSystem.Instance.GetCharacterById(NpcID + 1610612736);
                    if (npcInfo != null) {
                        var info = npcInfo.CastNpcInfo();
                        if (info != null) {
                            info.MovementStateInfo.SetFaceDir(info.OriginFace);
                        }
                    }

                    //天命副本入口(目前副本位于一条龙副本之前,避免二次创建设计为隔一帧创建)
                    if (clickBtnIndex != 997) {
                        Close();
                    }
                    if (onClose != null && clickBtnIndex > 0) {
                        onClose(clickBtnIndex);
                    } else {
                        if (isBtnNext) {
                            List<SingleTaskState> states = null;
                            if (GameGlobal.Data.selectTargetNpcData != null) {
                                if (GameGlobal.Data.selectTargetNpcData.OperationIDs == null || GameGlobal.Data.selectTargetNpcData.OperationIDs.Count == 0) {
                                    if (TaskManager.shared.npcState.TryGetValue(NpcID, out states) && states.Count == 1) {
                                        CommonCloseStateTask(states[0]);
                                    }
                                }
                            }
                        }
                    }
                    //天命副本入口(目前副本位于一条龙副本之前,避免二次创建设计为隔一帧创建)
                    if (clickBtnIndex == 997) {
                        Close();
                    }
                });
                lstOpenCloseSequence.Add(seq);
            } else {
                OnClose();
                if (null != btnCommonNext) { btnCommonNext.gameObject.SetActive(false); }

                var npcInfo = WorldSystem.Instance.GetCharacterById(NpcID + 1610612736);
                if (npcInfo != null) {
                    var info = npcInfo.CastNpcInfo();
                    if (info != null) {
                        info.MovementStateInfo.SetFaceDir(info.OriginFace);
                    }
                }

                Close();
                if (onClose != null && clickBtnIndex > 0) {
                    onClose(clickBtnIndex);
                } else {
                    if (isBtnNext) {
                        List<SingleTaskState> states = null;
                        if (GameGlobal.Data.selectTargetNpcData != null) {
                            if (GameGlobal.Data.selectTargetNpcData.OperationIDs == null || GameGlobal.Data.selectTargetNpcData.OperationIDs.Count == 0) {
                                if (TaskManager.shared.npcState.TryGetValue(NpcID, out states) && states.Count == 1) {
                                    CommonCloseStateTask(states[0]);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    void CommonCloseStateTask(SingleTaskState state) //不是正式的state， 是遍历的数组里的 state
    {
        // Takeable tasks are requested, and FightDragon also opens task row 400601 when this NPC
        // is its source. Doing tasks are continued, complete tasks open the task panel, and any
        // other state only logs.
        switch ((TaskState)state.taskState) {
            case TaskState.CouldGetTask://可接任务
                CommonCloseState_TakeTask(state);

                if (state.taskClass == (int)TaskClasses.FightDragon) {
                    TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(400601);
                    if (node != null) {
                        int sourceNpc = node.SourceNPC;
                        if (sourceNpc == npcID) {
                            SwitchToTask(node);
                        }
                    }
                }
                break;
            case TaskState.Doing:
                CommonCloseState_DoingTask(state);
                break;
            case TaskState.Complete:
                CommonCloseState_CompleteTask(state);
                break;
            default:
                NKDebugTool.LogError(" task State click method is error!");
                break;
        }
    }
    /// <summary>
    /// Sends the take request for the task class. Secret society, BaoTu, master, YTL and freight
    /// are taken only at NPCs 150, 110, 132, 125 and 4001, and any other NPC does nothing for them.
    /// Side, FightDragon and normal tasks are taken anywhere.
    /// </summary>
    void CommonCloseState_TakeTask(SingleTaskState state) {
        if (GameGlobal.Data.roleData == null) { return; }
        switch (state.taskClass) {
            case (int)TaskClasses.SecretSociety:
                if (npcID == 150) {
                    GameNetworkManager.Request_NewTask(150, 0, TaskClasses.SecretSociety);
                }
                break;
            case (int)TaskClasses.BaoTuTask:
                if (npcID == 110) {
                    GameNetworkManager.Request_NewTask(110, 0, TaskClasses.BaoTuTask);
                }
                break;
            case (int)TaskClasses.MasterCompleteTask:
                var opNode = DataTableManager.Get<ConfigSystemOperations>().dict[6006];
                // The level gate uses MinLevel of operation 6006.
                if (npcID == 132 && opNode != null && GameGlobal.Data.roleData.Level >= opNode.MinLevel) {
                    GameNetworkManager.R_GetMasterTask();
                }
                break;
            case (int)TaskClasses.YTLTask:
                if (npcID == 125) {
                    GameNetworkManager.S_GetYTLTask(NpcID);
                }
                break;
            case (int)TaskClasses.FreightTask:
                if (npcID == 4001)
                {
                    FreightTaskSaveClientData curTaskFreight = null;
                    curTaskFreight = GameGlobal.Data.freightTaskClientData;
                    if (curTaskFreight != null) {
                        if (curTaskFreight.frightID == 0) {
                            GameNetworkManager.SendReceiveFrightTaskCmd();
                        } else if (curTaskFreight.frightID > 0) {
                            SubmitFreightTask();

                        } else {
                            NKDebugTool.LogErrorFormat("货运任务失败{0}", curTaskFreight.frightID);
                        }
                    }
                }
                break;
            case (int)TaskClasses.SideTask:
                GameNetworkManager.Request_NewTask(state.npcId, state.taskId, TaskClasses.SideTask);
                break;
            case (int)TaskClasses.FightDragon:
                GameNetworkManager.Sprite_TakeFightTheDragon(npcID);
                break;
            default:
                if (state.taskClass == (int)TaskClasses.NormalTask) {
                    GameNetworkManager.Request_NewTask(state.npcId, state.taskId, TaskClasses.None);
                } else {
                    NKDebugTool.LogError("未知的任务类型TaskId：" + state.taskId + "NPC：" + state.npcId);
                }
                break;
        }
        return;
    }
    /// <summary>
    /// Freight goes through the take path. A talk-type or TianMing doing task that targets this NPC
    /// opens the task panel. Escort to NPC 1119 or 10112 does nothing, and any other doing task
    /// starts auto path-finding.
    /// </summary>
    void CommonCloseState_DoingTask(SingleTaskState state) {
        if (state.taskClass == (int)TaskClasses.FreightTask) {
            CommonCloseState_TakeTask(state);
        } else {
            TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(state.taskId);
            if (taskNode != null) {
                int npcId = TaskManager.shared.GetTargetNPCId(taskNode);
                // TargetType None or TianMing counts as a talk task here, and GetTargetNPCId
                // decides whether this NPC is the one to talk to.
                if (taskNode.TargetType1 == (int)TaskTargets.None || taskNode.TargetType1 == (int)TaskTargets.TianMingTask) {//对话任务
                    if (npcId == npcID) {
                        SwitchToTask(taskNode);
                        return;
                    }
                }
            }
            if (taskNode.TargetType1 == (int)TaskTargets.Welfare_Escort && taskNode.SpecialNPC1 == 1119 || taskNode.TargetType1 == (int)TaskTargets.Welfare_Escort && taskNode.SpecialNPC1 == 10112) {
                return;
            }

            // Hands the task to auto path-finding toward its target.
            TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)state.taskClass, state.taskId);
        }
        return;
    }
    /// <summary>
    /// A complete task always opens the task panel, which plays its completion dialogue.
    /// </summary>
    void CommonCloseState_CompleteTask(SingleTaskState state) {
        TaskNode taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(state.taskId);
        SwitchToTask(taskNode);
        return;
    }
    #endregion
    #region Btns
    /// <summary>
    /// Plays the click sound and stores the index. A negative index acts on the matching task state
    /// of this NPC. At NPC 10112 the four marriage options close with a not-open hint. An operation
    /// whose TowLevelMenu is just '0' closes the panel, which then runs it through onClose; any
    /// other operation redraws the panel as its second-level menu.
    /// </summary>
    void BtnClickOfCell(int index, int order, GameObject cell) {
        GlobalMethod.PlayUISound("ui_8", "ui");
        clickBtnIndex = index;
        //交任务系统
        if (index < 0) {
            List<SingleTaskState> states = null;
            if (TaskManager.shared.npcState.TryGetValue(NpcID, out states)) {
                // 判断任务类型是否几种特定类型：1.避免一键交任务 2.获取对话npc任务
                SingleTaskState state = states.Find(q => q.taskId == -index);
                if (state != null) {
                    // && binds tighter than ||, so each line is one pairing. YTL, freight and
                    // BaoTu at their NPCs match in any state, while secret society and master
                    // match only when the state is not Complete.
                    if (state.taskClass == (int)TaskClasses.SecretSociety && npcID == 150 && state.taskState != (int)TaskState.Complete ||
                        state.taskClass == (int)TaskClasses.MasterCompleteTask && npcID == 132 && state.taskState != (int)TaskState.Complete ||
                        state.taskClass == (int)TaskClasses.YTLTask && npcID == 125 ||
                        state.taskClass == (int)TaskClasses.FreightTask && npcID == 4001 ||
                        state.taskClass == (int)TaskClasses.BaoTuTask && npcID == 110) {
                        // Closes at once without animation; clickBtnIndex is negative, so onClose
                        // is skipped and only the task action below runs.
                        CommonClose(false, true);
                    }
                    CommonCloseStateTask(state);
                    return;
                }
            }
        }
        //运营特殊界面，暂时临时用此处关闭界面 ！！！暂未开启

        if (NpcID == 10112) {
            bool _specialBtn = false;
            switch ((SystemOperations)index) {
                case SystemOperations.Marray_Start:
                case SystemOperations.Marray_Skill:
                case SystemOperations.Engaged_MarrayReward:
                case SystemOperations.Marray_Divorce:
                    _specialBtn = true;
                    break;
            }
            if (_specialBtn) {
                CommonClose();
                HintMsgView.Hint(GameGlobal.GetLang( "功能暂未开放，敬请期待"));
                return;
            }
        }


        // 跳转到二级菜单
        if (DataTableManager.Get<ConfigSystemOperations>().dict.ContainsKey(index)) {
            // An index missing from the table, including an unmatched task index, does nothing.
            if (DataTableManager.Get<ConfigSystemOperations>().dict[index].TowLevelMenu.Length == 1
                && DataTableManager.Get<ConfigSystemOperations>().dict[index].TowLevelMenu[0].ToString() == "0") {
                CommonClose();
            } else {
                CommonRefresh(index);
            }
        }
    }
    /// <summary>
    /// 打开NPC描述界面
    /// </summary>
    /// <param name="index"></param>
    private void OpenNpcCommonDesc(int index) {
        // Pushes a description view from the operation's NpcDescsId row. Literal \r\n sequences in
        // the content become real line breaks.
        CommonNpcDescContext context = new CommonNpcDescContext();
        SystemOperationsNode opNode = null;
        DataTableManager.Get<ConfigSystemOperations>().dict.TryGetValue(index, out opNode);
        if (opNode != null) {
            NodeConfigNpcDesc node;
            node = DataTableManager.Get<ConfigNpcDescs>().GetNode(opNode.NpcDescsId);
            context.m_Tittle = GameGlobal.GetLang( node.Tittle);
            context.m_Content = GameGlobal.GetLang(node.Content).Replace("\\r\\n", "\r\n");
            UISystem.Push(context);
        }
    }
    /// <summary>
    /// Runs after the Common panel has closed. A Link other than '0' has the form 'mode,cheatId':
    /// mode 0 requests the guide by the cheat's Link, any other mode by its GoTo, and nothing else
    /// runs. Other IDs go to their case, and unknown ones open the NPC's shop when its SaleID is
    /// not '0'.
    /// </summary>
    void BtnClickOfClose(int index) {
        GlobalMethod.PlayUISound("ui_5", "ui");
        if (DataTableManager.Get<ConfigSystemOperations>().dict.ContainsKey(index)) {
            SystemOperationsNode data = DataTableManager.Get<ConfigSystemOperations>().dict[index];
            if (data.Link != "0") {
                // For example, Link '1,25' takes entry 25 of the BaoDian list and uses its GoTo.
                string[] guideLink = data.Link.Split(',');
                Dictionary<int, NodeCheats> node = DataTableManager.Get<ConfigCheats>().GetBaoDianList();
                NodeCheats curNode = node[int.Parse(guideLink[1])];
                if (guideLink[0] == "0") {
                    GlobalMethod.ProcessGuideRequest(0, int.Parse(curNode.Link), 0, 0);
                } else {
                    GlobalMethod.ProcessGuideRequest(1, int.Parse(curNode.GoTo), 0, 0);
                }
                return;
            }
        }
        // The marriage, engagement-cancel and wedding cases here and below are empty and do
        // nothing.
        switch ((SystemOperations)index) {
            case SystemOperations.Marray_Start://姻缘系统开始
            case SystemOperations.Marray_Start_Scene:
            case SystemOperations.Marray_Enter_Scene:
            case SystemOperations.Marray_Skill://姻缘技能
            case SystemOperations.Marray_Skill_Trans:
            case SystemOperations.Marray_Skill_Relive:
            case SystemOperations.Marray_Divorce:
            case SystemOperations.Marray_Divorce_Protocol:
            case SystemOperations.Marray_Divorce_Side:
                break;
            case SystemOperations.Engaged_Canel://取消订婚
                break;

            case SystemOperations.Master_Recruit:	// 招收学徒
                GameNetworkManager.S_AcceptDisciple();
                break;
            case SystemOperations.Master_ApplyMaster:// 拜入师门
                MasterView.FindStudent();
                break;
            case SystemOperations.Master_FindMaster: // 找师傅
                MasterView.FindMaster();
                break;
            case SystemOperations.Master_RelieveMaster:	//解除师徒关系
                MasterView.RelieveMaster();
                break;
            case SystemOperations.Master_RelieveStudent://驱除弟子
                MasterView.OpenRelieveStudentView();
                break;
            case SystemOperations.Master_TakeTask:// 领取师徒任务
                GameNetworkManager.R_GetMasterTask();
                break;
            case SystemOperations.Master_SubmitTask:
                TaskManager.CompleteTask();
                break;
            case SystemOperations.Sworn_Start://发起结拜
                SwornManager.startSworn();
                break;
            case SystemOperations.Sworn_Join://参与结拜
                SwornManager.SwornJoin();
                break;
            case SystemOperations.Sworn_FixCommonTittle://修改仙盟称号
                SwornManager.ChangeCommonTitle();
                break;
            case SystemOperations.Sworn_FixRoleTittle://修改个人称号
                SwornManager.ChangePersonalTitle();
                break;
            case SystemOperations.Sworn_Dissolve://脱离仙盟
                SwornManager.SwornQuit();
                break;
            case SystemOperations.Sworn_GetTitleLevelUP://领取称号福利
                SwornManager.SwornTitleLevelUp();
                break;
            case SystemOperations.ShenShouFangSheng:
                PetManager.PetMythicalTypeFasheng = true;
                UISystem.Push(new PetContext(PetState.Propety),false);
                GlobalMethod.PlayUISound("ui_1", "ui");
                break;
            case SystemOperations.FindTeamYTL:
                UISystem.Push(new TeamUIContext(3, "一条龙"));
                break;
            case SystemOperations.EnterFubenYTL:
                // Checks in order that there is a team, that this player leads it, and that it has
                // at least 3 members. If CanGetYTLTask is true, the YTL task must also be held. It
                // then enters the copy on that task's TargetMapCode1.
                if (!TeamManager.IsHasTeam()) {
                    HintMsgView.Hint(GameGlobal.GetLang( "需要至少3人队伍才能进入副本"));
                    return;
                }
                if (!TeamManager.MyIsLeader()) {
                    HintMsgView.Hint(GameGlobal.GetLang( "只有队长才可以进入"));
                    return;
                }
                if (TeamManager.GetTeamMemberNums() < 3) {
                    HintMsgView.Hint(GameGlobal.GetLang( "至少3人组队"));
                    return;
                }
                if (TeamManager.CanGetYTLTask() && TaskManager.GetTaskNode(TaskClasses.YTLTask) == null) {
                    HintMsgView.Hint(GameGlobal.GetLang( "需要领取一条龙任务才能进入副本"));
                    return;
                }
                TaskNode ytlNode = TaskManager.GetTaskNode(TaskClasses.YTLTask);
                if (ytlNode != null) {
                    GameNetworkManager.S_YTLEnterCopy(ytlNode.TargetMapCode1);
                } else {
                    HintMsgView.Hint(GameGlobal.GetLang( "需要领取一条龙任务才能进入副本"));
                }
                break;
            case SystemOperations.YILTask://领取一条龙任务
                GameNetworkManager.S_GetYTLTask(NpcID);
                break;
            case SystemOperations.ReceiveFreightTask:
                if (GameGlobal.Data.freightTaskClientData != null) {
                    if (GameGlobal.Data.freightTaskClientData.frightID == 0) {
                        GameNetworkManager.SendReceiveFrightTaskCmd();
                    } else if (GameGlobal.Data.freightTaskClientData.frightID > 0) {
                        SubmitFreightTask();
                    } else {
                        NKDebugTool.LogErrorFormat("货运任务失败{0}", GameGlobal.Data.freightTaskClientData.frightID);
                    }
                }
                break;
            case SystemOperations.FreighNextOrder://货运续单
                if (GameGlobal.Data.freightTaskClientData != null) {
                    UISystem.Push(new FreightNextOrderContent());
                }
                break;
            case SystemOperations.SubmitFreightTask:
                break;
            case SystemOperations.ReceiveBaotuTask:
                GlobalMethod.ReceiveBaoTuTask(npcID);
                break;
            case SystemOperations.BaotuEnterCopy:
                GlobalMethod.BaotuTaskEnterCopy(npcID);
                break;
            case SystemOperations.BaotuSpeechEnd:
                GlobalMethod.BaoTuSpikSpeech(npcID);
                break;
            case SystemOperations.Luck_Equip://幸运兑换装备
                // Each of the three luck exchanges needs the lucky skill open and a faction above
                // 0.
                if (!PlayerInfo.IsLuckyOpen) {
                    HintMsgView.Hint(GameGlobal.GetLang( "需要幸运技能升到10级"));
                    return;
                }
                if (GameGlobal.Data.roleData.Faction <= 0) {
                    HintMsgView.Hint(GameGlobal.GetLang( "非本公会玩家请不要来捣乱!"));
                    return;
                }
                UISystem.Push(new LuckConvertContext(LuckType.Equip));
                break;
            case SystemOperations.Luck_PurpleCrystal://幸运兑换紫晶
                if (!PlayerInfo.IsLuckyOpen) {
                    HintMsgView.Hint(GameGlobal.GetLang( "需要幸运技能升到10级"));
                    return;
                }
                if (GameGlobal.Data.roleData.Faction <= 0) {
                    HintMsgView.Hint(GameGlobal.GetLang( "非本公会玩家请不要来捣乱!"));
                    return;
                }

                // Started on MainGame, because this view has already been closed when this handler
                // runs.
                MainGame.currentMainGame.StartCoroutine(openLuckyView(LuckType.PurpleCrystal));
                break;
            case SystemOperations.Luck_RedCrystal://幸运兑换红晶
                if (!PlayerInfo.IsLuckyOpen) {
                    HintMsgView.Hint(GameGlobal.GetLang( "需要幸运技能升到10级"));
                    return;
                }
                if (GameGlobal.Data.roleData.Faction <= 0) {
                    HintMsgView.Hint(GameGlobal.GetLang( "非本公会玩家请不要来捣乱!"));
                    return;
                }

                MainGame.currentMainGame.StartCoroutine(openLuckyView(LuckType.RedCrystal));
                break;
            case SystemOperations.Engaged_Wante:            // 申请订婚
                break;
            case SystemOperations.Engaged_Start:            // 订婚仪式——申请订婚
                // Needs a level of at least EngagedMinLevel, no incoming application, and no
                // EngagedRoleID.
                string levelStr = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("EngagedMinLevel");
                int level = int.Parse(levelStr);
                if (GameGlobal.Data.roleData.Level < level) {
                    HintMsgView.Hint(GameGlobal.GetLang( "只有等级大于等于") + level + GameGlobal.GetLang( "级，才可申请订婚"));
                    return;
                }
                //订婚时只限制当前已在申请订婚状态的人
                if (GameGlobal.Data.roleData.EngagedApply != null) {
                    // Agree 0 means an application is still waiting for this player's reply, and
                    // any other value means already engaged.
                    if (GameGlobal.Data.roleData.EngagedApply.Agree == 0) {
                        HintMsgView.Hint(GameGlobal.GetLang( "当前") + GameGlobal.Data.roleData.EngagedApply.OtherRoleName + GameGlobal.GetLang( "已向您发起订婚申请，请先回复"));
                    } else {
                        HintMsgView.Hint(GameGlobal.GetLang( "您已订婚，只有单身角色才可申请订婚"));
                    }

                    return;
                }
                // With EngagedRoleID set, the first relationship entry of that friend picks the
                // hint: engaged, married, or still waiting for a reply.
                if (GameGlobal.Data.roleData.EngagedRoleID != 0) {//已订婚状态，要判断是离线订婚，还是自己单方面发起订婚等待对方回复的状态
                    List<FriendData> friendDatas = PlayerInfo.MyFriendList;

                    for (int i = 0; i < friendDatas.Count; i++) {
                        if (friendDatas[i].OtherRoleID == GameGlobal.Data.roleData.EngagedRoleID) {
                            if (friendDatas[i].RelationshipList != null && friendDatas[i].RelationshipList[0] == (int)RelationshipState.RelationType.Engaged) {
                                HintMsgView.Hint(GameGlobal.GetLang( "您已订婚，只有单身角色才可申请订婚"));
                            } else
                            if (friendDatas[i].RelationshipList != null && friendDatas[i].RelationshipList[0] == (int)RelationshipState.RelationType.Married) {
                                HintMsgView.Hint(GameGlobal.GetLang( "您已结婚，只有单身角色才可申请订婚"));
                            } else {
                                HintMsgView.Hint(GameGlobal.GetLang( "您当前已向【") + friendDatas[i].OtherRoleName + GameGlobal.GetLang( "】发起了订婚，请耐心等待"));
                            }
                            break;
                        }
                    }
                    return;
                }

                //打开输入框，让玩家确认自己的订婚宣言
                var ctx = new EngagedHintViewContext();
                UISystem.Push(ctx);
                break;

            case SystemOperations.Engaged_Receive:          // 订婚仪式——接受订婚申请
                if (GameGlobal.Data.roleData.EngagedApply != null) {
                    if (GameGlobal.Data.roleData.EngagedApply.Agree == 1) {
                        HintMsgView.Hint(GameGlobal.GetLang( "已经同意对方订婚"));
                        return;
                    }
                    EngagedReplyViewContext context = new EngagedReplyViewContext();
                    UISystem.Push(context);
                } else {
                    HintMsgView.Hint(GameGlobal.GetLang( "当前未收到任何订婚消息"));
                }
                break;
            case SystemOperations.Engaged_Canel_Apply://取消发起订婚
                // Only the applicant can cancel. EngagedRoleID must be set with no incoming
                // application, and an Engaged or Married entry on the friend means there is
                // nothing pending. Button 2 sends CancelApply.
                if (GameGlobal.Data.roleData.EngagedRoleID == 0) {
                    HintMsgView.Hint(GameGlobal.GetLang( "还没有申请订婚"));
                    return;
                }
                if (GameGlobal.Data.roleData.EngagedApply != null)
                {
                    HintMsgView.Hint(GameGlobal.GetLang("只有订婚申请方可以取消订婚申请"));
                } else
                {
                    FriendData data = null;
                    for (int i = 0; i < PlayerInfo.MyFriendList.Count; i++) {
                        if (PlayerInfo.MyFriendList[i].OtherRoleID == GameGlobal.Data.roleData.EngagedRoleID) {
                            data = PlayerInfo.MyFriendList[i];
                            break;
                        }
                    }
                    for (int i = 0; i < data.RelationshipList.Count; i++) {
                        if (data.RelationshipList[i] == (int)RelationshipState.RelationType.Married || data.RelationshipList[i] == (int)RelationshipState.RelationType.Engaged) {
                            HintMsgView.Hint(GameGlobal.GetLang( "当前未发起任何订婚申请"));
                            return;
                        }
                    }
                    string[] strArr = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确定") };
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang( "是否确认取消与【") + data.OtherRoleName + GameGlobal.GetLang( "】的订婚申请？"), strArr, (i) => {
                        switch (i) {
                            case 1:
                                break;
                            case 2:
                                GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, (int)EngagedState.Type.CancelApply, GameGlobal.Data.roleData.EngagedRoleID);
                                break;
                            default:
                                break;
                        }
                    });
                }
                break;
            case SystemOperations.Engaged_Canel_Protocol://发起方：双方自动解除订婚
                // A joint cancel needs a pending or active engagement, a two-member team that
                // includes the partner, this player as leader, and the partner within
                // CancelEngagedDistance.
                if (GameGlobal.Data.roleData.EngagedApply == null && GameGlobal.Data.roleData.EngagedRoleID == 0) {
                    HintMsgView.Hint(GameGlobal.GetLang( "还没有申请订婚"));
                    return;
                }

                // The partner is EngagedRoleID if set, otherwise the other side of the incoming
                // application.
                int otroleId = GameGlobal.Data.roleData.EngagedRoleID != 0 ? GameGlobal.Data.roleData.EngagedRoleID : GameGlobal.Data.roleData.EngagedApply.OtherRoleID;
                if (GameGlobal.Data.CurrentTeamData == null || GameGlobal.Data.CurrentTeamData.TeamRoles.Count != 2) {
                    HintMsgView.Hint(GameGlobal.GetLang( "订婚解除双方必须为组队状态且队伍内没有其他玩家，才可进行双方解除订婚操作"));
                    return;
                }

                if (GameGlobal.Data.CurrentTeamData.TeamRoles[1].RoleID != (otroleId) && GameGlobal.Data.CurrentTeamData.TeamRoles[0].RoleID != (otroleId)) {
                    HintMsgView.Hint(GameGlobal.GetLang( "订婚解除双方必须为组队状态且队伍内没有其他玩家，才可进行双方解除订婚操作"));
                    return;
                }

                if (!TeamManager.MyIsLeader()) {
                    HintMsgView.Hint(GameGlobal.GetLang( "只有队伍队长才可进行双方解除订婚操作"));
                    return;
                }
                //还要判断两个人的距离在一定范围内
                Vector3 playerPos = GameSystem.Instance.PlayerSelf.transform.position;
                // If the partner's model is not loaded nearby, nothing is shown and nothing is
                // sent.
                RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(otroleId);
                if (roleInfo != null && roleInfo.GameObj != null) {
                    float disNum = WorldSystem.Instance.Distance(playerPos, roleInfo.Pos);
                    string engagedDis = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("CancelEngagedDistance");
                    int dis = int.Parse(engagedDis);
                    if (disNum > dis) {
                        HintMsgView.Hint(GameGlobal.GetLang( "订婚解除双方距离过远，无法申请"));
                        return;
                    }
                    string[] strArr = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确定") };
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang( "您是否确认与【") + GameGlobal.Data.CurrentTeamData.TeamRoles[1].RoleName + GameGlobal.GetLang( "】解除订婚关系？"), strArr, (i) => {
                        switch (i) {
                            case 1:
                                break;
                            case 2:
                                HintMsgView.Hint(GameGlobal.GetLang( "请等待对方回复"));
                                GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, (int)EngagedState.Type.CancelFinish, otroleId);
                                break;
                            default:
                                break;
                        }
                    });
                }
                break;
            case SystemOperations.Engaged_Canel_Side://被动方：自己强行解除订婚
                if (GameGlobal.Data.roleData.EngagedApply == null && GameGlobal.Data.roleData.EngagedRoleID == 0) {
                    HintMsgView.Hint("还没有申请订婚");
                    return;
                }
                // The partner is found the same way as in the joint case, and Engaged_Canel_Side
                // then chooses between the free and gold paths.
                int othroleId = GameGlobal.Data.roleData.EngagedRoleID != 0 ? GameGlobal.Data.roleData.EngagedRoleID : GameGlobal.Data.roleData.EngagedApply.OtherRoleID;

                FriendData datas = null;
                for (int i = 0; i < PlayerInfo.MyFriendList.Count; i++) {
                    if (PlayerInfo.MyFriendList[i].OtherRoleID == othroleId) {
                        datas = PlayerInfo.MyFriendList[i];
                        break;
                    }
                }
                string[] str = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确定") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang( "您是否确认与【") + datas.OtherRoleName + GameGlobal.GetLang( "】解除订婚关系？"), str, (i) => {
                    switch (i) {
                        case 1:
                            break;
                        case 2:
                            Engaged_Canel_Side(datas, othroleId);
                            break;
                        default:
                            break;
                    }
                });
                break;
            case SystemOperations.PutAnima:
                // Reads the summoner of the targeted NPC. Your own summon, or none, gives a hint;
                // any other summoner is sent with the put-in-soul request.
                int masterID = WorldSystem.Instance.TragetCharInfo.CastNpcInfo().npcRole.SummonRoleID;
                if (masterID > 0) {
                    if (masterID == GameGlobal.Data.roleData.RoleID) {
                        HintMsgView.Hint(GameGlobal.GetLang( "自己无法注入"));
                    } else {
                        GameNetworkManager.Request_PutInSoul(masterID);
                    }
                } else {
                    HintMsgView.Hint(GameGlobal.GetLang( "这个顶的召唤者丢了？"));
                }
                break;
            case SystemOperations.GoToCallSoul:
                // The target map comes from the ZhaohunInitialMap param, and the view closes after
                // the map change starts.
                int mapID = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["ZhaohunInitialMap"].Value);
                SystemHelpManager.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, mapID);
                ChangeMapMgr.Share.ChangeMapNormal(mapID, 1);
                UISystem.CloseView(UIType.NPCDialogView);
                break;
            case SystemOperations.BuyIn:
                // Overwrites the shared taskNode with the CallSoul task, which must have the
                // matching target type or a hint is shown instead.
                taskNode = TaskManager.GetTaskNode(TaskClasses.CallSoul);
                if (taskNode.TargetType1 != (int)TaskTargets.CallSoul_Buy) {
                    HintMsgView.Hint(GameGlobal.GetLang( "您当前没有接到买通无常任务！"));
                    return;
                }
                GameNetworkManager.SpriteTalkTaskComplete(1610612736 + npcID, npcID, taskNode.ID);
                break;
            case SystemOperations.Thunder:
                taskNode = TaskManager.GetTaskNode(TaskClasses.CallSoul);
                if (taskNode.TargetType1 != (int)TaskTargets.CallSoul_Thunder) {
                    HintMsgView.Hint(GameGlobal.GetLang( "您当前没有接到雷狱火劫任务！"));
                    return;
                }
                GameNetworkManager.Request_HuoYuLeiJie(taskNode.ID);
                break;
            case SystemOperations.SetLifeCaiFuBoss:
            case SystemOperations.GoldBoss:
            case SystemOperations.ExpBoss:
                if (GameGlobal.Data.roleData.WealthBossInfor != null) {
                    SpecialBossManager.SpriteAliveCaiFuBoss(SpecialBossManager.spriteKeyId);
                }
                break;
            case SystemOperations.FightTheDragon:// 灭龙
                GameNetworkManager.Sprite_TakeFightTheDragon(npcID);
                break;
            case SystemOperations.SpyOtherGuild:// 刺探
                TaskData dragonData = TaskManager.GetTaskData(TaskClasses.FightDragon);
                if (dragonData != null) {
                    ChangeMapMgr.Share.ChangeMapToOtherGuild(dragonData.FanctionID, dragonData.DoingTaskID);
                } else {
                    HintMsgView.Hint(GameGlobal.GetLang("请先接取公会刺探任务!!!"));
                }
                break;
            case SystemOperations.CheckFightDragonTask:// 检查任务
                GameNetworkManager.Sprite_CheckTheDragonTask();
                break;
            case SystemOperations.Task_EnterTaskFuben:
                // 龙之试炼场
                if (GameGlobal.Data.selectTargetTask != null) {
                    // Uses the selected task if there is one, otherwise the first doing task whose
                    // SpecialNPC1 is this NPC.
                    TaskNode node = GameGlobal.Data.selectTargetTask;
                    GameNetworkManager.Request_EnterTaskFuben(node.ID, node.SpecialNPC1);
                } else {
                    // Only the first match sends a request.
                    for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; ++i) {
                        TaskData data2 = GameGlobal.Data.roleData.TaskDataList[i];
                        TaskNode node = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(data2.DoingTaskID);
                        if (node.SpecialNPC1 == NpcID) {
                            GameNetworkManager.Request_EnterTaskFuben(node.ID, node.SpecialNPC1);
                            break;
                        }
                    }
                }
                break;
            case SystemOperations.Task_EnterFuben:
                // 进入任务副本
                if (GameGlobal.Data.selectTargetTask != null) {
                    TaskNode node = GameGlobal.Data.selectTargetTask;
                    // Enters only when the fuben type of TargetMapCode1 equals TargetNPC1.
                    int fubenType = GlobalMethod.GetFubenTypeByCode(node.TargetMapCode1);
                    if (fubenType == node.TargetNPC1) {
                        GameNetworkManager.Request_EnterTaskFuben(node.ID, node.SpecialNPC1);
                    }
                }
                break;
            case SystemOperations.Ancient_TurnOver://翻牌
                GameNetworkManager.TurnOverAncientFlag();
                break;
            case SystemOperations.Ancient_Leave://离开
                string[] strs = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确认") };
                // Only button 2, confirm, sends the leave script call.
                HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang( "您是否确定要退出战场？"), strs, i => {
                    if (i != 2)
                        return;
                    GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                });
                break;
            case SystemOperations.AliveDijing:
                //触发玩家选择的词条
                GameNetworkManager.SpriteAliveDijing(npcID);
                break;
            case SystemOperations.AliveDijingLeader:
                GameNetworkManager.SpriteAliveDijingLeader(npcID);
                break;
            case SystemOperations.ResetFabaoSet1:
                {
                    string[] arr = { GameGlobal.GetLang("确认"), GameGlobal.GetLang("取消") };
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"),GameGlobal.GetLang("法宝栏一的套装属性将被还原为默认属性，是否还原？"), arr, i => {
                        switch (i) {
                            case 1://确定
                                // Here button 1 is confirm, since the array lists 确认 first, unlike
                                // the cancel-first boxes above. The suit ID is the
                                // XianjiaFabaoSuitID entry at the player's Occupation index, so
                                // occupation 2 takes the third value.
                                string[] strArray = DataTableManager.Get<ConfigSystemParams>().Dict["XianjiaFabaoSuitID"].Value.Split(',');
                                int pSetId = int.Parse(strArray[GameGlobal.Data.roleData.Occupation]);
                                FabaoSetClearReplacePropData pData = new FabaoSetClearReplacePropData();
                                pData.RoleId = GameGlobal.Data.roleData.RoleID;
                                pData.fabaoSetId = pSetId;
                                pData.fabaoEquipIndex = 1;
                                GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(pData, GameNetworkManager.tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_CLEAR_REPLACE_FABAO_SET_PROPERTY));
                                break;
                            case 2:
                                break;
                        }
                    });
                }
                break;
            case SystemOperations.ResetFabaoSet2:
                {
                    string[] arr = { GameGlobal.GetLang("确认"), GameGlobal.GetLang("取消") };
                    HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang("法宝栏二的套装属性将被还原为默认属性，是否还原？"), arr, i => {
                        switch (i) {
                            case 1://确定
                                //发消息
                                string[] strArray = DataTableManager.Get<ConfigSystemParams>().Dict["XianjiaFabaoSuitID"].Value.Split(',');
                                int pSetId = int.Parse(strArray[GameGlobal.Data.roleData.Occupation]);
                                FabaoSetClearReplacePropData pData = new FabaoSetClearReplacePropData();
                                pData.RoleId = GameGlobal.Data.roleData.RoleID;
                                pData.fabaoSetId = pSetId;
                                pData.fabaoEquipIndex = 2;
                                GameNetworkManager.tcpClient.SendData(DataHelper.ObjectToTCPOutPacket(pData, GameNetworkManager.tcpClient.OutPacketPool, (int)TCPServerCmds.CMD_SPR_CLEAR_REPLACE_FABAO_SET_PROPERTY));
                                break;
                            case 2:
                                break;
                        }
                    });
                }
                break;
            case SystemOperations.GuildRobber:
                OpenNpcCommonDesc(index);
                break;
            case SystemOperations.GuildQuestion:
                OpenNpcCommonDesc(index);
                break;
            case SystemOperations.NPCRecoverHPOrMP:	// 回复血量
                GameNetworkManager.NPCRecoverHPOrMP(3);
                break;
            case SystemOperations.OpenWarehouse:	// 仓库
                UISystem.Push(new PackContext(PackState.Warehouse));
                break;
            case SystemOperations.Engaged_MarrayReward:	// 领取姻缘奖励
                break;
            case SystemOperations.Wedding_Declaration:	// 婚礼宣言
                break;
            case SystemOperations.Wedding_Start:	// 举办婚礼
                break;
            case SystemOperations.Wedding_Send_Friend:			// 发送好友喜帖
                break;
            case SystemOperations.Wedding_Send_Channel:			// 频道喜帖
                break;
            case SystemOperations.TransJail:	// 大牢NPC离开
                // Leaving needs a PK value below 300, and the exit map comes from PrisonOutMap.
                if (GameGlobal.Data.roleData.PKValue >= 300) {
                    HintMsgView.Hint(GameGlobal.GetLang( "PK值小于300才能离开！"));
                } else {
                    int jailMapID = Convert.ToInt32(DataTableManager.Get<ConfigSystemParams>().Dict["PrisonOutMap"].Value);
                    SystemHelpManager.OnAction(UIObjIDs.WorldMapTrans, HelpStateEvents.Clicked, jailMapID);
                    ChangeMapMgr.Share.ChangeMapNormal(jailMapID, 0);
                    UISystem.CloseView(UIType.NPCDialogView);
                }
                break;
            case SystemOperations.EnterMiniBoss:	// 进入世界boss地图
                GameNetworkManager.RequestGotoWBMap();
                break;
            default:// 查询有无交易对象，决定交易
                // Falls back to the shop of the selected NPC's ExtensionID; an NPC without a shop
                // only logs the unhandled index.
                int npcId = GameGlobal.Data.selectTargetNpcData.ExtensionID;
                NPCInfoNode npcInfo = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcId);
                if (npcInfo.SaleID != "0") {
                    UISystem.Push(new NPCSaleContext(new NPCSalePos(int.Parse(npcInfo.SaleID))));
                } else {
                    NKDebugTool.LogErrorFormat("未处理 NPC 点击事件 {0}", index);
                }
                break;
        }
    }
    #endregion
    #region Task
    private void BtnClickToDoTask() {
        // Starts auto path-finding for the current taskNode.
        TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
    }
    /// <summary>
    /// Finds the state whose taskId is -index and loads the Doing, Complete or CouldGet icon.
    /// </summary>
    private void TaskStateOfSprite(int index, GameObject cell) {
        List<SingleTaskState> states = null;
        if (TaskManager.shared.npcState.TryGetValue(NpcID, out states)) {
            SingleTaskState state = states.Find(q => q.taskId == -index);
            if (state != null) {
                Image sprite = cell.transform.Find("State").GetComponent<Image>();
                string spriteName = string.Empty;
                switch ((TaskState)state.taskState) {
                    case TaskState.Doing:
                        spriteName = "Doing";
                        break;
                    case TaskState.Complete:
                        spriteName = "Complete";
                        break;
                    case TaskState.CouldGetTask:
                        spriteName = "CouldGet";
                        break;
                }
                if (spriteName != string.Empty) { sprite.LoadSprite("task", spriteName, true); }
                // The icon hides only for NoTask, so any other state without a sprite keeps the
                // template image.
                sprite.gameObject.SetActive(state.taskState != (byte)TaskState.NoTask);
            }
        }
    }
	#endregion
	private IEnumerator openLuckyView(LuckType type)
    {
        // Requests fresh exchange info and waits 0.1 s, on the expectation that TodayCanLuckyValue
        // has been updated by then.
        GameNetworkManager.S_ExchangeLuckyInfo();
        yield return new WaitForSeconds(0.1f);
        string key = type == LuckType.RedCrystal ? "RedCrystal" : "PurpleCrystal";
        string[] strArr = DataTableManager.Get<ConfigSystemParams>().GetValueByName(key).Split(',');
        // The threshold is the second comma field of the RedCrystal or PurpleCrystal param. With
        // '5,100', a remaining value under 100 shows the limit hint instead of the view.
        int v = int.Parse(strArr[1]);
        if (PlayerInfo.TodayCanLuckyValue < v) {
            HintMsgView.Hint(GameGlobal.GetLang( "今日已达到最大兑换值"));
            yield break;
        }
        UISystem.Push(new LuckConvertContext(type));
    }

    /// <summary>
    /// 发起方离线 自动解除订婚
    /// </summary>
    /// <param name="datas"></param>
    /// <param name="othroleId"></param>
    void Engaged_Canel_Side(FriendData datas, int othroleId) {
        // CancelEngagedTime is in days, so 3 becomes 3 * 3600 * 24 = 259200 seconds.
        string time = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("CancelEngagedTime");
        long secondDay = int.Parse(time) * 3600 * 24;
        // Seconds since the partner logged out: corrected local time in milliseconds divided by
        // 1000, minus LogoutTime.
        long t = (TimeManager.GetCorrectLocalTime() / 1000 - datas.LogoutTime);
        // An offline partner gone longer than the limit can be released for free; otherwise the
        // release costs CancelEngagedGold.
        if (datas.OnlineState == 0 && t > secondDay) {
            string[] strArr2 = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确定") };
            HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang( "由于对方") + int.Parse(time) + GameGlobal.GetLang( "天内未登录，单方解除将不会消耗金币，是否确认解除？"), strArr2, (i) => {
                switch (i) {
                    case 1:
                        break;
                    case 2:
                        GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, (int)EngagedState.Type.CancelSide, othroleId);
                        break;
                    default:
                        break;
                }
            });
        } else {
            string[] strArr1 = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确定") };
            time = DataTableManager.Get<ConfigMarryParam>().GetByXmlNodeName("CancelEngagedGold");
            HintMsgView.ShowMessageBox(GameGlobal.GetLang( "提示"), GameGlobal.GetLang( "单方解除订婚关系需要消耗【") + time + GameGlobal.GetLang( "】金币，是否确认解除？"), strArr1, (i) => {
                switch (i) {
                    case 1:
                        break;
                    case 2:
                        long gold = PlayerInfo.GetLong(PlayerInfo.Type.Money2);
                        // The gold cost is checked against Money2 only after confirmation, and a
                        // shortfall shows a hint without sending.
                        if (gold < int.Parse(time)) {
                            HintMsgView.Hint(GameGlobal.GetLang( "金币不足，无法解除"));
                        } else {
                            GameNetworkManager.S_Engaged(GameGlobal.Data.RoleID, (int)EngagedState.Type.CancelSide, othroleId);
                        }
                        break;
                    default:
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Returns the remembered animator to Stand when the Common panel closes.
    /// </summary>
    private void OnClose() {
        if (anim != null) {
            anim.Play("Stand");
        }
    }

    #region Freight
    /// <summary>
    /// If ISFillGoodsLessThanFive is true, the freight view opens. If FillGoodsEight is true, the
    /// task is submitted at once. Otherwise a box asks before submitting for the base reward.
    /// </summary>
    private void SubmitFreightTask() {
        TaskData task = TaskManager.GetTaskData(TaskClasses.FreightTask);
        TaskNode node = TaskManager.GetTaskNode(TaskClasses.FreightTask, 0);
        if (FreightTaskUIView.ISFillGoodsLessThanFive()) {
            UISystem.Push(new FreightTaskUIContent(FreightUIType.MyUIView));
        } else {
            if (FreightTaskUIView.FillGoodsEight()) {
                HintMsgView.Hint(GameGlobal.GetLang( "提交货运任务"));
                GameNetworkManager.FinishFreightTaskCmd(task.DbID, task.DoingTaskID, GameGlobal.Data.freightTaskClientData.frightID, node.DestNPC);
            } else {
                string content = GameGlobal.GetLang( "货运未完全装齐，现在提交只能获得基础奖励，是否继续");
                string[] strs = { GameGlobal.GetLang( "取消"), GameGlobal.GetLang( "确定") };
                HintMsgView.ShowMessageBox(GameGlobal.GetLang( "货运任务"), content, strs, i => {
                    switch (i) {
                        case 1:
                            break;
                        case 2:
                            GameNetworkManager.FinishFreightTaskCmd(task.DbID, task.DoingTaskID, GameGlobal.Data.freightTaskClientData.frightID, node.DestNPC);
                            break;
                    }
                });
            }
        }
    }
    #endregion
    GameObject objTaskNPC;                      // npc
    GameObject objTaskRole;                     // 玩家
    GameObject objSceneTaskRole;
    NPCDialogAnimCtl npcAnimCtl;                // npc动画控制
    NPCDialogAnimCtl roleAnimCtl;               // 玩家动画控制
    /// <summary>
    /// Clones the NPC under the Common model point at its configured Y, turned 180 degrees and
    /// scaled 250 * TaskScale. The clone's Animator becomes anim so Update cycles its idle clips.
    /// </summary>
    void ShowNPC3D() {
        // 场景中出现的npc
        CreateNpc3dModel(NpcNode.ID, transCommonNpc3DPoint, 0, npcNode.PositionY, 180, 250 * NpcNode.TaskScale, false, (go, npcid) => {
            objCommonNPC = go;
            anim = objCommonNPC.GetComponent<Animator>();
            anim.Play("Relax", -1, 0);
            CharacterController graphicCollider = go.GetComponent<CharacterController>();
            if (graphicCollider != null)
                graphicCollider.enabled = false;
        });
    }
    /// <summary>
    /// Every frame it places both name tags and cycles anim. After Relax finishes a pass it
    /// cross-fades to Stand and resets the timer. After 7 s of Stand, once its clip has finished a
    /// pass, it fades back to Relax.
    /// </summary>
    private void Update() {
        SetNameTransPos();
        SetTaskNameTransPos();
        if (anim != null) {
            timer += Time.deltaTime;
            if (isplayRelax) {
                AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
                // A normalizedTime of 1 or more means the current clip has played through at least
                // once.
                if (info.normalizedTime >= 1.0f) {
                    AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
                    if (stateInfo.IsName("Relax")) {
                        anim.CrossFade("Stand", 0.01f, 0);
                        timer = 0;
                        isplayRelax = false;
                    }
                }
            }
            if (!isplayRelax) {
                AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
                // A Stand clip shorter than 7 s waits for the first pass to end after the 7 s
                // mark.
                if (stateInfo.IsName("Stand") && timer >= 7) {
                    if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f) {
                        anim.CrossFade("Relax", 0.2f, 0);
                        isplayRelax = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// 切换到任务界面
    /// </summary>
    /// <param name="task"></param>
    void SwitchToTask(TaskNode task) {
        // Loads the task's runtime data and sets taskNode; assigning Task then runs TaskRefresh on
        // this task.
        NpcCameraManage.Instance.SetNpcCamBack();
        taskData = TaskManager.GetTaskData((TaskClasses)task.TaskClass, task.ID);
        taskNode = task;
        NpcViewType = ViewType.Task;
    }
    #region task变量
    /// <summary>
    /// The task the Task panel shows. Close and ShowInsufficient still read it after the dialog
    /// ends, and BuyIn and Thunder overwrite it.
    /// </summary>
    private TaskNode taskNode;                  // 任务
    /// <summary>
    /// Runtime record of taskNode, read when completions are sent.
    /// </summary>
    private TaskData taskData;					// 数据库里获取的任务数据
    private RectTransform transTaskMessage;
    Transform MessageBg;
    Transform transTaskRole3DPoint;             // 玩家显示的点
    Transform transTaskNpc3DPoint;              // npc显示的点
    RectTransform trasnSkip;  // 跳过按钮 滑动

    Transform TianMingTaskDes;  // 天命点击按钮之后出现说明文字
    SkeletonGraphic Spine_TianMing;  //天命点击按钮之后的光效

    Button btnTaskNext;                         // 下一句按钮
    Button btnSkip;                             // 跳过按钮
    Button SpeedBtn;							// 加速按钮
    Image Speed;							//加速图标
    Text SpeedDes;							//加速文字
    /// <summary>
    /// Tap hint on the message box, switched by RefreshTalkTxt and hidden on close.
    /// </summary>
    GameObject tipsEffect;
    #endregion
    private Color normalColor = new Color(187 / 255f, 219 / 255f, 243 / 255f);  //天命未激活状态按钮文字颜色
    private Color highColor = new Color(16 / 255f, 52 / 255f, 93 / 255f);  //天命激活状态按钮文字颜色
    /// <summary>
    /// Caches the Task and TianMing parts and wires the Next, Skip, option and replay buttons. It
    /// also subscribes to leader-model updates so scene lines can rebuild the player copy.
    /// </summary>
    private void TaskAwake() {
        trasnSkip = Task.Find("Skip").GetComponent<RectTransform>();
        transTaskMessage = Task.Find("Message").GetComponent<RectTransform>();

        MessageBg = Task.Find("Message/MessageBg");
        transTaskRole3DPoint = Task.Find("Role3DPoint");
        transTaskNpc3DPoint = Task.Find("Npc3DPoint");


        TianMingTaskDes = TianMing.Find("Spine_TianMing/TaskDes/Text");
        Spine_TianMing = TianMing.Find("Spine_TianMing").GetComponent<SkeletonGraphic>();
        tipsEffect = Task.Find("Message/shouzhi_dianji").gameObject;
        // 点击任务下一步
        btnTaskNext = Task.Find("BtnNext").GetComponent<Button>();
        btnTaskNext.onClick.AddListener(() => { TaskNextBtnClick(true); });

        // 跳过/关闭按钮监听
        btnSkip = Task.Find("Skip/Button").GetComponent<Button>();
        btnSkip.onClick.AddListener(() => {
            GlobalMethod.PlayUISound("ui_5", "ui");
            SkipBtnClick();
        });
        NameTrans = Task.Find("Message/Name").GetComponent<RectTransform>();
        SceneNameBG = Task.Find("Message/SceneNameBG").GetComponent<RectTransform>();
        taskName = Task.Find("Message/Name/Name").GetComponent<Text>();
        taskTitle = Task.Find("Message/Name/Title").GetComponent<Text>();
        taskDesc = Task.Find("Message/Desc").GetComponent<Text>();
        writer_Task = taskDesc.GetComponent<TypewriterEffect>();

        // 选项按钮(三个)
        chooseBtns = new Button[3];
        chooseBtnTitles = new Text[3];
        for (int i = 0; i < 3; ++i) {
            chooseBtns[i] = Task.Find("Message/SelectBtn" + i).GetComponent<Button>();
            chooseBtnTitles[i] = chooseBtns[i].transform.Find("Text").GetComponent<Text>();

            // All three options share one handler, which reads the clicked button's name.
            chooseBtns[i].onClick.AddListener(OnSelectChoosion);
        }
        MonoEventManager.Subscribe(this.gameObject, LogicEventType.SetLeaderAvatarModel, OnLeaderAvatarModel);
        // 再看一遍按钮
        playFilmBtn = Task.Find("Message/PlayFilmBtn").GetComponent<Button>();
        playFilmBtn.onClick.AddListener(PlayFilmAgain);
        LanguagesManager.Instance.SetTextsInChildren(transform);
    }

    // 任务刷新
    private void TaskRefresh() {
        // Clears progress, text and side IDs so every model loads again, then picks the dialogue
        // group and opens.
        curIndex = 0;
        talks = null;
        taskName.text = string.Empty;
        taskTitle.text = string.Empty;
        taskDesc.text = string.Empty;
        leftNpcId = 0;
        rightNpcId = 0;
        objTaskNPC = null;
        objTaskRole = null;
        ParseTalkInfo();
        TaskOpen();
    }
    /// <summary>
    /// Toggles double speed on the typewriter and swaps the icon and label to match.
    /// </summary>
    void ClickSpeedUp() {
        writer_Task.DouBleSpeed();
        if (writer_Task.isDouble) {
            Speed.LoadSprite("dialog", "kuaijin-2", true);
            SpeedDes.text = "点击加速";
        }
        else {
            Speed.LoadSprite("dialog", "kuaijin-1", true);
            SpeedDes.text = "点击减速";
        }
    }
    /// <summary>
    /// 点击下一步按钮
    /// </summary>
    private void TaskNextBtnClick(bool isClick = true) {
        // 文字没显示完不会返回 
        // lua读到正常end标记或选项才关闭
        if(writer_Task.isShowAll == false)
        {
            // A click while text is typing only reveals it. Automatic calls (isClick false) skip
            // this and advance even while text is still typing.
            if (isClick){
                writer_Task.ShowAll();
                return;
            }
        }
        // Stops the previous line's voice before moving on.
        if(curIndex < talks.Count)
        {
            GameGlobal.NPCAudioSrc.StopPlay();
        }
        // While options are shown, only OnSelectChoosion can advance, and it clears needChoose
        // first.
        if (needChoose) {
            return;
        }

        // Once curIndex is past the end, including the 99 end marker, the next advance closes the
        // Task panel.
        if (talks == null || (talks != null && curIndex >= talks.Count))
        {
            TaskClose();
        } else {
            RefreshTalkTxt();
        }
    }
    /// <summary>
    ///  跳过按钮
    /// </summary>
    private void SkipBtnClick() {
        TaskClose();
    }
    // 任务开始
    private void TaskOpen() {
        // A TianMing task with runtime data swaps to the TianMing panel and returns without
        // loading models or lines.
        if (taskNode.TargetType1 == (int)TaskTargets.TianMingTask && taskData != null) {
            Task.gameObject.SetActive(false);
            TianMing.gameObject.SetActive(true);

            RefreshDestinyTalk();
            UISystem.guideManager.CheckTianMingGuide(NpcID, taskNode);
            return;
        }
        btnTaskNext.interactable = true;
        btnSkip.interactable = true;
        //隐藏掉背包
        HintMsgView.quickEquip.transform.localScale = Vector3.zero;
        btnTaskNext.gameObject.SetActive(true);
        NKForeverCachMgr.Instance.GetShowLeaderAvatarModel(false);
        //清理掉头像，防止随机外观未更新
        foreach (var item in allNpcGameObjects) {
            // Old models are cleared so a changed player look is not reused: the -1 entry goes
            // back to the leader, and every other entry is destroyed.
            if (item.Key == -1) {
                NKRolesSpore.Instance.OnSetLeaderModelBack(false);
            } else {
                UnityEngine.Object.Destroy(item.Value);
            }
        }
        allNpcGameObjects.Clear();
        // Loads every model the dialogue needs before the first line plays.
        InitAllModel();
        killAllSequence();
        var seq = DOTween.Sequence();
        // A zero-length move snaps the left point to x -300; the NPC point snaps to x 300 below.
        var st = seq.Append(transTaskRole3DPoint.DOLocalMoveX(-300, 0));
        lstOpenCloseSequence.Add(seq);

        //抓责结束切换位置需要修复.修复完成后可以取消配置表中的变量
        if (PlayerPrefs.GetInt("extraChatTag") == 1) {
            // With extraChatTag 1, the first line shows immediately instead of waiting for the
            // sequence to complete.
            transTaskNpc3DPoint.localPosition = new Vector3(300, transTaskNpc3DPoint.localPosition.y, transTaskNpc3DPoint.localPosition.z);
            TaskNextBtnClick(isClick: false);
        } else {
            var seq1 = DOTween.Sequence();
            var st1 = seq1.Append(transTaskNpc3DPoint.DOLocalMoveX(300, 0));
            // The first line is shown when the snap completes.
            seq1.OnComplete(() => { TaskNextBtnClick(isClick: false); });
            lstOpenCloseSequence.Add(seq1);
        }
        // The skip bar grows from -10 to 120 and the message box from -10 to 300 over 0.3 s,
        // reversed in TaskClose.
        var tween1 = DOTween.To(v => {
            trasnSkip.sizeDelta = new Vector2(20, v);
        }, -10, 120, 0.3f);
        tween1.OnComplete(() => {
            if (tween1 != null) {
                tween1.Kill();
            }
        });
        var tween2 = DOTween.To(v => {
            transTaskMessage.sizeDelta = new Vector2(20, v);
        }, -10, 300, 0.3f);
        tween2.OnComplete(() => {
            if (tween2 != null) {
                tween2.Kill();
            }
        });
    }
    // 任务关闭
    private void TaskClose() {
        // Restores BGM, disables the buttons, brings back quick equip and reverses the open
        // tweens. It then slides the points to -1000 and 1000, and TaskCloseComplete runs when the
        // NPC point arrives, or at once with extraChatTag 1 or no NPC point.
        if (GameGlobal.BackgroundAudio43D != null && PlayerPrefs.HasKey("BGMVolume"))
            GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(PlayerPrefs.GetFloat("BGMVolume"));
        if (btnTaskNext != null) {
            btnTaskNext.interactable = false;
        }
        if (btnSkip != null) {
            btnSkip.interactable = false;
        }
        if (HintMsgView.quickEquip != null) { HintMsgView.quickEquip.transform.localScale = new Vector3(1, 1, 1); }
        if (tipsEffect != null)
            tipsEffect.SetActive(false);
        if (trasnSkip != null) {
            var tween1 = DOTween.To(v => {
                trasnSkip.sizeDelta = new Vector2(20, v);
            }, 120, -10, 0.3f);
            tween1.OnComplete(() => {
                if (tween1 != null) {
                    tween1.Kill();
                }
            });
        }
        if (transTaskMessage != null) {
            var tween2 = DOTween.To(v => {
                transTaskMessage.sizeDelta = new Vector2(20, v);
            }, 300, -10, 0.3f);
            tween2.OnComplete(() => {
                if (tween2 != null) {
                    tween2.Kill();
                }
            });
        }
        killAllSequence();
        if (transTaskRole3DPoint != null) {
            var seq = DOTween.Sequence();
            var st = seq.Append(transTaskRole3DPoint.DOLocalMoveX(-1000f, 0.3f));
            lstOpenCloseSequence.Add(seq);
        }
        var seq1 = DOTween.Sequence();
        // With extraChatTag 1 the close does not wait for any animation.
        if (PlayerPrefs.GetInt("extraChatTag") == 1) {
            TaskCloseComplete();
        } else {
            if (transTaskNpc3DPoint != null) {
                var st1 = seq1.Append(transTaskNpc3DPoint.DOLocalMoveX(1000f, 0.3f));
                seq1.OnComplete(TaskCloseComplete);
            } else {
                TaskCloseComplete();
            }
        }
        lstOpenCloseSequence.Add(seq1);
    }
    // 任务结束处理
    // 转到对应界面
    private void TaskCloseComplete() {
        // Acts on the task once its dialogue ends, then hides Next, hides the left model's weapon
        // and calls Close.
        List<int> operationIDs = null;
        if (GameGlobal.Data.selectTargetNpcData != null) {
            operationIDs = GameGlobal.Data.selectTargetNpcData.OperationIDs;
        }
        // 可操作节点列表
        List<SingleTaskState> states = null;
        // 任务状态
        if (TaskManager.GetTaskState(taskNode) == TaskState.NoTask) {
            // An untaken task acts on the first state listed for this NPC, which requests it.
            if (TaskManager.shared.npcState.TryGetValue(NpcID, out states)) {
                CommonCloseStateTask(states[0]);
            }
        } else if (TaskManager.GetTaskState(taskNode) == TaskState.Complete) {
            // A complete task sends completion with its runtime IDs.
            GameNetworkManager.S_CompleteTask(npcID, taskData.DoingTaskID, taskData.DbID, 0, 0);
        } else if (IsTalkTask(taskNode)) // 任务是对话类型    
        {
            // A talk task that targets this NPC sends talk completion.
            GameNetworkManager.SpriteTalkTaskComplete(1610612736 + npcID, npcID, taskNode.ID);
        } else {
            // 右下角刷新
            if (TaskManager.shared.npcState.TryGetValue(NpcID, out states)) {
                // With exactly one state and some operation IDs, that state is acted on; otherwise
                // DisposeTaskState refreshes the task state.
                if (states.Count != 1 || operationIDs == null || operationIDs.Count == 0)
                {
                    TaskManager.shared.DisposeTaskState(taskNode, NpcNode.ID);
                } else {
                    CommonCloseStateTask(states[0]);
                }
            } else {
                TaskManager.shared.DisposeTaskState(taskNode, NpcNode.ID);
            }
        }
        if (btnTaskNext != null) { btnTaskNext.gameObject.SetActive(false); }
        RecycleRoleModel();
        Close();
    }

    private void RecycleRoleModel() {
        // Hides the weapon on the left model before the view closes.
        if (objTaskRole != null) {
            GlobalMethod.HideWuqi(objTaskRole);
        }
    }
    /// <summary>
    /// 判断是否是对话任务
    /// </summary>
    private bool IsTalkTask(TaskNode taskNode) {
        // Checks the second target when GetTaskCompleteSecond is true, otherwise the first. The
        // target type must be None or Oration, and that target's NPC must be this one.
        if (taskNode == null) {
            return false;
        }
        if (TaskManager.GetTaskCompleteSecond(taskNode, taskData)) {
            return (taskNode.TargetType2 == (int)TaskTargets.None || taskNode.TargetType2 == (int)TaskTargets.Oration) && taskNode.TargetNPC2 == npcID;
        } else {
            return (taskNode.TargetType1 == (int)TaskTargets.None || taskNode.TargetType1 == (int)TaskTargets.Oration) && taskNode.TargetNPC1 == npcID;
        }
    }
    // 解析lua对话内容
    TaskState talkState = TaskState.Doing; // 用于解析剧情
    /// <summary>
    /// Picks the dialogue group from the task state and stores the state in talkState for
    /// RefreshTalkTxt and for the InitAllModel error text. NoTask and InsufficientConditions use
    /// AcceptTalk, Doing uses DoingTalk, and Complete uses CompleteTalk. A missing group falls back
    /// to Doing, then Complete, then Accept.
    /// </summary>
    void ParseTalkInfo() {
        int talkId = 0;
        talkState = TaskManager.GetTaskState(taskNode);
        switch (talkState) {
            case TaskState.NoTask: // 未接取 接取剧情
            case TaskState.InsufficientConditions:
                talkId = taskNode.AcceptTalk;
                break;
            case TaskState.Doing: // 已接取 进行中
                // A secret-society task seen at its source NPC replays its accept dialogue.
                if (taskNode.TaskClass == (int)TaskClasses.SecretSociety && npcID == taskNode.SourceNPC) {
                    talkId = taskNode.AcceptTalk;
                } else if (taskNode.TaskClass == (int)TaskClasses.FightDragon && npcID == taskNode.TargetNPC2 && npcID == 4003)  // 公会刺探特殊处理
                {
                    // FightDragon at NPC 4003, when that NPC is TargetNPC2, uses the fixed group
                    // 40060521.
                    talkId = 40060521;
                } else {
                    talkId = taskNode.DoingTalk;
                }
                break;
            case TaskState.Complete: // 已完成
                talkId = taskNode.CompleteTalk;
                break;
        }
        // 加载特殊剧情内容
        if (taskNode.TargetType1 == (int)TaskTargets.MonsterReliefTask_Speak) {
            // A local taskData shadows the field here. Progress below TargetNum1 uses AcceptTalk,
            // and reaching it uses CompleteTalk.
            TaskData taskData = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
            if (taskData != null) {
                if (taskData.DoingTaskVal2 < taskNode.TargetNum1) {
                    talkId = taskNode.AcceptTalk;
                } else {
                    talkId = taskNode.CompleteTalk;
                }
            }
            talks = DataTableManager.Get<ConfigPlotdialogueData>().GetGroupByGroupId(talkId);
            if (taskData != null && taskData.DoingTaskVal2 >= taskNode.TargetNum1) {
                // Fills the count into the first line's placeholder; with 5 of 5 done, '{0}'
                // becomes 5.
                talks[0].Content = string.Format(GameGlobal.GetLang(talks[0].Content), taskData.DoingTaskVal2);
            }
        } else {
            // Non-relief tasks try the chosen group first and then each other group in turn.
            talks = DataTableManager.Get<ConfigPlotdialogueData>().GetGroupByGroupId(talkId);
            if (talks == null) {
                talks = DataTableManager.Get<ConfigPlotdialogueData>().GetGroupByGroupId(taskNode.DoingTalk);
            }
            if (talks == null) {
                talks = DataTableManager.Get<ConfigPlotdialogueData>().GetGroupByGroupId(taskNode.CompleteTalk);
            }
            if (talks == null) {
                talks = DataTableManager.Get<ConfigPlotdialogueData>().GetGroupByGroupId(taskNode.AcceptTalk);
            }
        }
    }
    private void RefreshDestinyTalk() {
        // Points the camera at the first line's talker and, for scene lines, creates the scene
        // leader copy.
        if (talks[curIndex].ShowScene == 1) {
            SetSceneLeaderModer();
        }
        NpcCameraManage.Instance.SetNpcCamById(talks[curIndex].Talk);
        // NextTask is a comma list of task IDs; '101,102' with four buttons gives two live buttons
        // and two blocked ones.
        string[] nextTasks = taskNode.NextTask.Split(',');
        SpineExt.Play(Spine_TianMing, "animation", false, false);
        TianMingTaskDes.GetComponent<Text>().text = GameGlobal.GetLang(taskNode.TaskBar);
        for (int i = 0; i < TianMingBtnList.Count; ++i) {
            if (i < nextTasks.Length) {
                // Listeners are cleared first so reopening does not stack handlers.
                TianMingBtnList[i].onClick.RemoveAllListeners();
                TianMingBtnList[i].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang(DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(int.Parse(nextTasks[i])).TianmingDes);
                TianMingBtnList[i].transform.Find("Text").GetComponent<Text>().color = highColor;
                TianMingBtnList[i].interactable = true;
   
                int index = i;  // 创建一个临时变量来捕获当前的 i 值
                // Passes the parsed next task ID and the 0-based button position.
                TianMingBtnList[i].onClick.AddListener(() => { OnTianMingBtnClick(int.Parse(nextTasks[index]),index); });
                TianMingBtnList[i].transform.Find("tianming_01").gameObject.SetActive(true);
            }
            else { 
                // Buttons beyond the list are disabled, dimmed and labelled as a blocked path.
                TianMingBtnList[i].interactable = false;
                TianMingBtnList[i].transform.Find("Text").GetComponent<Text>().color = normalColor;
                TianMingBtnList[i].transform.Find("Text").GetComponent<Text>().text = GameGlobal.GetLang("此路被浓雾所掩，无法通行");
                TianMingBtnList[i].transform.Find("tianming_01").gameObject.SetActive(false);
            }
        }
    }
    //埋点，加上第几项
    private void OnTianMingBtnClick(int taskID,int taskIndex) {
        //禁止更小天命button
        var entry = SpineExt.Play(Spine_TianMing, "animation2", false, false);
        for (int i = 0; i < TianMingBtnList.Count; ++i) {
            TianMingBtnList[i].onClick.RemoveAllListeners();
        }
        GameNetworkManager.S_CompleteTask(npcID, taskData.DoingTaskID, taskData.DbID, 0, taskID);
        entry.Complete += (TrackEntry) => { Close(); };

        NKBaseSDK.StartHitPoint("TianMing", "ChooseTianMing", "选择了第" + taskIndex + "个天命:" + DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(taskID).TianmingDes);
    }
    // 刷新文字
    void RefreshTalkTxt() {
        // Shows talks[curIndex]: the speaker, the models with the highlight or the scene camera,
        // the text, voice, box layout and options. It then moves curIndex to the next step.
        if (talks == null || talks.Count < 1 || taskNode == null) {
            return;
        }

        string name = string.Empty;
        string title = string.Empty;
        string desc = string.Empty;
        // 隐藏所有选项
        for (int i = 0; i < chooseBtns.Length; ++i) {
            chooseBtns[i].gameObject.SetActive(false);
        }
        playFilmBtn.gameObject.SetActive(false);
        // 说话人判断是npc还是玩家
        if (talks[curIndex].Talk > 0) {
            // A positive Talk is an NPC ID, and its row supplies the name and title.
            NPCInfoNode node = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(talks[curIndex].Talk);
            if (node != null) {
                name = node.SName;
                title = node.Function;
            }
            desc = talks[curIndex].Content;
            // An NPC who is also the line's left NPC speaks from the left.
            if (talks[curIndex].Talk == talks[curIndex].LeftNpcId) {
                IsRightTalk = false;
            } else {
                IsRightTalk = true;
            }
        } else if (talks[curIndex].Talk == -1) {
            // Talk -1 is the player, always on the left. Any other Talk value leaves the name and
            // text empty and IsRightTalk unchanged.
            IsRightTalk = false;
            name = GameGlobal.Data.roleData.RoleName;
            title = string.Empty;
            desc = talks[curIndex].Content;
        }

        #region 3d相关
        // ShowScene 0 uses the UI models; any other value films the speaker in the world with the
        // NPC camera.
        if (talks[curIndex].ShowScene == 0) {
            // 出现的npc改变
            if (leftNpcId != talks[curIndex].LeftNpcId) {
                // The left point moves to the player or NPC position before the new left model
                // shows.
                if (talks[curIndex].LeftNpcId == -1) {
                    transTaskRole3DPoint.transform.localPosition = leftRolePos;
                } else {
                    transTaskRole3DPoint.transform.localPosition = leftNpcPos;
                }
                // Swaps happen only when a side's ID changes, and each side ID is updated after
                // the swap.
                ShowNpc3D(talks[curIndex].LeftNpcId, true);
                leftNpcId = talks[curIndex].LeftNpcId;
            }
            if (rightNpcId != talks[curIndex].RightNpcId) {
                ShowNpc3D(talks[curIndex].RightNpcId, false);
                rightNpcId = talks[curIndex].RightNpcId;
            }

            // 哪边是当前说话的人 置亮
            SetTalkState(IsRightTalk);
        } else {
            // Camera and animation follow the speaker in the world scene.
            NpcCameraManage.Instance.SetNpcCamById(talks[curIndex].Talk);
            SetSceneTalkStateById(talks[curIndex].Talk);
        }
        #endregion
        #region 剧情相关
        taskName.text = GameGlobal.GetLang(name);
        taskTitle.text = GameGlobal.GetLang(title);
        // 教育任务的对话，再看一遍按钮显示出来
        if (taskNode.TargetType1 == (int)TaskTargets.JiaoyuTask_ReportResult && talkState == TaskState.Doing && taskNode.IsShowFilm != 0) {
            // A doing education report task with IsShowFilm shows only the replay button and a
            // fixed line. The return leaves curIndex where it was and the options hidden.
            playFilmBtn.gameObject.SetActive(true);
            taskDesc.text = GameGlobal.GetLang( "您刚才错过了，再看一次吧");
            IsRightTalk = true;
            return;
        } else {
            // An Audio value of '0' means the line has no voice.
            if (talks[curIndex].Audio != "0") {
                if (IsRightTalk) {
                    GlobalMethod.PlayNPCSound(talks[curIndex].Audio, false, "npc");
                } else if (talks[curIndex].Talk == -1) {
                    // Player lines add the sex and occupation prefix, for example 'f1_' + Audio,
                    // and use the prefix as the sound group.
                    GlobalMethod.PlayNPCSound(GetAudioPR() + "_" + talks[curIndex].Audio, false, GetAudioPR());
                } else {
                    GlobalMethod.PlayNPCSound(talks[curIndex].Audio, false, "npc");
                }
            }
            // Lowers background music for every line, in the same way as the Common panel.
            GameGlobal.BackgroundAudio43D.SetCurrentSoundScale(PlayerPrefs.GetFloat("BGMVolume", 1f) * NpcBGMVolume);
            taskDesc.text = GameGlobal.GetLang(desc);
            // 触发说话内容刷新
            taskDesc.GetComponent<TypewriterEffect>().ReloadText();
            // UI lines use the standard box; scene lines use the HYJQ frame and the scene name
            // plate.
            if (talks[curIndex].ShowScene == 0) {
                MessageBg.LoadSprite("dialog", "NPC-dialogBg", false);
                SceneNameBG.gameObject.SetActive(false);
                // A right speaker mirrors the box background and anchors the name 290 from the
                // right edge; a left speaker uses 135 from the left.
                if (IsRightTalk) {
                    MessageBg.localScale = new Vector3(-1, 1, 1);
                    NameTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 290f, 0f);
                } else {
                    MessageBg.localScale = new Vector3(1, 1, 1);
                    NameTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 135f, 0f);
                }
            } else {
                SceneNameBG.gameObject.SetActive(true);
                MessageBg.LoadSprite("dialog", "HYJQ-kuang", false);
            }
            #region 新增一个可选的选择“再看一次”,回传新的操作,重派剧情内容
            //暂时归类与任务类型，取任务类型作为字段判断
            if (talks[curIndex].ChoiceContent != null && talks[curIndex].ChoiceContent.Length > 0) {
                // Each option's name is set to the 1-based step it leads to. ChoiceIndex 4 makes
                // the next line talks[3].
                for (int i = 0; i < talks[curIndex].ChoiceContent.Length; ++i) {
                    chooseBtnTitles[i].text = GameGlobal.GetLang(talks[curIndex].ChoiceContent[i]);
                    chooseBtns[i].gameObject.SetActive(true);
                    chooseBtns[i].name = GameGlobal.GetLang(talks[curIndex].ChoiceIndex[i].ToString());
                }
                needChoose = true;
            } else if (talks[curIndex].NextOrder == 0) {
                // NextOrder 0 ends the dialogue: 99 is past the end of any group shorter than 100
                // lines, so the next advance closes.
                curIndex = 99;
            } else {
                // NextOrder is 1-based, so 5 leads to talks[4].
                curIndex = talks[curIndex].NextOrder - 1;
            }
            #endregion
        }
        // While options show, the left point moves in to x -160; plain lines keep it at -300.
        if (needChoose) {
            tipsEffect.SetActive(false);
            transTaskRole3DPoint.localPosition = new Vector3(-160, transTaskRole3DPoint.localPosition.y, transTaskRole3DPoint.localPosition.z);

        } else {
            // Tasks with an ID up to 1030 show the tap hint.
            if (taskNode.ID > 1030) {
                tipsEffect.SetActive(false);
            } else {
                tipsEffect.SetActive(true);
            }
            transTaskRole3DPoint.localPosition = new Vector3(-300, transTaskRole3DPoint.localPosition.y, transTaskRole3DPoint.localPosition.z);
        }
        tipsEffect.SetActive(true);
        #endregion
    }
    private void SetTaskNameTransPos() {
        // Per-frame placement of the Task name tag: centred, shifted left by half its width, then
        // anchored top-centre, as for the Common tag.
        if (NameTrans == null) return;
        NameTrans.anchorMin = new Vector2(0.5f, 0.5f);
        NameTrans.anchorMax = new Vector2(0.5f, 0.5f);
        NameTrans.anchoredPosition = new Vector2(-NameTrans.rect.width / 2f, NameTrans.anchoredPosition.y);

        NameTrans.anchorMin = new Vector2(0.5f, 1f);
        NameTrans.anchorMax = new Vector2(0.5f, 1f);
    }
    /// <summary>
    /// 场景中点击npc拉进相机后，设置双角色动画
    /// </summary>
    /// <param name="NpcId"></param>
    void SetSceneTalkStateById(int NpcId) {
        // For the player (-1), animates the scene leader copy if it exists. The bool passed to
        // Play tells it whether the speaker is an NPC.
        if (NpcId == -1) {
            if (objSceneTaskRole != null) {
                NPCDialogAnimCtl animCtl = objSceneTaskRole.GetComponent<NPCDialogAnimCtl>();
                if (animCtl == null) {
                    animCtl = objSceneTaskRole.AddComponent<NPCDialogAnimCtl>();
                }
                //玩家主场景动画播放
                animCtl.Play(false, talks[curIndex].animation);
            }
        } else {
            // For an NPC, finds the world object by the offset ID and adds NPCDialogAnimCtl on
            // first use; an NPC missing from the world is skipped.
            NpcInfo temp_objTaskRole = null;
            temp_objTaskRole = WorldSystem.Instance.NpcMgr.GetNpcInfo(1610612736 + NpcId);
            if (temp_objTaskRole == null || temp_objTaskRole.GameObj == null)
                return;
            NPCDialogAnimCtl animCtl = temp_objTaskRole.GameObj.GetComponent<NPCDialogAnimCtl>();
            if (animCtl == null) {
                animCtl = temp_objTaskRole.GameObj.AddComponent<NPCDialogAnimCtl>();
            }
            animCtl.Play(true, talks[curIndex].animation);
        }
    }
    /// <summary>
    /// 给剧情音效用的，严谨区分男女
    /// </summary>
    /// <returns></returns>
    private string GetAudioPR() {
        // m1 for RoleSex 0; otherwise f2 for Occupation 2 and f1 for any other occupation.
        var audioPR = "";
        if (GameGlobal.Data.roleData.RoleSex == 0) {
            audioPR = "m1";
        } else {
            if (GameGlobal.Data.roleData.Occupation == 2) {
                audioPR = "f2";
            } else {
                audioPR = "f1";
            }
        }
        return audioPR;
    }

    void PlayFilmAgain() {
        // Replays the task film, and PlayFilmEnd runs when it ends.
        GameNetworkManager.StoryTalkStartTask();
        DramaManager.Share.StartPlay(new ClientDrama(), true,
            DramaManager.Share.dramaCamera,
            taskNode.Film,
            null,
            PlayFilmEnd);
    }
    /// <summary>
    /// Closes the view, ends the story talk, then sends talk completion for this NPC and task.
    /// </summary>
    private void PlayFilmEnd(System.EventArgs args) {
        Close();
        GameNetworkManager.StoryTalkEndTask();
        GameNetworkManager.SpriteTalkTaskComplete(1610612736 + npcID, npcID, taskNode.ID);
    }

    private void OnSelectChoosion() {
        // Reads the selected button's name as a 1-based step, so '3' gives curIndex 2, then
        // advances without the typing check.
        needChoose = false;
        // An empty name leaves curIndex where the previous line set it.
        if (!string.IsNullOrEmpty(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name)) {
            curIndex = int.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name) - 1;
        }
        TaskNextBtnClick(isClick: false);
    }
    // 初始化所有出现的角色
    private void InitAllModel() {
        // Loads both sides' models for every line in advance, so later lines only toggle
        // visibility; IDs already loaded are skipped.
        if (talks == null || talks.Count < 1) {
            HintMsgView.LogErrorFloat("任务数据错误：TaskId = " + taskNode.ID + "  state = " + talkState);
            return;
        }
        // Repeated IDs across lines are skipped once their model is stored.
        for (int i = 0; i < talks.Count; ++i) {
            LoadUseModel(talks[i].LeftNpcId, true);
            LoadUseModel(talks[i].RightNpcId, false);
        }
    }

    // 角色显示点生成模型
    private void LoadUseModel(int npcId, bool left) {
        // ID 0 means no character. The left player (-1) is built at once, hidden and stored under
        // -1, or replaced by the scene copy for scene lines. NPCs are built through
        // CreateNpc3dModel, whose callback keeps the first model of each side as the animation
        // target.
        if (npcId == 0) {
            return;
        }
        if (allNpcGameObjects.ContainsKey(npcId) == false) {
            if (left) {
                if (npcId == -1) {
                    // The choice between the scene copy and the UI model uses the current line,
                    // not the line whose ID was passed in.
                    if (talks[curIndex].ShowScene == 1) {
                        SetSceneLeaderModer();
                    } else {
                        // Created under the left point at 375 and 135; the weapon is hidden and
                        // the Main animator set before the stand clip plays.
                        GameObject roleModel = NKRolesSpore.Instance.OnCreate3DLeaderPlayer(transTaskRole3DPoint, 375, 135);
                        if (roleModel != null) {
                            GlobalMethod.HideWuqi(roleModel);

                            NDKRoleSpore.Instance.SetAnimator(roleModel, WorldSystem.Instance.PlayerSelf.RoleData.Occupation, WorldSystem.Instance.PlayerSelf.RoleData.RoleSex, NDKRoleSpore.AniControllerName.Main);
                            var anim = roleModel.GetComponent<Animator>();
                            if (anim != null) {
                                anim.Play(string.Format("{0}{1}", GetOccupationName(WorldSystem.Instance.PlayerSelf.Occupation), "Dstand"));
                            }
                            if (objTaskRole == null) {
                                objTaskRole = roleModel;
                                roleAnimCtl = objTaskRole.AddComponent<NPCDialogAnimCtl>();
                            }
                            // Stays hidden until ShowNpc3D shows the left side for a player line.
                            roleModel.SetActive(false);
                            if (allNpcGameObjects.ContainsKey(-1)) {
                                allNpcGameObjects[-1] = roleModel;
                            } else {
                                allNpcGameObjects.Add(-1, roleModel);
                            }
                            // Occupation 2 sits higher, at y -95 instead of -150.
                            if (GameGlobal.Data.roleData.Occupation == 2) {
                                roleModel.transform.localPosition = new Vector3(-70, -95, 0);
                            } else {
                                roleModel.transform.localPosition = new Vector3(-70, -150, 0);
                            }
                            ToGray3D(roleModel.transform, true);
                        }
                    }
                } else {
                    // 场景中出现的npc
                    NPCInfoNode node = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcId);
                    // Left NPCs use the left-side position, rotation and scale columns of their
                    // row.
                    CreateNpc3dModel(node.ID, transTaskRole3DPoint, node.PositionXByLeft, node.PositionYByLeft, node.RotationYByLeft, 250 * node.TaskScale, true, (go, npcid) => {
                        CharacterController graphicCollider = go.GetComponent<CharacterController>();
                        if (graphicCollider != null)
                            graphicCollider.enabled = false;
                        if (objTaskRole == null) {
                            objTaskRole = go;
                            roleAnimCtl = objTaskRole.AddComponent<NPCDialogAnimCtl>();
                        }

                        ToGray3D(go.transform, true);
                        // Models can arrive after the line has moved on, so visibility uses the
                        // current leftNpcId.
                        if (leftNpcId == npcid) {
                            go.SetActive(true);
                        } else {
                            go.SetActive(false);
                        }
                        // A copy arriving after another copy is already stored is destroyed, so
                        // each ID keeps one model.
                        if (allNpcGameObjects.ContainsKey(npcid)) {
                            GameObject.Destroy(go);
                        } else {
                            allNpcGameObjects.Add(npcid, go);
                        }
                    });
                }
            } else {
                // Right NPCs use the default position, rotation and scale columns.
                NPCInfoNode node = DataTableManager.Get<ConfigNPCs>().GetNPCVOByID(npcId);
                CreateNpc3dModel(node.ID, transTaskNpc3DPoint, node.PositionX, node.PositionY, node.RotationY, 250 * node.TaskScale, true, (go, npcid) => {
                    CharacterController graphicCollider = go.GetComponent<CharacterController>();
                    if (graphicCollider != null)
                        graphicCollider.enabled = false;
                    if (objTaskNPC == null) {
                        objTaskNPC = go;
                        npcAnimCtl = objTaskNPC.AddComponent<NPCDialogAnimCtl>();
                    }
                    ToGray3D(go.transform, true);
                    if (rightNpcId == npcid) {
                        go.SetActive(true);
                    } else {
                        go.SetActive(false);
                    }
                    if (allNpcGameObjects.ContainsKey(npcid)) {
                        GameObject.Destroy(go);
                    } else {
                        allNpcGameObjects.Add(npcid, go);
                    }
                });
            }
        }
    }

    // 角色显示点显示模型
    private void ShowNpc3D(int npcId, bool left) {
        // If the model is loaded, it hides the side's previous model, using the side ID before the
        // caller updates it, then shows this model and makes it the side's animation target.
        // Otherwise it starts loading, and the load callback shows the model once the caller has
        // set the side ID.
        if (allNpcGameObjects.ContainsKey(npcId)) {
            if (left) {
                // The old ID is read before RefreshTalkTxt updates leftNpcId.
                if (allNpcGameObjects.ContainsKey(leftNpcId)) {
                    allNpcGameObjects[leftNpcId].SetActive(false);
                }
                objTaskRole = allNpcGameObjects[npcId];
                if (objTaskRole == null) {
                    HintMsgView.LogErrorFloat("npc没加载到 npcid = " + leftNpcId);
                    return;
                }
                roleAnimCtl = objTaskRole.GetComponent<NPCDialogAnimCtl>();
                if (roleAnimCtl == null) {
                    roleAnimCtl = objTaskRole.AddComponent<NPCDialogAnimCtl>();
                }
                objTaskRole.SetActive(true);
            } else {
                if (allNpcGameObjects.ContainsKey(rightNpcId)) {
                    allNpcGameObjects[rightNpcId].SetActive(false);
                }
                objTaskNPC = allNpcGameObjects[npcId];
                if (objTaskNPC == null) {
                    HintMsgView.LogErrorFloat("npc没加载到 npcid = " + rightNpcId);
                    return;
                }
                npcAnimCtl = objTaskNPC.GetComponent<NPCDialogAnimCtl>();
                if (npcAnimCtl == null) {
                    npcAnimCtl = objTaskNPC.AddComponent<NPCDialogAnimCtl>();
                }
                objTaskNPC.SetActive(true);
            }
            return;
        }
        // Not loaded yet, so it loads now and shows it when it arrives.
        LoadUseModel(npcId, left);
    }

	/// <summary>
	/// 设置上次的状态
	/// </summary>
	/// <param name="isNPcTalk"></param>
	void SetTalkState(bool isNPcTalk)
	{
		// ToGray3D is called with true for the silent side and false for the speaker, and only the
		// speaking side plays the line's animation.
		if (rightNpcId != 0 && objTaskNPC != null)
		{
			ToGray3D(objTaskNPC.transform, !isNPcTalk);
		}
		if (leftNpcId != 0 && objTaskRole != null)
		{
			ToGray3D(objTaskRole.transform, isNPcTalk);
		}
		// isNPcTalk true means the right side speaks.
		if (isNPcTalk)
		{
			if (npcAnimCtl != null)
			{
				npcAnimCtl.Play(isNPcTalk, talks[curIndex].animation);
			}
		}
		else
		{
			if (roleAnimCtl != null)
			{
				roleAnimCtl.Play(isNPcTalk, talks[curIndex].animation);
			}
		}
	}

	void ToGray3D(Transform target, bool b)
    {
    }
    /// <summary>
    /// Builds each side's shrink-to-0.92 tween once, keeps it alive and paused, then plays it
    /// forwards to shrink or backwards to restore.
    /// </summary>
    void ChangeScale(bool left, bool b) {
        if (left) {
            // SetAutoKill(false) keeps the tween for reuse after it completes.
            if (leftTweenSmall == null) {
                leftTweenSmall = transTaskRole3DPoint.DOScale(0.92f, 0.15f);
                leftTweenSmall.SetAutoKill(false);
                leftTweenSmall.Pause();
            }
            // Play starts the paused tween and PlayForward makes sure it runs towards the small
            // scale.
            if (b) {
                leftTweenSmall.Play();
                leftTweenSmall.PlayForward();
            } else {
                leftTweenSmall.PlayBackwards();
            }
        } else {
            if (rightTweenSmall == null) {
                rightTweenSmall = transTaskNpc3DPoint.DOScale(0.92f, 0.15f);
                rightTweenSmall.SetAutoKill(false);
                rightTweenSmall.Pause();
            }
            if (b) {
                rightTweenSmall.Play();
                rightTweenSmall.PlayForward();
            } else {
                rightTweenSmall.PlayBackwards();
            }
        }
    }

    /// <summary>
    /// 刷新英雄头像
    /// </summary>
    /// <param name="e"></param>
    /// <param name="T"></param>
    void OnLeaderAvatarModel(LogicEventType e, params object[] t) {
        // Rebuilds the scene leader copy only when the event's first argument is not null.
        if (t[0] != null) {
            SetSceneLeaderModer();
        }
    }
    /// <summary>
    /// 设置场景英雄头像
    /// </summary>
    private void SetSceneLeaderModer() {
        // Creates a free leader model and stores it as the scene player under key -1, replacing
        // any UI player model there. It then copies the live player's position, rotation and
        // scale.
        GameObject go = NKRolesSpore.Instance.OnCreate3DLeaderPlayer(null, 180, 180);
        if (go == null) {
            return;
        }
        objSceneTaskRole = go;
        // Key -1 now points at the scene copy, which Close and OnDestroy hand back to the world
        // because it has no parent.
        if (allNpcGameObjects.ContainsKey(-1)) {
            allNpcGameObjects[-1] = go;
        } else {
            allNpcGameObjects.Add(-1, go);
        }
        // Without a cached avatar model only an error is logged, and the copy keeps its default
        // layer and transform.
        if (NKForeverCachMgr.Instance.GetLeaderAvatarModel() != null) {
            //暂时写此方法隐藏主角名字
            GameUtility.ReplaceLayerInChildren(objSceneTaskRole, LayerMask.NameToLayer("UIForward"));
            objSceneTaskRole.transform.position = WorldSystem.Instance.PlayerSelf.GameObj.transform.localPosition;
            objSceneTaskRole.transform.rotation = WorldSystem.Instance.PlayerSelf.GameObj.transform.rotation;
            objSceneTaskRole.transform.localScale = WorldSystem.Instance.PlayerSelf.GameObj.transform.localScale;
        } else {
            NKDebugTool.LogError("模型获取失败");
        }
    }

    /// <summary>
    /// Prefix for the player's stand clip; occupation 1 gives 'FS_Dstand', and an unknown
    /// occupation gives just 'Dstand'.
    /// </summary>
    private string GetOccupationName(int oc) {
        switch (oc) {
            case 0:
                return "ZS_";
            case 1:
                return "FS_";
            case 2:
                return "GS_";
            case 3:
                return "ZL_";
            default:
                return string.Empty;
        }
    }
}
