public static class MiDebug
{
    // Local diagnostic trace, stamped with the time of the call.
    public static void MiLogLocal(string message)
    {
        NKDebugTool.Log(System.DateTime.Now.ToString("HH:mm:ss.fff ") + message);
    }
}
