// Why another role's info is asked for (Request_OtherRoleInfo's type); 1 to 12 open the profile popup.
public enum eViewInfoType
{
    VIEW_INFO_TYPE_MONSTER = 2
}
