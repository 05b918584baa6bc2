/*
 * Wraps the daily recharge page. AskPage sends the diamond-recharge request and sets is_bar; the
 * next ShowPage passes the stored reply and that flag to DailyRecharge.
 */
using TeldeRia.Common.Data;
using UnityEngine;
public class RechargeView : Welfare
{
    DailyRecharge page;
    DailyRechargeListResData netMsg;
    private bool is_bar = false;

    public RechargeView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_Recharge";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public void SetPageInfo(DailyRechargeListResData netMsg)
    {
        this.netMsg = netMsg;
    }

    public override void AskPage()
    {
        is_bar = true;
        Singleton<GameNetworkManager>.Instance.CMD_SendSprDiamondRecharge();
    }
    public override void ShowPage()
    {
        base.ShowPage();
        page.SetDiamondConsumeListResData(netMsg, is_bar);
        page.ReceiveRechargeData();
        // Cleared here so that a show not preceded by AskPage passes false.
        is_bar = false;

    }
    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<DailyRecharge>();
    }

    public override bool IsHide()
    {
        return false;
    }
}
