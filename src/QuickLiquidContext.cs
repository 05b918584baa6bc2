/// <summary>
/// Context that opens QuickLiquidView through the UI framework.
/// </summary>
public class QuickLiquidContext : UIFramework.BaseContext {
    public QuickLiquidContext()
        : base(UIFramework.UIType.QuickLiquidView) {
    }
}
