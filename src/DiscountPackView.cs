/*
 * Wraps the discount-pack page as a Welfare entry. It keeps the pack list reply, passes it to the
 * DiscountPack component on show, and hides the entry when no packs exist. page is assigned only
 * in LoadPage, so LoadPage must have run before ShowPage uses it.
 */
using TeldeRia.Common.Data;
using System.Collections.Generic;
using UnityEngine;
public class DiscountPackView : Welfare
{
    /// <summary>
    /// Each constructor call overwrites this, so it points at the most recently built view.
    /// </summary>
    public static DiscountPackView instance;
    DiscountPack page;
    private WelfarePackgeDataListResData netMsg;
    public bool isPlay = false;
    public DiscountPackView(Transform setPagePargent) : base()
    {
        functionObjName = "WelfareView_WelfarePackage";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
        instance = this;
    }

    public void SetPageInfo(WelfarePackgeDataListResData netMsg)
    {
        this.netMsg = netMsg;
    }

    public override void AskPage()
    {
    }

    public override void ShowPage()
    {
        // Falls back to GameGlobal.netMsg; if that is also null, the page is not shown at all.
        if (netMsg == null)
        {
            netMsg = GameGlobal.netMsg;
        }
        if (netMsg == null)
            return;
        base.ShowPage();
        page.StartShow(netMsg);
    }

    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<DiscountPack>();
    }

    public override bool IsHide()
    {
        if (netMsg == null)
            return true;
        List<WelfarePackgeData> list = netMsg.welfarePackgeList;
        if (list != null && list.Count != 0)
            return false;
        else
            return true;
    }
}
