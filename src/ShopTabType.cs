/// <summary>
/// The tabs of the shop and recharge view.
/// </summary>
public enum ShopTabType
{
    diamond,
    crystal,
    chongzhi
}
