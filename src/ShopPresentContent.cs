/// <summary>
/// Context object that opens the shop present view through the UI framework.
/// </summary>
public class ShopPresentContent : UIFramework.BaseContext
{
    public ShopPresentContent() : base(UIFramework.UIType.ShopPresentView)
    {

    }
}
