// Tip ids under their item names; QuickCureIcon is the quick-potion tip (ActivityTipTypes.QuickPotion).
public enum ActivityTipType
{
    QuickCureIcon = 2000,
}
