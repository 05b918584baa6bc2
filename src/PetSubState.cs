/// <summary>
/// The panel inside the pet training page.
/// </summary>
public enum PetSubState
{
    None,
    XiuWei,
    WuXing,
}
