using UIFramework;

/// <summary>
/// Opens the talking overlay shown while a CG plays.
/// </summary>
public class CGTalkingContext : BaseContext
{
    public CGTalkingContext() : base(UIType.CGTalkingView)
    {
    }
}
