/// <summary>
/// The tabs of MagicWeaponView.
/// </summary>
public enum MagicWeaponViewState
{
    Wear,
    Cast,
    Upgrade,
    Extract
}
