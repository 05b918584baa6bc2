/*
 * Wraps the real-name registration page as a Welfare entry that is never hidden. It requests
 * nothing and only fetches the RealNameRegister component once the page is loaded.
 */
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;

public class FunctionRealNameRegister : Welfare
{
    RealNameRegister page;

    public FunctionRealNameRegister(Transform setPagePargent) : base()
    {
        functionObjName = "RealNameRegister";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public override void AskPage()
    {
    }

    public override void ShowPage()
    {
        base.ShowPage();
    }

    public override void LoadPage()
    {
        base.LoadPage();
        page = thePageObj.GetComponent<RealNameRegister>();
    }

    public override bool IsHide()
    {
        return false;
    }
}
