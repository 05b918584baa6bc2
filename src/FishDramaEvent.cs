/*
 * Client event that, when triggered, sends the player into the fishing drama for a main task.
 * targetID is the task ID, and targetValue holds two comma fields passed to DramaCopyManager. The
 * event ends once the task is found or already past.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;

public class FishDramaEvent : ClientEvent
{

    private bool _isTriggered = false;
    public bool IsTriggered
    {
        get
        {
            return _isTriggered;
        }
    }

    private int targetId = 0;

    public FishDramaEvent(ClientTriggerEventNode data)
        : base(data)
    {

    }

    #region 主Update循环处理、事件成功
    public override void Start()
    {
        if (checkEvent()) return;
        if (IsTriggered)
        {
            this.End();
        }
        else
        {
            this.state = ClientTriggerState.CHECK;
        }
    }

    public override void Update()
    {
        if (checkEvent()) return;
        if (this.state == ClientTriggerState.CHECK)
        {
            updateCheck();
        }
    }

    public override void End()
    {
        this.state = ClientTriggerState.END;
        ClientEventMgr.Mgr.Remove(this);
        if (data.NextId > 0)
        {
            ClientEventMgr.Mgr.CallNext(data.NextId);
        }
    }
    #endregion


    #region 私有方法
    /// <summary>
    /// 检查是否到达条件事
    /// </summary>
    private void updateCheck()
    {
        if (trigger != null && trigger.CheckOnEnter())
        {
            onTriggerEnter();
        }

    }

    /// <summary>
    /// This method never sets state. If there is no role or no matching task, the event stays in
    /// CHECK and the trigger is tested again on later updates.
    /// </summary>
    private void onTriggerEnter()
    {
        int taskID = data.targetID;

        //如果任务已完成，结束当前事件
        if (GameGlobal.IsRoleExist())
        {


            // A completed main task ID above the target means the task is done. With target 120, a
            // completed ID of 125 ends the event, while 120 falls through to the task list scan.
            if (GameGlobal.Data.roleData.CompletedMainTaskID > taskID)
            {
                End();
                return;
            }
            if (GameGlobal.Data.roleData.TaskDataList != null && GameGlobal.Data.roleData.TaskDataList.Count > 0)
            {
                List<TaskData> datas = GameGlobal.Data.roleData.TaskDataList;

                for (int i = 0; i < datas.Count; i++)
                {
                    TaskData tempData = datas[i];
                    if (tempData.DoingTaskID == taskID)
                    {
                        var taskNode = DataTableManager.Get<ConfigTasks>().GetTaskXmlNodeByID(tempData.DoingTaskID);

                        TaskState ts = TaskManager.GetTaskState(taskNode);

                        // Only a task still in progress opens the drama, but finding the task ends
                        // the event whatever its task state.
                        if (ts == TaskState.Doing)
                        {
                            string[] v = data.targetValue.Split(',');
                            DramaCopyManager.Share.GoToFishDrama(taskNode, v[0], v[1]);
                        }
                        End();
                        break;
                    }
                }
            }
        }
    }
    #endregion

    protected override bool checkEvent()
    {
        return data == null || state == ClientTriggerState.END;
    }

    public override void CallWait()
    {
        onTriggerEnter();
    }
}
