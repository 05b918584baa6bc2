/*
 * Context that opens the RoleCreator view and carries the bHasRole flag.
 */
using UIFramework;

public class RoleCreatorContext : BaseContext
{
    public bool bHasRole = false;

    public RoleCreatorContext()
        : base(UIType.RoleCreator)
    {

    }
}
