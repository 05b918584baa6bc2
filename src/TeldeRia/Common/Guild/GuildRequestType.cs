namespace TeldeRia.Common.Guild
{
    // The answer to a guild application, as the server echoes it (field 0 of its reply); 0 refuses.
    public enum GuildRequestType
    {
        AGREE = 1
    }
}
