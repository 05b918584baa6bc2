// The game's error log under another name (used by the network replies); goes to the game's debug log.
public static class TalraTo
{
    public static void LogErrorFormat(string format, params object[] args)
    {
        NKDebugTool.LogErrorFormat(format, args);
    }
}
