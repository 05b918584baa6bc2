/// <summary>Tip ids of the shop tabs, as ints for the tips manager; RechargeTab is ActivityTipTypes.ShopRecharge.</summary>
public static class ActivityTabType
{
    public const int RechargeTab = 21002;
}
