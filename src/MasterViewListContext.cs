/// <summary>
/// Builds a MasterViewList context holding the mode and match data in ViewType.Data.
/// </summary>
public class MasterViewListContext : UIFramework.BaseContext
{
    public MasterViewListContext( MasterViewList.Par par)
        : base(UIFramework.UIType.MasterViewList)
    {
        this.ViewType.Data = par;
    }
}
