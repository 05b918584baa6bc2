/*
 * Context that opens OtherRoleFabaoView and carries the inspected role's RoleDataSelect.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class OtherRoleFabaoContext : BaseContext
{
    public RoleDataSelect RoleData;

    public OtherRoleFabaoContext(RoleDataSelect Data) : base(UIType.OtherRoleFabaoView)
    {
        RoleData = Data;
    }
}
