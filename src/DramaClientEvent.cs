/*
 * Client event that plays a named drama once its trigger fires. On trigger it moves from CHECK to
 * UPDATE, optionally after Timedelay seconds. The drama's completion callback calls End, which
 * queues removal, restores the speech bubble and starts the chained NextId event.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 剧情点触发事件
/// </summary>
public class DramaClientEvent : ClientEvent
{
    private bool _isTriggered = false;
    public bool IsTriggered
    {
        get
        {
            return _isTriggered;
        }
    }
    private string dramaName;
    public DramaClientEvent(ClientTriggerEventNode data)
        : base(data)
    {
        // dramaName comes from targetValue and names the drama handed to DramaManager.
        dramaName = data.targetValue;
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
    private float _delayTime = 0;
    public override void Update()
    {
        // While a delay is pending, each frame only counts down and skips the state checks. When
        // the countdown reaches zero, the drama starts.
        if (_delayTime > 0)
        {
            _delayTime -= Time.deltaTime;
            if (_delayTime <= 0)
            {
                onTriggerEnter();//当延迟时间到达后，直接触发开始
            }
            return;
        }

        if (checkEvent()) return;
        if (this.state == ClientTriggerState.CHECK)
        {
            updateCheck();
        }
    }

    private ClientDrama drama;

    public override void End()
    {
        this.state = ClientTriggerState.END;
        ClientEventMgr.Mgr.Remove(this);
        SpeechBubbleManager.single.gameObject.SetActive(true);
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
        // The node with ID 101 starts without consulting its trigger. Other nodes need a trigger
        // that reports entry.
        if (data.ID == 101 || trigger != null && trigger.CheckOnEnter())
        {
            if (data.Timedelay > 0)
            {
                this._delayTime = data.Timedelay;
                return;
            }

            onTriggerEnter();
        }

    }

    private void onTriggerEnter()
    {
        JoyStickInput.StopAgentAndInput();
        // State becomes UPDATE so updateCheck stops running while the drama plays. The speech
        // bubble hidden here is shown again in End.
        drama = new ClientDrama();
        ClientEventMgr.Mgr.CheckForNewBeeFight(data);
        DramaManager.Share.StartPlay(drama,true, DramaManager.Share.dramaCamera, dramaName, null, (e) => { this.End(); });
        this.state = ClientTriggerState.UPDATE;
        ClientEventMgr.Mgr.CheckBeginListener(data.ID);
        SpeechBubbleManager.single.gameObject.SetActive(false);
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
