/*
 * Wraps the daily sign-in page. AskPage requests sign-in data for the session's role, SetPageInfo
 * stores the reply, and ShowPage passes it to SignInEachDay. The entry is never hidden.
 */
using TeldeRia.Common.Data;
using UnityEngine;
using TeldeRia.Common;
using TeldeRia.Common.Manager;

public class SignInEachDayView : Welfare
{
    SignInEachDay page;
    DailySignData netMsg;

    public SignInEachDayView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_SignInEachDay";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public void SetPageInfo(DailySignData netMsg)
    {
        this.netMsg = netMsg;
    }

    public override void AskPage()
    {
        GameNetworkManager.SpriteGetSingnInEachData(GameGlobal.Data.CurrentSession.RoleID);
    }
    public override void ShowPage()
    {
        base.ShowPage();
        // netMsg stays null until SetPageInfo is called, and it is passed on as it is.
        page.StartShow(netMsg);
    }
    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<SignInEachDay>();
    }

    public override bool IsHide()
    {
        return false;
    }
}
