/*
 * Shows a progress entry for the current main task's section at the top of the task list, and
 * briefly shows a section background. RefreshSectionBox and TryBeginSection first resolve the main
 * task, or a placeholder built from NextMainTaskNode, into a TaskSectionNode. A progress cell is
 * then spawned from the pool, and Update eases its slider toward the new fraction. When the task
 * begins its section, TryBeginSection queues the TaskSectionView popup, which opens with a
 * TaskSectionContent carrying the node. The static TaskSectionBgSetting turns MainGame's SectionBg
 * on and starts a two-second-interval timer whose end callback hides it.
 */
#region
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common;
using TeldeRia.Common.EvnetSystem;
using MimeRio.ObjectPool;
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Util;
#endregion

public class TaskSectionBgSetting
{
    /// <summary>
    /// False when SectionBg is absent. Otherwise it uses activeInHierarchy, so a background under
    /// an inactive parent counts as hidden.
    /// </summary>
    public bool IsEnable
    {
        get
        {
            if (MainGame.currentMainGame.SectionBg)
                return MainGame.currentMainGame.SectionBg.gameObject.activeInHierarchy;
            else
                return false;
        }
    }
    /// <summary>
    /// Enabling always starts a new hide timer, even when SectionBg is missing; disabling stops and
    /// clears the current timer.
    /// </summary>
    public void SetSectionBgEnable(bool isAlive)
    {
        if (MainGame.currentMainGame.SectionBg)
        {
            MainGame.currentMainGame.SectionBg.gameObject.SetActive(isAlive);
        }
        if (isAlive)
        {
            _delayHideSectionBg();
        }
        else
        {
            _killDelayHide();
        }
    }
    /// <summary>
    /// The background is shown only when the role has tasks and no newPlayerGuide entries, and the
    /// held main task is the BeginTaskID of its section.
    /// </summary>
    public void CheckShow()
    {
        if (GameGlobal.IsRoleExist())
        {
            if (null != GameGlobal.Data.roleData.TaskDataList && null != GameGlobal.Data.roleData.TaskDataList && GameGlobal.Data.roleData.TaskDataList.Count > 0)
            {
                if (null == GameGlobal.Data.roleData.newPlayerGuide || GameGlobal.Data.roleData.newPlayerGuide.Count == 0)
                {
                    TaskData tmpMainTaskData = TaskManager.GetTaskData(TaskClasses.Main, 0);
                    if (null != tmpMainTaskData)
                    {
                        TaskSectionNode node = DataTableManager.Get<ConfigTaskSection>().GetNodeByTaskId(tmpMainTaskData.DoingTaskID);
                        if (null != node && node.BeginTaskID == tmpMainTaskData.DoingTaskID)
                        {
                            SetSectionBgEnable(true);
                        }
                    }
                }
            }
        }
    }


    NKTimer _delayHide;
    private float _fdelayHideInterval = 2f;
    private void _delayHideSectionBg()
    {
        _delayHide = new NKTimer("Timer_DelayHideSectionBg");
        _delayHide.Times = -1;
        _delayHide.Interval = TimeSpan.FromSeconds(_fdelayHideInterval);
        // hideComplete runs as the end callback of this timer.
        _delayHide.EndCallBack = (s, e) =>
        {
            hideComplete();
        };
        _delayHide.Start();
    }

    private void _killDelayHide()
    {
        if (null != _delayHide)
        {
            _delayHide.Stop();
            _delayHide = null;
        }
    }
    /// <summary>
    /// The timer is cleared first, so the _killDelayHide call inside SetSectionBgEnable(false)
    /// finds nothing left to stop. The background is hidden only if it is still visible.
    /// </summary>
    void hideComplete()
    {
        _killDelayHide();
        if (IsEnable)
        {
            SetSectionBgEnable(false);
        }
    }
}

public class TaskSectionContent : UIFramework.BaseContext
{
    public TaskSectionNode sectionData;
    public TaskSectionContent(TaskSectionNode sectionData)
        : base(UIType.TaskSectionView)
    {
        this.sectionData = sectionData;
    }
}

public class TaskSectionManager : MonoBehaviour
{

    public static TaskSectionManager share = null;
    static private TaskSectionBgSetting _sectionBgSetting = new TaskSectionBgSetting();
    public static TaskSectionBgSetting SectionBgSetting { get { return TaskSectionManager._sectionBgSetting; } }
    
    private Transform _boxSection;
    private Transform _taskRoot;

    private Text _txtTitle;
    private Image _txtIcon;
    private Slider _sldProgress;
    private Text _txtProgress;

    private TaskData _boxTask;
    private TaskSectionNode _boxNode;
    /// <summary>
    /// The setter only replaces the click handler; assigning null clears it, and OnClickMain then
    /// does nothing.
    /// </summary>
    private Action _clickMain; public Action ClickMain { set { _clickMain = null; _clickMain = value; } }

