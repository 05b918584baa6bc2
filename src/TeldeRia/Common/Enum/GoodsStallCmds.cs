/*
 * Stall command codes with implicit values, from None 0 through BuyGoods 8.
 */
namespace TeldeRia.Common.Enum
{
    public enum GoodsStallCmds
    {
        None,
        Request,
        Start,
        Cancel,
        AddGoods,
        RemoveGoods,
        UpdateMessage,
        ShowStall,
        BuyGoods
    }
}
