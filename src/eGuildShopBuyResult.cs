/// <summary>
/// Result code in the reply: 0 is success, a failure is negative.
/// </summary>
public enum eGuildShopBuyResult
{
    GUILDSHOPRESULT_CFG_ERROR = -1,
    GUILDSHOPRESULT_NOT_ENTERBH = -2,
    GUILDSHOPRESULT_SELECT_BHERROR = -3,
    GUILDSHOPRESULT_LEVEL_NO_ARRIVE = -4,
    GUILDSHOPRESULT_DELETE_ZHANGONG_ERROR = -5,
    GUILDSHOPRESULT_BAG_FULL = -6,
    GUILDSHOPRESULT_SUCCED = 0,
}
