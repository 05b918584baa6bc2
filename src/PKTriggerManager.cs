/*
 * Decides when a configured PK challenge is offered to the player and schedules its display. At
 * wake-up it copies finished-PK records from role data, then splits the config table's
 * not-yet-started nodes into a polled list (with an ID map) and two task-ID maps for task begin
 * and task completion. A timed poll, level events and charge events each move at most one node
 * that passes CheckAllCondition into m_WillTrigger. Task events check their mapped node once,
 * directly. TryTrigger then dequeues one node, sets the shared m_IsPkUnderWay flag and runs
 * TriggerPKNode after a random delay, and the PK end event clears the flag. The component destroys
 * itself when its pools run empty or when finish records cover the config table.
 */
using MimeRio.Utility;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;

public class PKTriggerManager : MonoBehaviour
{
    /// <summary>
    /// Values of NodePK.CircleType as read by CheckCircleTimeCondition; only EVERY_WEEK and
    /// EVERY_MONTH restrict anything there.
    /// </summary>
    private enum DateCircle
    {
        NONE = 0,
        ONCE = 1,
        EVERY_DAY = 2,
        EVERY_WEEK = 3,
        EVERY_MONTH = 4,
        MAX = 5,
    }



    /// <summary>
    /// Result codes stored in PKState.PKResult; GetState, GetIngPK and TryResetPKData treat
    /// VPS_WORKING (0) as a PK still in progress.
    /// </summary>
    public enum EnumPKState
    {
        VPS_WORKING = 0,// 对战开始
        VPS_LOSE,   // 失败
        VPS_WIN,    // 胜利
        VPS_DRAW,   // 平局
        VPS_PK_END       // 对战结束
    }



    /// <summary>
    /// Seconds between timed polls; the test in Update is strictly greater, so with 30 a poll runs
    /// on the first frame more than 30 s after LastCallTime.
    /// </summary>
    [SerializeField]
    private float TimeTriggerInterval = 30; // 30S 检查一次
    /// <summary>
    /// Realtime of the last poll; it starts at 0, so the first poll comes once the app has run past
    /// the interval. Level and charge events also set it, pushing the next timed poll back a full
    /// interval.
    /// </summary>
    [SerializeField]
    private float LastCallTime;
    /// <summary>
    /// When false, Update skips timed polling; event-driven checks still run.
    /// </summary>
    [SerializeField]
    private bool IsNeedTriggerTime = true;

    public static PKTriggerManager Instance;


    /// <summary>
    /// Non-task nodes still eligible, keyed by node ID; built in GetAllCanTriggerItem and shrunk
    /// when a node is queued or reported finished.
    /// </summary>
    [SerializeField]
    private Dictionary<int, NodePK> m_CanUsePKNodes = null; // 根据等级筛选出来的可以使用的pk

    /// <summary>
    /// FIFO of nodes that passed CheckAllCondition and wait for TryTrigger; TriggerPKNode puts a
    /// node back at the tail when it cannot show it.
    /// </summary>
    [SerializeField]
    private Queue<NodePK> m_WillTrigger = new Queue<NodePK>(); // 将要显示的 pk

    /// <summary>
    /// Task-driven nodes keyed by their AcceptTask ID; an entry is removed the first time that
    /// task's begin event arrives, whether or not its node then passes the checks.
    /// </summary>
    private Dictionary<int, NodePK> m_CanAcceptUseTaskPKNodes = new Dictionary<int, NodePK>();
    /// <summary>
    /// Same as the accept map but keyed by CompleteTask and consumed by the task-complete event.
    /// </summary>
    private Dictionary<int, NodePK> m_CanCompleteUseTaskPKNodes = new Dictionary<int, NodePK>();

    /// <summary>
    /// Node dequeued by TryTrigger, waiting for or passing through TriggerPKNode.
    /// </summary>
    [SerializeField]
    private NodePK m_UnderWayPKNode = null; // 正在进行的任务pk

    /// <summary>
    /// Static, so it is shared across instances; Awake resets it so a replacement component does
    /// not start with it set. While true, no new node is queued or dequeued.
    /// </summary>
    [SerializeField]
    public static bool m_IsPkUnderWay = false; // 是否在显示的过程中

    /// <summary>
    /// Polled non-task nodes in config order; UpdateAll scans front to back, so earlier entries win
    /// when several pass at once.
    /// </summary>
    [SerializeField]
    private List<NodePK> m_CanTriggerList = new List<NodePK>();

