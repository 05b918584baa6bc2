/*
 * Wraps the cumulative-recharge page. AskPage queries pay-activity info for the current role,
 * SetPageInfo stores the reply text and money amount, and ShowPage passes both to the page
 * component. IsHide always returns true, so the entry stays hidden.
 */
using TeldeRia.Common.Data;
using UnityEngine;

public class LeijichongzhiView : Welfare
{
    WelfareView_Leijichongzhi page;
    int curMoney;

    string netMsg = string.Empty;

    public LeijichongzhiView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_Leijichongzhi";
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
        GameNetworkManager.QueryPayActiveInfo(GameGlobal.Data.roleData.RoleID, 38, 0);
    }

    public override void ShowPage()
    {
        base.ShowPage();
        // Before SetPageInfo is called, this passes an empty string and zero.
        page.StartShow(netMsg, curMoney);
    }

    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<WelfareView_Leijichongzhi>();
    }

    public override bool IsHide()
    {
        return true;
    }
}
