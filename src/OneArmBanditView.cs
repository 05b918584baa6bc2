/*
 * An empty view class that is bound to UIType.OneArmBanditView.
 */
using UIFramework;

public class OneArmBanditView : BaseView
{
    public OneArmBanditView()
    {
    }
}
