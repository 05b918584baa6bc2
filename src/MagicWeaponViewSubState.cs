/// <summary>
/// The sub-pages of MagicWeaponView's cast tab.
/// </summary>
public enum MagicWeaponViewSubState
{
    ChongZhu,
    LianHua
}
