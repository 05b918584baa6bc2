namespace CyteRio
{
    // Error log of the equipment views; goes to the game's debug log.
    public static class CyteRioTool
    {
        public static void LogError(string message)
        {
            NKDebugTool.LogError(message);
        }
    }
}
