// What GameNetworkManager.SpriteOneKeyQuickSaleOut sells; Goods, 1, is a list of goods DbIDs.
public static class GoodsType
{
    public const int Goods = 1;
}
