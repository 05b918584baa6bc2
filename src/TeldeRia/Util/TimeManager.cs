using System;
using System.Collections.Generic;

namespace TeldeRia.Util
{
    /// <summary>
    /// Runs the NKTimers and keeps the clock corrected to the server: LocalTimeSubServerTime is local
    /// minus server time in DateTime ticks, set by the server's time reply.
    /// </summary>
    public static class TimeManager
    {
        public static long LocalTimeSubServerTime;
        public static bool LoadedServerTime;
        private static readonly List<NKTimer> timers = new List<NKTimer>();

        internal static void AddTimer(NKTimer timer)
        {
            if (!timers.Contains(timer))
            {
                timers.Add(timer);
            }
        }

        internal static void RemoveTimer(NKTimer timer)
        {
            timers.Remove(timer);
        }

        public static List<NKTimer> GetTimmers(string name)
        {
            return timers.FindAll(t => t.Name == name);
        }

        public static void ExecuteTimers()
        {
            long now = NKDateTime.Now().Ticks;
            foreach (NKTimer timer in timers.ToArray())
            {
                if (timers.Contains(timer) && !timer.Execute(now))
                {
                    timers.Remove(timer);
                }
            }
        }

        private static long CorrectTicks()
        {
            return NKDateTime.Now().Ticks - LocalTimeSubServerTime;
        }

        public static DateTime GetCorrectDateTime()
        {
            return new DateTime(CorrectTicks());
        }

        // Milliseconds of server time since NKDateTime.SystemStartDateTime.
        public static long GetCorrectLocalTime()
        {
            return (CorrectTicks() - NKDateTime.SystemStartDateTime.Ticks) / 10000;
        }

        // Milliseconds of server time since 1970-01-01.
        public static long GetCorrectLocalTimeTick()
        {
            return (CorrectTicks() - NKDateTime.Before1970Ticks) / 10000;
        }

        public static long _GetCorrectLocalTimeTick()
        {
            return GetCorrectLocalTimeTick();
        }
    }
}
