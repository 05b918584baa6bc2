/*
 * Moves protobuf objects to and from packet bytes. Serializing writes to a fresh MemoryStream,
 * which is then handed with a command id to TCPSendPacket.MakeTCPOutPacket. Deserializing reads a
 * slice of a byte array. Text can also be zlib-compressed to Base64.
 */
namespace TeldeRia.Network.Tool
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;
    using ProtoBuf;
    using TeldeRia.Network.Core;

    /// <summary>
    /// 协议数据辅助：字节拷贝、protobuf对象与字节/发包互转
    /// </summary>
    public static class DataHelper
    {
        public static void CopyBytes(byte[] dst, int dstOffset, byte[] src, int srcOffset, int count)
        {
            // The destination comes first here, unlike in Buffer.BlockCopy. Counts are in bytes,
            // and a range past either array's end throws.
            Buffer.BlockCopy(src, srcOffset, dst, dstOffset, count);
        }

        public static T BytesToObject<T>(byte[] data, int offset, int length)
        {
            // Only length bytes starting at offset are read; the MemoryStream wraps data without
            // copying it.
            return Serializer.Deserialize<T>(new MemoryStream(data, offset, length));
        }

        /// <summary>
        /// Serializes the object as the protobuf body of a packet with command cmd.
        /// </summary>
        public static TCPSendPacket ObjectToTCPOutPacket<T>(this T instance, TCPSendPacketCachePool pool, int cmd)
        {
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, instance);
            return TCPSendPacket.MakeTCPOutPacket(pool, ms, cmd);
        }

        /// <summary>
        /// UTF-8 text, zlib-compressed, as Base64.
        /// </summary>
        public static string ZipStringToBase64(string text)
        {
            MemoryStream ms = new MemoryStream();
            // Disposing the ZLibStream flushes the final compressed block, which is why ToArray
            // comes after the using block. ToArray still works on the closed MemoryStream.
            using (ZLibStream zip = new ZLibStream(ms, CompressionLevel.Optimal))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                zip.Write(bytes, 0, bytes.Length);
            }
            // The result encodes a 2-byte zlib header, the deflate data and a 4-byte Adler-32
            // trailer.
            return Convert.ToBase64String(ms.ToArray());
        }
    }
}
