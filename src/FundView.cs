/*
 * Wraps one fund page, and the id picks the child object name; id 2 gives "WelfareView_Fund2".
 * isPlay is copied to the Fund component and then cleared, so only the next show animates.
 */
using UnityEngine;

public class FundView : Welfare
{
    Fund page;
    public bool isPlay = false;
    public int index;

    public FundView(Transform setPageParent, int id)
        : base()
    {
        functionObjName = "WelfareView_Fund";
        functionObjChildName = "WelfareView_Fund" + id;
        pageParent = setPageParent;
        index = id;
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
        page = thePageObj.GetComponent<Fund>();
    }

    public override bool IsHide()
    {
        return false;
    }
}
