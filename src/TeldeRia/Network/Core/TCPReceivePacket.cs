/*
 * Rebuilds packets from a TCP byte stream that may arrive split or merged. WriteData first gathers
 * a 6-byte header (4-byte length, 2-byte command ID) into CmdHeaderBuffer, across as many calls as
 * needed. It then copies payload bytes into the reusable PacketBytes array until the announced
 * size is reached. Next it hands the packet to NetworkEventSystem.HandleMsg, clears the parse
 * state and recurses on any bytes left over. All parse state is guarded by lock(this), which the
 * recursive calls re-enter on the same thread, and Reset returns the object to header-seeking
 * state so a pool can reuse it.
 */
namespace TeldeRia.Network.Core {
    using System;
    using System.Net.Sockets;
    using TeldeRia.Network.EventSystem;
    using TeldeRia.Network.Tool;

/// <summary>
/// TCP收包：解析包头（长度+指令ID），收齐包数据后分发给网络事件系统
/// </summary>
public class TCPReceivePacket: IDisposable {

    /// <summary>
    /// 存储数据的地方
    /// </summary>
    private byte[] PacketBytes;

    /// <summary>
    /// 接收数据包
    /// </summary>
    /// <param name="recvBufferSize">缓冲buff长度</param>
    public TCPReceivePacket(int recvBufferSize=2*0x10000) {
        // The default size is 0x20000 (131072) bytes. This is larger than any payload WriteData
        // accepts (a header length below 0x20000, minus 2), so one buffer holds any accepted
        // packet.
        PacketBytes = new byte[recvBufferSize];
    }
    
    /// <summary>
    /// Returns the shared payload array itself, which the next packet refills. Only the first
    /// PacketDataSize bytes belong to the current packet.
    /// </summary>
    public byte[] GetPacketBytes()
    {
        return PacketBytes;
    }
    
    /// <summary>
    /// 当前Socket
    /// </summary>
    public Socket CurrentSocket {
        get { return _Socket; }
        set { _Socket = value; }
    }
    private Socket _Socket;

    /// <summary>
    /// 当前TCP指令
    /// </summary>
    public int PacketCmdID {
        get {
            int ret = 0;
            lock (this) {
                ret = _PacketCmdID;
            }
            return ret;
        }
    }
    private int _PacketCmdID;
    /// <summary>
    /// 当前包数据大小
    /// </summary>
    public int PacketDataSize {
        get {
            int ret = 0;
            lock (this) {
                ret = _PacketDataSize;
            }
            return ret;
        }
    }
    private int _PacketDataSize;

    /// <summary>
    /// 已接收的包数据大小
    /// </summary>
    private int PacketDataHaveSize;
    private bool IsWaitingData = false; //是不是正在等待包数据传输过来
    private int CmdHeaderSize;
    private byte[] CmdHeaderBuffer = new byte[6];


    #region IDisposable 成员

    public void Dispose() {
        Reset();
    }
    #endregion

    /// <summary>
    /// 销毁动态分配的内存（主要缓存的包数据内存）
    /// </summary>
    public void Destroy() {

    }

    /// <summary>
    /// 写入数据包供游戏流程解析
    /// </summary>
    /// <param name="buffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public bool WriteData(byte[] buffer, int offset, int count) {
        bool ret = false;
        lock (this) {
            if (IsWaitingData) {
                // Copies at most the bytes still missing. For example, expecting 25 with 10
                // already held and 40 offered, amount is 15 and the remaining 25 are parsed as the
                // start of the next header.
                int amount = (count < (_PacketDataSize - PacketDataHaveSize)) ? count : (_PacketDataSize - PacketDataHaveSize); //能字节拷贝数量 
                if (amount > 0) {
                    DataHelper.CopyBytes(PacketBytes, PacketDataHaveSize, buffer, offset, amount);
                    PacketDataHaveSize += amount;
                }
                if (PacketDataHaveSize >= _PacketDataSize) // 收包完毕
                {
                    ret = NetworkEventSystem.HandleMsg(PacketCmdID, GetPacketBytes(), PacketDataSize);

                    // Clearing the state before the recursion below lets the leftover bytes be
                    // parsed as a fresh header.
                    _PacketCmdID = 0;
                    _PacketDataSize = 0;
                    PacketDataHaveSize = 0;
                    IsWaitingData = false; // 不再等待数据，开始寻找包头
                    CmdHeaderSize = 0;
                    if (count > amount) // 有剩余的数据
                    {
                        offset += amount;
                        count -= amount;
                        ret = WriteData(buffer, offset, count); // 继续处理当前流
                        return ret;
                    }
                }
                return true;
            }// ENd If IsWaittingData
            // 整理当前流中的命令新号 
            int NeedAmount = ((count <= (6 - CmdHeaderSize)) ? count : (6 - CmdHeaderSize)); //能字节拷贝数量 
            DataHelper.CopyBytes(CmdHeaderBuffer, CmdHeaderSize, buffer, offset, NeedAmount);
            CmdHeaderSize += NeedAmount;
            if (CmdHeaderSize < 6) {
                return true;
            }
            // Both fields are read in the machine's byte order, which matches how TCPSendPacket
            // writes them.
            _PacketDataSize = BitConverter.ToInt32(CmdHeaderBuffer, 0);
            _PacketCmdID = BitConverter.ToInt16(CmdHeaderBuffer, 4);
            //错误指令头长度
            if (_PacketDataSize <= 0 || _PacketDataSize >= 2 * 0x10000) {
                return false;
            }
            offset += NeedAmount;
            count -= NeedAmount;
            IsWaitingData = true;
            PacketDataHaveSize = 0;
            // The length counts the 2-byte command ID, which was already read, so the payload to
            // wait for is 2 less. A sender length of 27 means 25 more bytes.
            _PacketDataSize -= 2;
            // 继续解析本次数据flow的后续长度
            ret = WriteData(buffer, offset, count);
        }
        return ret;
    }

  
    /// <summary>
    /// 重置数据
    /// </summary>
    public void Reset() {
        lock (this) {
            // Also drops the socket, so a pooled object holds no connection until Pop assigns one.
            _Socket = null;
            _PacketCmdID = 0;
            _PacketDataSize = 0;
            PacketDataHaveSize = 0;
            IsWaitingData = false; // 不再等待数据，开始寻找包头
            CmdHeaderSize = 0;
        }
    }
}
}
