/// <summary>
/// Builds a MasterViewGift context holding the gift id in ViewType.Data.
/// </summary>
public class MasterViewGiftContext : UIFramework.BaseContext
{
    public MasterViewGiftContext(int giftID)
        : base(UIFramework.UIType.MasterViewGift)
    {
        this.ViewType.Data = giftID;
    }
}
