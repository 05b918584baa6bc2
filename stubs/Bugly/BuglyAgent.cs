// Stand-in for the Bugly crash reporting SDK: there is no crash reporting service here, so nothing is set up or sent.
public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable) { }
    public static void InitWithAppId(string appId) { }
    public static void EnableExceptionHandler() { }
    public static void SetUserId(string userId) { }
}
