/*
 * Carries either a whole role or a single pet to OtherRolePetView; each constructor sets only its
 * own field and leaves the other null.
 */
using UIFramework;
using TeldeRia.Common.Data;
public class OtherRolePetContext : BaseContext
{
    public RoleDataSelect RoleData;
    public PetClientData petData;
    public OtherRolePetContext(RoleDataSelect Data)
        : base(UIType.OtherRolePetView)
    {
        this.RoleData = Data;
    }

    public OtherRolePetContext(PetClientData Data)
        : base(UIType.OtherRolePetView)
    {
        this.petData = Data;
    }
}
