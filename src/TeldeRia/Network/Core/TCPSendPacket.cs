/*
 * Builds an outgoing frame in a reusable MemoryStream: an 11-byte header (4-byte length, 2-byte
 * command ID, 1 check byte, 4-byte timestamp) followed by the body. Each FinalWriteData overload
 * accepts a body only into an empty stream, sizes the stream, copies the body to offset 11 and
 * calls Final to fill the header. PacketCmdID must therefore be set first, as MakeTCPOutPacket
 * does. Frame size is tracked by Position, not Length, and Reset rewinds the stream so a pool can
 * hand the object out again.
 */
namespace TeldeRia.Network.Core {
    using System;
    using System.IO;
    using System.Text;
    using TeldeRia.Network.Tool;
    using TeldeRia.Util;

/// <summary>
/// TCP发包：组装包头（长度、指令ID、CRC校验、时间戳）和包体
/// </summary>
public class TCPSendPacket: IDisposable {

    /// <summary>
    /// 自定义发消息包
    /// </summary>
    public readonly MemoryStream PacketData = new MemoryStream(1024);

    private readonly static System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
    private readonly CRC32 crc32 = new CRC32();
    private readonly byte[] localTimerBytes = new byte[4];

    public object Tag;

    public TCPSendPacket() {
    }
    public int PacketDataSize {
        get {
            return (int) PacketData.Position;
        }
    }

    /// <summary>
    /// 包头大小：指令ID + 包长度 + CRC + 时间戳
    /// </summary>
    public int PacketHeadSize {
        get {
            // Offsets within the frame are: length at 0, command ID at 4, check byte at 6,
            // timestamp at 7, and body from 11.
            return 2 + 4 + 1 + 4;
        }
    }
    /// <summary>
    /// 数据内容大小
    /// </summary>
    public int PacketBodySize {
        get {
            return Math.Max(PacketDataSize - PacketHeadSize, 0);
        }
    }
    public short PacketCmdID {
        get;
        set;
    }
    /// <summary>
    /// 追加在包尾（完善包体）
    /// </summary>
    /// <param name="data"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public bool FinalWriteData(byte[] data, int offset, int count) {
        // Only a fresh or reset packet (Position 0) takes a body; a second call returns false.
        if (PacketData.Position > 0 || data == null || offset + count > data.Length) {
            return false;
        }
        int s1 = this.PacketHeadSize;
        int s2 = count;
        int s3 = s1 + s2;
        // Keeping the total frame below 0x20000 satisfies the receiver's length check and buffer
        // size. For example, a 20-byte body gives s3 = 31.
        if (s3 >= 2 * 0x10000) {
            return false;
        }
        if (PacketData.Capacity < s3) {
            // Adds 8 bytes of slack, so GetBuffer exposes an array large enough for the direct
            // writes at offset s1.
            PacketData.Capacity = TCPSendPacket.GetExtendCapacity(s3);
        }
        // Setting Position instead of writing leaves Length unchanged. PacketDataSize and
        // PacketBodySize read Position, so this fixes the frame size before Final runs.
        PacketData.Position = s3;
        Buffer.BlockCopy(data, offset, PacketData.GetBuffer(), s1, s2);
        Final();
        return true;
    }

    public bool FinalWriteData(System.IO.MemoryStream buffer) {
        if (PacketData.Position > 0 || buffer == null) {
            return false;
        }
        int s1 = this.PacketHeadSize;
        // Takes the source's bytes from its start up to its current Position, that is, what has
        // been written to it.
        int s2 = (int) buffer.Position;
        int s3 = s1 + s2;
        if (s3 >= 2 * 0x10000) {
            return false;
        }
        if (PacketData.Capacity < s3) {
            PacketData.Capacity = TCPSendPacket.GetExtendCapacity(s3);
        }
        PacketData.Position = s3;
        Buffer.BlockCopy(buffer.GetBuffer(), 0, PacketData.GetBuffer(), s1, s2);
        Final();
        return true;
    }

    private static int GetExtendCapacity(int value) {
        return value + 8;
    }

    /// <summary>
    /// 追加在包尾（完善包体）
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool FinalWriteData(string str) {
        if (PacketData.Position > 0 || str == null) {
            return false;
        }
        int s1 = this.PacketHeadSize;
        // The encoded byte count, not the character count, sizes the frame, because a UTF-8
        // character can take several bytes.
        int s2 = utf8.GetByteCount(str);
        int s3 = s1 + s2;
        if (s3 >= 2 * 0x10000) {
            return false;
        }
        if (PacketData.Capacity < s3) {
            PacketData.Capacity = TCPSendPacket.GetExtendCapacity(s3);
        }
        PacketData.Position = s3;
        utf8.GetBytes(str, 0, str.Length, PacketData.GetBuffer(), s1);
        Final();
        return true;
    }

