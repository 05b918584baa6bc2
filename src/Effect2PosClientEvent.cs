/*
 * Client event that, once triggered, loads an effect asset and places it at a configured position
 * until a target event is removed. targetValue holds the asset name and x,y,z as invariant-culture
 * floats, and targetID names the event whose removal ends this one. On trigger it registers
 * checkEndId as a removal listener. End queues removal, starts NextId and destroys the effect if
 * it has loaded.
 */
using TeldeRia.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Effect2PosClientEvent : ClientEvent
{

    private bool _isTriggered = false;
    public bool IsTriggered
    {
        get
        {
            return _isTriggered;
        }
    }

    private Vector3 _pos = Vector3.zero;

    private int _targetEventId = 0;

    private string _resName = string.Empty;

    public Effect2PosClientEvent(ClientTriggerEventNode data)
        : base(data)
    {
        _targetEventId = data.targetID;
        // Expects at least four comma fields, such as a name then 1.5,0,-3. With fewer fields, the
        // indexing or parsing throws in the constructor.
        string[] temp = data.targetValue.Split(',');
        _resName = temp[0];
        float x = float.Parse(temp[1], CultureInfo.InvariantCulture);
        float y = float.Parse(temp[2], CultureInfo.InvariantCulture);
        float z = float.Parse(temp[3], CultureInfo.InvariantCulture);
        _pos = new Vector3(x, y, z);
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

    private GameObject effect;

    public override void End()
    {
        // State is set to END before Remove, because Remove's removal listeners include this
        // event's own checkEndId. That call then stops at its END guard instead of ending the
        // event again.
        this.state = ClientTriggerState.END;
        ClientEventMgr.Mgr.Remove(this);
        if (data.NextId > 0)
        {
            ClientEventMgr.Mgr.CallNext(data.NextId);
        }
        if (effect != null)
        {
            GameObject.Destroy(effect);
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
    /// Registered with the manager as the event triggers; ends this event when its target event is
    /// removed.
    /// </summary>
    private void checkEndId(int clientId)
    {
        // The listener stays registered until ClearMapEvent, so later removals still reach it
        // after this event has ended.
        if (state == ClientTriggerState.END)
        {
            return;
        }
        if (clientId == _targetEventId)
        {
            End();
        }
    }

    private void onTriggerEnter()
    {
        JoyStickInput.StopAgentAndInput();
        this.state = ClientTriggerState.UPDATE;
        ClientEventMgr.Mgr.CheckForNewBeeFight(data);
        ClientEventMgr.Mgr.AddRemoveLister(checkEndId);
        ClientEventMgr.Mgr.CheckBeginListener(data.ID);

        // Loading is asynchronous. The instance is placed with unit scale and no rotation, then
        // stored so End can destroy it.
        TeldeRia.Common.GameUtility.GetEmptyLoader(
           _resName,
           _resName,
           false, true,
           (TeldeRia.Common.ABLoaderData ab, GameObject g) =>
           {
               g.transform.position = _pos;
               g.transform.localScale = Vector3.one;
               g.transform.rotation = Quaternion.identity;
               effect = g;
           });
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