    private ScrollRect scrollRect;
    #region property
    /// <summary>
    /// 判断是否为时节起始任务
    /// </summary>
    private bool IsBeginRoot
    {
        // True when the resolved task is the first task of its section; false when either the task
        // or the node is missing.
        get
        {
            if (null == _boxNode || null == _boxTask)
                return false;

            return _boxNode.BeginTaskID == _boxTask.DoingTaskID;
        }
    }

    private bool IsWrong
    {
        // True when either the task or the node is missing; callers then return before touching
        // any UI.
        get
        {
            if (null == _boxNode || null == _boxTask)
                return true;
            else
                return false;
        }
    }
    #endregion
    #region by mono
    void Awake()
    {
        // Registers this instance in the static share. The child paths must exist, since the
        // results of Find are used directly.
        share = this;
        _boxSection = this.transform.Find("Component/Task/Section");
        _taskRoot = this.transform.Find("Component/Task/Scroll View/Viewport/Content");
        scrollRect = transform.Find("Component/Task/Scroll View").GetComponent<ScrollRect>();
    }

    private float _lastUpdateProcessTime = 0;
    private float _targetProcessValue = 0;
    private bool _updatingProcess = false;

    void Update()
    {
        // Eases the slider by 0.01 at most every 0.1 seconds, capped at the target. For example,
        // going from 0.20 to 0.50 takes 30 steps, about 3 seconds. The label shows the truncated
        // percent, and once the target is no longer above the value it snaps and stops.
        if (_updatingProcess)
        {
            if (_targetProcessValue > _sldProgress.value)
            {
                if (Time.time - _lastUpdateProcessTime >= 0.1f)
                {
                    float newValue = _sldProgress.value + 0.01f;
                    newValue = newValue < _targetProcessValue ? newValue : _targetProcessValue;
                    _sldProgress.value = newValue;
                    _txtProgress.text = ((int)(newValue * 100)).ToString() + "%";
                    _lastUpdateProcessTime = Time.time;
                }
            }
            else
            {
                _sldProgress.value = _targetProcessValue;
                _txtProgress.text = ((int)(_targetProcessValue * 100)).ToString() + "%";
                _updatingProcess = false;
            }
        }
    }
    #endregion
    #region public
    /// <summary>
    /// 刷新控制台显示
    /// </summary>
    public void RefreshSectionBox(TaskData mainTask, bool showProgress = true)
    {
        // SetInfo must run first, because it sets _boxTask and _boxNode, which IsWrong and SetShow
        // read.
        SetInfo(mainTask);
        if (IsWrong)
            return;
        SetShow(showProgress);
    }

