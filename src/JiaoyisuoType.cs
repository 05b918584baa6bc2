/// <summary>
/// The trading house's markets (JinbiPlayerShop, DimmondMarket, GongXunPlayerShop) and its two
/// pages (Buy, Sell).
/// </summary>
public enum JiaoyisuoType
{
    None,
    Buy,
    Sell,
    JinbiPlayerShop,
    DimmondMarket,
    GongXunPlayerShop
}
