/// <summary>
/// Generated base of AutoUserDrugsUIView. The view looks its widgets up itself on every OnEnter,
/// so there is nothing to bind here.
/// </summary>
public class GenAutoUserDrugsUIView : UIFramework.BaseView
{
    protected virtual void Awake()
    {
    }
}
