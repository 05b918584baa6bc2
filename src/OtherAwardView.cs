/*
 * Registers the other-award page under its object names and parent. It is never hidden and adds no
 * behaviour of its own.
 */
using UnityEngine;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;
using TeldeRia.Common;

public class OtherAwardView : Welfare
{
    public OtherAwardView(Transform setPagePargent) : base()
    {
        functionObjName = "WelfareView_OtherAward";
        functionObjChildName = functionObjName;
        pageParent = setPagePargent;
    }

    public override bool IsHide()
    {
        return false;
    }
}
