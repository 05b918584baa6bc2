/*
 * Hands out TCPSendPacket objects from a locked stack, creating a new one when the stack is empty.
 * On Push it rewinds each returned packet before storing it, so the packet's next FinalWriteData
 * call is accepted.
 */
namespace TeldeRia.Network.Core {
    using System;
    using System.Collections.Generic;

/// <summary>
/// TCP发包对象缓存池
/// </summary>
public class TCPSendPacketCachePool {

    private Stack<TCPSendPacket> pool;
    /// <summary>
    /// Counts the pools constructed in the process; the count is shared by all instances.
    /// </summary>
    private static uint instanceCount = 0;
    public TCPSendPacketCachePool(int capacity) {
        this.pool = new Stack<TCPSendPacket>(capacity);
        instanceCount++;
    }

    public int Count {
        get {
            lock (pool) {
                return pool.Count;
            }
        }
    }

    public TCPSendPacket Pop() {
        lock (pool) {
            if (pool.Count <= 0) {
                return new TCPSendPacket();
            }
            return pool.Pop();
        }
    }

    public void Push(TCPSendPacket item) {
        if (item == null) {
            throw new ArgumentNullException("添加到TCPOutPacketPool 的item不能是空(null)");
        }
        lock (pool) {
            item.Reset();
            pool.Push(item);
        }
    }
}
}
