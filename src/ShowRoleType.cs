// Why another role's info is asked for (Request_OtherRoleInfo's type); 1 to 12 open the profile popup.
public static class ShowRoleType
{
    public const int Normal = 1;
}
