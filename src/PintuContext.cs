/*
 * Context that opens the puzzle view and stores its Par as the view type's data.
 */
using UIFramework;

public class PintuContext : BaseContext
{
    public PintuContext(PintuView.Par par)
        : base(UIType.PintuView)
    {
        ViewType.Data = par;
    }
}
