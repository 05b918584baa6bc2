/*
 * Builds a UI context for UIType.HouseView, passing an integer through ViewType.Data.
 */
using UIFramework;
public class HouseContext : BaseContext
{

    public HouseContext(int data=0) : base(UIType.HouseView)
    {
        ViewType.Data = data;
    }
}
