public static class EngagedState
{
    // The cancel requests NPCDialogView sends with GameNetworkManager.S_Engaged.
    public enum Type
    {
        CancelApply = EngagedCmds.CancelApply,
        CancelSide = EngagedCmds.Cancel,
        CancelFinish = EngagedCmds.EngagedRequestCancel
    }
}
