/*
 * Decides when game features unlock from the role's level, finished tasks and a Param flag, then
 * shows or announces each newly unlocked feature. Init subscribes level-change and task-completion
 * handlers that both call CheckOpenSystem. Calling CheckOpenSystem(-1, -1) splits the unlock table
 * into unlcokSystemList and notOpenSystem and hides the registered buttons of locked features, so
 * InitSystemUIWidget has to register the buttons before that pass. Later calls re-test only
 * notOpenSystem, move newly satisfied items to the unlocked list, and either queue a popup or
 * publish a show-button event. IsOpen answers single queries against the table and can show a hint
 * about the missing condition.
 */
using System;
using System.Collections.Generic;

using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;
using DG.Tweening;

public class SystemOpenManager
{ //新功能开启解锁
    /// <summary>
    /// Feature buttons keyed by name; the first registration of a key is kept.
    /// </summary>
    public Dictionary<string, GameObject> allSystemBtn = new Dictionary<string, GameObject>();
    public static SystemOpenManager instance;

    /// <summary>
    /// Items still locked after the initial pass; later checks shrink this list.
    /// </summary>
    public List<SystemUnlockDataItem> notOpenSystem = new List<SystemUnlockDataItem>();
    /// <summary>
    /// Items unlocked by the latest CheckOpenSystem call; it is rebuilt on each non-initial call.
    /// </summary>
    public List<SystemUnlockDataItem> curSystemOpenList = new List<SystemUnlockDataItem>();
    public List<SystemUnlockDataItem> unlcokSystemList = new List<SystemUnlockDataItem>();

    public bool isOpening = false;//功能开启模块正在popup
    public bool isPopUping = false;//正在弹出界面

    public static SystemOpenManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SystemOpenManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// Clears both popup flags; within this class only Reset sets them back to false.
    /// </summary>
    public void Reset()
    {
        isOpening = false;
        isPopUping = false;
    }
    public void Init()
    {
        LogicEvnetSystem.Subscribe<int>(LogicEventName.ROLE_LEVEL_CHANGE, LogicEventName.GROUP_UI, LevelChange);
        LogicEvnetSystem.Subscribe<int>("EVE_COMPLETE_TASK", "EVE_GROUP_TASK", TaskComplete);
    }
    /// <summary>
    /// Merges buttons into allSystemBtn; duplicate keys are ignored, so an existing entry is never
    /// replaced.
    /// </summary>
    public void InitSystemUIWidget(Dictionary<string, GameObject> dic)
    {
        foreach (var item in dic)
        {
            if (!allSystemBtn.ContainsKey(item.Key))
            {
                allSystemBtn.Add(item.Key, item.Value);
            }
        }
    }
    void TaskComplete(int taskID)
    {
        // The completed task id is passed so that a locked item needing exactly this task counts
        // as done without scanning OldTaskData.
        CheckOpenSystem(GameGlobal.Data.roleData.Level, taskID);
    }
    void LevelChange(int roleLevel)
    {
        CheckOpenSystem(roleLevel, -1);
    }

