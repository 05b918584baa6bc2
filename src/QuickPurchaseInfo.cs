/// <summary>One shop that sells the goods QuickPurchaseView buys: shop kind and name, price, the buy limit and the limit period.</summary>
public class QuickPurchaseInfo
{
    public QuickPurchaseShopType type;
    public string shopTypeName;
    public int price;
    /// <summary>How many may still be bought.</summary>
    public int xiangouNum;
    /// <summary>The limit period: 8 daily, 9 weekly, -1 none.</summary>
    public int TabID;
    /// <summary>The goods' id in its shop.</summary>
    public int ID;
    public int goodid;
}
