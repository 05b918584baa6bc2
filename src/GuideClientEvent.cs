/*
 * Client event that starts a tutorial guide when its trigger fires and can show a map effect for
 * it. On trigger it publishes StartAGuide with targetID, optionally after Timedelay seconds. It
 * also loads the effect named in GuideEffect as hidden and reveals it 1.5 seconds after load. The
 * event ends when GuideManager reports the guide done, or, if EndGuide names another client event,
 * when that event begins. End queues removal, starts NextId and destroys the effect.
 */
using System.Globalization;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using UnityEngine;

/// <summary>
/// 指引点触发事件
/// </summary>
public class GuideClientEvent : ClientEvent
{
    /// <summary>
    /// Seconds between the effect's load and its reveal; _showeffectTime counts this down.
    /// </summary>
    private float m_showeffectTime=1.5f;
    private float _showeffectTime = 0;
    private int otherClientId = 0;
    private float _delayTime = 0;
    private Vector3 _pos = Vector3.zero;
    private string _resName = string.Empty;
    private GameObject effect;
    private bool _isTriggered = false;
    public bool IsTriggered
    {
        get
        {
            return _isTriggered;
        }
    }
    public GuideClientEvent(ClientTriggerEventNode data)
        : base(data)
    {
        // An EndGuide that is empty or not a number leaves otherClientId at 0, which selects the
        // GuideManager completion check.
        int.TryParse(data.EndGuide, out otherClientId);
        // GuideEffect is optional. When set, it needs four comma fields: an asset name, then x,y,z
        // as invariant-culture floats.
        if (!string.IsNullOrEmpty(data.GuideEffect))
        {
            string[] temp = data.GuideEffect.Split(',');
            _resName = temp[0];
            float x = float.Parse(temp[1], CultureInfo.InvariantCulture);
            float y = float.Parse(temp[2], CultureInfo.InvariantCulture);
            float z = float.Parse(temp[3], CultureInfo.InvariantCulture);
            _pos = new Vector3(x, y, z);
        }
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
        
        // The reveal countdown runs before the delay and state checks, so it keeps ticking in any
        // state. When it reaches zero it clears m_GuideNow and shows the effect.
        if (_showeffectTime > 0)
        {
            _showeffectTime -= Time.deltaTime;
            if (_showeffectTime <= 0)
            {
                if(effect!=null)
                {
                    GameGlobal.Data.m_GuideNow = false;
                    effect.gameObject.SetActive(true);
                }
            }
        }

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
        else if (this.state == ClientTriggerState.UPDATE)
        {
            updateUpdate();
        }
    }

    void updateUpdate()
    {
        // With an end ID set, completion comes only through checkEnd, so the guide record is not
        // consulted.
        if (otherClientId > 0)
        {
            //除非特殊，否则比不能有其他的自定义事件的id，如果需要，可以再此进行结束该客户端自定义事件
            return;
        }

        if (GuideManager.HasGuided(data.targetID))
        {
            End();
        }
        
    }

    /// <summary>
    /// 检查客户端自定义事件结束id
    /// </summary>
    /// <param name="clientID"></param>
    public void checkEnd(int clientID)
    {
        // This method is registered as a begin listener, so it runs whenever a client event
        // triggers. Only the configured ID publishes EVE_GUIDEOTHER_CHECK and ends this event.
        if (clientID == otherClientId)
        {
            LogicEvnetSystem.Publish(LogicEventName.EVE_GUIDEOTHER_CHECK, LogicEventName.GROUP_GUIDE, new object[] { data.targetID });
            End();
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
        //关闭特效
        if (effect != null)
        {
            // A reveal countdown still running means m_GuideNow was set on load but not yet
            // cleared, so it is cleared here.
            if (_showeffectTime > 0)
            {
                GameGlobal.Data.m_GuideNow = false;
            }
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
            //延迟播放事件
            if (data.Timedelay > 0)
            {
                this._delayTime = data.Timedelay;
            }
            else
            {
                onTriggerEnter();
            }
        }

    }

    private void onTriggerEnter()
    {
        JoyStickInput.StopAgentAndInput();
        ClientEventMgr.Mgr.CheckForNewBeeFight(data);//检测是否为新手战斗
        this.state = ClientTriggerState.UPDATE;
        LogicEvnetSystem.Publish("StartAGuide", "guidemanager", new object[] { data.targetID, });

        if (otherClientId > 0)
        {
            ClientEventMgr.Mgr.AddBeginListener(checkEnd);
        }
        ClientEventMgr.Mgr.CheckBeginListener(data.ID);

        if (!string.IsNullOrEmpty(_resName))
        {
            TeldeRia.Common.GameUtility.GetEmptyLoader(
                _resName,
                _resName,
                false, true,
                (TeldeRia.Common.ABLoaderData ab, GameObject g) =>
                {
                    // An asset that arrives after End is destroyed instead of being shown.
                    if (this.state == ClientTriggerState.END)
                    {
                        GameObject.Destroy(g);
                        return;
                    }
                    g.transform.position = _pos;
                    g.transform.localScale = Vector3.one;
                    g.transform.rotation = Quaternion.identity;
                    effect = g;
                    // The effect is loaded hidden on the MapEffect layer. m_GuideNow stays true
                    // until the reveal or End clears it.
                    effect.gameObject.SetActive(false);
                    TeldeRia.Common.GameUtility.ReplaceLayerInChildren(effect, LayerMask.NameToLayer("MapEffect"), null);
                    _showeffectTime = m_showeffectTime;
                    GameGlobal.Data.m_GuideNow = true;
                });
        }
    }
    #endregion
    protected override bool checkEvent()
    {
        if (data == null)
        {
            NKDebugTool.LogError("please send this error 2 zhangsan:" + this + "data is Error!");
        }
        return data == null || state == ClientTriggerState.END;
    }

    public override void CallWait()
    {
        onTriggerEnter();
    }
}
