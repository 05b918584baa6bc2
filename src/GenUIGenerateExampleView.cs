/// <summary>
/// Generated base of UIGenerateExampleView. The example prefab names no widgets, so there is
/// nothing to bind.
/// </summary>
public class GenUIGenerateExampleView : UIFramework.BaseView
{
    protected virtual void Awake()
    {
    }
}
