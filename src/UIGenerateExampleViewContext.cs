/*
 * Context that opens the UIGenerateExampleView UI type by passing it to BaseContext.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;

public class UIGenerateExampleViewContext : UIFramework.BaseContext
{
    public UIGenerateExampleViewContext() : base (UIFramework.UIType.UIGenerateExampleView)
    {
    }
}
