/*
 * Context that opens OneArmBanditView and passes the given LaPaTrigger to it as view data.
 */
using TeldeRia.Common.Data;
using TeldeRia.Network.EventSystem;
using UIFramework;

public class OneArmBanditContext : BaseContext
{
    public OneArmBanditContext(LaPaTrigger labaTrigger)
        : base(UIType.OneArmBanditView)
    {
        ViewType.Data = labaTrigger;
    }
}