    #region 包编码
    /// <summary>
    /// Caches the result of GetSystemEndian; it stays -1 until the first write asks for it.
    /// </summary>
    private static int endian = -1;
    // 操作系统字节序
    private static int GetSystemEndian() {
        short probe = 0xff;
        byte[] bytes = BitConverter.GetBytes(probe);
        // 0xff stored as a short has its low byte first on little-endian machines, so a zero first
        // byte means big-endian.
        if (bytes[0] == 0) {
            //大端
            return 0;
        } else {
            //小端
            return 1;
        }
    }

    private static void ByteArrayPutInt(byte[] arr, int offset, int value) {
        if (endian == -1) {
            endian = GetSystemEndian();
        }
        // Both branches write the value in the machine's own byte order, the same order
        // BitConverter reads on the receiving side.
        if (endian == 0) {
            arr[offset] = (byte) (value >> 24);
            arr[offset + 1] = (byte) (value >> 16);
            arr[offset + 2] = (byte) (value >> 8);
            arr[offset + 3] = (byte) (value);
        } else {
            arr[offset + 3] = (byte) (value >> 24);
            arr[offset + 2] = (byte) (value >> 16);
            arr[offset + 1] = (byte) (value >> 8);
            arr[offset] = (byte) (value);
        }
    }

    private static void ByteArrayPutShort(byte[] arr, int offset, short value) {
        if (endian == -1) {
            endian = GetSystemEndian();
        }
        if (endian == 0) {
            arr[offset] = (byte) (value >> 8);
            arr[offset + 1] = (byte) (value);
        } else {
            arr[offset + 1] = (byte) (value >> 8);
            arr[offset] = (byte) (value);
        }
    }

    private void Final() {
        byte[] data = PacketData.GetBuffer();
        //包长度占4位：包体 + 指令ID + CRC + 时间戳
        ByteArrayPutInt(data, 0, this.PacketBodySize + 2 + 1 + 4);

        //指令字ID
        ByteArrayPutShort(data, 4, PacketCmdID);

        //生成CRC校验码 由当前时间和消息体生成（防止篡改协议）
        DateTime dt = DateTime.Now;
        // Ticks are 100-nanosecond units, so dividing the difference by 10,000,000 gives whole
        // seconds since the NKDateTime.Before1970Ticks reference.
        int localTimer = (int) ((dt.Ticks - NKDateTime.Before1970Ticks) / 10000000);
        ByteArrayPutInt(localTimerBytes, 0, localTimer);
        crc32.reset();
        crc32.update(localTimerBytes);
        int s0 = this.PacketHeadSize; //消息体起始位置
        crc32.update(PacketData.GetBuffer(), s0, PacketBodySize);
        // The check byte is CRC32 over the timestamp and then the body, reduced mod 255 and XORed
        // with the command ID mod 255. For example, command 300 contributes 45.
        uint cc1 = crc32.getValue() % 255;
        uint ccmdId = (uint) (PacketCmdID % 255);
        byte cc = (byte) (cc1 ^ ccmdId);
        data[6] = cc;
        Array.Copy(localTimerBytes, 0, data, 7, 4);
    }
    #endregion
    #region IDisposable 成员

    public void Reset() {
        // Rewinding to 0 is what lets FinalWriteData accept a new body; old bytes stay in the
        // buffer until they are overwritten.
        PacketData.Position = 0L;
        PacketCmdID = 0;
    }

    public void Dispose() {
        //不需要dispose 因为ms形象在内存池里的 数据清除后就能直接复用
        Tag = null;
    }
    #endregion

    public static TCPSendPacket MakeTCPOutPacket(TCPSendPacketCachePool pool, string str, int cmd) {
        TCPSendPacket outPacket = pool.Pop();
        // The command is truncated to 16 bits. If the body is rejected, the packet is still
        // returned, with PacketDataSize 0.
        outPacket.PacketCmdID = (short) cmd;
        outPacket.FinalWriteData(str);
        return outPacket;
    }

    public static TCPSendPacket MakeTCPOutPacket(TCPSendPacketCachePool pool, byte[] data, int offset, int length, int cmd) {

        TCPSendPacket outPacket = pool.Pop();

        outPacket.PacketCmdID = (short) cmd;

        outPacket.FinalWriteData(data, offset, length);
        return outPacket;
    }

    public static TCPSendPacket MakeTCPOutPacket(TCPSendPacketCachePool pool, System.IO.MemoryStream data, int cmd) {

        TCPSendPacket outPacket = pool.Pop();

        outPacket.PacketCmdID = (short) cmd;

        outPacket.FinalWriteData(data);

        return outPacket;
    }
}
}
