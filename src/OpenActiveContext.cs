/*
 * Context handed to the UI framework to open the UIType.OpenActivity view.
 */
using UIFramework;

public class OpenActiveContext : BaseContext
{
    public OpenActiveContext() : base(UIType.OpenActivity)
    {

    }
}
