using System.Collections.Generic;

// The errors met while loading a map's data, kept for the session and logged.
public static class GameErrorInfo
{
    private static readonly List<string> ErrMsgs = new List<string>();

    public static void AddErrMsg(string msg)
    {
        ErrMsgs.Add(msg);
        NKDebugTool.LogError(msg);
    }
}
