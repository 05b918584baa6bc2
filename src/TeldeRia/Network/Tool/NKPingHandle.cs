namespace TeldeRia.Network.Tool
{
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Ping meter: the time from sending a recorded command to the arrival of the server's message with the same id, in milliseconds.
    /// </summary>
    public static class NKPingHandle
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static readonly Dictionary<int, long> sendTicks = new Dictionary<int, long>();
        private static long pingTicks;

        public static void RecordSendCmd(int cmdId)
        {
            lock (sendTicks)
            {
                sendTicks[cmdId] = clock.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// Called by the receive path for every message.
        /// </summary>
        internal static void RecordRecvCmd(int cmdId)
        {
            lock (sendTicks)
            {
                long sent;
                if (sendTicks.Remove(cmdId, out sent))
                {
                    pingTicks = clock.ElapsedMilliseconds - sent;
                }
            }
        }

        public static long GetPingTicks()
        {
            return pingTicks;
        }
    }
}
