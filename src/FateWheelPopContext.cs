/*
 * Creates the context for the FateWheelPopView view, carrying the given ShanHetuClientData as its
 * view data.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
public class FateWheelPopContext : BaseContext
{
    public FateWheelPopContext(ShanHetuClientData shanhetuData)
        : base(UIType.FateWheelPopView)
    {
        this.ViewType.Data = shanhetuData;
    }

}
