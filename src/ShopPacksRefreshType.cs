// The purchase limit period of a mall node (its LimitTime); QuickPurchaseView reads 8 as daily and 9 as weekly.
public enum ShopPacksRefreshType
{
    Day = 8,
    Week = 9,
    Month = 10
}
