/// <summary>
/// The arena page to open; None keeps the default page.
/// </summary>
public enum ArenaPageEnum
{
    None,
    Shop
}
