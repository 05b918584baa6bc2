namespace TeldeRia.Common.Enum
{
    // Indexes into RoleData.RoleCommonUseIntPamams, the role's saved counters.
    public enum eRoleSaveIntParamIndex
    {
        RSIPI_GUILD_GHOST_TASK_CONUT = 39
    }
}
