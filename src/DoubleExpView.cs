/*
 * Wraps the double-experience page. AskPage requests fresh data from the server, and ShowPage
 * passes the role's current DoubleExpData to the DoubleExp component. The entry is never hidden.
 */
using TeldeRia.Common.Data;
using UnityEngine;
public class DoubleExpView : Welfare
{
    DoubleExp page;
    DoubleExpData netMsg;
    int curMoney;
    public DoubleExpView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_DoubleExp";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public override void AskPage()
    {
        GameNetworkManager.SpriteRefreshDoubleData();
    }
    public override void ShowPage()
    {
        base.ShowPage();
        // Without a role, the page is shown but not filled.
        if (GameGlobal.IsRoleExist())
        {
            netMsg = GameGlobal.Data.roleData.DoubleExpData;
            page.StartShow(netMsg);
        }
    }
    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<DoubleExp>();
    }
    public override bool IsHide()
    {
        return false;
    }
}
