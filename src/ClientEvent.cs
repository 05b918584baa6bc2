/*
 * Abstract base for scripted client events such as dramas and guides. The constructor builds the
 * event's trigger from the same config node. An unknown trigger type yields null, so subclasses
 * test trigger before checking it. The state field holds the lifecycle shared by all subclasses.
 */
using TeldeRia.Client.Scene;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

public abstract class ClientEvent
{
    protected ClientTrigger trigger;
    public ClientTriggerEventNode data;
    protected ClientTriggerState state;

    public ClientEvent(ClientTriggerEventNode data)
    {
        this.data = data;
        ClientTriggerFactoy trigerfactory = new ClientTriggerFactoy();
        this.trigger = trigerfactory.CreateClientTrigger(data);
    }

    /// <summary>
    /// 事件开始
    /// </summary>
    public abstract void Start();
    /// <summary>
    /// 更新
    /// </summary>
    public abstract void Update();
    /// <summary>
    /// 结束事件
    /// </summary>
    public abstract void End();

    public abstract void CallWait();

    protected abstract bool checkEvent();

}
