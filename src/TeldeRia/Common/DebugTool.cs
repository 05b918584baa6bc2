/*
 * Formats log text with string.Format and passes it, tagged with a severity level, to one private
 * sink; LogMessage holds such a level and text together.
 */
using UnityEngine;

namespace TeldeRia.Common
{
    public class DebugTool
    {
        public static bool isDebug = true;
        public static event DebugEvent Event;

        public static void Log(string format, params object[] args)
        {
            // A placeholder such as {1} with only one argument makes string.Format throw
            // FormatException before anything reaches ShowMsg.
            ShowMsg(1, string.Format(format, args));
        }

        public static void Warning(string format, params object[] args)
        {
            ShowMsg(2, string.Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            ShowMsg(3, string.Format(format, args));
        }

        /// <summary>
        /// Levels run 1 for Log, 2 for Warning and 3 for Error.
        /// </summary>
        private static void ShowMsg(int lv, string msg)
        {
        }
    }

    public struct LogMessage
    {
        public int     level;
        public string  message;

        public LogMessage(int lv, string msg)
        {
            level = lv;
            message = msg;
        }
    }
}
