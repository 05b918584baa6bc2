/// <summary>
/// Opens the sworn title view, carrying the panel index as its data.
/// </summary>
public class SwornTitleContext : UIFramework.BaseContext
{
    public SwornTitleContext(int showIndex) : base(UIFramework.UIType.SwornTitleView)
    {
        ViewType.Data = showIndex;
    }
}
