/// <summary>
/// Button index a two-button message box (cancel, confirm) hands to its callback; the index is 1-based.
/// </summary>
public enum MessageConfirm
{
    Cancle = 1,
    OK = 2,
}
