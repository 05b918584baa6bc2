/*
 * Opens the guild view with no data, a numeric ID or a string placed in ViewType.Data; both goto
 * fields start at -1.
 */
using UIFramework;
using UnityEngine;
public class GuildContext : BaseContext
{
    public int m_GotoBigToggle = -1;
    public int m_GotoSmallToggle = -1;

    public GuildContext() : base(UIFramework.UIType.GuildView)
    {
        this.ViewType.Data = null;
    }

    public GuildContext(int ID) : base(UIFramework.UIType.GuildView)
    {
        this.ViewType.Data = ID;
    }

    public GuildContext(string other) : base(UIFramework.UIType.GuildView)
    {
        this.ViewType.Data = other;
    }
}
