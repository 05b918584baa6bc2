using System.Collections.Generic;
using TeldeRia.Common.Data;
using UIFramework;

/// <summary>
/// Opens the renewal options for the expired outfits, carried in the view data.
/// </summary>
public class DressRenewOptionContext : BaseContext
{
    public DressRenewOptionContext(List<GoodsData> outTimeList) : base(UIType.DressRenewOptionView)
    {
        ViewType.Data = outTimeList;
    }
}
