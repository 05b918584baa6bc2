/// <summary>
/// Which system opened RolePopView; None when the caller names none.
/// </summary>
public enum CallRolePopSys
{
    None
}
