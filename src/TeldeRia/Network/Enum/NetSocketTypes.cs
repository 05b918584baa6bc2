namespace TeldeRia.Network.Enum
{
    /// <summary>
    /// NetworkEventArgs.NetSocketType of a socket event (the handlers switch on these as ints).
    /// </summary>
    public static class NetSocketTypes
    {
        public const int SOCKET_CONNECT = 0;
        public const int SOCKET_SEND = 1;
        public const int SOCKET_RECV = 2;
        public const int SOCKET_CLOSE = 3;
        public const int SOCKT_CMD = 4;
    }
}
