/*
 * Drives one row of the main UI's side task list. It shows the task's title, description and
 * countdown, shows and hides a guide hand, and on a click routes the player toward the task
 * according to the current scene class. Setting TaskID runs setTaskId, which looks up the TaskNode
 * and TaskData, then calls Refresh (texts, fonts, ripple, countdown ticker) and checkHandFade
 * (whether the hand may show). Clicks from the pointer listener, the EVE_ClickTask event and
 * TaskSectionManager.share.ClickMain all end in onClickTask, which is debounced through clicked
 * and clickRecordTime. Update clears that debounce, retries the YTL auto-start every 15 seconds
 * and rechecks the hand every 15th frame. While isCanTips holds, it also cycles the hand and the
 * shared hand2 once the player is idle. Awake caches the child transforms and config values that
 * everything else reads, so it must run before a task id is set.
 */
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Linq;
using TeldeRia.Util;
using TeldeRia.Common.Manager;
using DG.Tweening;
using TeldeRia.Client.Scene;
using TeldeRia.Client.GameObjects;
using TeldeRia.Common.EvnetSystem;
using UIFramework;
using UIFramework.Core;
using TeldeRia.Client.Main.UISystem;

public class MainUI_SideBox_TaskCell : MonoBehaviour
{
    /// <summary>
    /// Cached from the child "Title" in Awake. Refresh writes the task type name, title and round
    /// suffix into it, and Refresh and the countdown reset its font size.
    /// </summary>
    private Text txtTitle;
    private Text txtDesc;

    /// <summary>
    /// Config row for taskId, set in setTaskId. ResetCell clears it, and so does an id of 0.
    /// </summary>
    public TaskNode taskNode = null;
    /// <summary>
    /// Runtime progress for the task, looked up by task class and id. When it is null, Refresh
    /// shows only the plain description and no countdown is started.
    /// </summary>
    public TaskData taskData = null;
    /// <summary>
    /// Matched against the task id carried by EVE_ClickTask and against the configured pet-bubble
    /// task id.
    /// </summary>
    private int taskId;
    private Vector2 pointPos = Vector2.zero;

	/// <summary>
	/// Seconds of idle time before the hint flash. It comes from the third BootParams value. With
	/// the default of -1, the threshold in Update is -1 - 0.32 = -1.32, so the flash starts on the
	/// first idle frame.
	/// </summary>
	private float mainTime = -1;
	private float YTLTime = -1;
    /// <summary>
    /// One-second ticker that rewrites the countdown text. asyncChangeDesc creates it, and it is
    /// stopped and nulled by ResetCell or when the task data is missing or has TaskOver &lt; 0.
    /// </summary>
    private NKTimer timer;
    /// <summary>
    /// Pending delay before the YTL guide hand shows again. Null means no delay is pending; Update
    /// relies on that to decide whether to restart it, and showHandFade and resetHandFade null it.
    /// </summary>
    NKTimer _handFadeTimer;
    private bool _firstClick = false;
    /// <summary>
    /// Localized description cached by Refresh, so each countdown tick can append the remaining
    /// time without rebuilding the text.
    /// </summary>
    private string taskDesc;
    private Button _Btn;
	/// <summary>
	/// Child "Shou", the guide hand drawn on this cell. Many methods toggle its active state, and a
	/// visible hand means hint cooling is paused.
	/// </summary>
	private Transform hand;
    /// <summary>
    /// Public and not assigned in Awake. The drag handlers forward every drag to it so the list
    /// still scrolls when a drag starts on a cell, so it must be set before any drag arrives.
    /// </summary>
    public ScrollRect scrollRect;


    /// <summary>
    /// Together with levelLimiteMin, this bounds the side-task hand to roles whose level is at
    /// least the minimum and below this maximum.
    /// </summary>
    private int levelLimiteMax;
    private int levelLimiteMin;

    /// <summary>
    /// Length of a hand2 flash in seconds. Update subtracts it from mainTime so the flash ends near
    /// mainTime. For example, with mainTime 10, hand2 appears after 9.68 s idle and the hand
    /// returns 0.32 s later.
    /// </summary>
    private float tempCoolTime = 0.32f; // ~= 10/30
	/// <summary>
	/// Looked up lazily in Update from the parent of the shared side box scroll rect, so every cell
	/// resolves the same object.
	/// </summary>
	private Transform hand2;
    /// <summary>
    /// Gate for the idle-hint cycle in Update. checkHandFade resets it to false and sets it true
    /// only for a side task sitting at the top of the list.
    /// </summary>
    private bool isCanTips = false;
    /// <summary>
    /// Idle time accumulated in Update while neither hand is visible. Drags, clicks, OnDisable,
    /// resetHandFade and busy player states set it back to 0.
    /// </summary>
    private float curCoolTime = 0;
    /// <summary>
    /// Seconds the hand has stayed visible during the idle cycle. After more than 5 s, hand2
    /// flashes again, and each flash's timer callback zeroes this value.
    /// </summary>
    private float handShowTime;
    private int worldBossTaskID;

    #region 防止连续多次点击
    // 点击间隔
    private bool clicked = false;
    // 点击时间记录
    private float clickRecordTime = 0;
    // 点击冷却时间
    private float clickCdTime = 0.5f;
	#endregion 防止连续多次点击

    /// <summary>
    /// 新手引导大手势的携带物
    /// </summary>
    private GameObject shouZhi;
    ///  搜之判断等级的最大值，超过这个等级时候就在自动任务图标旁边不动手势的携带物
    int shouZhiMinLevel = 10;

    /// <summary>
    /// 点击义条龙手势显示
    /// </summary>
    private float clickYTLRecordTime = 0;
    /// <summary>
    /// 点击义条龙手势显示 CD时间
    /// </summary>
    private float clickYTLCdTime = 15; // 15秒

	/// <summary>
	/// Cache child references, hook pointer and click events, and read three system parameters.
	/// BootParams must hold exactly three comma-separated integers: min level, max level and idle
	/// seconds. For example, "10,40,8" allows the side-task hand for levels 10 to 39 and flashes
	/// after 8 s idle. Any other count logs an error and keeps 0, 0 and -1. With those defaults,
	/// every level is &gt;= the max of 0, so checkHandFade never enables side-task tips.
	/// </summary>
	void Awake ()
	{
		hand = transform.Find ("Shou");
        shouZhi = transform.Find("Shou/zhiyin").gameObject;

		txtTitle = transform.Find ("Title").GetComponent<Text> ();
		txtDesc = transform.Find ("Desc").GetComponent<Text> ();

	    _Btn = transform.GetComponent<Button>();

        // These delegates are assigned, not added, so running the same assignments again in
        // setTaskId leaves one handler of each kind.
        EventTriggerListener.Get(gameObject).onClick = onClickTask;
        EventTriggerListener.Get(gameObject).onBeginDrag = OnDragBeginMain;
        EventTriggerListener.Get(gameObject).onDrag = OnDragMain;
        EventTriggerListener.Get(gameObject).onEndDrag = OnDragEndMain;

        // Lets other code fire a click for a given task id. Every cell receives the event, and
        // only the one whose taskId matches reacts.
        MonoEventManager.Subscribe(gameObject, LogicEventType.EVE_ClickTask, EVE_ClickTask);

        string strValue = GameGlobal.GetSystemParamByName("BootParams");
        if (!string.IsNullOrEmpty(strValue))
        {
            /// 策划新配的
            int[] indexs = NKConvert.String2IntArray(strValue, ',');
            if (indexs.Length == 3)
            {
                this.levelLimiteMin = indexs[0];
                this.levelLimiteMax = indexs[1];
				this.mainTime = indexs[2];
            }
            else
            {
                NKDebugTool.LogError("+++策划配错了表++GetSystemParamByName(BootParams)++");
            }
		}

		strValue = GameGlobal.GetSystemParamByName ("YiTiaoLongYinDaoTime");
		if (!string.IsNullOrEmpty (strValue)) {
			// int.Parse throws on a non-numeric value; only null or empty is skipped.
			this.YTLTime = int.Parse (strValue);
		}

        var minLevelStr = GameGlobal.GetSystemParamByName("ShouzhiMinlevel");  // 最小显示限制搜之
        // Same test as string.IsNullOrEmpty. A non-numeric value throws, and a missing value keeps
        // the default of 10.
        if (minLevelStr != null && minLevelStr != string.Empty)
        {
            shouZhiMinLevel = int.Parse(minLevelStr);
        }
    }

	/// <summary>
	/// The first payload element must be a boxed int, or the cast throws. A cell whose taskId
	/// differs ignores the event.
	/// </summary>
	private void EVE_ClickTask(LogicEventType e, object[] T)
	{
		int btnTaskID = (int)T[0];
		if (btnTaskID == this.taskId)
		{
            onClickTask();
		}
    }

	/// <summary>
	/// Clear the row for reuse: empty texts, stop the countdown ticker, drop the task references
	/// and cancel the hand state. taskId and the active flag are left unchanged. A later
	/// EVE_ClickTask for the old id still reaches onClickTask, which then starts the click lockout
	/// and returns at its null taskNode check.
	/// </summary>
	public void ResetCell ()
	{
		this.txtTitle.text = string.Empty;
		this.txtDesc.text = string.Empty;

		// Stopping and nulling the ticker matters because asyncChangeDesc only creates a new one
		// when this field is null.
		if (this.timer != null) {
			this.timer.Stop();
			this.timer = null;
		}
		this.taskNode = null;
        this.taskData = null;

        // Disposes any pending YTL delay and hides the hand. _firstClick is cleared so the next
        // task starts fresh.
        this.resetHandFade();
        _firstClick = false;
	}

