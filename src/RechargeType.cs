// The kinds of recharge rows (FundRecharge.Type); 3 are the funds.
public enum RechargeType
{
    MonthRecharge = 2
}
