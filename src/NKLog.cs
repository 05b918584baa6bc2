public static class NKLog
{
    public static void Debug(string message)
    {
        NKDebugTool.Log(message);
    }
}
