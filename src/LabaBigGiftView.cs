/// <summary>
/// View class that adds nothing to UIFramework.BaseView beyond a parameterless constructor.
/// </summary>
public class LabaBigGiftView : UIFramework.BaseView
{
    public LabaBigGiftView() { }
}
