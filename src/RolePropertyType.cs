// The base attributes a pet type's core aptitude names (system parameter PetAttrType<n>CoreApt).
public enum RolePropertyType
{
    Strength,
    Intelligence,
    Dexterity,
    Constitution
}
