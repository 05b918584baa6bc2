/*
 * Opens the activity schedule view and passes it the page index as data, -1 by default.
 */
using UIFramework;
using UnityEngine;

/// <summary>
/// 活动界面
/// </summary>
public class ActivityScheduleContext : BaseContext
{
    public ActivityScheduleContext(int pageIndex = -1) : base(UIType.ActivityScheduleView)
    {
        this.ViewType.Data = pageIndex;
    }
}
