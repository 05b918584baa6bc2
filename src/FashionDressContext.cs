/*
 * Creates the context that opens the FashionDressPreview view with a goods ID as its data.
 */
using UIFramework;

public class FashionDressContext : BaseContext
{
    public FashionDressContext(int goodsID) : base(UIType.FashionDressPreview)
    {
        ViewType.Data = goodsID;
    }
}
