namespace TeldeRia.Common.Guild
{
    // The role in which a guild application was answered (field 1 of the reply); 0 is a plain member.
    public enum GuildOPType
    {
        GUILD_MANAGER = 1
    }
}
