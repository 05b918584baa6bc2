// Follow states sent with TeamManager.NotifyServerFollowState; State_Default, not following, is TeamManager's FOLLOW_OFF.
public static class FollowedStateType
{
    public const int State_Default = 0;
}
