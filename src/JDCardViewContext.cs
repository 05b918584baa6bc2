/*
 * Context that opens JDCardView, carrying an optional goods item.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class JDCardViewContext : BaseContext
{
	public GoodsData goodsData;

	public JDCardViewContext(GoodsData data = null) : base(UIType.JDCardView)
	{
		this.goodsData = data;
	}
}
