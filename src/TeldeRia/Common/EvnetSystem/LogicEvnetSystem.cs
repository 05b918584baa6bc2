/*
 * Routes published events to subscribed callbacks through two static registries. The string
 * registry joins an event name and a group into one "name:group" key holding a combined delegate.
 * The Subscribe and DeSubscribe overloads only fix the callback's arity and forward to
 * AddSubScribe and RemoveSubScribe, and Publish builds the same key and calls the stored delegate
 * dynamically with its arguments. The second registry is keyed by LogicEventType, stores
 * LogicEventAction delegates, and has its own add, remove and publish methods. Entries stay in
 * static state until removed with the same key and an equal delegate.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Util;

namespace TeldeRia.Common.EvnetSystem
{
    public static class LogicEvnetSystem
    {
        /// <summary>
        /// Maps "name:group" to all its subscribers combined. A key may map to null after its last
        /// callback is removed, or after removal was called for a key never subscribed.
        /// </summary>
        private static Dictionary<string, Delegate> _dicEventCallBacks = new Dictionary<string, Delegate>();
        private static Dictionary<LogicEventType, LogicEventAction> t_newdicEventCallBacks = new Dictionary<LogicEventType, LogicEventAction>();
        /// <summary>
        /// Callbacks under one key must share one exact delegate type, because Delegate.Combine
        /// throws ArgumentException on mixed types, for example a MyAction&lt;int&gt; and a
        /// MyAction&lt;string&gt; subscribed to the same name and group.
        /// </summary>
        public delegate void MyAction();
        public delegate void MyAction<T0>(T0 t0);
        public delegate void MyAction<T0, T1>(T0 t0, T1 t1);
        public delegate void MyAction<T0, T1, T2>(T0 t0, T1 t1, T2 t2);
        public delegate void MyAction<T0, T1, T2, T3>(T0 t0, T1 t1, T2 t2, T3 t3);
        public delegate void MyAction<T0, T1, T2, T3, T4>(T0 t0, T1 t1, T2 t2, T3 t3, T4 t4);
        /// <summary>
        /// Callback for the typed registry; it receives the event that fired and the array passed
        /// to Publish.
        /// </summary>
        public delegate void LogicEventAction(LogicEventType e, object[] T);

        /// <summary>
        /// 添加事件订阅
        /// </summary>
        public static void Subscribe(string ev_name, string group, MyAction callback)
        {
            AddSubScribe(ev_name, group, callback);
        }

        public static void Subscribe<T0>(string ev_name, string group, MyAction<T0> callback)
        {
            AddSubScribe(ev_name, group, callback);
        }

        public static void Subscribe<T0, T1>(string ev_name, string group, MyAction<T0, T1> callback)
        {
            AddSubScribe(ev_name, group, callback);
        }

        public static void Subscribe<T0, T1, T2>(string ev_name, string group, MyAction<T0, T1, T2> callback)
        {
            AddSubScribe(ev_name, group, callback);
        }

        public static void Subscribe<T0, T1, T2, T3>(string ev_name, string group, MyAction<T0, T1, T2, T3> callback)
        {
            AddSubScribe(ev_name, group, callback);
        }

        public static void Subscribe<T0, T1, T2, T3, T4>(string ev_name, string group, MyAction<T0, T1, T2, T3, T4> callback)
        {
            AddSubScribe(ev_name, group, callback);
        }

        /// <summary>
        /// 取消事件订阅
        /// </summary>
        public static void DeSubscribe(string ev_name, string group, MyAction callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        public static void DeSubscribe<T0>(string ev_name, string group, MyAction<T0> callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        public static void DeSubscribe<T0, T1>(string ev_name, string group, MyAction<T0, T1> callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        public static void DeSubscribe<T0, T1, T2>(string ev_name, string group, MyAction<T0, T1, T2> callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        public static void DeSubscribe<T0, T1, T2, T3>(string ev_name, string group, MyAction<T0, T1, T2, T3> callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        public static void DeSubscribe<T0, T1, T2, T3, T4>(string ev_name, string group, MyAction<T0, T1, T2, T3, T4> callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        public static void DeSubscribeWithDelegate(string ev_name, string group, Delegate callback)
        {
            RemoveSubScribe(ev_name, group, callback);
        }

        /// <summary>
        /// 添加事件订阅
        /// </summary>
        private static void AddSubScribe(string ev_name, string group, Delegate d)
        {
            Delegate delegateToInvoke = null;
            // Example: the name "HintMsg" with the group "UI" gives "HintMsg:UI". RemoveSubScribe
            // and Publish build the key the same way, so both parts must match exactly.
            string callback = ev_name + ":" + group;
            if (_dicEventCallBacks.TryGetValue(callback, out delegateToInvoke))
            {
                if (delegateToInvoke != null)
                {
                    // Appends to the invocation list. Subscribing the same delegate twice keeps
                    // both copies, so it runs twice per Publish.
                    delegateToInvoke = Delegate.Combine(delegateToInvoke, d);
                }
                else
                {
                    // A null entry left by removals counts as having no subscribers.
                    delegateToInvoke = d;
                }
            }
            else
            {
                delegateToInvoke = d;
            }
            _dicEventCallBacks[callback] = delegateToInvoke;
        }

        /// <summary>
        /// 取消事件订阅
        /// </summary>
        private static void RemoveSubScribe(string ev_name, string group, Delegate d)
        {
            Delegate delegateToInvoke = null;
            string callback = ev_name + ":" + group;
            if (_dicEventCallBacks.TryGetValue(callback, out delegateToInvoke))
            {
                if (delegateToInvoke != null)
                {
                    // Delegate.Remove drops the last occurrence of a delegate equal to d (same
                    // method and target) and returns null when nothing is left; if d is absent,
                    // the list is unchanged.
                    delegateToInvoke = Delegate.Remove(delegateToInvoke, d);
                }
                else
                {
                    LogSystem.Warn("LogicEventSystem:RemoveSubScribe:{0} has no subscriber", callback);
                }
                _dicEventCallBacks.Remove(callback);
            }
            else
            {
                LogSystem.Warn("LogicEventSystem:RemoveSubScribe:{0} has no subscriber", callback);
            }
            // The key ends up mapped to what remains, or to null when nothing remains or the key
            // was never subscribed.
            _dicEventCallBacks[callback] = delegateToInvoke;
        }

        /// <summary>
        /// 发布(通知)事件
        /// </summary>
        public static void Publish(string ev_name, string group, params object[] args)
        {
            Delegate delegateToInvoke = null;
            string ev = ev_name + ":" + group;

            // Any null element stops the publish without invoking anyone or logging, so callbacks
            // never receive null. args itself is null only when a caller passes a null array
            // explicitly.
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i] == null)
                    {
                        return;
                    }
                        
                }
            }

            // A key mapped to null is skipped silently; only keys never passed to add or remove
            // reach the warning.
            if (_dicEventCallBacks.TryGetValue(ev, out delegateToInvoke))
            {
                if (delegateToInvoke != null)
                {
                    // DynamicInvoke matches args to the delegate's parameters at run time. A wrong
                    // count or type throws, and an exception from a callback surfaces as
                    // TargetInvocationException and skips the callbacks after it.
                    delegateToInvoke.DynamicInvoke(args);
                }
            }
            else
            {
                NKDebugTool.LogWarning(
                    string.Format("LogicEventSystem:Pulish event:{0} has no subscriber", ev));
            }
        }
        /// <summary>
        /// Typed counterpart of the string add; adding the same action twice makes it run twice per
        /// Publish.
        /// </summary>
        public static void AddSubScribe(LogicEventType ev_name, LogicEventAction d)
        {

            if (t_newdicEventCallBacks.ContainsKey(ev_name))
            {
                var delegateToInvoke = t_newdicEventCallBacks[ev_name];
                if (delegateToInvoke != null)
                {
                    delegateToInvoke += d;
                }
                else
                {
                    delegateToInvoke = d;
                }
                t_newdicEventCallBacks[ev_name] = delegateToInvoke;
            }
            else
            {
                var delegateToInvoke = d;
                t_newdicEventCallBacks.Add(ev_name, delegateToInvoke);

            }
        }

        /// <summary>
        /// 取消事件订阅
        /// </summary>
        public static void RemoveSubScribe(LogicEventType ev_name, LogicEventAction d)
        {
            if (t_newdicEventCallBacks.ContainsKey(ev_name))
            {
                // A missing or null entry makes removal a silent no-op, with no warning.
                if(t_newdicEventCallBacks[ev_name] == null)
                {
                    return;
                }

                t_newdicEventCallBacks[ev_name] = (LogicEventAction)Delegate.Remove(t_newdicEventCallBacks[ev_name], d);
            }
            else
            {
                return;
            }
        }

        public static void Publish(LogicEventType ev_name, params object[] T)
        {
            // Calls all actions for the event with the event itself and the array as passed, null
            // elements included. With no subscribers, nothing happens and nothing is logged.
            if (t_newdicEventCallBacks.ContainsKey(ev_name) && t_newdicEventCallBacks[ev_name] != null)
            {
                t_newdicEventCallBacks[ev_name](ev_name, T);
            }

        }
    }
}