    public void CheckOpenSystem(int roleLevel, int taskID)
    {
        if (!GameGlobal.IsRoleExist())
            return;
        // Both arguments set to -1 select the initial pass, which rebuilds both lists from the
        // full table; items excluded by TransAndSkill land in neither list.
        if (roleLevel == -1 && taskID == -1)
        {//初始化

            notOpenSystem.Clear();
            unlcokSystemList.Clear();
            for (int i = 0; i < DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems.Count; i++)
            {
                if (TransAndSkill(DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i]))//变身 技能
                {
                    continue;
                }
                bool isTaskFinish = false;
                if (DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].NeedTaskId == 0)
                {
                    isTaskFinish = true;
                }
                else
                {
                    isTaskFinish = IsTaskFinish(DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].NeedTaskId);//任务
                }
                bool isParamFinish = IsParamFinish(DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i]); //提前条件
                // An item unlocks when level, task and Param all pass; a NeedTaskId of 0 means no
                // task is required.
                if (DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].NeedLevel <= GameGlobal.Data.roleData.Level && isTaskFinish && isParamFinish)
                {
                    // Items with types 1 have a main UI button: unlocked ones are announced, and
                    // locked ones have their registered button hidden.
                    if (DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].types == 1)
                    {
                        //显示
                        LogicEvnetSystem.Publish(LogicEventType.EVE_SystemOpen_ShowSystemBtn, DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i]);
                    }
                    unlcokSystemList.Add(DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i]);
                }
                else
                {
                    if (DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].types == 1)
                    {
                        //进游戏时初始化为不显示
                        if (allSystemBtn.ContainsKey(DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].btn) && allSystemBtn[DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].btn] != null)
                        {
                            allSystemBtn[DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i].btn].SetActive(false);
                        }
                    }
                    notOpenSystem.Add(DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItems[i]);
                }
            }
            return;
        }
        curSystemOpenList.Clear();
        for (int i = 0; i < notOpenSystem.Count; i++)
        {
            bool isTaskFinish = false;
            if (notOpenSystem[i].NeedTaskId == 0)
            {
                isTaskFinish = true;
            }
            else if (taskID == -1)
            {
                isTaskFinish = IsTaskFinish(notOpenSystem[i].NeedTaskId);
            }
            else if (taskID == notOpenSystem[i].NeedTaskId)
            {
                isTaskFinish = true;
            }
            bool isParamFinish = IsParamFinish(notOpenSystem[i]);
            // The level test reads the stored role level, not the roleLevel argument.
            if (notOpenSystem[i].NeedLevel <= GameGlobal.Data.roleData.Level)
            {
                if (isTaskFinish)
                {
                    if (isParamFinish)
                    {
                        curSystemOpenList.Add(notOpenSystem[i]);
                        unlcokSystemList.Add(notOpenSystem[i]);
                        // Removing at i shifts the next item into slot i, so i is stepped back to
                        // test that item too; removing index 2 of 5 moves the old index 3 to index
                        // 2.
                        notOpenSystem.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        // Keeps the unlocked list ordered by place, ascending, after new items are appended.
        unlcokSystemList.Sort((x, y) =>
        {
            return x.place.CompareTo(y.place);
        });
        for (int i = 0; i < curSystemOpenList.Count; i++)
        {
            // While TransAndSkill holds, these items are still moved to the unlocked list but are
            // neither shown nor announced.
            if (TransAndSkill(curSystemOpenList[i]))//变身 技能
            {
                continue;
            }
            //开启显示能开启的功能
            if (curSystemOpenList[i].IsShow == 1)
            {//弹窗
                // Items with IsShow 1 queue a FunOpenView popup whose callback, SystemOpenPopup,
                // pushes the view; isPopUping is set now, before the queue runs the callback.
                isPopUping = true;
                SystemOpenPopupArgs rta = new SystemOpenPopupArgs();
                rta.systemUnlockDataItem = curSystemOpenList[i];
                UIPopupQueueManager.UIPopupQueue queue = new UIPopupQueueManager.UIPopupQueue(PopupUIType.FunOpenView, UIPopupQueueManager.UIPopupStateEnum.None, rta, SystemOpenPopup);
                UIPopupQueueManager.Instance.AddPopup(queue, false, true);
            }
            else
            {//不弹窗  发消息通知

                // Otherwise the button is shown through the same event used by the initial pass.
                LogicEvnetSystem.Publish(LogicEventType.EVE_SystemOpen_ShowSystemBtn, curSystemOpenList[i]);
            }
            // EVE_SystemOpen is published once for every item that reaches this point, whether it
            // got a popup or not.
            LogicEvnetSystem.Publish(LogicEventName.EVE_SystemOpen, LogicEventName.GROUP_UI);
        }
    }
    /// <summary>
    /// Returns true for table IDs 131 to 134, and only while GetTransfigrationId reports a value
    /// above zero.
    /// </summary>
    bool TransAndSkill(SystemUnlockDataItem item)
    {
        if (GameGlobal.GetTransfigrationId(0, null) > 0)
        {
            if (item.ID == 131 || item.ID == 132 || item.ID == 133 || item.ID == 134)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called by the popup queue with the args built in CheckOpenSystem; it casts them back to read
    /// the item and sets both flags.
    /// </summary>
    void SystemOpenPopup(EventArgs a)
    {
        isOpening = true;
        isPopUping = true;
        SystemOpenPopupArgs c = (SystemOpenPopupArgs)a;
        UISystem.Push(new FunOpenContext(c.systemUnlockDataItem), false);
    }

    /// <summary>
    /// Returns false when there is no role data and true for ids missing from the table; otherwise
    /// it applies the same three tests as CheckOpenSystem.
    /// </summary>
    public bool IsOpen(int systemId, bool isShowTip = false)
    {
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null)
        {
            return false;
        }
        if (DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItemDic.ContainsKey(systemId))
        {
            SystemUnlockDataItem systemUnlockDataItem = DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItemDic[systemId];
            bool isTaskFinish = false;
            if (systemUnlockDataItem.NeedTaskId == 0)
            {
                isTaskFinish = true;
            }
            else
            {
                isTaskFinish = IsTaskFinish(systemUnlockDataItem.NeedTaskId);
            }
            bool isParamFinish = IsParamFinish(systemUnlockDataItem);
            if (GameGlobal.Data.roleData.Level >= systemUnlockDataItem.NeedLevel && isTaskFinish && isParamFinish)
            {
                return true;
            }
            if (isShowTip)
            {
                // Hints follow a fixed priority: Param first, then level and task together, then
                // task alone, then level alone, and only one hint shows. Task hints need the task
                // node to exist in ConfigTasks.
                if (!isParamFinish)
                {
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("首次获的宠物后解锁")));
                }
                else if (GameGlobal.Data.roleData.Level < systemUnlockDataItem.NeedLevel && !isTaskFinish)
                { //提示 完成某任务并且达到X级
                    var taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(systemUnlockDataItem.NeedTaskId);
                    if (taskNode != null)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("等级达到[<color=#4fff85>{0}</color>]级并且完成任务[<color=#4fff85>{1}</color>]后解锁"), systemUnlockDataItem.NeedLevel, GameGlobal.GetLang(taskNode.Title)));
                    }
                }
                else if (!isTaskFinish)
                {//提示完成某任务
                    var taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(systemUnlockDataItem.NeedTaskId);
                    if (taskNode != null)
                    {
                        HintMsgView.Hint(string.Format(GameGlobal.GetLang("完成任务[<color=#4fff85>{0}</color>]后解锁"), GameGlobal.GetLang(taskNode.Title)));
                    }
                }
                else if (GameGlobal.Data.roleData.Level < systemUnlockDataItem.NeedLevel)
                {//提示达到X级
                    HintMsgView.Hint(string.Format(GameGlobal.GetLang("等级达到[<color=#4fff85>{0}</color>]级后解锁"), systemUnlockDataItem.NeedLevel));
                }
            }
            return false;
        }
        return true;
    }

    public SystemUnlockDataItem GetSystemDataById(int systemId)
    {
        SystemUnlockDataItem result = null;
        DataTableManager.Get<ConfigSystemUnlockData>().SystemUnlockDataItemDic.TryGetValue(systemId, out result);
        return result;
    }

    /// <summary>
    /// Scans OldTaskData linearly for a matching TaskID; missing data counts as not finished.
    /// </summary>
    private bool IsTaskFinish(int taskId)
    {
        bool isFinish = false;
        if (GameGlobal.Data == null || GameGlobal.Data.roleData == null || GameGlobal.Data.roleData.OldTaskData == null)
        {
            return isFinish;
        }
        for (int i = 0; i < GameGlobal.Data.roleData.OldTaskData.Count; i++)
        {
            if (taskId == GameGlobal.Data.roleData.OldTaskData[i].TaskID)
            {
                isFinish = true;
                break;
            }
        }
        return isFinish;
    }

    /// <summary>
    /// A Param of 0 needs nothing; any other value passes only when roleData.GainPetTicks equals
    /// -1.
    /// </summary>
    private bool IsParamFinish(SystemUnlockDataItem unlockItem)
    {
        bool isFinish = false;
        if (unlockItem.Param == 0)
        {
            isFinish = true;
        }
        else
        {
            if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.GainPetTicks == -1)
            {
                isFinish = true;
            }
            else
            {
                isFinish = false;
            }
        }
        return isFinish;
    }

    /// <summary>
    /// Switches the recharge buttons on the main UI. With CZTaskID 1 and ShouchongType
    /// RechargeNoLingqv, it shows the "ShouChong" button, which must already be registered, and
    /// returns.
    /// </summary>
    public void TryShowShouChongBtn()
    {
        bool CloseShouChong = false;
        if (GameGlobal.Data.roleData.CZTaskID == 1)
        {
            if (GlobalMethod.ShouchongType == FirstRechargeType.RechargeNoLingqv)
            {
                allSystemBtn["ShouChong"].gameObject.SetActive(true);
                return;
            }
            else
            {
                // The threshold comes from a config string parsed as a float. The close branch
                // needs the recharge money to be strictly above it, so 100 against a threshold of
                // 100 keeps the button open.
                float LeichongContionMoney = float.Parse(DataTableManager.Get<ConfigSystemParams>().GetValueByName("LeiChongRechargeChangeAccumulative"));

                if (GlobalMethod.nRechargeMoney > LeichongContionMoney)
                    CloseShouChong = true;
            }
        }

        // With any CZTaskID other than 1, CloseShouChong stays false and OpenChongzhiBtn is
        // called.
        if (CloseShouChong)
        {
            MainUI_TopIconBox.Instance.ColseChongZhiBtn();
        }
        else
        {
            MainUI_TopIconBox.Instance.OpenChongzhiBtn();
        }
    }
    /// <summary>
    /// Carries the unlock item through the popup queue to SystemOpenPopup.
    /// </summary>
    class SystemOpenPopupArgs : EventArgs
    {
        public SystemUnlockDataItem systemUnlockDataItem;
    }
}
