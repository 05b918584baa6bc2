namespace TeldeRia.Network.EventSystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using ProtoBuf;
    using TeldeRia.Network.Tool;
    using UnityEngine;

    /// <summary>
    /// 网络事件系统：服务器消息按指令ID登记类型和监听，收包线程解析后排队到主线程派发
    /// </summary>
    public static class NetworkEventSystem
    {
        private static readonly Dictionary<int, Type> msgTypes = new Dictionary<int, Type>();
        private static readonly Dictionary<int, Action<NetworkEventArgs>> listeners = new Dictionary<int, Action<NetworkEventArgs>>();
        private static readonly Queue<Action> mainThreadQueue = new Queue<Action>();
        private static Pump pump;

        /// <summary>
        /// A type reads the body as that protobuf class into protoObj; null reads it as text split on ':' into fields.
        /// </summary>
        public static void RegisterServerMsgType(int cmdId, Type protoType = null)
        {
            lock (msgTypes)
            {
                msgTypes[cmdId] = protoType;
            }
            EnsurePump();
        }

        public static void AddServerMsgListener(int cmdId, Action<NetworkEventArgs> handler)
        {
            Action<NetworkEventArgs> current;
            listeners.TryGetValue(cmdId, out current);
            listeners[cmdId] = current + handler;
            EnsurePump();
        }

        public static void RemoveServerMsgListener(int cmdId, Action<NetworkEventArgs> handler)
        {
            Action<NetworkEventArgs> current;
            if (listeners.TryGetValue(cmdId, out current))
            {
                listeners[cmdId] = current - handler;
            }
        }

        /// <summary>
        /// Runs the action on the next frame of the main thread; callable from socket threads.
        /// </summary>
        public static void QueueOnMainThread(Action action)
        {
            lock (mainThreadQueue)
            {
                mainThreadQueue.Enqueue(action);
            }
        }

        /// <summary>
        /// Called by the receive thread for each whole message. Unregistered commands are dropped; a body
        /// that does not read as its registered type returns false.
        /// </summary>
        public static bool HandleMsg(int cmdId, byte[] data, int count)
        {
            NKPingHandle.RecordRecvCmd(cmdId);
            Type type;
            lock (msgTypes)
            {
                if (!msgTypes.TryGetValue(cmdId, out type))
                {
                    return true;
                }
            }
            NetworkEventArgs e = new NetworkEventArgs();
            e.CmdID = cmdId;
            e.bytesData = new byte[count];
            Buffer.BlockCopy(data, 0, e.bytesData, 0, count);
            if (type == null)
            {
                e.fields = Encoding.UTF8.GetString(e.bytesData).Split(':');
            }
            else
            {
                try
                {
                    e.protoObj = Serializer.Deserialize(type, new MemoryStream(e.bytesData));
                }
                catch (Exception ex)
                {
                    Debug.LogError("NetworkEventSystem: cmd " + cmdId + " is not a " + type.Name + ": " + ex.Message);
                    return false;
                }
            }
            QueueOnMainThread(delegate { Dispatch(e); });
            return true;
        }

        private static void Dispatch(NetworkEventArgs e)
        {
            Action<NetworkEventArgs> handler;
            if (listeners.TryGetValue(e.CmdID, out handler) && handler != null)
            {
                handler(e);
            }
        }

        /// <summary>
        /// Runs everything queued so far, in order.
        /// </summary>
        internal static void RunQueued()
        {
            while (true)
            {
                Action action;
                lock (mainThreadQueue)
                {
                    if (mainThreadQueue.Count == 0)
                    {
                        return;
                    }
                    action = mainThreadQueue.Dequeue();
                }
                action();
            }
        }

        private static void EnsurePump()
        {
            if (pump == null)
            {
                GameObject go = new GameObject("NetworkEventSystem");
                UnityEngine.Object.DontDestroyOnLoad(go);
                pump = go.AddComponent<Pump>();
            }
        }

        /// <summary>
        /// Drains the main-thread queue once a frame.
        /// </summary>
        private class Pump : MonoBehaviour
        {
            private void Update()
            {
                RunQueued();
            }
        }
    }
}
