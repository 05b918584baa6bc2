/*
 * Shows the cost-award welfare page. AskPage sends a pay-activity query for the current role, and
 * SetPageInfo keeps the reply text and a money value. ShowPage passes both to the
 * WelfareView_CostAward component that LoadPage looked up.
 */
using UnityEngine;

using TeldeRia.Common.Data;


public class CostAwardView : Welfare
{
    private WelfareView_CostAward page;
    private int curMoney = 0;
    private string netMsg = string.Empty;

    public CostAwardView(Transform setPagePargent)
    {
        functionObjName = "WelfareView_CostAward";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public void SetPageInfo(string netMsg, int curMoney)
    {
        this.netMsg = netMsg;
        this.curMoney = curMoney;
    }

    public override void AskPage()
    {
        GameNetworkManager.QueryPayActiveInfo(TeldeRia.Common.Data.GameGlobal.Data.roleData.RoleID, 44, 0);

    }

    public override void ShowPage()
    {
        base.ShowPage();
        
        // page is only assigned in LoadPage, so LoadPage must run before this.
        page.StartShow(netMsg, curMoney);
    }

    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<WelfareView_CostAward>();
    }

    public override bool IsHide()
    {
        return true;
    }
}
