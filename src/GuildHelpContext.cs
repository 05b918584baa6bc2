using UIFramework;

/// <summary>Opens the guild help window.</summary>
public class GuildHelpContext : BaseContext
{
    public GuildHelpContext() : base(UIType.GuildHelpView)
    {
    }
}
