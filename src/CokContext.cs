using UIFramework;

/// <summary>
/// Opens CokView; the number is carried in the view data.
/// </summary>
public class CokContext : BaseContext
{
    public CokContext(int index) : base(UIType.CokView)
    {
        ViewType.Data = index;
    }
}
