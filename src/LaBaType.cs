// Which slot machine LaBaStateManager has open: the normal one or the big-gift one.
public enum LaBaType
{
    None,
    Normal,
    BigGift
}
