/// <summary>
/// Context that opens the DailyFuBenView screen and carries no data.
/// </summary>
public class DailyFuBenContext : UIFramework.BaseContext
{
    public DailyFuBenContext() : base(UIFramework.UIType.DailyFuBenView)
    {
    }
}
