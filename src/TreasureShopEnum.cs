/// <summary>
/// Treasure shop kinds: None as the default 0, Main 1, Max 2.
/// </summary>
public enum TreasureShopEnum
{
    None = 0,
    Main = 1,
    Max = 2
}
