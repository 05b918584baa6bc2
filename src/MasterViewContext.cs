/// <summary>
/// Opens the master view with the given MasterView.Par as its data.
/// </summary>
public class MasterViewContext : UIFramework.BaseContext
{
    public MasterViewContext(MasterView.Par par) : base(UIFramework.UIType.MasterView)
    {
        ViewType.Data = par;
    }
}
