using UIFramework;

/// <summary>
/// Opens the revive window. The view data is "reliveTime|killMonsterID|killerObjID|reliveType".
/// </summary>
public class DieViewContext : BaseContext
{
    public DieViewContext(string reliveInfo) : base(UIType.DieView)
    {
        ViewType.Data = reliveInfo;
    }
}
