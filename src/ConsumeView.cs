/*
 * Wraps the diamond-consume page in the Welfare page lifecycle. AskPage raises a flag and sends
 * the list request, and SetPageInfo stores the reply. ShowPage hands the reply and the flag to the
 * AccumulateConsume component that LoadPage looked up.
 */
using UnityEngine;

using TeldeRia.Common;
using TeldeRia.Common.Data;



public class ConsumeView : Welfare
{
    private AccumulateConsume page;


    DiamondConsumeListResData netMsg;
    bool is_bar = false;

    public ConsumeView(Transform setPagePargent)
    {
        functionObjName = "WelfareView_Consume";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public void SetPageInfo(DiamondConsumeListResData netMsg)
    {
        this.netMsg = netMsg;
    }

    public override void AskPage()
    {
        // Stays true only until the next ShowPage clears it, so only the first show after a
        // request sees true.
        is_bar = true;
        Singleton<GameNetworkManager>.Instance.CMD_SendSprDiamondList();
    }

    public override void ShowPage()
    {
        base.ShowPage();
        page.SetDiamondConsumeListResData(netMsg, is_bar);
        page.ReceiveConsumeData();
        is_bar = false;
    }

    public override void LoadPage()
    {
        base.LoadPage();
        // ShowPage uses page, so LoadPage must run first.
        page = thePageObj.GetComponent<AccumulateConsume>();
    }

    public override bool IsHide()
    {
        return false;
    }
}
