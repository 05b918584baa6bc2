/// <summary>
/// Context whose constructor hands UIFramework.UIType.LabaBigGiftView to the BaseContext
/// constructor.
/// </summary>
public class LabaBigGiftContext : UIFramework.BaseContext
{
    public LabaBigGiftContext() : base(UIFramework.UIType.LabaBigGiftView)
    {
    }
}
