// Friend groups, by the dbid ModifyFriend takes; None, -1, adds to no group.
public static class FriendGroupingType
{
    public const int None = -1;
}
