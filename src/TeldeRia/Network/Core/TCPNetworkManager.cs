/*
 * Owns one TCP socket to the server and reports every outcome through SocketConnect. UpdateIpType
 * sets the address family that Connect uses for its socket. On success, the connect callback
 * starts a background thread that feeds the stream into a pooled TCPReceivePacket. Disconnect
 * nulls the socket field, and the receive loop compares that field with its own socket so it stays
 * silent after a deliberate close.
 */
namespace TeldeRia.Network.Core
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using TeldeRia.Network.Enum;
    using TeldeRia.Network.EventSystem;

    /// <summary>
    /// TCP连接：连接服务器，发送打好包的数据，收包线程把数据流交给TCPReceivePacket
    /// </summary>
    public class TCPNetworkManager
    {
        /// <summary>
        /// Handlers run on whichever thread found the outcome: the connect callback, the receive
        /// thread, or the thread that called SendData.
        /// </summary>
        public event SocketConnectEventHandler SocketConnect;

        public readonly TCPSendPacketCachePool OutPacketPool;
        /// <summary>
        /// Each receive loop pops one packet from this pool for its connection and pushes it back
        /// when the loop ends.
        /// </summary>
        private readonly TCPReceivePacketCachePool inPacketPool;
        private AddressFamily addressFamily = AddressFamily.InterNetwork;
        private Socket socket;

        public TCPNetworkManager(int capacity)
        {
            OutPacketPool = new TCPSendPacketCachePool(capacity);
            inPacketPool = new TCPReceivePacketCachePool(capacity);
        }

        /// <summary>
        /// Resolves ip to the address form the local network uses (IPv6 on an IPv6-only network).
        /// </summary>
        public void UpdateIpType(string ip, out string newIP)
        {
            // Only the first address returned is used. A lookup failure, or an empty result,
            // throws to the caller.
            IPAddress address = Dns.GetHostAddresses(ip)[0];
            addressFamily = address.AddressFamily;
            newIP = address.ToString();
        }

        public void Connect(string ip, int port)
        {
            // The family comes from the last UpdateIpType call, or InterNetwork if there was none.
            Socket s = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);
            // Disables Nagle's algorithm so that small packets go out at once instead of being
            // held for batching.
            s.NoDelay = true;
            // The socket is stored before the connect finishes, so Disconnect can close a pending
            // connect; EndConnect then throws and a failed connect is reported.
            socket = s;
            s.BeginConnect(ip, port, delegate(IAsyncResult ar)
            {
                try
                {
                    s.EndConnect(ar);
                }
                catch (Exception ex)
                {
                    Raise(NetSocketTypes.SOCKET_CONNECT, "Failed", ex.Message);
                    return;
                }
                Raise(NetSocketTypes.SOCKET_CONNECT, "Success", null);
                // The thread holds s rather than the field, so a later Connect or Disconnect
                // cannot point it at another socket.
                Thread receiver = new Thread(() => ReceiveLoop(s));
                receiver.IsBackground = true;
                receiver.Start();
            }, null);
        }

        /// <summary>
        /// Sends the packet's bytes and returns it to OutPacketPool.
        /// </summary>
        public bool SendData(TCPSendPacket packet)
        {
            try
            {
                // Only the first PacketDataSize bytes of the buffer are sent. After Disconnect the
                // socket is null, and the resulting exception is reported as a send failure.
                socket.Send(packet.PacketData.GetBuffer(), 0, packet.PacketDataSize, SocketFlags.None);
                return true;
            }
            catch (Exception ex)
            {
                Raise(NetSocketTypes.SOCKET_SEND, "Failed", ex.Message);
                return false;
            }
            finally
            {
                // The packet is pushed back even when the send fails, so the caller must not push
                // or reuse it afterwards.
                OutPacketPool.Push(packet);
            }
        }

        /// <summary>
        /// Closes the connection from this side; no event is raised for it.
        /// </summary>
        public void Disconnect()
        {
            // Nulling the field before closing is what makes the receive loop see socket != s and
            // end without raising an event.
            Socket s = socket;
            socket = null;
            if (s != null)
            {
                s.Close();
            }
        }

        private void ReceiveLoop(Socket s)
        {
            TCPReceivePacket inPacket = inPacketPool.Pop(s);
            // A 64 KiB (65536-byte) buffer is reused for every read, and only the count bytes
            // received are passed on.
            byte[] buffer = new byte[0x10000];
            try
            {
                while (true)
                {
                    int count = s.Receive(buffer);
                    if (count == 0)
                    {
                        if (socket == s)
                        {
                            Raise(NetSocketTypes.SOCKET_CLOSE, "Closed", null);
                        }
                        return;
                    }
                    if (!inPacket.WriteData(buffer, 0, count))
                    {
                        Raise(NetSocketTypes.SOCKET_RECV, "Failed", "bad packet");
                        s.Close();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // A socket closed by Disconnect ends the loop silently.
                if (socket == s)
                {
                    Raise(NetSocketTypes.SOCKET_RECV, "Failed", ex.Message);
                }
            }
            finally
            {
                inPacketPool.Push(inPacket);
            }
        }

        private void Raise(int netSocketType, string error, string errorStr)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the check and the call cannot leave null behind.
            SocketConnectEventHandler handler = SocketConnect;
            if (handler != null)
            {
                NetworkEventArgs e = new NetworkEventArgs();
                e.NetSocketType = netSocketType;
                e.Error = error;
                e.ErrorStr = errorStr;
                handler(this, e);
            }
        }
    }
}