	/// <summary>
	/// Write-only; all of the work happens in setTaskId.
	/// </summary>
	public int TaskID {
		set {
			this.setTaskId(value);
		}
	}

    /// <summary>
    /// Bind the cell to a task id. 0 hides the cell and clears both references. Any other id
    /// activates the cell, looks up the config node and the progress data, refreshes the display
    /// and re-evaluates the hand. The node's TaskClass is read right after the lookup, so the id
    /// must exist in ConfigTasks.
    /// </summary>
    private void setTaskId(int value)
    {
        taskId = value;
        // Cleared so a reused cell accepts a click at once, instead of waiting out the previous
        // task's 0.5 s lockout.
        clicked = false;
        EventTriggerListener.Get(gameObject).onClick = onClickTask;
        EventTriggerListener.Get(gameObject).onBeginDrag = OnDragBeginMain;
        EventTriggerListener.Get(gameObject).onDrag = OnDragMain;
        EventTriggerListener.Get(gameObject).onEndDrag = OnDragEndMain;
        if (value == 0)
        {
            taskNode = null;
            taskData = null;
            gameObject.SetActive(false);
            NKDebugTool.Log(222);
        }
        else
        {
            gameObject.SetActive(true);
            // The node is looked up first because the data lookup below needs its TaskClass.
            taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(value);
            taskData = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
            // Refresh runs before checkHandFade. checkHandFade hides the hand again and, for YTL
            // tasks, starts the delay that brings it back.
            Refresh();
            checkHandFade();

            // Entering a YTL task also lets the guide manager decide whether a YTL guide step
            // applies.
            if (taskNode.TaskClass == (int)TaskClasses.YTLTask)
            {
                UISystem.guideManager.GetYTLTaskCheckGuide();
            }

            // Runs after checkHandFade has hidden the hand. For the top side task it turns the
            // hand back on, using only the list position; the level, map and team checks inside
            // checkHandFade only decide isCanTips.
            if (taskNode.TaskClass == (int)TaskClasses.SideTask && CanPlayTip() && hand != null)
            {
                hand.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Decide whether the guide hand may appear. It starts by clearing isCanTips, hiding the hand
    /// and disposing any pending delay. Each early return then leaves it that way. Only side tasks
    /// and YTL tasks go further. Side tasks get isCanTips from their list position. YTL tasks get a
    /// delay timer whose callback is showHandFade.
    /// </summary>
    void checkHandFade()
    {
        isCanTips = false;
        resetHandFade();

        // No task, or no role yet, means no hint.
        if ( taskNode == null || !GameGlobal.IsRoleExist())
            return;

        // Only side tasks and YTL tasks ever get a hand from this method.
        if (taskNode.TaskClass != (int)TaskClasses.SideTask && taskNode.TaskClass != (int)TaskClasses.YTLTask)
            return;

        if (GameGlobal.Data.roleData.nIsLoseSoul == 1)  // 招魂状态时候，不显示手势引导
        {
            return;
        }

        if (taskNode.TaskClass == (int)TaskClasses.SideTask && GameGlobal.Data.roleData.MapCode == 203) //凝神谷预留
        {
            return;
        }   

        // The level window is half-open. With min 10 and max 40, level 9 and level 40 return here,
        // while levels 10 to 39 continue.
        if (taskNode.TaskClass == (int)TaskClasses.SideTask 
            && (GameGlobal.Data.roleData.Level >= levelLimiteMax || GameGlobal.Data.roleData.Level < this.levelLimiteMin)
        )
        {
            return;
        }

        if (GameGlobal.Data.selectTargetTask == taskNode && taskNode.TaskClass == (int)TaskClasses.YTLTask &&
           GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong)
        {
            return;
        }

        // 如果是义条龙，失败了不提示手势
        if (taskNode.TaskClass == (int)TaskClasses.YTLTask && TaskManager.ytlFail)
        {
            return;
        }
        // Any YTL task viewed from inside the YiTiaoLong scene stops here, whether or not it is
        // the selected task.
        if (taskNode.TaskClass == (int)TaskClasses.YTLTask && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong)
        {
            return;
        }

        // A non-leader team member who follows the leader gets no hint, since the leader drives
        // movement.
        if (TeamManager.IsHasTeam() && TeamManager.IsLeader(GameGlobal.Data.RoleID) == false
            && TeamManager.IsFollowLeader())
        {
            return;
        }


        int duration = 0;

        //当可领取主线任务显示手势
        if (this.taskNode.TaskClass == (int)TaskClasses.SideTask )
        {
            // 只有排在首位的主线任务才显示手势
            if (CanPlayTip())
            {
                // CanPlayTip is true only for the cell at the top of the task list, so only that
                // side task runs the idle-hint cycle in Update.
                isCanTips = true;
            }
            else
            {
                isCanTips = false;
            }
        }
        //义条龙引导5秒后出现手势引导
        else if (taskNode.TaskClass == (int)TaskClasses.YTLTask)
        {
            // The delay is read again from the system parameter on every call, and int.Parse
            // throws if the value is not numeric.
            string temp = GameGlobal.GetSystemParamByName("YiTiaoLongYinDaoTime");
            duration = int.Parse(temp);
            // Only one delay can be pending, because resetHandFade at the top of this method
            // disposed the earlier one.
            _handFadeTimer = new NKTimer("HandFadeTimer");
            _handFadeTimer.Times = -1;
            _handFadeTimer.Interval = TimeSpan.FromSeconds(duration);
            // When the delay ends, showHandFade runs. It stops and nulls this timer on its first
            // call, so the hand is shown at most once per delay.
            _handFadeTimer.EndCallBack = showHandFade;
            _handFadeTimer.Start();
            _firstClick = true;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Runs when the YTL delay ends. The timer is stopped and dropped first, so a repeated callback
    /// finds it null and returns. The hand is then shown unless auto-pathing to a YTL task is in
    /// progress, the task state is InsufficientConditions, or the player is already in the
    /// YiTiaoLong scene.
    /// </summary>
    void showHandFade(object sender, EventArgs args)
    {
        // A callback that arrives after resetHandFade or an earlier firing has nulled the timer
        // does nothing.
        if (_handFadeTimer == null)
        {
            return;
        }

        _handFadeTimer.Stop();
        _handFadeTimer = null;

        // 如果正在自动寻路，那么不显示引导手势
        if (GameGlobal.Data.selectTargetTask != null && GameGlobal.Data.selectTargetTask.TaskClass == (int)TaskClasses.YTLTask
            && GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
        {
            return;
        }

        // 如果任务不在义条龙地图，那么显示引导手势
        if (taskNode != null && TaskManager.GetTaskState(taskNode) != TaskState.InsufficientConditions
            && taskNode.TaskClass == (int)TaskClasses.YTLTask 
            && GameGlobal.GetMapSceneUIClass() != SceneUIClasses.YiTiaoLong)
        {
            NKDebugTool.LogError("zhengdong....................");
            // 手机震动，而且引导手势再次出现的时候震动
            if (!GameGlobal.Data.SysSetting.CloseGameShake && TeamManager.MyIsLeader())
            {
                // Vibration needs the shake setting left on and the player being team leader; the
                // hand below is shown either way.
                Handheld.Vibrate();
            }

            if (hand != null)
            {
                hand.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Cancel the pending YTL delay and hide the hand. curCoolTime is zeroed only when the hand was
    /// actually visible, so hiding it restarts the idle count toward the next hint.
    /// </summary>
    void resetHandFade()
    {
        if (_handFadeTimer != null)
        {
            _handFadeTimer.Dispose();
            _handFadeTimer = null;
        }

        // hand is dereferenced without a check, so this relies on Awake having found the "Shou"
        // child.
        if (hand.gameObject.activeSelf)
        {
            curCoolTime = 0;
            hand.gameObject.SetActive(false);
        }
    }

    private Vector2 beginPos;




	/// <summary>
	/// Rebuild the row from taskNode and taskData: ripple, YTL badge, title with round suffix,
	/// description, per-language fonts, and the countdown ticker. It ends by registering the cell's
	/// click for side tasks. Some branches call getTaskRoundInfo and refreshTaskLeftTimer, so
	/// taskNode must be set before this runs.
	/// </summary>
	void Refresh ()
	{
        // Below level 30 the side-task highlight image pulses without end. Each Refresh call
        // replaces the earlier sequence on the same image.
        if (taskNode.TaskClass == (int)TaskClasses.SideTask&& GameGlobal.Data.roleData.Level < 30)
        {
            Image rippleImg = transform.Find("Image").GetComponent<Image>();
            // DOKill removes tweens whose target is this image. The new sequence is given the same
            // target, so the next Refresh kills it too instead of stacking loops.
            rippleImg.DOKill();
            Sequence rippleAni = DOTween.Sequence().SetTarget(rippleImg);
            // SetLoops(-1) repeats the fade out over 0.8 s and back in over 0.8 s without end,
            // giving one full pulse every 1.6 s.
            rippleAni.Append(transform.Find("Image").GetComponent<Image>().DOFade(0f, 0.8f)).Append(transform.Find("Image").GetComponent<Image>().DOFade(1f, 0.8f)).SetLoops(-1);
        }
        else
            transform.Find("Image").gameObject.SetActive(false);

        if (taskNode.TaskClass == (int)TaskClasses.YTLTask)
        {
            transform.Find("YTL").gameObject.SetActive(true);
            // The sprite name is "emoshilian0" followed by the current stage index. Index 3 gives
            // "emoshilian03", while index 12 gives "emoshilian012" because the zero is a fixed
            // prefix.
            MeltaZoLoadAysnMgr.Instance.OnLoadSprite(transform.Find("YTL").GetComponent<Image>(), "task", string.Format("emoshilian0{0}", TaskManager.ytlTaskData.CurrTransTaskIndex));
        }
        else
        {
            transform.Find("YTL").gameObject.SetActive(false);
        }

        // The title has three parts: the localized type name, the localized title and the round
        // suffix. The suffix comes from getTaskRoundInfo, which for completed tasks also asks
        // TaskManager to refresh all task states.
        this.txtTitle.text = GameGlobal.GetLang(TaskManager.GetTaskTypeNameByTaskClass(taskNode.TaskClass)) + GameGlobal.GetLang(taskNode.Title) + GameGlobal.GetLang(this.getTaskRoundInfo((TaskClasses)taskNode.TaskClass, taskNode.ID));
        // Sizes are reset on every refresh, so a language switch applied below does not carry over
        // to the next task.
        this.txtTitle.fontSize = 20;

        string tempStrTaskInfo = string.Empty;
		// Localized once here and reused by both branches below.
		tempStrTaskInfo = GameGlobal.GetLang (TaskManager.GetTaskDesc (taskNode));

        // With no progress data, or a failed YTL task, the plain description is shown.
        if ((this.taskData == null) || ( TaskManager.ytlFail && taskNode.TaskClass == (int)TaskClasses.YTLTask))
        {
            if (this.taskNode.TaskClass == (int)TaskClasses.SideTask && this.taskNode.TargetType1 == 50)
            {
                // 时间控制的任务
            }
            else
            {
                // taskDesc is kept equal to the shown text so a later countdown tick starts from
                // the same description.
                this.txtDesc.text = tempStrTaskInfo;
                taskDesc = this.txtDesc.text;
            }
        }
		else {
            // With progress data, the description is cached first and refreshTaskLeftTimer runs
            // once at once. That way any countdown appears without waiting a second for the first
            // tick. For tasks outside the side and collect classes, the timer must already exist
            // for the time to show. When no ticker exists yet, this first call shows only the
            // description.
            taskDesc = tempStrTaskInfo;
            this.refreshTaskLeftTimer (null, null);
		}

        txtDesc.fontSize = 18;

        // Korean shrinks both texts to 14.
        if (GameGlobal.currentLanguage == "Korean")
        {
            txtDesc.fontSize = 14;
            txtTitle.fontSize = 14;
            if (taskNode.ID == 1000)
                txtDesc.fontSize = 18;
        }
        else if (GameGlobal.currentLanguage == "English")
        {
            // For English, a text using this one named font is switched to the language manager's
            // taiFont. Other fonts are left as they are.
            if (txtDesc.font != null && txtDesc.font.name == "WenQuanYiMicroHeiMono-02")
            {
                txtDesc.font = LanguagesManager.Instance.taiFont;
            }

            if (txtTitle.font != null && txtTitle.font.name == "WenQuanYiMicroHeiMono-02")
            {
                txtTitle.font = LanguagesManager.Instance.taiFont;
            }
        }

        //刷新倒计时任务进度
        if ((this.taskNode.TaskClass == (int)TaskClasses.SideTask && this.taskNode.TargetType1 == 50 && this.taskData != null)
            ||
            (this.taskNode.TaskClass == (int)TaskClasses.CollectTask
            && this.taskData != null
            && this.taskData.DoingTaskVal1 < this.taskNode.TargetNum1)
            || (taskNode.TaskClass == (int)TaskClasses.FreightTask || taskNode.TaskClass == (int)TaskClasses.YTLTask || (taskNode.TaskClass == (int)TaskClasses.GuildTask && taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_ONLYTALK)))
        {
            // Reached for side tasks with TargetType1 50 and data, collect tasks below their
            // target count, freight tasks, YTL tasks and guild talk-only tasks. asyncChangeDesc
            // still declines to start a ticker unless taskData exists with TaskOver >= 0.
            this.asyncChangeDesc();
        }

        if (taskNode.TaskClass == (int)TaskClasses.SideTask)
        {
            // A single slot shared by all cells, so the last side-task cell to refresh is the one
            // that TaskSectionManager's ClickMain triggers.
            TaskSectionManager.share.ClickMain = onClickTask;
        }
    }

    /// <summary>
    /// Adapter from the pointer listener's signature to the parameterless click handler.
    /// </summary>
    private void onClickTask(GameObject obj)
    {
        onClickTask();
    }

    /// <summary>
    /// Records where the drag began and passes the drag to the scroll view. A drag also counts as
    /// activity, so the hand is hidden and the idle count restarts.
    /// </summary>
    private void OnDragBeginMain(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        beginPos = ed.position;
        // Forwarding begin, drag and end keeps the ScrollRect's drag state consistent; skipping
        // one of them would leave it half-dragged.
        scrollRect.OnBeginDrag(ed);
        hand.gameObject.SetActive(false);
        curCoolTime = 0;
    }

    private void OnDragMain(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        scrollRect.OnDrag(ed);
    }

    private void OnDragEndMain(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        scrollRect.OnEndDrag(ed);
    }

    /// <summary>
    /// Route the player toward this cell's task. Global blockers return first: map change,
    /// transformation and the click lockout. Special cases come next: sharing, a riding progress
    /// bar, auto fight inside YiTiaoLong, a guild task without a guild, and a failed YTL task. The
    /// scene then picks the branch. Instance scenes get per-scene handling. A finished drama copy
    /// is exited. Open-world scenes get auto-pathing, map transfer or drama-copy entry. Most paths
    /// that fall through end with the UI sound.
    /// </summary>
    public void onClickTask()
    {
        // Clicks during a map change or a transformation are ignored without starting the lockout.
        if (GameGlobal.Data.WaitingForMapChange)
            return;

        if (WorldSystem.Instance.isTransformation)
            return;
        // 如果是连续点击，则在cdTime时间内，不允许触发逻辑
        if (clicked)
            return;

        // The lockout starts before the null checks below, so even a click rejected later blocks
        // further clicks until Update clears it 0.5 s on.
        clickRecordTime = Time.time;
        clicked = true;

        // Past this point, taskNode, roleData and PlayerSelf can be used without further checks.
        if (taskNode == null || GameGlobal.Data.roleData == null || WorldSystem.Instance.PlayerSelf == null)
        {
            return;
        }

        // A visible hand is taken as acknowledged. It is hidden, and the hint is re-evaluated; for
        // a YTL task that restarts the delay before the hand returns.
        if (hand != null && hand.gameObject.activeInHierarchy)
        {
            resetHandFade();
            checkHandFade();
        }

        // Any accepted click restarts the idle-hint count.
        curCoolTime = 0;

        // 点击分享至微博 taskNode.TargetType1 == 54
        if (taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_SHARE_WEIBO)
        {
            // Share tasks only copy the official site address to the clipboard and show a hint; no
            // routing happens.
            NKBaseSDK.CopyTextToClipboard(GameGlobal.OfficialWebsiteURL);
            HintMsgView.Hint(GameGlobal.GetLang("已复制到剪贴板"));
            return;
        }

        // Taken while the ride progress bar runs, before auto-attack is cleared below, so the ride
        // is not disturbed.
        if (MainUI_ProgressBar.currentBarType == MainUI_ProgressBar.BarType.Ride)  // 正在采用读条
        {
            return;
        }

        // A manual click cancels auto-attack and drops the current target. That way the routing
        // below starts from a clean combat state.
        GameGlobal.Data.AutoFightData.IsAutoAttack = false;
        GameGlobal.Data.isSelfControlAutoFight = true;
        WorldSystem.Instance.ClearTargetCharInfo();

        //如果是义条龙的任务自动执行战
        if (taskNode != null && taskNode.TaskClass == (int)TaskClasses.YTLTask
            && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong)
        {
            // Inside the YiTiaoLong scene, a click on the YTL task only starts auto fight in
            // place.
            GlobalMethod.StartAutoFight(true);
            GlobalMethod.PlayUISound("ui_15", "ui");
            return;
        }

        // 如果是公会任务，而玩家还没有加入公会
        if (taskNode != null && taskNode.TaskClass == (int)TaskClasses.GuildTask
            && GameGlobal.Data.roleData.Faction <= 0)
        {
            // Guild tasks need a faction id above 0; otherwise the player only gets a hint.
            HintMsgView.Hint(GameGlobal.GetLang("请先加入公会!"));
            GlobalMethod.PlayUISound("ui_15", "ui");
            return;
        }

        // A failed YTL task cannot be routed. The task view opens on the tabs for its current
        // doing task so the player can pick it up again.
        if (taskNode.TaskClass == (int)TaskClasses.YTLTask && TaskManager.ytlFail)
        {
            HintMsgView.Hint(GameGlobal.GetLang("任务已失败，请重新接取任务"));
            TaskData td = TaskManager.GetTaskData((TaskClasses)taskNode.TaskClass, taskNode.ID);
            if (td != null)
            {
                string main = TaskManager.GetMainToggleName(td.DoingTaskID);
                string sub = TaskManager.GetSubToggleName(td.DoingTaskID);
                UISystem.Push(new TaskViewContext(main, sub));
            }


            GlobalMethod.PlayUISound("ui_15", "ui");
            return;
        }

        // Any scene other than the main city, the guild scene or the jail, with the instance not
        // finished, counts as an instance scene. For example, a NormalCopy scene with
        // isFubenFinish false enters here, while the same scene with isFubenFinish true falls to
        // the open-world branch below.
        if (GameGlobal.GetMapSceneUIClass() != SceneUIClasses.MainCity                                    // 如果不在主城
            && FubenSystemUIView.isFubenFinish == false
            && GameGlobal.GetMapSceneUIClass() != SceneUIClasses.GuildSence                               // 不在公会场景
            && GameGlobal.GetMapSceneUIClass() != SceneUIClasses.jail                                     // 不再监狱地图
          )
        {
            // Transfer to another instance from a normal copy, or any task in a simple copy, uses
            // TaskManager's instance-specific pathing.
            if ((GameGlobal.GetMapSceneUIClass() == SceneUIClasses.NormalCopy && taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_TRANSMITDG)   // 如果是在普通副本，并且下一个任务是进入其他副本
                || GameGlobal.GetMapSceneUIClass() == SceneUIClasses.SimpleCopy)
            {
                TaskManager.shared.StartFubenTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
            }
            else
            {
                // Every other instance scene is handled by its scene class. Unlisted classes fall
                // to default, which asks before leaving the instance.
                switch (GameGlobal.GetMapSceneUIClass())
                {

                    case SceneUIClasses.SoulCopy:
                        HintMsgView.Hint(GameGlobal.GetLang("魂飞魄散状态下不允许传送"));
                        break;
                    case SceneUIClasses.AncientBattle:
                        HintMsgView.Hint(GameGlobal.GetLang("仙域战场不允许地图传送"));
                        break;
                    // In a treasure-map copy, pathing is restarted unless the player is already
                    // fighting a locked target whose monster id is the task's TargetNPC1 or
                    // TargetNPC2.
                    case SceneUIClasses.BaoTuCopy:
                        {
                            bool isAutoAttackBaoTuCopy = false;
                            if (GameGlobal.Data.AutoFightData.Fighting || GameGlobal.Data.AutoFightData.IsAutoAttack)
                            {
                                NpcInfo info = WorldSystem.Instance.GetNpcInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);
                                if (info != null && info.m_monsterNode != null)
                                {
                                    if (info.m_monsterNode.ID == taskNode.TargetNPC1 || info.m_monsterNode.ID == taskNode.TargetNPC2)
                                    {
                                        isAutoAttackBaoTuCopy = true;
                                    }
                                }
                            }

                            if (!isAutoAttackBaoTuCopy)
                            {
                                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                            }
                        }
                        break;
                    // In a drama copy, a task whose target map differs from the current map exits
                    // the copy, unless its Isimage value is 1. Otherwise the action depends on the
                    // task state: Doing, Complete or the raw value 0.
                    case SceneUIClasses.DramaCopy:
                        // 如果是剧情任务，那么判断当前地图是否是任务地图
                        if (taskNode.Isimage != 1 && TaskManager.GetTargetMapCode(TaskManager.GetTargetID(taskNode), taskNode) != GameGlobal.Data.roleData.MapCode)
                        {
                            LogicEvnetSystem.Publish(LogicEventName.EVE_FuBenExit, LogicEventName.GROUP_UI);
                            return;
                        }

                        // While the task is Doing, two cases differ. After the copy has started
                        // (fubenStartTime > 0), talk tasks path and others just auto-fight. Before
                        // that, talk, pick-item and transfer tasks path, and change-map tasks need
                        // TaskManager to confirm pathing first.
                        if (TaskManager.GetTaskState(taskNode) == TaskState.Doing)
                        {
                            if (FubenSystemUIView.fubenStartTime > 0)
                            {
                                // 等待过场动画
                                if (TaskManager.IsTalkTask(taskNode.TargetType1))
                                {
                                    TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                }
                                else
                                {
                                    if (!GameGlobal.IsAutoFighting())
                                    {
                                        // 当前地图玩家自动战斗
                                        WorldSystem.Instance.StartAutoFight();
                                    }
                                }
                            }
                            else
                            {
                                if (TaskManager.IsTalkTask(taskNode.TargetType1))
                                {
                                    TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                }
                                else if (taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_PICKITEM || taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_TRANSMITDG)
                                {
                                    TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                }
                                else if (taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_CHANGEMAP)
                                {
                                    // Change-map tasks go on only when TaskManager reports that
                                    // auto-pathing is allowed for this task.
                                    if (!TaskManager.shared.IsTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID))
                                    {
                                        return;
                                    }
                                    // Auto fight is turned off before pathing so it does not pull
                                    // the player away on the way.
                                    GlobalMethod.StartAutoFight(false);

                                    TaskManager.TaskInfo taskInfo = TaskManager.shared.GetTargetTaskInfo(taskNode);
                                    TaskManager.AutoFindRoad(taskInfo);
                                }
                            }
                        }
                        else if (TaskManager.GetTaskState(taskNode) == TaskState.Complete)
                        {
                            // For a completed task, the destination NPC's map decides the action.
                            // If it is the current map, the player paths to the NPC, unless
                            // HenrenRoadPoint has started a detour. Otherwise the leave script
                            // runs and the instance UI is hidden.
                            int targetMapCode = DataTableManager.Get<ConfigNPCs>().GetNPCMapCode(taskNode.DestNPC);
                            if (targetMapCode == GameGlobal.Data.roleData.MapCode)
                            {
                                if (!HenrenRoadPoint())
                                    return;

                                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                            }
                            else
                            {
                                GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                                LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, false, 0, false);
                            }

                        }
                        else if (TaskManager.GetTaskState(taskNode) == 0)
                        {
                            ///寻路路线 ：接取下一步任务
                            // 副本中触发过场对话时，不寻路
                            if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList == null || GameGlobal.Data.roleData.TaskDataList.Count == 0)
                            { 
                                // Reached only when the role has no task data at all. Then talk,
                                // pick-item and transfer tasks still path; other target types do
                                // nothing.
                                if (TaskManager.IsTalkTask(taskNode.TargetType1) )
                                {
                                    TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                }

                                else if (taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_PICKITEM
                                    || taskNode.TargetType1 ==(int)ExtActionTypes.EXTACTION_TRANSMITDG)
                                {
                                    TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                }
                            }
                        }
                        break;

                    // 跨服
                    case SceneUIClasses.WorldBossMini:
                        // Cross-server world boss handling, which branches on the target map. A
                        // different world-boss map starts a 10-second countdown, then requests
                        // that map. The current world-boss map starts pathing, plus robot commands
                        // chosen by TargetType1. A non-world-boss target starts a 10-second
                        // countdown, then runs the leave script.
                        int targetID = TaskManager.GetTargetID(taskNode);
                        int mapID = TaskManager.GetTargetMapCode(targetID, taskNode);

                        //找邢远桥
                        if (mapID != GameGlobal.Data.roleData.MapCode && GameGlobal.GetMapSceneUIClass(mapID) == SceneUIClasses.WorldBossMini)
                        {
                            HintMsgView.Countdown(10, (s0, e0) => {
                                GameNetworkManager.RequestGotoWBMap();
                            }, true);

                        }
                        //如果已经到达跨服，第一步是进入战场
                        else if (GameGlobal.GetMapSceneUIClass(mapID) == SceneUIClasses.WorldBossMini)
                        {
                            //0是跨服，　1是本服  
                            if (taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_PICKITEM)
                            {
                                // Each target type sends its own robot command arguments after
                                // pathing starts; the values are passed to the server as they are.
                                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                GameNetworkManager.RequestRobotChangeCMD(0, 2);
                            }
                            else if (taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_WB_WATCH_BOSSDEAD)
                            {
                                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                GameNetworkManager.RequestRobotChangeCMD(1, 3);
                                GameNetworkManager.RequestRobotChangeCMD(0, 1);
                            }
                            //打bos
                            else
                            {
                                TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                                GameNetworkManager.RequestRobotChangeCMD(0, 1);
                            }
                        }
                        //回归本服
                        else if (GameGlobal.GetMapSceneUIClass(mapID) != SceneUIClasses.WorldBossMini)
                        {
                            HintMsgView.Countdown(10, (s0, e0) => {
                                GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                            }, true);
                        }
                        else
                        {
                            TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                        }

                        break;
                    case SceneUIClasses.YiTiaoLong:
                        // No dialog is shown when the task's first target type is 31 and
                        // FallPercent1 holds exactly one value equal to the YTL class while YTL
                        // data exists.
                        if (taskNode.TargetType1 == 31 && taskNode.FallPercent1 != null && taskNode.FallPercent1.Length == 1
                             && taskNode.FallPercent1[0] == (int)TaskClasses.YTLTask && TaskManager.ytlTaskData != null)
                        {
                            break;
                        }

                        // Button labels are listed in this order: cancel, then confirm. The
                        // callback below logs on 1 and leaves on 2.
                        string[] strArray = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), strArray,
                                                        delegate(int i)
                                                        {
                                                            switch (i)
                                                            {
                                                                case 1:
                                                                    NKDebugTool.Log("取消");
                                                                    break;
                                                                case 2:
                                                                    GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                                                                    LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, false, 0, false);
                                                                    break;
                                                            }
                                                        },
                                                        "fuben");
                        break;

                    // The arena blocks map transfer, so the click only shows a hint.
                    case SceneUIClasses.JingJiChang: // 竞技场
                        HintMsgView.Hint(GameGlobal.GetLang("职业挑战不允许地图传送"));
                        break;

                    default:
                        // Same leave confirmation as the YiTiaoLong case, used for all remaining
                        // instance classes.
                        string[] strArray1 = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
                        HintMsgView.ShowMessageBox(GameGlobal.GetLang("提示"), GameGlobal.GetLang("即将离开副本，是否继续"), strArray1,
                                                        delegate(int i)
                                                        {
                                                            switch (i)
                                                            {
                                                                case 1:
                                                                    NKDebugTool.Log("取消");
                                                                    break;
                                                                case 2:
                                                                    GameNetworkManager.SpriteRunNPCScript(1000000, 1);
                                                                    LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, false, 0, false);
                                                                    break;
                                                            }
                                                        },
                                                        "fuben");
                        break;
                }
            }
        }
        else if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.DramaCopy && FubenSystemUIView.isFubenFinish == true)
        {
            // Once a drama copy is finished, a click leaves it and hides the instance UI instead
            // of routing.
            GameNetworkManager.SpriteRunNPCScript(1000000, 1);
            LogicEvnetSystem.Publish(LogicEventName.EVE_DisplayFuBenUI, LogicEventName.GROUP_UI, false, 0, false);
        }
        //不在剧情副本就开始寻路
        else
        {
            // Compares the unlocalized type name with the main-line label. A level-gated main task
            // shows a hint and opens the activity schedule, but routing still continues below.
            if (TaskManager.GetTaskTypeNameByTaskClass(taskNode.TaskClass) == "[主线]" 
			    && TaskManager.GetTaskState(taskNode) == TaskState.InsufficientConditions)
            {
                // 等级不够，则开启活动
                HintMsgView.Hint(GameGlobal.GetLang("您的等级不足，建议组队参加一条龙快速提升等级"));
                UISystem.Push(new ActivityScheduleContext(2));
            }

            // 找到寻路ID的任务ID和对应地图ID
            int targetTaskID = TaskManager.GetTargetID(taskNode); // 目标任务ID
            // The target task id and its map drive the rest of the branch. Complete and Doing
            // tasks whose target map is a drama copy go to the copy entry.
            int mapCode = TaskManager.GetTargetMapCode(targetTaskID, taskNode);// 目标任务ID对应的地图

            // 跨服任务的判定，先判完成，完成后再判可接（忘了没写完成的可接判定）
            if (TaskManager.GetTaskState(taskNode) == TaskState.Complete && GameGlobal.GetMapSceneUIClass(mapCode) == SceneUIClasses.DramaCopy)
            {
                // 第一步传送到跨服的第一步
                if (taskNode.PelroVoInitMapPos != "0" && !string.IsNullOrEmpty(taskNode.PelroVoInitMapPos))
                {
                    // Only the first comma-separated field is used, and it is read as a map id.
                    // For example, "305,12,40" gives 305. A value of "0" or an empty value skips
                    // entry entirely.
                    string[] tempStr = taskNode.PelroVoInitMapPos.Split(',');
                    int mapid = int.Parse(tempStr[0]);
                    // 第一步是不在该副本地图的
                    if (mapid != GameGlobal.Data.roleData.MapCode)
                    {
                        // Not yet on the copy's starting map: change to it. Already there: ask the
                        // server to enter the task's copy.
                        ChangeMapMgr.Share.ChangeMapNormal(mapid);
                    }
                    else
                    {
                        GameNetworkManager.Request_EnterTaskFuben(taskNode.ID, targetTaskID);
                    }
                }
            }
            else if (TaskManager.GetTaskState(taskNode) == TaskState.Doing && GameGlobal.GetMapSceneUIClass(mapCode) == SceneUIClasses.DramaCopy)
            {


                // Same entry rule as the Complete case, applied to Doing tasks whose target is a
                // drama copy.
                if (taskNode.PelroVoInitMapPos != "0" && !string.IsNullOrEmpty(taskNode.PelroVoInitMapPos))
                {
                    string[] tempStr = taskNode.PelroVoInitMapPos.Split(',');
                    int mapid = int.Parse(tempStr[0]);
                    // 第一步是不在该副本地图的
                    if (mapid != GameGlobal.Data.roleData.MapCode)
                    {
                        ChangeMapMgr.Share.ChangeMapNormal(mapid);
                    }
                    else
                    {
                        GameNetworkManager.Request_EnterTaskFuben(taskNode.ID, targetTaskID);
                    }
                }
            }
            else
            {
                //如果找到下一步要做的事情为进入剧情副本
                if (GameGlobal.GetMapSceneUIClass(mapCode) == SceneUIClasses.DramaCopy)
                {
                    // For other states, drama-copy entry is attempted only when the role has no
                    // task data at all. It always returns after playing the sound.
                    if (GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.TaskDataList == null || GameGlobal.Data.roleData.TaskDataList.Count == 0)
                    {
                        if (taskNode.PelroVoInitMapPos != "0" && !string.IsNullOrEmpty(taskNode.PelroVoInitMapPos))
                        {
                            string[] tempStr = taskNode.PelroVoInitMapPos.Split(',');
                            int mapid = int.Parse(tempStr[0]);
                            // 第一步是不在该副本地图的
                            if (mapid != GameGlobal.Data.roleData.MapCode)
                            {
                                ChangeMapMgr.Share.ChangeMapNormal(mapid);
                            }
                            else
                            {
                                GameNetworkManager.Request_EnterTaskFuben(taskNode.ID, targetTaskID);
                            }
                        }
                        GlobalMethod.PlayUISound("ui_15", "ui");
                        return;
                    }
                }

                // 如果找到下一步要做的事情是进跨服
                if (GameGlobal.GetMapSceneUIClass(mapCode) == SceneUIClasses.WorldBossMini && mapCode != GameGlobal.Data.roleData.MapCode)
                {
                    // Reached when the target is a world-boss map other than the current one.
                    Debug.Log("taskNode.ID" + taskNode.ID);
                    // 由于进入跨服是采用接任务的方式，这里需要将自动战斗关闭，否则会触发这个小点的NPC对话
                    GlobalMethod.StartAutoFight(false);
                    // The route is built to the task's SpecialNPC1 with an NPC-dialog action, so
                    // reaching that NPC opens the dialog that leads across.
                    TaskManager.TaskInfo taskInfo = TaskManager.GetAutoFindNPCInfo(taskNode.SpecialNPC1, ExtActionTypes.EXTACTION_NPCDLG);
                    // Selecting the task before AutoFindRoad lets the pathing logic know which
                    // task the route belongs to.
                    GameGlobal.Data.selectTargetTask = taskNode;
                    TaskManager.AutoFindRoad(taskInfo);
                }
                // 传送逻辑（这里判断“这个传送点是记录在任务表中？且现在已经可以传送了？” 且 “现在在本服”，如果都满足就传送，不满足寻路过去传送
                else if (TaskManager.shared.transerTaskId == taskNode.ID && !TaskManager.IsEqualMap(TaskManager.shared.transerMapId, -1)
                    && !TaskManager.IsEqualMap(mapCode, -1))  // 传送逻辑
                {
                    // A transfer recorded for this task, with both map ids valid, is used only
                    // when TaskManager allows auto-pathing for it. Otherwise the click ends with
                    // just the sound.
                    if (!TaskManager.shared.IsTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID))
                    {
                        GlobalMethod.PlayUISound("ui_15", "ui");
                        return;
                    }

                    TaskManager.SetTaskInfo(taskNode);  //< 需要主动设置一下对应的selecttargettask，不然是nil_crash
                    // Marks pathing as in progress so it continues after the map change completes.
                    GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding = true;
                    ChangeMapMgr.Share.ChangeMapNormal(TaskManager.shared.transerMapId);  // 传送到对应点
                }
                else
                {
                    // While the gather animation plays, a click on a task whose action is
                    // gathering is ignored, so the gather is not interrupted.
                    if (WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsCaiJi)
                    {
                        var action = TaskManager.GetTargetActionType(taskNode);
                        if (action == ExtActionTypes.EXTACTION_CAIJI)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // While fighting, a click on a kill task is ignored when the locked
                        // target's monster id is the task's TargetNPC1. Fighting any other target
                        // lets routing restart.
                        if (GameGlobal.Data.AutoFightData.Fighting || GameGlobal.Data.AutoFightData.IsAutoAttack)
                        {
                            var action = TaskManager.GetTargetActionType(taskNode);
                            if (action == ExtActionTypes.EXTACTION_KILLMONSTER)
                            {
                                NpcInfo info = WorldSystem.Instance.GetNpcInfo(WorldSystem.Instance.PlayerSelf.lockTargetID);
                                if (info != null && info.m_monsterNode != null)
                                {
                                    if (info.m_monsterNode.ID == taskNode.TargetNPC1)
                                    {
                                        // 目标怪物是我注视的，则不重新开启目标战斗
                                        GlobalMethod.PlayUISound("ui_15", "ui");
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When the progress bar type is 0 or the camera is zoomed in, a click
                            // on the task already being auto-pathed is ignored.
                            if (MainUI_ProgressBar.currentBarType == 0 || NKFxproMgr.Instance.GetZoomState(GameGlobal.MainCamera.gameObject) == NKCameraZoom.zoomState.zoomOn)
                            {
                                if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding || GameGlobalData.AutoFindRoadSetting.SyncRoadAutoFinding)
                                {
                                    // 玩家正在自动寻路中，且任务相同，则不重新开启自动寻路
                                    if (TaskManager.taskInfo != null && TaskManager.taskInfo.taskId == taskNode.ID)
                                    {
                                        return;
                                    }
                                }
                            }

                            if (MainUI_ProgressBar.currentBarType == 0)
                            {
                                // A running bar task must stop before new routing. If
                                // TryStopBarTask refuses, the click does nothing.
                                if (!MainGame.currentMainGame.ProgressBar.TryStopBarTask())
                                {
                                    return;
                                }
                            }
                        }
                    }



                    // Already pathing to this same task and moving: resume the current route
                    // instead of computing a new one.
                    if (GameGlobalData.AutoFindRoadSetting.IsAutoFinding && WorldSystem.Instance.PlayerSelf != null
                        && WorldSystem.Instance.PlayerSelf.MovementStateInfo != null
                        && WorldSystem.Instance.PlayerSelf.MovementStateInfo.IsMoving
                        && GameGlobal.Data.selectTargetTask != null && taskId == GameGlobal.Data.selectTargetTask.ID)
                    {
                        TaskManager.AutoFindRoad();
                    }
                    else
                    {
                        // When HenrenRoadPoint returns false, it has already started a detour
                        // route, so normal routing is skipped.
                        if (!HenrenRoadPoint())
                            return;
                        // A task whose first target type is 31 and that points at the YTL class is
                        // redirected. It routes to the first YTL task found in the role's task
                        // list, and returns after selecting it. If none is found, it falls through
                        // to normal pathing for this task.
                        if (taskNode.TargetType1 == 31 && taskNode.FallPercent1 != null && taskNode.FallPercent1.Length == 1
                            && taskNode.FallPercent1[0] == (int)TaskClasses.YTLTask && TaskManager.ytlTaskData != null &&
                            GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.TaskDataList != null)
                        {
                            for (int i = 0; i < GameGlobal.Data.roleData.TaskDataList.Count; i++)
                            {
                                TaskNode t = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(GameGlobal.Data.roleData.TaskDataList[i].DoingTaskID);
                                if (t != null && t.TaskClass == (int)TaskClasses.YTLTask)
                                {
                                    GameGlobal.Data.selectTargetTask = t;
                                    TaskManager.shared.StartTaskAutoFindRoad(TaskClasses.YTLTask);
                                    return;
                                }
                            }
                        }

                        // Default route for this task.
                        TaskManager.shared.StartTaskAutoFindRoad((TaskClasses)taskNode.TaskClass, taskNode.ID);
                    }
                }
            }
        }
        // Only paths that fall through reach this; most early returns above skip the sound.
        GlobalMethod.PlayUISound("ui_15", "ui");
    }

    /// <summary>
    /// 变身后仙灵做特殊处理．
    /// </summary>
    bool HenrenRoadPoint()
    {
        // Only a role with Transfiguration ID 6 takes the detour path. The HenrenAgentPath
        // parameter lists configured positions separated by "|". The method keeps the nearest one
        // lying ahead of the player toward a fixed destination. When that point is not the last
        // entry and GetTargetDistance reports false, it starts a ContinueMainTask route there and
        // returns false. Every other case returns true so the caller routes normally.
        if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.Transfiguration != null && GameGlobal.Data.roleData.Transfiguration.ID == 6)
        {
            string strHenrenAgentPath = GameGlobal.GetSystemParamByName("HenrenAgentPath");
            string[] strArray = strHenrenAgentPath.Split('|');
            // Starting at float.MaxValue makes the first point ahead of the player always win the
            // first comparison.
            float targetMinDis = float.MaxValue;
            // If no listed point lies ahead, this task target stays the chosen position, and
            // useTargetPos stays true.
            Vector3 targetWPos = GlobalMethod.ConfigPos2WorldPos(taskNode.TargetPos1);
            Vector3 destWPos = new Vector3(55.89f, 29.3f);

            Vector3 mylookpos = WorldSystem.Instance.PlayerSelf.GameObj.transform.position;
            // Subtracting up times y sets the height to 0, so distances and directions are
            // measured from the player's ground-level position.
            Vector3 myLookPos = mylookpos - Vector3.up * mylookpos.y;
            Vector3 RoleToDestPos = destWPos - myLookPos;

            bool useTargetPos = true;

            for (int i = 0; i < strArray.Length; ++i)
            {
                Vector3 tempWPos = GlobalMethod.ConfigPos2WorldPos(strArray[i]);
                float tempDis = Vector3.Distance(tempWPos, myLookPos);
                Vector3 tempRoleToTempPos = tempWPos - myLookPos;
                // A positive dot product keeps only points on the same side as the destination.
                // Points behind the player are never chosen.
                float fdot = Vector3.Dot(RoleToDestPos, tempRoleToTempPos);
                if (tempDis < targetMinDis && fdot > 0)
                {
                    targetMinDis = tempDis;
                    targetWPos = tempWPos;

                    // Once a non-final point wins, useTargetPos stays false even if the last point
                    // wins later. For points A, B and C where B wins and then C wins, the route
                    // goes to C with the detour still active.
                    if (i < strArray.Length - 1)
                    {
                        useTargetPos = false;
                    }
                }
            }

            // The detour runs only when GetTargetDistance returns false for the chosen point.
            if (GlobalMethod.GetTargetDistance(targetWPos) == false && !useTargetPos)
            {
                TaskManager.TaskInfo T = new TaskManager.TaskInfo();
                T.mapCode = GameGlobal.Data.roleData.MapCode;
                T.actionType = ExtActionTypes.EXTACTION_ContinueMainTask;
                T.point = targetWPos;
                GameGlobal.Data.selectTargetTask = taskNode;
                GameGlobal.Data.isSelfControlAutoFight = true;
                TaskManager.AutoFindRoad(T, 100);

                // Pushing the record time 2 s ahead extends the click lockout to about 2.5 s,
                // since Update clears it only after record time plus 0.5 s.
                clickRecordTime = Time.time + 2.0f;

                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Build the colored suffix that follows the task title. Counters appear as "(current/max)",
    /// and results as "(失败)" or "(完成)". Side and call-soul tasks add nothing by class. Unknown
    /// classes log an error and return an empty string, unless the task is complete. The local
    /// taskData and taskNode hide the fields of the same name.
    /// </summary>
    private string getTaskRoundInfo(TaskClasses taskClass, int taskID = 0)
    {
        string info = string.Empty;
        // Looked up again by class and id rather than taken from the fields, because callers pass
        // the class and id explicitly.
        TaskData taskData = TaskManager.GetTaskData(taskClass, taskID);
        TaskNode taskNode = TaskManager.GetTaskNode(taskClass, taskID);
        int currentCount = 0;   // 当前
        int maxCount = 0;       // 最大次数
        // Defaults to Doing, so a class and id with no node never get the completion suffix below.
        TaskState state = TaskState.Doing;
        if (taskNode != null)
            state = TaskManager.GetTaskState(taskNode);
        switch (taskClass)
        {
            case TaskClasses.SideTask:
                break;
            case TaskClasses.SecretSociety: //密令
                DailyTaskData data_mi = TaskManager.GetDailyTaskData(taskClass);
                if (data_mi != null)
                {
                    currentCount = data_mi.RecNum;
                    maxCount = data_mi.MaxNum;

                }
                // Shows the next round. RecNum 2 and MaxNum 10 give "(3/10)". Without daily data
                // it shows "(1/0)".
                info = string.Format("({0}/{1})", currentCount + 1, maxCount);
                info = GlobalMethod.ChangeStrColor(info, "FFF43DFF");
                break;
            // Falls back to the per-day count in Settings.xml when there is no daily data. A count
            // of 5 gives "(1/5)".
            case TaskClasses.BaoTuTask: // 宝图
                DailyTaskData data_bao = TaskManager.GetDailyTaskData(taskClass);
                if (data_bao != null)
                {
                    currentCount = data_bao.RecNum + 1;
                    maxCount = data_bao.MaxNum;
                    info = string.Format("({0}/{1})", currentCount, maxCount);

                    info = GlobalMethod.ChangeStrColor(info, "FFF43DFF");
                }
                else
                {
                    XElement root = GameGlobal.GetGameResXml("Config/Settings.xml");  // 加载指定路径文件, 路径必须从Config开始
                    root = GameGlobal.GetXElement(root, "TreasurePictureTaskCountPerDay"); // 获取指定节点
                    int treasureCount = GameGlobal.GetXElementAttributeInt(root, "Value"); // 获取节点下的 Key = name 值

                    info = string.Format("({0}/{1})", 1, treasureCount);

                    info = GlobalMethod.ChangeStrColor(info, "FFF43DFF");
                }
                break;
            // A negative TaskOver marks failure. Otherwise "(完成)" appears once DoingTaskVal1
            // reaches TargetNum1. This case reads taskData without a null check.
            case TaskClasses.FreightTask:       //物资押送
                currentCount = taskData.DoingTaskVal1;
                maxCount = taskNode.TargetNum1;
                if (taskData.TaskOver < 0)
                {
                    info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(失败)"), "f73636");
                }
                else if (currentCount >= maxCount)
                {
                    info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(完成)"), "4ee65f");
                }
                break;
            case TaskClasses.FightDragon:       //魔龙来袭
                currentCount = taskData.DoingTaskVal1;
                maxCount = taskNode.TargetNum1;
                if (taskData.TaskOver < 0)
                {
                    info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(失败)"), "f73636");
                }
                else
                {
                    // A nonzero first target type needs only the first counter. A zero one needs
                    // both counters to reach their targets. For example, 3/3 and 1/2 is not yet
                    // complete.
                    if (taskNode.TargetType1 != 0)
                    {
                        if (currentCount >= maxCount)
                        {
                            info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(完成)"), "4ee65f");
                        }
                    }
                    else
                    {
                        if (currentCount >= maxCount && taskData.DoingTaskVal2 >= taskNode.TargetNum2)
                        {
                            info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(完成)"), "4ee65f");
                        }
                    }
                }


                break;

            case TaskClasses.YTLTask:
                if (TaskManager.ytlTaskData != null)
                {
                    // The stage index is zero-based, so index 0 of 4 stages shows "(1/4)". Failure
                    // replaces the counter entirely.
                    currentCount = TaskManager.ytlTaskData.CurrTransTaskIndex + 1;
                    maxCount = TaskManager.ytlTaskData.TransTask.Count;
                }

                info = string.Format("({0}/{1})", currentCount, maxCount);
                info = GlobalMethod.ChangeStrColor(info, "FFF43DFF");
                if (TaskManager.ytlFail)
                {
                    info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(失败)"), "f73636");
                }
                break;

            case TaskClasses.TeacherTask:
				if(TaskManager.teacherTaskInfo != null){
					// Failure is checked only when teacher task info exists; without it, the
					// suffix stays empty.
					if (taskData.TaskOver < 0) {
						info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(失败)"), "f73636");	
					}
					else {
						currentCount = TaskManager.teacherTaskInfo.curCount;
						maxCount = TaskManager.teacherTaskInfo.maxCount;

						info = string.Format("({0}/{1})", currentCount, maxCount);
						info = GlobalMethod.ChangeStrColor(info, "FFF43DFF");				                        
					}
				}
               break;

            // Always reports completion for this class.
            case TaskClasses.TeacherCompleteTask:
                info = GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(完成)"), "4ee65f");
                break;

            case TaskClasses.CallSoul:
                break;
            default:
                NKDebugTool.LogErrorFormat("未知类型: {0}", taskClass);
                break;
        }


        // 如果是已经完成的任务，且不包含“完成”字样的
        if (state == TaskState.Complete)
        {
            // The completion mark is added only once, even if a case above already added it.
            if (!info.Contains(GameGlobal.GetLang("(完成)")))
            {
                info += GlobalMethod.ChangeStrColor(GameGlobal.GetLang("(完成)"), "4ee65f");
            }

            // 刷新已接任务列表（因为后端任务状态是异步刷新的，而任务顺序是异步收到新的包）
            TaskManager.shared.RefreshAllTaskState();
        }


        // An empty string means no suffix, and Refresh still localizes it as part of the title.
        return info;
    }

    /// <summary>
    /// Start the one-second countdown ticker when task data exists and TaskOver &gt;= 0, unless one
    /// is already running. Otherwise stop and drop any existing ticker. The null check keeps
    /// repeated Refresh calls from stacking tickers.
    /// </summary>
    private void asyncChangeDesc()
	{
        if ((this.taskData != null) && (this.taskData.TaskOver >= 0))
		{
            if (this.timer == null)
            {
                this.timer = new NKTimer("FreightTaskUI");
                this.timer.Interval = TimeSpan.FromSeconds(1);
                this.timer.Tick = refreshTaskLeftTimer;
                this.timer.Start();

            }
        }
        else
        {
            if (this.timer != null)
            {
                this.timer.Stop();
                this.timer = null;
            }
        }
	}

    /// <summary>
    /// Ticker callback, also called directly by Refresh. It computes the remaining time in
    /// milliseconds, converts it to whole seconds, and formats it as m:ss or h:mm:ss. The result is
    /// appended to the cached description in green. It returns early when there is no data or the
    /// YTL task has failed.
    /// </summary>
    private void refreshTaskLeftTimer(object sender, EventArgs args)
    {
        if (this.taskData == null || (TaskManager.ytlFail && taskNode.TaskClass == (int)TaskClasses.YTLTask))
            return;

        long tempSecond = 0;
        // For side tasks with the DOTASK target, an end time that is not set yet falls back to the
        // first FallPercent1 value, read as seconds.
        if (taskNode.TaskClass == (int)TaskClasses.SideTask && taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_DOTASK)    // 需要显示任务倒计时文字的个性化修改到这里(> _ <)
        {
            // 物资押送第一次是没有时间的，计时器开启后再赋值，导致此处无法获取
            if (taskData.TaskOverTime <= 0)
            {
                tempSecond = taskNode.FallPercent1[0];
            }
            else
            {
                // The end time and the corrected local tick are in milliseconds. Integer division
                // drops the fraction, so 61,999 ms shows as 61 s.
                tempSecond = (taskData.TaskOverTime - TimeManager.GetCorrectLocalTimeTick()) / 1000;
            }
        }
        else
        {
            tempSecond = (taskData.TaskOverTime - TimeManager.GetCorrectLocalTimeTick()) / 1000;
        }
        // For example, 3725 s gives hour 1, minute (3725 - 3600) / 60 = 2 and second 125 % 60 = 5,
        // so the text is "1:02:05". 125 s gives "02:05".
        int hour = (int)(tempSecond / 3600);
        int minute = (int)((tempSecond - hour * 3600) / 60);
        int taskLeftSecond = (int)((tempSecond - hour * 3600) % 60);

        string minuteString = "";
        // Minutes and seconds are padded to two digits. Hours are not padded.
        if (minute >= 10)
        {
            minuteString = minute.ToString();
        }
        else
        {
            minuteString = string.Format("0{0}", minute);
        }

        string secondString = "";
        if (taskLeftSecond >= 10)
        {
            secondString = taskLeftSecond.ToString();
        }
        else
        {
            secondString = string.Format("0{0}", taskLeftSecond);
        }

        string timerStr = hour <= 0 ? string.Format("{0}:{1}", minuteString, secondString) : string.Format("{0}:{1}:{2}", hour, minuteString, secondString);
        // The localized pattern wraps the time, and the color tag is added after localization.
        timerStr = string.Format(GameGlobal.GetLang("剩余{0}"), timerStr);
        timerStr = GlobalMethod.ChangeStrColor(timerStr, "00ff00");

        if (this.txtDesc != null)
        {
            if ((taskNode.TaskClass == (int)TaskClasses.SideTask && taskNode.TargetType1 == (int)ExtActionTypes.EXTACTION_DOTASK)
                || this.taskNode.TaskClass == (int)TaskClasses.CollectTask)
            {
                // Collect tasks that reached their target count hide the countdown even if time
                // remains.
                bool isShowCountDown = true;

                // 如果是采集任务达到最大值（考虑到异步刷新问题，这里的状态显示右两个包决定的，故不能通过状态判定）
                if (taskNode.TaskClass == (int)TaskClasses.CollectTask
                    && this.taskData != null
                    && this.taskData.DoingTaskVal1 >= this.taskNode.TargetNum1)
                {
                    isShowCountDown = false;
                }

                // When the remaining time is 0 or below, only the description shows.
                this.txtDesc.text = ((tempSecond > 0) && isShowCountDown) ? this.taskDesc + "\r\n" + timerStr : this.taskDesc;
            }
            else
            {
                // Other classes show the time only while the ticker exists. After it is stopped,
                // or before it is created, only the description shows.
                this.txtDesc.text = (tempSecond > 0 && timer != null) ? this.taskDesc + "\r\n" + timerStr : this.taskDesc;
            }
        }
        // Reset on every tick because the text was rewritten; Korean again uses the smaller size.
        txtDesc.fontSize = 18;
        if (GameGlobal.currentLanguage == "Korean")
        {
            txtDesc.fontSize = 14;
            txtTitle.fontSize = 14;
        }
    }
    /// <summary>
    /// Disabling the cell restarts the idle count, so the hint does not flash the moment it becomes
    /// visible again.
    /// </summary>
    private void OnDisable()
    {
        curCoolTime = 0;
    }
    void Update()
    {
        // 防止连续点击的cd时间已到，重置状态位
        if (clickRecordTime + clickCdTime < Time.time)
        {
            // Releases the click lockout. A click at t = 10.0 is unlocked on the first frame after
            // t = 10.5.
            clicked = false;
        }

        // Checked about every 15 seconds, since the record time is refreshed whether or not
        // anything fires. The YTL auto-start needs several conditions: a live YTL task past its
        // first stage, the main city, no map change pending, and the player being an idle leader.
        if (clickYTLRecordTime + clickYTLCdTime < Time.time)
        {   
            // 如果是任务是义条龙的话（手势提示消失的时间是5秒）
            if (taskNode.TaskClass == (int)TaskClasses.YTLTask && !TaskManager.ytlFail
                && TaskManager.ytlTaskData != null
                && TaskManager.ytlTaskData.CurrTransTaskIndex > 0
                && !GameGlobal.Data.WaitingForMapChange
                && GameGlobal.GetMapSceneUIClass() != SceneUIClasses.YiTiaoLong
                && GameGlobal.GetMapSceneUIClass() == SceneUIClasses.MainCity
                && WorldSystem.Instance.isIdleLeader())
            {
                // Needs this player to lead a team with at least three members.
                if (GameGlobal.Data.CurrentTeamData != null && GameGlobal.Data.CurrentTeamData.LeaderRoleID == GameGlobal.Data.RoleID
                    && GameGlobal.Data.CurrentTeamData.TeamRoles != null
                    && GameGlobal.Data.CurrentTeamData.TeamRoles.Count >= 3)        // 组队大于等于三才提示
                {
                    if (UISystem.GetCurrentView() == null) // 如果没有打开界面才处理
                    {
                        // With no view open, the leader acts as if the task had been clicked.
                        // Auto-entry of the copy is flagged, and every other member whose follow
                        // state is 0 is asked to follow.
                        onClickTask();
                        GameGlobalData.AutoFindRoadSetting.IsAutoEnterCopy_YTL = true;  // ＋＋＋ 是否有必要开启？
                        for (int i = 0; i < GameGlobal.Data.CurrentTeamData.TeamRoles.Count; i++)
                        {
                            if (GameGlobal.Data.CurrentTeamData.TeamRoles[i].RoleID != GameGlobal.Data.RoleID
                                && GameGlobal.Data.CurrentTeamData.TeamRoles[i].FallowState == 0)
                            {
                                TeamManager.CallMemberFollow(GameGlobal.Data.CurrentTeamData.TeamRoles[i].RoleID, 1);
                            }
                        }
                    }
                    else if (UISystem.GetCurrentView() == UIType.NPCDialogView)
                    {
                        // 义条龙需要点击对话才自动前往，这里需要统一处理（主动触发点击下一次任务的消息）
                        LogicEvnetSystem.Publish(LogicEventType.EVE_AutoStartYTL);
                    }
                }
            }

            // Refreshed even when nothing fired, so the next attempt comes 15 seconds later.
            clickYTLRecordTime = Time.time;
        }

        // Cheaper checks run every 15th frame: restarting or hiding the YTL hand, and hiding the
        // pointer guide past its level.
        if (Time.frameCount % 15 == 0)
        {

   
            // Outside YiTiaoLong, a hidden hand with no pending delay restarts the delay through
            // checkHandFade. Inside YiTiaoLong, a visible hand is hidden.
            if (taskNode.TaskClass == (int)TaskClasses.YTLTask && !TaskManager.ytlFail)
            {
                if (GameGlobal.GetMapSceneUIClass() != SceneUIClasses.YiTiaoLong 
                    && hand.gameObject.activeInHierarchy == false
                    && _handFadeTimer == null)
                {
                    checkHandFade();
                }

                // 如果进入义条龙地图，则需要手动关闭小手的显示hand
                if (GameGlobal.GetMapSceneUIClass() == SceneUIClasses.YiTiaoLong && hand.gameObject.activeInHierarchy)
                {
                    resetHandFade();
                }
            }

            // Once the level exceeds shouZhiMinLevel, the pointer guide is hidden. With the
            // default of 10, that happens from level 11.
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.Level > shouZhiMinLevel && shouZhi.activeSelf)
            {
                /// 搜之引导
                shouZhi.SetActive(false);
            }
        }

        // Idle-hint cycle for the top side task. When the player has been idle for mainTime, hand2
        // flashes for tempCoolTime and then the hand shows. After 5 s of the hand showing, hand2
        // flashes again, and the cycle repeats until the player becomes busy.
        if (this.isCanTips == true)
        {
            // No player or movement info yet: stop here, which also skips PetTip this frame.
            if (WorldSystem.Instance.PlayerSelf == null || WorldSystem.Instance.PlayerSelf.MovementStateInfo == null)
            {
                return;
            }
            //正在移动、战斗、切图、引导、对话或采集时重置计时并隐藏手势
            if (WorldSystem.Instance.PlayerSelf.MovementStateInfo.IsMoving || GameGlobal.IsAutoFighting() || GameGlobal.Data.IsChangeMap
                || UIManager.Instance.IsGuide() || IsInNpcDialog()
                || (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.View != null && WorldSystem.Instance.PlayerSelf.View.CharacterAnimationInfo.IsCaiJi))
            {

                // Being busy restarts the idle count and hides both hands, so a hint never shows
                // during movement, combat, map change, guides, NPC dialog or gathering.
                curCoolTime = 0;
                if ( hand.gameObject.activeInHierarchy)
                {
                    hand.gameObject.SetActive(false);
                }
                // hand2 is looked up on first use only and then reused.
                if (null == hand2)
                {
                    hand2 = MainUI_SideBox.shared.scrollRect.transform.parent.Find("ShouMove");
                }
                if (hand2.gameObject.activeInHierarchy)
                {
                    hand2.gameObject.SetActive(false);
                }
                return;

            }
            else
            {
                if (null == hand2)
                {
                    hand2 = MainUI_SideBox.shared.scrollRect.transform.parent.Find("ShouMove");
                }
                // Idle time accumulates only while neither hand is showing, so a visible hand
                // pauses the count.
                if (hand2.gameObject.activeInHierarchy == false && hand.gameObject.activeInHierarchy == false)
                {
                    curCoolTime += Time.deltaTime;

                    // The flash starts tempCoolTime before mainTime. With mainTime 8, that is
                    // after 7.68 s.
                    if (curCoolTime > mainTime - tempCoolTime)
                    {
                        // The scale is set before the first-guide check. During the first guide
                        // this branch returns every frame without showing anything, while the idle
                        // count keeps growing.
                        hand2.localScale = new Vector3(6, 6, 6);

                        if (UISystem.guideManager.IsInFirstGuide())
                            return;

                        hand2.gameObject.SetActive(true);
                        hand.gameObject.SetActive(false);
                        // This local timer is separate from the countdown field. Its own tick
                        // disposes it and swaps the hands back, so it runs once.
                        NKTimer timer = new NKTimer("MainTaskTip");
                        timer.Interval = TimeSpan.FromSeconds(tempCoolTime);
                        // The transforms are copied into locals so the callback can check them for
                        // null on its own.
                        var handCall = hand;
                        var hand2Call = hand2;
                        timer.Tick = (sender, args) =>
                        {
                            handShowTime = 0;
                            timer.Dispose();
                            timer = null;
                            if (null != handCall)
                                handCall.gameObject.SetActive(true);
                            if (null != hand2Call)
                                hand2Call.gameObject.SetActive(false);
                        };
                        timer.Start();
                    }

                }
                if(hand.gameObject.activeInHierarchy == true && hand2.gameObject.activeInHierarchy == false)
                {
                    handShowTime += Time.deltaTime;
                    // After the hand has shown for more than 5 s, hand2 flashes again with the
                    // same one-shot swap. handShowTime is zeroed only when the timer fires.
                    if(handShowTime > 5)
                    {
                        hand2.localScale = new Vector3(6, 6, 6);
                        hand2.gameObject.SetActive(true);
                        hand.gameObject.SetActive(false);
                        Transform callhand = hand;
                        Transform callhand2 = hand2;
                        NKTimer timer = new NKTimer("MainTaskTip2");
                        timer.Interval = TimeSpan.FromSeconds(tempCoolTime);
                        timer.Tick = (sender, args) =>
                        {
                            handShowTime = 0;
                            timer.Dispose();
                            timer = null;
                            if (null != callhand)
                                callhand.gameObject.SetActive(true);
                            if (null != callhand2)
                                callhand2.gameObject.SetActive(false);
                        };
                        timer.Start();
                    }
                }


            }

        }

        // Runs every frame unless an earlier return in the hint block skipped it.
        PetTip();
    }

    /// <summary>
    /// Time of the last pet bubble; compared with the 4 s rate in PetTip.
    /// </summary>
    float currentTime_PetTip = 0;
    float rate_PetTip = 4.0f;   //4秒一次
    int _petPubbleTaskId = 0;
    /// <summary>
    /// Lazily parsed task id for the pet bubbles, cached once it is nonzero. If the parameter is
    /// empty, it stays 0 and is looked up again on every call. An active cell has a nonzero taskId,
    /// so it then never matches.
    /// </summary>
    int petPubbleTaskId
    {
        get 
        {
            if (_petPubbleTaskId == 0)
            {
                string taskIdStr = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetBubbleYiTiaoLongID");
                if (!string.IsNullOrEmpty(taskIdStr))
                {
                    // Fetches the parameter a second time instead of reusing taskIdStr. int.Parse
                    // throws if the value is not numeric.
                    _petPubbleTaskId = int.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetBubbleYiTiaoLongID"));

                }
            }


            return _petPubbleTaskId; 
        }
    }

    private string[] _petPubbles;
    /// <summary>
    /// Bubble texts split on "|", fetched once and cached. Each entry is localized when it is
    /// shown.
    /// </summary>
    private string[] petPubbles
    {
        get
        {
            if (_petPubbles == null)
            {
                _petPubbles = DataTableManager.Get<ConfigSystemParams>().GetValueByName("PetBubbleYiTiaoLongMessage").Split('|');
            }
            return _petPubbles;
        }
    }


    /// <summary>
    /// Shows the YTL pet bubbles. This applies when this cell holds the configured task, the role
    /// has a pet, and the first counter is below 5. A new random message is published at most every
    /// 4 s and lives for 2.
    /// </summary>
    void PetTip()
    {
        // Reads roleData without a null check, so it relies on a role being present while the cell
        // runs.
        if (taskId == petPubbleTaskId && GameGlobal.Data.roleData.PetDbID > 0 && petPubbles != null && taskData != null && taskData.DoingTaskVal1 < 5)
        {
            if (currentTime_PetTip + rate_PetTip < Time.time)
            {
                currentTime_PetTip = Time.time;
                // Random.Range with int arguments excludes the upper bound, so the index is always
                // within the array.
                PetBubbleData bubbleData = new PetBubbleData()
                {
                    PetID = WorldSystem.Instance.PetSelfID,
                    StartTime = TimeManager.GetCorrectLocalTimeTick(),
                    SurvivalTime = 2,
                    m_BubbleText = GameGlobal.GetLang(petPubbles[UnityEngine.Random.Range(0, petPubbles.Length)]),
                };

                LogicEvnetSystem.Publish(LogicEventName.EVE_PetBubbleCreate, LogicEventName.GROUP_UI, bubbleData);
            }
        }
    }


    void OnDestroy()
    {
        // Disposes any pending YTL delay so its callback no longer shows the hand.
        resetHandFade();
    }

    /// <summary>
    /// True only for the cell at the top of the task list. When the first child of Content is a
    /// section header, the top task is at sibling index 1; otherwise it is at 0. For example, with
    /// Content holding [Section, cellA, cellB], only cellA qualifies.
    /// </summary>
    bool CanPlayTip()
    {
        Transform trans = MainUI_SideBox.shared.mask.transform.Find("Content");  // 长度为2的时候
        int index = transform.GetSiblingIndex(); // 主线的index目前取0
        // Content must have at least one child here; GetChild(0) on an empty Content throws.
        if (trans.GetChild(0).name.Contains("Section"))
        {
            if (index == 1)
            {
                return true;
            }
        }
        else
        {
            if (index == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Used by the idle-hint cycle to treat an open NPC dialog as a busy state.
    /// </summary>
    private bool IsInNpcDialog()  //是否已经开启
    {
        return UISystem.IsUIOpen(UIType.NPCDialogView);
    }

}
