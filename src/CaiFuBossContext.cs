using UIFramework;

/// <summary>
/// Opens CaiFuBossView for one kind of special boss; the view reads the kind from the view data.
/// </summary>
public class CaiFuBossContext : BaseContext
{
    public CaiFuBossContext(SpecialBossType bossType) : base(UIType.CaiFuBossView)
    {
        ViewType.Data = bossType;
    }
}
