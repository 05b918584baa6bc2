/*
 * Opens the stone combination view with the given goods data attached as its view data.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class SmithyView_StoneSmurfsContext : BaseContext
{
    public SmithyView_StoneSmurfsContext(GoodsData goodData) : base(UIType.SmithyView_StoneSmurfs)
    {
        base.ViewType.Data = goodData;
    }
}
