/// <summary>
/// Field indexes of the reply, in the order the handler reads them; GUILDSHOPBUY_TAG_MAX is the field count.
/// </summary>
public enum eGuildShopBuyTag
{
    GUILDSHOPBUY_TAG_RESULT = 0,
    GUILDSHOPBUY_TAG_GOODSID = 1,
    GUILDSHOPBUY_TAG_COUNT = 2,
    GUILDSHOPBUY_TAG_MAX = 3,
}
