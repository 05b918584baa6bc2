/*
 * Wraps the month-card page. AskPage requests month-card data for the session's role, SetPageInfo
 * stores the reply, and ShowPage passes it to MonthCard, null if nothing was stored yet. The entry
 * is never hidden.
 */
using TeldeRia.Common.Data;
using UnityEngine;

public class MonthCardView : Welfare
{
    MonthCard page;
    YueKaData netMsg;

    public MonthCardView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_MonthCard";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public void SetPageInfo(YueKaData netMsg)
    {
        this.netMsg = netMsg;
    }

    public override void AskPage()
    {
        GameNetworkManager.SpriteGetMonthCardData(GameGlobal.Data.CurrentSession.RoleID);
    }
    public override void ShowPage()
    {
        base.ShowPage();
        page.ReceiveMonthData(netMsg);
    }
    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<MonthCard>();
    }

    public override bool IsHide()
    {
        return false;
    }

}
