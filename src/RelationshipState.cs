public static class RelationshipState
{
    // A friend's relation to the player, as FriendData.RelationshipList holds it.
    public enum RelationType
    {
        None,
        Engaged,
        Married
    }
}
