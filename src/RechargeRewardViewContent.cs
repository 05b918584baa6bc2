using UIFramework;

/// <summary>
/// Opens RechargeRewardView.
/// </summary>
public class RechargeRewardViewContent : BaseContext
{
    public RechargeRewardViewContent() : base(UIType.RechargeRewardView)
    {
    }
}
