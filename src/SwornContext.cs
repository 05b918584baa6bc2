/*
 * Builds a UI context for the sworn view, optionally carrying sworn-brother data for that view.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class SwornContext : BaseContext
{
    public SwornContext() : base(UIType.SwornView)
    {
    }

    public SwornContext(SwornBrotherData data) : base(UIType.SwornView)
    {
        ViewType.Data = data;
    }
}
