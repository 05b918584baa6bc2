// Why a member stopped following the leader, sent beside the follow state (0: no reason).
public static class FollowedStateFlag
{
    public const int SoulDead = 1;
    public const int OpMove = 2;
    public const int IsPKOrBaby = 3;
    public const int LowLevel = 4;
}
