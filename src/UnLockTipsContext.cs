/*
 * Context for the UnLockTips UI type; the given model is stored as the view type's data.
 */
using UnityEngine;
using UnityEngine.UI;
using UIFramework;
public class UnLockTipsContext : UIFramework.BaseContext
{
    public UnLockTipsContext(UnLockTipsModel model):base(UIFramework.UIType.UnLockTips)
    {
        ViewType.Data = model;
    }

    
}
