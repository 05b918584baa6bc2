/// <summary>
/// Builds a MasterViewOpinion context holding the master's id in ViewType.Data.
/// </summary>
public class MasterViewOpinionContext : UIFramework.BaseContext
{
    public MasterViewOpinionContext( int masterID)
        : base(UIFramework.UIType.MasterViewOpinion)
    {
        this.ViewType.Data = masterID;
    }
}
