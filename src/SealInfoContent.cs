using UIFramework;

/// <summary>
/// Opens SealInfoView with the next break-through stage, carried in the view data.
/// </summary>
public class SealInfoContent : BaseContext
{
    public SealInfoContent(object breakThroughData) : base(UIType.SealInfoView)
    {
        ViewType.Data = breakThroughData;
    }
}