    //  已经完成的pk字典;  
    [SerializeField]
    private Dictionary<int, PKFinishData> m_ServerPKState = new Dictionary<int, PKFinishData>();

    /// <summary>
    /// Cached in-progress PK result; GetRolePkStateIcon fills it lazily from GetIngPK, and
    /// ShowPKWillOpen reads its robot name, so that call needs it set first.
    /// </summary>
    public static PKResultData PKData = null;
    /// <summary>
    /// One reused object; GetMyRobotInfo refreshes its fields from role data on every call.
    /// </summary>
    private static PKRobotInfo s_MyRobotData = null;

    public static bool IsEffectRuning = false;
    /// <summary>
    /// Set by the PK end event and cleared by the PK begin event.
    /// </summary>
    public static bool IsComplete = false;

    #region 辅助方法
    /// <summary>
    /// Both InitServerPkResult and GetAllCanTriggerItem read GameGlobal.Data.roleData without a
    /// null check, so the role must be loaded before this component is added.
    /// </summary>
    private void Awake()
    {
        m_IsPkUnderWay = false;
        m_LogFileName = "PKTriggerManager";
        m_LogFileName = FileUtility.GetFileNameWithTime(m_LogFileName);

        Instance = this;

        InitServerPkResult();

        GetAllCanTriggerItem();

        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.ROLE_LEVEL_CHANGE, LogicEventName.GROUP_UI, TriggerRoleLevel);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_ChargeNumChange, LogicEventName.GROUP_UI, TriggerRoleCharge);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PK_END, LogicEventName.GROUP_UI, PKEnd);
        MonoEventManager.Subscribe(gameObject, LogicEventName.EVE_PK_BEGIN, LogicEventName.GROUP_UI, PKBegin);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_BEGIN_TASK, LogicEventName.EVE_GROUP_TASK, TriggerRoleTaskAccept);
        MonoEventManager.Subscribe<int>(gameObject, LogicEventName.EVE_COMPLETE_TASK, LogicEventName.EVE_GROUP_TASK, TriggerRoleTaskComplete);

        // Runs after the subscriptions are in place; if finish records already cover the config
        // table, the component is destroyed right away.
        CheckDestroyMySelf();
    }

    void Test()
    {
        NodePK node1 = DataTableManager.Get<ConfigPKData>().GetNode(1);
        var time = DateTime.Now;

        System.Globalization.DateTimeFormatInfo dtFormat = new System.Globalization.DateTimeFormatInfo();
        dtFormat.ShortDatePattern = "yyy-MM-dd 00:00:00";
        DateTime time1 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
    }

    /// <summary>
    /// 检查所有条件
    /// </summary>
    private bool CheckAllCondition(NodePK node)
    {
        //检查等级
        if (false == CheckLevelBracket(node)) // 是否满足
        {
            return false;
        }

        // 检查前置条件
        if (false == CheckPreID(node))
        {
            return false;
        }

        //检查隔天
        PKFinishData preData = null;
        // Different-day rule: a node with a prerequisite and DifferentDay >= 1 is blocked while
        // the prerequisite's PKFinishTick is at or above the current day number. Example: a finish
        // tick of 100 with today at 100 blocks the node, and on day 101 it passes.
        m_ServerPKState.TryGetValue(node.PreId, out preData);
        if (preData != null && node.PreId > 0 && node.DifferentDay >= 1 && preData.PKFinishTick >= TimeUtility.GetCurDayNum())
        {
            return false;
        }

        //今日在线时长检查
        if (false == CheckTodayOnlineTime(node))
        {
            return false;
        }

        //检查充值      
        if (false == CheckChargeBracket(node))
        {
            return false;
        }

        //检查一次性
        if (CheckRepeatOnceID(node.PKOnceID))
        {
            // CheckRepeatOnceID returns true when the node is blocked, so unlike the other checks
            // its true result rejects the node.
            return false;
        }

        // 大时间段检查
        if (false == CheckBigTimeBucket(node))
        {
            return false;
        }

        // 时间段检查
        if (false == CheckTimeCondition(node))
        {
            return false;
        }
        // Reached only when all eight checks above pass, in this order.
        return true;
    }

    private bool CheckTodayOnlineTime(NodePK node)
    {
        // OnlineTime 0 passes for any non-negative daily online time.
        if (PlayerInfo.GetDailyOnLineTime() >= node.OnlineTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查循环时间条件
    /// </summary>
    private bool CheckCircleTimeCondition(NodePK node)
    {
        // Any CircleType other than 3 or 4 passes. Weekly compares DayOfWeek as an int (Sunday 0
        // to Saturday 6); monthly compares the day of month, so CircleValue 31 never matches in
        // shorter months.
        DateCircle dateCircle = (DateCircle)node.CircleType;
        switch (dateCircle)
        {
            case DateCircle.EVERY_WEEK:
                DateTime now = DateTime.Now;
                int nowWeekDay = (int)now.DayOfWeek;
                if (nowWeekDay != node.CircleValue)
                {
                    return false;
                }
                break;
            case DateCircle.EVERY_MONTH:
                if (DateTime.Now.Day != node.CircleValue)
                {
                    return false;
                }
                break;

            case DateCircle.MAX:
                break;
            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// 检查时间条件
    /// </summary>
    private bool CheckTimeCondition(NodePK node)
    {
        // Both bounds are rebuilt for today from StartSecond and EndSecond on each call, so the
        // window repeats every day.
        DateTime compareStart = TimeUtility.GetTodayOclockTime(node.StartSecond);
        DateTime compareEnd = TimeUtility.GetTodayOclockTime(node.EndSecond);

        return TimeUtility.IsInTimeBucketsNow(compareStart, compareEnd);
    }

    /// <summary>
    /// 检查是否是大时间段
    /// </summary>    
    private bool CheckBigTimeBucket(NodePK node)
    {
        // The node's overall start and end dates; outside them the node is blocked whatever the
        // daily window says.
        return TimeUtility.IsInTimeBucketsNow(node.GetStarDayDateTime, node.GetEndDayDateTime);
    }

    private bool CheckPreID(NodePK node)
    {
        // Each return path below closes the profiler sample opened here.
        NDKSporeMgr.Instance.ProfierBeginSample("CheckPreID");

        string text = string.Empty;
        // A PreId of 0 or less means no prerequisite.
        if (node.PreId <= 0)
        {
            NDKSporeMgr.Instance.ProfierEndSample();
            return true;
        }

        // A prerequisite passes only once it has a finish record in m_ServerPKState, which Awake
        // loads and AddNewCompletePKNode extends.
        if (this.m_ServerPKState.ContainsKey(node.PreId) == false)
        {
            NDKSporeMgr.Instance.ProfierEndSample();
            return false;
        }
        NDKSporeMgr.Instance.ProfierEndSample();
        return true;
    }

    /// <summary>
    /// 检查等级是否大于最小值小于最大值
    /// </summary>
    private bool CheckLevelBracket(NodePK node)
    {
        if (false == GameGlobal.IsRoleExist())
        {
            return false;
        }

        int myLevel = GameGlobal.Data.roleData.Level;
        //等级相同的话
        if (node.LevelMax == node.LevelMin)
        {
            // Equal min and max act as a floor: with both at 10, level 10 or 25 passes, while
            // level 9 falls through to the range check below and fails.
            if (myLevel >= node.LevelMax)
            {
                return true;
            }
        }

        // Otherwise the range is inclusive: min 10 and max 20 let 10 and 20 through and reject 21.
        if (myLevel > node.LevelMax || myLevel < node.LevelMin)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检查充值范围
    /// </summary>
    private bool CheckChargeBracket(NodePK node)
    {
        int allCharge = GameGlobal.Data.roleData.AllChargedMoney;
        // Inclusive range on total charged money; min 0 and max 0 limit the node to players who
        // have charged nothing.
        if (allCharge < node.ChargeNumMin || allCharge > node.ChargeNumMax)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检查是否重复ID
    /// </summary>
    private bool CheckRepeatOnceID(int onceID)
    {
        // A once-group of 0 or less means the node has none, so it is never blocked here.
        if (onceID <= 0)
        {
            return false;
        }

        //遍历已经完成的pk列表，然后看一下是否已经完成
        RoleData roleData = GameGlobal.Data.roleData;
        if (roleData == null)
        {
            NKDebugTool.LogError("role data is null please check!");
            return false;
        }
        List<PKFinishData> completeDatas = roleData.ValuePKFinishList;

        if (completeDatas == null)
        {
            return false;
        }

        for (int i = 0; i < completeDatas.Count; i++)
        {
            PKFinishData completeData = completeDatas[i];
            // Each finish record is looked up in the config to read its PKOnceID; a record whose
            // ID is missing from the table ends the scan with false, so later records are not
            // examined.
            NodePK node = DataTableManager.Get<ConfigPKData>().GetNode(completeData.PKId);
            if (node == null)
            {
                return false;
            }

            //检查是否已经完成过相同的Once需求
            if (node.PKOnceID == onceID)
            {
                // Example: this node's once-group is 7 and a finished node also has group 7, so
                // this node is skipped.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void UpdateAll()
    {
        // Nothing is queued outside gameplay or while a PK is being shown.
        if (false == GameGlobal.Data.PlayGame)
        {
            return;
        }

        if (m_IsPkUnderWay)
        {
            return;
        }

        NDKSporeMgr.Instance.ProfierBeginSample("PKTrigger");

        //这个判断有可能和monobe切换冲突
        if (m_CanTriggerList == null || m_CanTriggerList.Count <= 0)
        {
            // An empty polled list may mean the component is no longer needed; TryDestroy only
            // destroys it when both task maps are empty too.
            NDKSporeMgr.Instance.ProfierBeginSample("PKTrigger-destroy");
            TryDestroy();
            NDKSporeMgr.Instance.ProfierEndSample("PKTrigger-destroy");
            return;
        }

        NDKSporeMgr.Instance.ProfierBeginSample("PKTrigger for");
        // At most one node moves per pass: the first passing node is removed from the list and the
        // ID map, and the loop stops, so several eligible nodes surface one poll at a time.
        for (int i = 0; i < m_CanTriggerList.Count; i++)
        {
            NodePK node = m_CanTriggerList[i];
            if (CheckAllCondition(node))
            {
                m_WillTrigger.Enqueue(node);
                m_CanUsePKNodes.Remove(node.ID);
                m_CanTriggerList.Remove(node);
                i--;
                break;
            }
        }
        NDKSporeMgr.Instance.ProfierEndSample("PKTrigger for");
        // Runs even when nothing new was queued, so a node that TriggerPKNode put back is retried
        // here.
        TryTrigger();

        NDKSporeMgr.Instance.ProfierEndSample("PKTrigger");

    }

    /// <summary>
    /// A task-driven node gets a single check when its task event arrives; the caller has already
    /// removed its map entry, so a failed check is not retried.
    /// </summary>
    void TriggerTaskState(NodePK node)
    {
        if (null == node)
        {
            return;
        }

        if (CheckAllCondition(node))
        {
            m_WillTrigger.Enqueue(node);
        }
        TryTrigger();
    }

    /// <summary>
    /// 获取我的机器人信息
    /// </summary>
    public static PKRobotInfo GetMyRobotInfo()
    {
        // Returns null when no role data is loaded; otherwise returns the shared s_MyRobotData
        // refreshed with sex, occupation and name.
        RoleData roleData = GameGlobal.Data.roleData;
        if (roleData == null)
        {
            NKDebugTool.LogError("Can not call please cheack GetMyRobotInfo");
            return null;
        }

        if (s_MyRobotData == null)
        {
            s_MyRobotData = new PKRobotInfo();
        }
        s_MyRobotData.RoleSex = roleData.RoleSex;
        s_MyRobotData.Occupation = roleData.Occupation;
        s_MyRobotData.RoleName = roleData.RoleName;
        return s_MyRobotData;
    }

    #endregion

    #region 触发处理

    /// <summary>
    /// 轮询触发
    /// </summary>
    private void Update()
    {
        if (false == IsNeedTriggerTime)
        {
            return;
        }

        // Example: with an interval of 30 and LastCallTime 100, a frame at 130.5 polls and stores
        // 130.5; a frame at 130 does not poll.
        float t = Time.realtimeSinceStartup - LastCallTime;
        if (t > TimeTriggerInterval)
        {
            LastCallTime = Time.realtimeSinceStartup;
            TriggerTime();
        }
    }

    private void TriggerTime()
    {
        UpdateAll();
    }

    private void TriggerRoleLevel(int roleLevel)
    {
        // Resets the poll timer because this event already runs a full pass.
        LastCallTime = Time.realtimeSinceStartup;
        UpdateAll();
    }

    private void TriggerRoleTaskComplete(int taskID)
    {
        NodePK node = null;
        // Only a task ID present in the map does anything; its entry is removed before the check,
        // so the node is checked at most once per task.
        m_CanCompleteUseTaskPKNodes.TryGetValue(taskID, out node);

        if (node != null)
        {
            m_CanCompleteUseTaskPKNodes.Remove(taskID);
            TriggerTaskState(node);
        }
    }

    private void TriggerRoleTaskAccept(int taskID)
    {
        NodePK node = null;
        // Mirrors the completion handler, using the task-begin map.
        m_CanAcceptUseTaskPKNodes.TryGetValue(taskID, out node);

        if (node != null)
        {
            m_CanAcceptUseTaskPKNodes.Remove(taskID);
            TriggerTaskState(node);
        }
    }

    private void TriggerRoleCharge(int num)
    {
        LastCallTime = Time.realtimeSinceStartup;
        UpdateAll();
    }

    private void PKEnd()
    {
        // Besides TriggerPKNode's early returns, only this event clears m_IsPkUnderWay. Until then,
        // both UpdateAll and TryTrigger keep every further node waiting in the queue.
        m_IsPkUnderWay = false;
        IsComplete = true;
    }

    /// <summary>
    /// Clears IsComplete only; m_IsPkUnderWay is left as it is.
    /// </summary>
    private void PKBegin()
    {
        IsComplete = false;
    }

    private void TryTrigger()
    {
        NDKSporeMgr.Instance.ProfierBeginSample("TryTrigger");

        if (false == GameGlobal.Data.PlayGame)
        {
            NDKSporeMgr.Instance.ProfierEndSample();
            return;
        }

        if (m_IsPkUnderWay)
        {
            NDKSporeMgr.Instance.ProfierEndSample();
            return;
        }

        if (m_WillTrigger.Count <= 0)
        {
            NDKSporeMgr.Instance.ProfierEndSample();
            return;
        }

        // Dequeuing and setting the flag together keep a single node pending; CancelInvoke drops
        // any earlier scheduled TriggerPKNode so two never overlap.
        m_UnderWayPKNode = m_WillTrigger.Dequeue();
        m_IsPkUnderWay = true;
        CancelInvoke("TriggerPKNode");

        // Random.Range with floats includes both ends; TriggerDelayMin 2 and TriggerDelayMax 5
        // give a delay from 2 to 5 seconds. Invoke calls the method by name, so TriggerPKNode must
        // keep that name.
        float delayTime = UnityEngine.Random.Range(m_UnderWayPKNode.TriggerDelayMin, m_UnderWayPKNode.TriggerDelayMax);
        Invoke("TriggerPKNode", delayTime);



        NDKSporeMgr.Instance.ProfierEndSample();
    }

    private void TriggerPKNode()
    {
        if (false == GameGlobal.Data.PlayGame)
        {
            m_WillTrigger.Enqueue(m_UnderWayPKNode);
            m_IsPkUnderWay = false;
            return;
        }

        // If the guide check or PlayGame returns early here, the node goes back to the queue and
        // m_IsPkUnderWay is cleared so a later pass can try it again.
        if (UISystem.guideManager.IsPlaying5())
        {
            m_WillTrigger.Enqueue(m_UnderWayPKNode);
            m_IsPkUnderWay = false;
            return;
        }

        // This step clears pop-ups and publishes the NPC-show and message-box-clear events.
        ClearPopUpAndStopAutoFindRoad();
    }

    /// <summary>
    /// PKData is cached after the first hit; when no PK is in progress, the empty string is
    /// returned and the lookup repeats on the next call, which needs Instance to exist.
    /// </summary>
    public static string GetRolePkStateIcon()
    {
        if (PKData == null)
        {
            PKData = Instance.GetIngPK();
            if (PKData == null)
            {
                return string.Empty;
            }
        }

        return GlobalMethod.GetPKMainUIStateIconName(GetState(PKData.PKState.PKNumMine, PKData.PKState.PKNumTheir));
    }

    /// <summary>
    /// A decided result stored on the server wins; otherwise the live score decides. Example: 3 vs
    /// 1 gives VPS_WIN, 2 vs 2 VPS_DRAW, and 0 vs 4 VPS_LOSE.
    /// </summary>
    static EnumPKState GetState(int pkNum1, int pkNum2)
    {
        if (PKData.PKState.PKResult != (int)PKTriggerManager.EnumPKState.VPS_WORKING)
        {
            return (EnumPKState)PKData.PKState.PKResult;
        }

        EnumPKState state = EnumPKState.VPS_WORKING;
        if (pkNum1 == pkNum2)
        {
            state = EnumPKState.VPS_DRAW;
        }
        else if (pkNum1 > pkNum2)
        {
            state = EnumPKState.VPS_WIN;
        }
        else if (pkNum1 < pkNum2)
        {
            state = EnumPKState.VPS_LOSE;
        }

        return state;
    }

    /// <summary>
    /// Returns the first PK whose result is still VPS_WORKING, after filling in its LeftTime;
    /// returns null when there is none or when no role data is loaded.
    /// </summary>
    public PKResultData GetIngPK()
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return null;
        }

        if (GameGlobal.Data.roleData.ValuePKList == null || 0 >= GameGlobal.Data.roleData.ValuePKList.Count)
        {
            return null;
        }

        foreach (PKResultData data in GameGlobal.Data.roleData.ValuePKList)
        {
            if (data.PKState.PKResult == (int)PKTriggerManager.EnumPKState.VPS_WORKING)
            {
                TryResetPKData(data);
                return data;
            }
        }

        return null;
    }

    private void TryResetPKData(PKResultData data)
    {
        if (null == data)
        {
            return;
        }

        // Left alone when the result is decided or LeftTime is still positive; only a working PK
        // with LeftTime of 0 or less is recomputed.
        if (data.PKState.PKResult == (int)EnumPKState.VPS_DRAW ||
            data.PKState.PKResult == (int)EnumPKState.VPS_LOSE ||
            data.PKState.PKResult == (int)EnumPKState.VPS_WIN ||
            data.PKState.LeftTime > 0)
        {
            return;
        }

        // The end tick minus the corrected local tick, divided by 1000 and truncated. Example: a
        // difference of 60,500 gives 60; an end tick already passed gives a negative value.
        data.PKState.LeftTime = (int)((data.PKState.PKEndTick - GameGlobal.GetCorrectLocalTimeTick()) / 1000);
    }

    /// <summary>
    /// Shows a one-button box with the node's localized name and HintDesc2, formatted with the
    /// opponent name from the static PKData; the callback ignores the button index and runs the
    /// optional action.
    /// </summary>
    public static void ShowPKWillOpen(NodePK node, Action action = null)
    {
        string[] btnText = new string[] { GameGlobal.GetLang("确定") };
        HintMsgView.ShowPKMessageBox(
            GameGlobal.GetLang(node.Name),
            string.Format(GameGlobal.GetLang(node.HintDesc2), PKData.robotData.RoleName),
            btnText,
            (i) =>
            {
                if (action != null)
                {
                    action();
                }
            });
    }

    #endregion


    #region 私有
    private void CheckDestroyMySelf()
    {
        // Destroys the component once finish records are at least as many as config rows.
        if (IsCompleteAll())
        {
            Destroy();
        }
    }

    /// <summary>
    /// 尝试销毁自己
    /// </summary>
    private bool TryDestroy()
    {
        // All three pools must be empty; pending task nodes keep the component alive even when no
        // polled nodes remain.
        if (m_CanAcceptUseTaskPKNodes.Count <= 0 &&
            m_CanCompleteUseTaskPKNodes.Count <= 0 &&
            m_CanTriggerList.Count <= 0)
        {
            Destroy();
            return true;
        }
        return false;
    }

    public static void Destroy()
    {
        // Destroys the Instance component, not its GameObject, and leaves Instance set, unlike
        // DestroyPKTriggerManager.
        GameObject.Destroy(Instance);
    }

    private void GetAllCanTriggerItem()
    {
        // Any node with AcceptTask or CompleteTask goes only into the task maps (both, if it has
        // both); the rest go into the polled list and the ID map.
        m_CanTriggerList.Clear();
        List<int> triggered = GetAllTriggeredPkIDs();
        // With no started or finished PKs the whole table is used; otherwise nodes whose IDs
        // appear in the triggered list are skipped.
        if (triggered == null || triggered.Count == 0)
        {
            Dictionary<int, NodePK> allNodes = DataTableManager.Get<ConfigPKData>().GetAllDatas();
            m_CanUsePKNodes = new Dictionary<int, NodePK>();
            m_CanTriggerList = new List<NodePK>();
            foreach (KeyValuePair<int, NodePK> kp in allNodes)
            {
                if (kp.Value.CompleteTask > 0 || kp.Value.AcceptTask > 0) // 是否任务阶段
                {
                    if (kp.Value.CompleteTask > 0)
                    {
                        // Dictionary.Add throws on a duplicate key, so each task ID may be named
                        // by at most one node.
                        m_CanCompleteUseTaskPKNodes.Add(kp.Value.CompleteTask, kp.Value);
                    }

                    if (kp.Value.AcceptTask > 0)
                    {
                        m_CanAcceptUseTaskPKNodes.Add(kp.Value.AcceptTask, kp.Value);
                    }
                }
                else
                {
                    m_CanUsePKNodes[kp.Key] = kp.Value;
                    m_CanTriggerList.Add(kp.Value);
                }
            }
        }
        else
        {


            List<NodePK> allNodes = DataTableManager.Get<ConfigPKData>().GetAllDataList();
            m_CanUsePKNodes = new Dictionary<int, NodePK>();
            // An empty config list destroys the component here.
            if (allNodes == null || allNodes.Count <= 0)
            {
                Destroy();
                return;
            }

            for (int i = 0; i < allNodes.Count; i++)
            {
                NodePK node = allNodes[i];
                // List.Contains is a linear scan, so this pass costs nodes times triggered IDs.
                if (triggered.Contains(node.ID))
                {
                    continue;
                }

                if (node.CompleteTask > 0 || node.AcceptTask > 0) // 是否任务阶段
                {
                    if (node.CompleteTask > 0)
                    {
                        m_CanCompleteUseTaskPKNodes.Add(node.CompleteTask, node);
                    }

                    if (node.AcceptTask > 0)
                    {
                        m_CanAcceptUseTaskPKNodes.Add(node.AcceptTask, node);
                    }
                }
                else
                {
                    m_CanUsePKNodes[node.ID] = node;
                    m_CanTriggerList.Add(node);
                }
            }

        }

    }

    /// <summary>
    /// Collects IDs of PKs the server holds as in progress or finished; an ID in both lists appears
    /// twice, which Contains handles the same way.
    /// </summary>
    private List<int> GetAllTriggeredPkIDs()
    {
        List<int> ids = new List<int>();
        if (GameGlobal.Data.roleData.ValuePKList != null)
        {
            foreach (PKResultData item in GameGlobal.Data.roleData.ValuePKList)
            {
                ids.Add(item.PKState.PKID);
            }
        }

        if (GameGlobal.Data.roleData.ValuePKFinishList != null)
        {
            foreach (PKFinishData kp in GameGlobal.Data.roleData.ValuePKFinishList)
            {
                ids.Add(kp.PKId);
            }
        }

        return ids;
    }

    private void TriggerNotCompletePKItem(PKResultState state)
    {

    }

    /// <summary>
    /// 检查是否完成所有PK
    /// </summary>
    private bool IsCompleteAll()
    {
        // Compares counts only, not IDs: 12 finish records against 12 config rows returns true. No
        // records returns false.
        List<PKFinishData> completeDatas = GameGlobal.Data.roleData.ValuePKFinishList;
        if (completeDatas == null || completeDatas.Count <= 0)
        {
            return false;
        }

        if (completeDatas.Count >= DataTableManager.Get<ConfigPKData>().GetAllDatas().Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 服务器完成pk 的状态初始化
    /// </summary>
    private void InitServerPkResult()
    {
        // A later record with the same PKId overwrites an earlier one.
        List<PKFinishData> completeDatas = GameGlobal.Data.roleData.ValuePKFinishList;
        if (completeDatas == null)
        {
            return;
        }

        foreach (PKFinishData item in completeDatas)
        {
            m_ServerPKState[item.PKId] = item;
        }
    }

    /// <summary>
    /// 增加新的完成node
    /// </summary>
    public void AddNewCompletePKNode(PKFinishData data)
    {
        // Records the finish so that nodes naming it as PreId can pass, drops it from the ID map,
        // then checks whether every PK is done; m_CanTriggerList is not changed here.
        if (data == null)
        {
            return;
        }

        m_ServerPKState[data.PKId] = data;
        m_CanUsePKNodes.Remove(data.PKId);
        CheckDestroyMySelf();
    }

    /// <summary>
    /// Static entry point for finish results; ignored when the data is null or no manager exists.
    /// </summary>
    public static void TryUpdate(PKFinishData data)
    {
        if (data == null)
        {
            return;
        }

        if (null == Instance)
        {
            return;
        }
        Instance.AddNewCompletePKNode(data);
    }

    /// <summary>
    /// Replaces any component on the UI camera object with a fresh one whose Awake rebuilds all
    /// state. Destroy is deferred to the end of the frame, so old and new exist briefly, and the
    /// new Awake sets Instance.
    /// </summary>
    public static void AddPkTriggerManager()
    {
        GameObject go = GameGlobal.UICamera.gameObject;
        PKTriggerManager mgr = go.GetComponent<PKTriggerManager>();
        GameObject.Destroy(mgr);

        go.AddComponent<PKTriggerManager>();
    }

    /// <summary>
    /// Sums EquipScoreMgr scores for goods whose Using is above 0; returns 0 when the goods list is
    /// null.
    /// </summary>
    public static int GetEquipScore()
    {
        int score = 0;
        Dictionary<int, GoodsData> equipMap = new Dictionary<int, GoodsData>();
        if (GameGlobal.Data.CurrentSession.roleData.GoodsDataList != null)
        {
            foreach (GoodsData item in GameGlobal.Data.CurrentSession.roleData.GoodsDataList)
            {
                if (item.Using > 0)
                {
                    score += EquipScoreMgr.Share.GetEquipScore(item, false);
                }
            }
        }

        return score;
    }

    /// <summary>
    /// Also clears Instance, so TryUpdate ignores results afterwards and
    /// ClearPopUpAndStopAutoFindRoad skips its coroutine step.
    /// </summary>
    public static void DestroyPKTriggerManager()
    {
        if (null != Instance)
        {
            GameObject.Destroy(Instance);
            Instance = null;
        }
    }

    /// <summary>
    /// 清除弹出的界面关闭寻路状态
    /// </summary>
	public static void ClearPopUpAndStopAutoFindRoad()
    {
        // 自动寻路
        if (null != PKTriggerManager.Instance)
        {
            // Stops any running StopFindRoad before starting a new one, so at most one runs; both
            // calls go by method name.
            PKTriggerManager.Instance.StopCoroutine("StopFindRoad");
            PKTriggerManager.Instance.StartCoroutine("StopFindRoad");
        }

        // These publishes run even when no manager exists.
        LogicEvnetSystem.Publish("NpcShow", "Show", new object[0]);
        LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, "ClearMessageBox", new object[0]);
    }

    private IEnumerator StopFindRoad()
    {
        yield break;
    }

    /// <summary>
    /// Removes the six handlers that Awake added.
    /// </summary>
    private void OnDestroy()
    {
        LogicEvnetSystem.DeSubscribe<int>(LogicEventName.ROLE_LEVEL_CHANGE, LogicEventName.GROUP_UI, TriggerRoleLevel);
        LogicEvnetSystem.DeSubscribe<int>(LogicEventName.EVE_ChargeNumChange, LogicEventName.GROUP_UI, TriggerRoleCharge);

        LogicEvnetSystem.DeSubscribe(LogicEventName.EVE_PK_END, LogicEventName.GROUP_UI, PKEnd);
        LogicEvnetSystem.DeSubscribe(LogicEventName.EVE_PK_BEGIN, LogicEventName.GROUP_UI, PKBegin);
        LogicEvnetSystem.DeSubscribe<int>(LogicEventName.EVE_COMPLETE_TASK, LogicEventName.EVE_GROUP_TASK, TriggerRoleTaskComplete);
        LogicEvnetSystem.DeSubscribe<int>(LogicEventName.EVE_BEGIN_TASK, LogicEventName.EVE_GROUP_TASK, TriggerRoleTaskAccept);
    }
    #endregion

    #region 具体条件实现

    private bool MeetApprenticeCondition()
    {
        return true;
    }

    private bool MeetFreightTransportNumCondition(int num)
    {
        return true;
    }

    private bool MeetTradeTaskUnionContidion(int num)
    {
        return true;
    }

    private bool MeetTreasureFeverNumCondition(int num)
    {
        return true;
    }

    private bool MeetCrystalHeartNumCondition(int num)
    {
        return true;
    }

    private bool CanGotMarried(int checkCondition)
    {
        //是否是单身
        if (checkCondition == 2)
        {
            return true;
        }


        //是否已婚
        if (checkCondition == 1)
        {
            return true;
        }


        // 无关
        if (checkCondition == 0)
        {
            return true;
        }

        return true;
    }
    #endregion

    /// <summary>
    /// Static, so each Awake overwrites it with a new time-stamped file name.
    /// </summary>
    public static string m_LogFileName = "PKTriggerManager";
}
