/*
 * Wraps the login reward page and shows it for the day index kept in PlayerInfo. The entry hides
 * once seven qualifying claims are recorded or when the role has no LoginReward data.
 */
using TeldeRia.Common.Data;
using UnityEngine;
public class OnWeekAwardView : Welfare
{
    OnWeekAward page;
    public OnWeekAwardView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_OnWeekAward";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public override void ShowPage()
    {
        base.ShowPage();
        page.StartShow(PlayerInfo.dayIndexOfWelfard);

    }

    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<OnWeekAward>();
    }

    public override bool IsHide()
    {
        bool isHide = false;
        if (GameGlobal.Data.roleData.LoginReward != null)
        {
            int claimedDays = ReturnWeekAwardDay();
            isHide = claimedDays >= 7;
        }
        else
        {
            isHide = true;
        }
        return isHide;
    }

    /// <summary>
    /// Counts LoginReward ids whose last decimal digit is 1, so 11 and 71 count but 12 does not.
    /// LoginReward must be non-null; IsHide checks this before calling.
    /// </summary>
    public static int ReturnWeekAwardDay()
    {
        int claimedDays = 0;
        foreach (int id in GameGlobal.Data.roleData.LoginReward)
        {
            int Day = id % 10;
            if (Day == 1)
            {
                claimedDays++;
            }
        }
        return claimedDays;
    }
}
