/*
 * Context that the UI system uses to open GrowthFundView.
 */
using UIFramework;

public class GrowthFundContent : BaseContext
{
	public GrowthFundContent () : base (UIType.GrowthFundView)
	{
	}
}
