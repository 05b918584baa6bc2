// Why a goods item is worth a warning before it is sold or broken down (GlobalMethod.GetGoodsValueType); none is an ordinary item.
public enum GoodsValue
{
    none,
    bind,
    rare,
    rareGem,
    gem,
    hasGem,
    forged,
    enhanced,
    special
}
