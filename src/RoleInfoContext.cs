/*
 * Context for the RoleInfoView UI type, carrying two public indices that default to zero when the
 * constructor omits them.
 */
using DG.Tweening;
using UIFramework;
public class RoleInfoContext : UIFramework.BaseContext
{
    public int firstIndex = 0;
    public int secondIndex = 0;

    public RoleInfoContext(int firstIndex = 0, int secondIndex = 0) : base(UIType.RoleInfoView)
    {
        this.firstIndex = firstIndex;
        this.secondIndex = secondIndex;
    }
}
