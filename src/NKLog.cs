/// <summary>
/// Formats only when args are given, so brace text without args logs unchanged.
/// </summary>
public static class NKLog
{
    public static void Debug(string message, params object[] args)
    {
        NKDebugTool.Log(args == null || args.Length == 0 ? message : string.Format(message, args));
    }
}
