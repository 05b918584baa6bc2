/*
 * Holds the five-star view's trigger type in ViewType.Data, plus an optional goods ID that
 * defaults to 0.
 */
using UIFramework;

public class FiveStarsContext : BaseContext
{
    public int goodsId = 0;
    public FiveStarsContext(int chaneType,int goodsID = 0)
        : base(UIType.FiveStarsView)
    {
        this.ViewType.Data = chaneType;
        goodsId = goodsID;
    }
}
