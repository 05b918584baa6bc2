/*
 * Context that opens PetAdjustView and stores the requested PetState, Adjust by default, in
 * ViewType.Data.
 */
using DG.Tweening;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class PetAdjustContext : BaseContext
{
    public PetAdjustContext(PetState state = PetState.Adjust)
        : base(UIType.PetAdjustView)
    {
		ViewType.Data = state;
    }
}
