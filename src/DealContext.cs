/// <summary>
/// Registers as UIType.DealView and carries the counterpart's ID, name, level, occupation code and
/// DealUIType flag, which DealView.OnEnter copies into its own fields.
/// </summary>
public class DealContext : UIFramework.BaseContext
{
    public string OtherRoleID;
    public string otherRoleName;
    public string otherRoleLv;
    public string otherRoleOcc;
    public string DealUIType;

    public DealContext(string OtherRoleID, string Name, string Level, string Occ, string DealUIType) : base(UIFramework.UIType.DealView)
    {
        this.OtherRoleID = OtherRoleID;
        otherRoleName = Name;
        otherRoleLv = Level;
        otherRoleOcc = Occ;
        this.DealUIType = DealUIType;
    }
}
