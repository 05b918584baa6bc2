// The magic weapon slots of OtherRoleFabaoView by goods category (31 to 38), in the slot order MagicWeaponWearManager lays out.
public enum FabaoType
{
    ClaspItem = 31,
    ShellItem = 38,
    FireItem = 34,
    JuyuanItem = 37,
    GoldItem = 33,
    PinItem = 36,
    WoodItem = 32,
    HuYaoItemType = 35
}
