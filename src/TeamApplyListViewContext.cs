/*
 * Opens TeamApplyListView and stores the requested ViewType in ViewType.Data.
 */
using UnityEngine;
using UIFramework;

public class TeamApplyListViewContext : BaseContext
{
    public TeamApplyListViewContext(TeamApplyListView.ViewType type) : base(UIFramework.UIType.TeamApplyListView)
    {
        ViewType.Data = type;
    }
}
