/*
 * Routes every log level through one static handler. Each level method formats its message and
 * passes the level along. When no handler is set, the message falls back to NKDebugTool by level.
 */
namespace TeldeRia.Util
{
    public delegate void LogOutputHandler(Log_Type type, string msg);

    /// <summary>
    /// Formats a message and hands it to OnOutput; with no handler set it goes to the engine log.
    /// </summary>
    public static class LogSystem
    {
        /// <summary>
        /// This is a public field, so plain assignment replaces any earlier handler, while +=
        /// chains several handlers.
        /// </summary>
        public static LogOutputHandler OnOutput;

        public static void Debug(string format, params object[] args) { Output(Log_Type.LT_Debug, format, args); }
        public static void Info(string format, params object[] args) { Output(Log_Type.LT_Info, format, args); }
        public static void Warn(string format, params object[] args) { Output(Log_Type.LT_Warn, format, args); }
        public static void Error(string format, params object[] args) { Output(Log_Type.LT_Error, format, args); }

        private static void Output(Log_Type type, string format, object[] args)
        {
            // Without args the format text is used as it is, so braces in a plain message do not
            // throw. Example: Info("a {0}", 5) gives "a 5".
            string msg = args == null || args.Length == 0 ? format : string.Format(format, args);
            if (OnOutput != null)
            {
                OnOutput(type, msg);
            }
            else if (type == Log_Type.LT_Error)
            {
                NKDebugTool.LogError(msg);
            }
            else if (type == Log_Type.LT_Warn)
            {
                NKDebugTool.LogWarning(msg);
            }
            else
            {
                // Both Debug and Info messages end up here.
                NKDebugTool.Log(msg);
            }
        }
    }
}
