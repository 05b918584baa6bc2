// Follow states sent with GameNetworkManager.UpdateFollowState (TeamManager's FOLLOW_OFF and FOLLOW_ON).
public static class FOLLOW_TYPE
{
    public const int NONEFOLLOWING = 0;
    public const int ALLOWINGTOFOLLOW = 1;
}
