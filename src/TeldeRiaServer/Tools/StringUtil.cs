/*
 * Formats text with string.Format only when arguments are given, so text without arguments passes
 * through unchanged.
 */
namespace TeldeRiaServer.Tools
{
    public static class StringUtil
    {
        public static string substitute(string format, params object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
