// The magic weapon functions whose opening level MagicWeaponManager.IsFuncOpen checks.
public enum MagicWeaponFunc
{
    Wear,
    Cast,
    Upgrade,
    Extract
}
