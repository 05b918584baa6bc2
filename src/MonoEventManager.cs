/*
 * Ties global event listeners to a GameObject's lifetime. Each static helper registers the
 * callback with NetworkEventSystem or LogicEvnetSystem, then gets or adds this component on the
 * given object and records the callback in one of three tables. OnDestroy walks all tables and
 * unregisters every recorded callback. Callers must register through these helpers, not the global
 * systems directly, for this cleanup to happen.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Common.EvnetSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using TeldeRia.Network.EventSystem;

public class MonoEventManager : MonoBehaviour
{
    /// <summary>
    /// Network listeners keyed by message id; the same action added twice is stored twice and
    /// removed twice.
    /// </summary>
    Dictionary<int, List<Action<NetworkEventArgs>>> dicNetworkDelegate = new Dictionary<int, List<Action<NetworkEventArgs>>>();
    /// <summary>
    /// Old-style logic listeners keyed by "event,group"; for example, event "Hp" and group "Player"
    /// give "Hp,Player".
    /// </summary>
    Dictionary<string, List<System.Delegate>> dicLogicDelegete = new Dictionary<string, List<System.Delegate>>();
    //!!!新的监听消息
    Dictionary<LogicEventType, List<LogicEvnetSystem.LogicEventAction>> new_dicLogicDelegete = new Dictionary<LogicEventType, List<LogicEvnetSystem.LogicEventAction>>();

    /// <summary>
    /// 增加监听网络消息
    /// </summary>
    /// <param name="msgid">网络消息ID</param>
    /// <param name="action">回调函数</param>
    public static void AddServerMsgListener(GameObject obj, int msgid, Action<NetworkEventArgs> action)
    {
        NetworkEventSystem.AddServerMsgListener(msgid, action);
        MonoEventManager a = obj.GetComponent<MonoEventManager>();
        if (null == a)
        {
            a = obj.AddComponent<MonoEventManager>();
        }
        a.privateAddServerMsgListener(msgid, action);
    }

    void privateAddServerMsgListener(int msgid, Action<NetworkEventArgs> action)
    {
        if (dicNetworkDelegate.ContainsKey(msgid))
        {
            dicNetworkDelegate[msgid].Add(action);
        }
        else
        {
            dicNetworkDelegate[msgid] = new List<Action<NetworkEventArgs>>();
            dicNetworkDelegate[msgid].Add(action);
        }
    }

    /// <summary>
    /// Each overload registers with the matching generic LogicEvnetSystem.Subscribe, then stores
    /// the delegate untyped so that OnDestroy can remove it with DeSubscribeWithDelegate whatever
    /// its type arguments.
    /// </summary>
    public static void Subscribe(GameObject o, string e, string g, LogicEvnetSystem.MyAction c)
    {
        LogicEvnetSystem.Subscribe(e, g, c);
        Subscribe2(o, e, g, c);
    }
    public static void Subscribe<T>(GameObject o, string e, string g, LogicEvnetSystem.MyAction<T> c)
    {
        LogicEvnetSystem.Subscribe<T>(e, g, c);
        Subscribe2(o, e, g, c);
    }

    public static void Subscribe<T, U>(GameObject o, string e, string g, LogicEvnetSystem.MyAction<T, U> c)
    {
        LogicEvnetSystem.Subscribe<T, U>(e, g, c);
        Subscribe2(o, e, g, c);
    }

    public static void Subscribe<T, U, V>(GameObject o, string e, string g, LogicEvnetSystem.MyAction<T, U, V> c)
    {
        LogicEvnetSystem.Subscribe<T, U, V>(e, g, c);
        Subscribe2(o, e, g, c);
    }
    public static void Subscribe<T, U, V, W>(GameObject o, string e, string g, LogicEvnetSystem.MyAction<T, U, V, W> c)
    {
        LogicEvnetSystem.Subscribe<T, U, V, W>(e, g, c);
        Subscribe2(o, e, g, c);
    }
    public static void Subscribe<T, U, V, W, X>(GameObject o, string e, string g, LogicEvnetSystem.MyAction<T, U, V, W, X> c)
    {
        LogicEvnetSystem.Subscribe<T, U, V, W, X>(e, g, c);
        Subscribe2(o, e, g, c);
    }

    /// <summary>
    /// Get-or-add means an object holds one MonoEventManager, shared by all its subscriptions.
    /// </summary>
    static void Subscribe2(GameObject obj, string n, string g, Delegate d)
    {
        MonoEventManager a = obj.GetComponent<MonoEventManager>();
        if (null == a)
        {
            a = obj.AddComponent<MonoEventManager>();
        }
        a.privateSubscribe(n, g, d);
    }

    void privateSubscribe(string n, string g, Delegate d)
    {
        // Event and group names must not contain a comma, since OnDestroy recovers them with
        // Split(',')[0] and [1].
        string key = n + "," + g;

        if (dicLogicDelegete.ContainsKey(key))
        {
            dicLogicDelegete[key].Add(d);
        }
        else
        {
            dicLogicDelegete[key] = new List<Delegate>();
            dicLogicDelegete[key].Add(d);
        }
    }

    /// <summary>
    /// Runs when the component or its object is destroyed, including on unload of the scene it
    /// belongs to; this is what releases the global references to these callbacks.
    /// </summary>
    void OnDestroy()
    {
        //网络事件 
        foreach (var key in dicNetworkDelegate.Keys)
        {
            // Only the global registrations are removed; these tables are read, not modified, so
            // iterating their Keys here does not disturb the loop.
            for (int j = 0; j < dicNetworkDelegate[key].Count; j++)
            {
                NetworkEventSystem.RemoveServerMsgListener(key, dicNetworkDelegate[key][j]);
            }
        }

        //逻辑事件旧版
        foreach (var key in dicLogicDelegete.Keys)
        {
            for (int j = 0; j < dicLogicDelegete[key].Count; j++)
            {
                LogicEvnetSystem.DeSubscribeWithDelegate(key.Split(',')[0], key.Split(',')[1], dicLogicDelegete[key][j]);
            }
        }

        //逻辑事件新版
        foreach (var key in new_dicLogicDelegete.Keys)
        {
            for (int j = 0; j < new_dicLogicDelegete[key].Count; j++)
            {
                LogicEvnetSystem.RemoveSubScribe(key, new_dicLogicDelegete[key][j]);
            }
        }
    }

    #region 新版逻辑事件
    /// <summary>
    /// New-style overload keyed by LogicEventType; AddSubScribe registers globally, and OnDestroy
    /// pairs it with RemoveSubScribe.
    /// </summary>
    public static void Subscribe(GameObject o, LogicEventType eventKey, LogicEvnetSystem.LogicEventAction c)
    {
        LogicEvnetSystem.AddSubScribe(eventKey, c);
        Subscribe2(o, eventKey, c);
    }

    /// <summary>
    /// Mirrors the string-keyed Subscribe2 for the LogicEventType table.
    /// </summary>
    static void Subscribe2(GameObject obj, LogicEventType eventKey, LogicEvnetSystem.LogicEventAction d)
    {
        MonoEventManager a = obj.GetComponent<MonoEventManager>();
        if (null == a)
        {
            a = obj.AddComponent<MonoEventManager>();
        }
        a.privateSubscribe(eventKey, d);
    }

    void privateSubscribe(LogicEventType eventKey, LogicEvnetSystem.LogicEventAction d)
    {

        if (new_dicLogicDelegete.ContainsKey(eventKey))
        {
            new_dicLogicDelegete[eventKey].Add(d);
        }
        else
        {
            new_dicLogicDelegete[eventKey] = new List<LogicEvnetSystem.LogicEventAction>();
            new_dicLogicDelegete[eventKey].Add(d);
        }
    }

    #endregion
}
