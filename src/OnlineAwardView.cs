/*
 * Wraps the online-time reward page. ShowPage passes a one-shot animation flag to OnlineAward and
 * clears it after use, and the entry hides only when the role has no OnlineTime data.
 */
using TeldeRia.Common.Data;
using UnityEngine;

public class OnlineAwardView : Welfare
{
    OnlineAward page;
    public bool isPlay = false;

    public OnlineAwardView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_OnlineAward";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public override void ShowPage()
    {
        base.ShowPage();
        page.isPlay = isPlay;
        isPlay = false;
        page.StartShow();
    }

    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<OnlineAward>();
    }

    public override bool IsHide()
    {
        bool isHide = false;
        if (GameGlobal.Data.roleData.OnlineTime == null)
        {
            isHide = true;
        }
        return isHide;
    }

}
