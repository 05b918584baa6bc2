/// <summary>
/// Server message ids of the LaBa (slot) and reward features (ids the code gives elsewhere are kept; the others are numbered from 20000, a request and its reply sharing one id).
/// </summary>
public enum ServerCode
{
    LaBaFanPai = 20665,
    LaBaResult = 20666,
    LaBaGetResult = 20667,
    LaBaPreStart = 20668,
    RewardInfo = 20669,
    RewardGift = 20670,
    RewardNotice = 20671,
    RewardSpend = 20672,
    RewardOthers = 20673,
    LaBaNpc = 20674,
}
