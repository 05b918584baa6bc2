/// <summary>
/// Builds a MasterViewSubmit context holding any caller-supplied object in ViewType.Data.
/// </summary>
public class MasterViewSubmitContext : UIFramework.BaseContext
{
    public MasterViewSubmitContext( object data)
        : base(UIFramework.UIType.MasterViewSubmit)
    {
        this.ViewType.Data = data;
    }
}
