/*
 * Builds a TipsView UI context whose view data is the given TipsData.
 */
using UnityEngine;
using UIFramework;

public class TipsContext : UIFramework.BaseContext
{
    public TipsContext(TipsData data)
        : base(UIFramework.UIType.TipsView)
    {
        ViewType.Data = data;
    }
}
