/*
 * Context tied to the ChooseModeView UI type for the PK mode screen.
 */
using UnityEngine;

public class ChooseModeContext : UIFramework.BaseContext
{
    public ChooseModeContext() : base(UIFramework.UIType.ChooseModeView)
    { }
}
