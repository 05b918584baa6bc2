/*
 * Exchange command codes with implicit values, from None 0 to Done 11.
 */
namespace TeldeRia.Common.Enum
{
    public enum GoodsExchangeCmds
    {
        None,
        Request,
        Refuse,
        Agree,
        Cancel,

        AddGoods,
        RemoveGoods,

        UpdateMoney,
        UpdateYuanBao,

        Lock,
        Unlock,

        Done,
    }
}
