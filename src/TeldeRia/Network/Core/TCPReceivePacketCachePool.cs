/*
 * Keeps idle TCPReceivePacket objects on a stack behind a lock. Pop reuses one, or creates one
 * when the stack is empty, and binds it to the given socket. Push resets the parse state and
 * socket before storing an object, and Destroy empties the stack, calling Destroy on each object.
 */
namespace TeldeRia.Network.Core {
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;

/// <summary>
/// TCP收包对象缓存池
/// </summary>
public class TCPReceivePacketCachePool {

    private Stack<TCPReceivePacket> pool;
    internal TCPReceivePacketCachePool(int capacity) {
        pool = new Stack<TCPReceivePacket>(capacity);
    }

    internal int Count {
        get {
            lock (pool) {
                return pool.Count;
            }
        }
    }
    internal TCPReceivePacket Pop(Socket s) {
        lock (pool) {
            TCPReceivePacket item = null;
            if (pool.Count <= 0) {
                item = new TCPReceivePacket();
                item.CurrentSocket = s;
                return item;
            }
            item = pool.Pop();
            item.CurrentSocket = s;
            return item;
        }
    }
    internal void Push(TCPReceivePacket item) {
        // A null item is refused with an exception rather than stored, so Pop cannot hand out a
        // null pushed here.
        if (item == null) {
            throw new ArgumentNullException("添加到TCPInPacketPool 的item不能是空(null)");
        }
        lock (pool) {
            item.Reset();
            pool.Push(item);
        }
    }

    /// <summary>
    /// 销毁全池对象
    /// </summary>
    public void Destroy() {
        lock (pool) {
            while (pool.Count > 0) {
                TCPReceivePacket item = pool.Pop();
                item.Destroy();
                item = null;
            }
        }
    }
}
}
