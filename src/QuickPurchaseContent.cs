/*
 * Context for QuickPurchaseView that hands openType to the view through ViewType.Data.
 */
using UIFramework;
public class QuickPurchaseContent : BaseContext
{
    /// <summary>
    /// 若大于0 则只显示该道具
    /// </summary>
    public int GoodOnlyID;

    public QuickPurchaseContent(object openType)
        : base(UIType.QuickPurchaseView)
    {
        ViewType.Data = openType;
    }
}