    /// <summary>
    /// 尝试开始时节
    /// </summary>
    public void TryBeginSection(TaskData mainTask)
    {   
        // The background check runs whether or not the popup is queued below.
        TaskSectionManager.SectionBgSetting.CheckShow();
        SetInfo(mainTask);
        if (IsWrong)
            return;
        // The popup is queued only for a section's begin task. The queue later calls TryOpen,
        // which reads _boxNode at that time, so a SetInfo call in between changes which section
        // opens.
        if (IsBeginRoot)
        {
            UIPopupQueueManager.UIPopupQueue popView = new UIPopupQueueManager.UIPopupQueue(PopupUIType.TaskSectionView, UIPopupQueueManager.UIPopupStateEnum.None, null, TryOpen);
			UIPopupQueueManager.Instance.AddPopup(popView, true, true);
        }
    }
    #endregion
    #region private
    void TryOpen(EventArgs args)
    {
        UISystem.Push(new TaskSectionContent(_boxNode), false);
    }
    /// <summary>
    /// 延时显示时节界面
    /// </summary>
    void DelayOpen(System.Object sender, EventArgs args)
    {
        UISystem.Push(new TaskSectionContent(_boxNode), false);
    }
    /// <summary>
    /// With a null mainTask, a placeholder is built from NextMainTaskNode: NoTask uses that node's
    /// id, and InsufficientConditions uses CompletedMainTaskID; other states leave the task null.
    /// _boxNode changes only for a non-null task, so a null task keeps the old node while _boxTask
    /// becomes null, which makes IsWrong true.
    /// </summary>
    void SetInfo(TaskData mainTask)
    {
        TaskNode node = TaskManager.shared.NextMainTaskNode;
        if (null == mainTask && null != node)
        {
            TaskState state = TaskManager.GetTaskState(node);
            if (state == TaskState.NoTask)
            {
                TaskData noTaskData = new TaskData();
                noTaskData.DoingTaskID = node.ID;
                mainTask = noTaskData;
            }
            else if (state == TaskState.InsufficientConditions)
            {
                TaskData noTaskData = new TaskData();
                noTaskData.DoingTaskID = GameGlobal.Data.roleData.CompletedMainTaskID;
                mainTask = noTaskData;
            }
        }
        _boxTask = mainTask;
        if (null != mainTask)
        {
            _boxNode = DataTableManager.Get<ConfigTaskSection>().GetNodeByTaskId(mainTask.DoingTaskID);
        }
    }
    /// <summary>
    /// Returns when the progress casts to 1, that is at 1.0 or above, so a finished section gets no
    /// new cell. Each call spawns a fresh pooled cell and rebinds the slider, icon and title fields
    /// to it. The icon is reloaded from the "common" group only when a sprite is present and its
    /// name is not "SectionICon". The title joins the localized Name and TextName.
    /// </summary>
    void SetShow(bool showProgress = true)
    {
        if (null == _boxNode) return;
        float newValue = GetSldValue();
        if ((int)newValue == 1) return;
        SetNewBox();
        UpdateProcessValue(newValue, showProgress);
        if (null != _txtIcon)
        {
            if (null != _txtIcon.sprite)
            {
                if (!_txtIcon.sprite.name.Equals("SectionICon"))//目前没防空图
                {
                    MeltaZoLoadAysnMgr.Instance.OnLoadSprite(_txtIcon, "common", _boxNode.IconCode);
                }
            }
        }
        if (null == _txtTitle) return;
        _txtTitle.text = GameGlobal.GetLang(_boxNode.Name) + GameGlobal.GetLang(_boxNode.TextName);
    }
    /// <summary>
    /// When showProgress is false, or the value does not rise, the slider is set at once. A rising
    /// value with showProgress only sets the target, and Update animates toward it.
    /// </summary>
    void UpdateProcessValue(float value, bool showProgress = true)
    {
        if (showProgress)
        {
            if (value <= _sldProgress.value)
            {
                _sldProgress.value = value;
                _txtProgress.text = ((int)(value * 100)).ToString() + "%";
                _updatingProcess = false;
            }
            else
            {
                _targetProcessValue = value;
                _updatingProcess = true;
            }
        }
        else
        {
            _sldProgress.value = value;
            _txtProgress.text = ((int)(value * 100)).ToString() + "%";
            _updatingProcess = false;
        }
        
    }
    /// <summary>
    /// Fraction = (ZhangJieID of the current task - ZhangJieID of the begin task) / the section's
    /// task count. For example, ids 12 and 10 with a count of 5 give 0.4, shown as "40%"; a count
    /// of 0 gives 0. Both task ids need config nodes.
    /// </summary>
    float GetSldValue()
    {
        float value = 0;
        int nowTaskId = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(_boxTask.DoingTaskID).ZhangJieID;
        int startTaskId = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(_boxNode.BeginTaskID).ZhangJieID;
        float nowCount = nowTaskId - startTaskId;
        float totalCount = DataTableManager.Get<ConfigTaskSection>().GetTaskCount(_boxNode);
        value = totalCount == 0 ? 0 : nowCount / totalCount;
        return value;
    }
    void SetNewBox()
    {
        // The cell is taken from the TASK_SECTION pool and placed first under _taskRoot, so it
        // shows above the task cells.
        GameObject section = MiObjectPoolMgr.Instance.Spawn("TASK_SECTION", _boxSection.gameObject);
        Transform cell = UIUtility.AddCell(section.transform, _taskRoot, false);
        cell.SetAsFirstSibling();
        Button tt = cell.GetComponent<Button>();
        // The Button's own listeners are cleared, and clicks and drags go through
        // EventTriggerListener instead. Drags are forwarded to scrollRect so the list still
        // scrolls when a drag starts on this cell.
        tt.onClick.RemoveAllListeners();
        EventTriggerListener.Get(cell.gameObject).onClick = OnClickMain;
        EventTriggerListener.Get(cell.gameObject).onBeginDrag = OnDragBeginMain;
        EventTriggerListener.Get(cell.gameObject).onDrag = OnDragMain;
        EventTriggerListener.Get(cell.gameObject).onEndDrag = OnDragEndMain;
        _txtTitle = cell.Find("Area/Titile").GetComponent<Text>();
        _txtIcon = cell.Find("Area/Icon").GetComponent<Image>();
        _sldProgress = cell.Find("Area/MoneySlider").GetComponent<Slider>();
        _txtProgress = cell.Find("Area/MoneySlider/Text").GetComponent<Text>();
    }

    void OnClickMain(GameObject obj)
    {
        if (null != _clickMain)
        {
            _clickMain();
        }
    }

    Vector2 beginPos;

    void OnDragBeginMain(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        beginPos = ed.position;
        scrollRect.OnBeginDrag(ed);
    }

    void OnDragMain(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        scrollRect.OnDrag(ed);
    }

    void OnDragEndMain(GameObject go, UnityEngine.EventSystems.PointerEventData ed)
    {
        scrollRect.OnEndDrag(ed);
    }

    #endregion
    
}
