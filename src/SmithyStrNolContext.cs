/*
 * Holds a GoodsData in a UI context whose base is built with UIType.SmithyStrNol.
 */
using UIFramework;
using TeldeRia.Common.Data;

public class SmithyStrNolContext : BaseContext
{
	public GoodsData goodsData;

	public SmithyStrNolContext(GoodsData gd) : base(UIType.SmithyStrNol)
	{
		// The reference is stored as given, and a null value is not rejected.
		this.goodsData = gd;	
	}
}
