/*
 * Context that opens OtherRoleHouseView and carries the given role's RoleDataSelect.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class OtherRoleHouseContent : BaseContext
{
    public RoleDataSelect RoleData;
    public OtherRoleHouseContent(RoleDataSelect Data)
        : base(UIType.OtherRoleHouseView)
    {
        RoleData = Data;
    }
}
