/*
 * Opens the gem upgrade view, passing the selected goods as view data.
 */
using UIFramework;
using TeldeRia.Common.Data;

public class SmithyGemUpContext : BaseContext
{
    public SmithyGemUpContext(GoodsData goodData) : base(UIType.SmithyGemUpView)
    { ViewType.Data = goodData; }
}
