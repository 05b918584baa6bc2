// A role's sex (RoleSex): 0 female, 1 male.
public enum MSex
{
    Female = 0
}
