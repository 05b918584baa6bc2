// A team member's follow state as TeamManager.GetMyFollowState gives it.
public static class FollowState
{
    public const int FollowStateUnFollow = 0;
}
