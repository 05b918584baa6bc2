namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// Where views report the UI actions a system-help step can wait for (object, event, and a
    /// parameter such as the chosen map). No help step is started anywhere in the client, so no
    /// step is waiting and the action ends here.
    /// </summary>
    public static class SystemHelpManager
    {
        public static void OnAction(UIObjIDs objId, HelpStateEvents state, int param = 0)
        {
        }
    }
}
