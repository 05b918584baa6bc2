/// <summary>
/// Whether a bag or warehouse slot is open for goods.
/// </summary>
public enum PackItemUnlockState
{
    Unlock,
    Lock
}
