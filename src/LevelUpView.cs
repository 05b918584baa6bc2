/*
 * Wraps the level-up reward page. It passes a one-shot animation flag to the LeveUpAward component
 * and exposes that component through getPage.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;

public class LevelUpView : Welfare
{
    LeveUpAward page;
    public bool isPlay = false;
    public LevelUpView(Transform setPagePargent)
        : base()
    {
        functionObjName = "WelfareView_LeveUpAward";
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
        page = thePageObj.GetComponent<LeveUpAward>();
    }

    public LeveUpAward getPage()
    {
        return page;
    }

    public override bool IsHide()
    {
        // A missing reward record keeps the entry visible. Otherwise the entry hides once the
        // claimed-reward array is at least as long as the configured award table: 10 claimed of 10
        // configured hides it, while 9 of 10 shows it.
        if (GameGlobal.Data.roleData.LevelReward == null)
        {
            return false;
        }
        else
        {
            int awardLen = GameGlobal.Data.roleData.LevelReward.Length;
            int cnfigLen = DataTableManager.Get<Configlevelgoods>().LeveUpAwardDic.Count;
            return awardLen >= cnfigLen;
        }
    }
}
