/// <summary>
/// 商品实体类
/// </summary>
public class ShopItemSellInfo
{
    /// <summary>
    /// 商品ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 商品替身ID
    /// </summary>
    public int GoodId;

    /// <summary>
    /// 可不可以出售
    /// </summary>
    public bool BeSell;

    /// <summary>
    /// 商品售价
    /// </summary>
    public int Price;

    /// <summary>
    /// 商品数量
    /// </summary>
    public int Count;
}
