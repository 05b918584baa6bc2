public static class DPMsg
{
    // How Guide.ProcessGuideRequest reads an id: a function to open or an NPC to walk to.
    public enum GuideMsgType
    {
        GuideMsgType_Normal = 0,
        GuideMsgType_FindNpc = 1,
    }
}
