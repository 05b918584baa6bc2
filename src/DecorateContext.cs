/// <summary>
/// Opens DecorateView, storing the chosen DecorateState (default FashionDress) in ViewType.Data.
/// </summary>
public class DecorateContext : UIFramework.BaseContext
{
    public DecorateContext(DecorateState state = DecorateState.FashionDress) : base(UIFramework.UIType.DecorateView)
    {
        this.ViewType.Data = state;
    }
}
