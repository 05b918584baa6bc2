/*
 * Exercises the client networking path end to end: TCPNetworkManager connects to a loopback
 * listener and sends a SpriteMoveData packet, and the test checks its framing and check byte
 * before echoing the body back in server framing. Replies reach listeners only when
 * NetworkEventSystem.RunQueued drains its queue, so each test pumps that queue until its listener
 * fires. The other tests feed TCPReceivePacket directly to check that split and joined packets
 * come out whole and that impossible lengths are refused.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TeldeRia.Common.Data;
using TeldeRia.Network.Core;
using TeldeRia.Network.EventSystem;
using TeldeRia.Network.Tool;
using Xunit;

public class NetworkTests
{
    // Runs the main-thread queue until the condition holds (the game drains it once a frame).
    static void PumpUntil(Func<bool> done)
    {
        Stopwatch sw = Stopwatch.StartNew();
        // Gives up after five seconds, and the final assert then fails the test instead of letting
        // it hang.
        while (!done() && sw.ElapsedMilliseconds < 5000)
        {
            NetworkEventSystem.RunQueued();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    static byte[] ReadExactly(Stream s, int n)
    {
        byte[] b = new byte[n];
        // A read may return fewer bytes than asked, so this loops; a read of 0 means the peer
        // closed early and fails the test.
        for (int got = 0; got < n; )
        {
            int r = s.Read(b, got, n - got);
            Assert.True(r > 0);
            got += r;
        }
        return b;
    }

    // Server-to-client framing: length (body + 2), command, body.
    static byte[] ServerPacket(short cmd, byte[] body)
    {
        MemoryStream ms = new MemoryStream();
        // Example: a 10-byte body gives a length of 12, followed by 2 command bytes and the body,
        // 16 bytes in all.
        ms.Write(BitConverter.GetBytes(body.Length + 2), 0, 4);
        ms.Write(BitConverter.GetBytes(cmd), 0, 2);
        ms.Write(body, 0, body.Length);
        return ms.ToArray();
    }

    [Fact]
    public void MoveRequestSentByClientComesBackThroughReceivePath()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        int port = ((IPEndPoint)server.LocalEndpoint).Port;
        string connected = null;
        SpriteMoveData received = null;
        // Registering 31117 with a type lets the receive path build a SpriteMoveData into
        // e.protoObj, which the listener casts.
        NetworkEventSystem.RegisterServerMsgType(31117, typeof(SpriteMoveData));
        Action<NetworkEventArgs> listener = e => received = (SpriteMoveData)e.protoObj;
        NetworkEventSystem.AddServerMsgListener(31117, listener);
        TCPNetworkManager client = new TCPNetworkManager(2);
        client.SocketConnect += (sender, e) => connected = e.Error;
        string ip;
        client.UpdateIpType("127.0.0.1", out ip);
        client.Connect(ip, port);
        using (TcpClient peer = server.AcceptTcpClient())
        {
            PumpUntil(() => connected != null);
            Assert.Equal("Success", connected);
            SpriteMoveData sent = new SpriteMoveData(1001, 7, 1, 12000, 34000, 0, 11000, 33000, 637000000000L, DataHelper.ZipStringToBase64("1,2;3,4"));
            Assert.True(client.SendData(DataHelper.ObjectToTCPOutPacket(sent, client.OutPacketPool, 31117)));

            // Client-to-server framing: length (body + 7), command, check byte, timestamp, body.
            NetworkStream stream = peer.GetStream();
            int length = BitConverter.ToInt32(ReadExactly(stream, 4), 0);
            byte[] rest = ReadExactly(stream, length);
            short cmd = BitConverter.ToInt16(rest, 0);
            Assert.Equal(31117, cmd);
            CRC32 crc = new CRC32();
            // In rest, bytes 0-1 are the command, 2 the check byte, 3-6 the timestamp and 7 on the
            // body, so the CRC covers everything after the check byte.
            crc.update(rest, 3, length - 3);
            // The check byte is (crc mod 255) XOR (cmd mod 255), cut to a byte; for 31117 the
            // command part is 31117 mod 255 = 7.
            Assert.Equal((byte)((crc.getValue() % 255) ^ (uint)(cmd % 255)), rest[2]);
            // Only the body, after the 7 bytes of command, check byte and timestamp, is echoed
            // back, framed the server's way.
            byte[] body = new byte[length - 7];
            Array.Copy(rest, 7, body, 0, body.Length);
            byte[] reply = ServerPacket(cmd, body);
            stream.Write(reply, 0, reply.Length);

            PumpUntil(() => received != null);
            Assert.Equal(1001, received.roleID);
            Assert.Equal(34000, received.toY);
            Assert.Equal(637000000000L, received.startMoveTicks);
            Assert.Equal(sent.pathString, received.pathString);
        }
        client.Disconnect();
        server.Stop();
        NetworkEventSystem.RemoveServerMsgListener(31117, listener);
    }

    [Fact]
    public void PacketsSplitOrJoinedAcrossReadsAreEachDispatchedWhole()
    {
        string[] fields = null;
        int count = 0;
        // Registered without a type, so the body arrives as text split on colons into e.fields.
        NetworkEventSystem.RegisterServerMsgType(31200);
        Action<NetworkEventArgs> listener = e => { fields = e.fields; count++; };
        NetworkEventSystem.AddServerMsgListener(31200, listener);
        byte[] one = ServerPacket(31200, Encoding.UTF8.GetBytes("5:abc:-1"));
        // Two copies back to back stand for a stream carrying two identical packets.
        byte[] stream = new byte[one.Length * 2];
        one.CopyTo(stream, 0);
        one.CopyTo(stream, one.Length);
        TCPReceivePacket packet = new TCPReceivePacket();
        // the first packet arrives one byte per read, the second together with the end of the first
        for (int i = 0; i < one.Length - 1; i++)
        {
            Assert.True(packet.WriteData(stream, i, 1));
        }
        // The 8-byte body makes one 14 bytes long, so this single write covers offsets 13 to 27:
        // the last byte of the first packet and all of the second.
        Assert.True(packet.WriteData(stream, one.Length - 1, one.Length + 1));
        // A count of exactly 2 shows each packet was dispatched once, neither merged nor lost.
        PumpUntil(() => count == 2);
        Assert.Equal(new[] { "5", "abc", "-1" }, fields);
        NetworkEventSystem.RemoveServerMsgListener(31200, listener);
    }

    [Fact]
    public void HeaderWithImpossibleLengthIsRefused()
    {
        byte[] bad = ServerPacket(31200, new byte[0]);
        // A length of 0 is below the 2 bytes the command alone takes, so the header is refused.
        BitConverter.GetBytes(0).CopyTo(bad, 0);
        Assert.False(new TCPReceivePacket().WriteData(bad, 0, bad.Length));
        // A length of 131072 is refused too, from the header alone, before any body would arrive.
        BitConverter.GetBytes(2 * 0x10000).CopyTo(bad, 0);
        Assert.False(new TCPReceivePacket().WriteData(bad, 0, bad.Length));
    }
}
