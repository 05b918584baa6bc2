/*
 * Opens TeamJoinFuBenView; the overload stores the DailyFuBenData in ViewType.Data.
 */
using UnityEngine;
using UIFramework;

public class TeamJoinFuBenContext : BaseContext
{

    public TeamJoinFuBenContext() : base(UIFramework.UIType.TeamJoinFuBenView)
    {
    }

    public TeamJoinFuBenContext(DailyFuBenData fbdata) : base(UIFramework.UIType.TeamJoinFuBenView)
    {
        ViewType.Data = fbdata;
    }
}
