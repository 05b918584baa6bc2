// The shops a quick purchase can buy from; mall pages take the mall node's FirstTabID (1 diamond, 2 crystal).
public enum QuickPurchaseShopType
{
    DiamondShop = 1,
    CrystalShop = 2,
    GuildShop,
    ArenaShop,
    MasterShop,
    AncientShop
}
