/// <summary>
/// Four states: NONE is 0, and NoRecharge, RechargeNoLingqv and RechargeYiLingqv follow as 1, 2 and
/// 3.
/// </summary>
public enum FirstRechargeType
{
    NONE = 0,
    NoRecharge,
    RechargeNoLingqv,
    RechargeYiLingqv,
}
