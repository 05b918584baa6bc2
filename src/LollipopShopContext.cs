/*
 * Carries the tab and goods ID that the lollipop shop view opens with.
 */
using UIFramework;

public class LollipopShopCallInfo
{
    public int ToPage;
    public int ID;
    /// <summary>
    /// With the defaults of -1, the view opens the first tab and selects that tab's first row.
    /// </summary>
    public LollipopShopCallInfo(int pageID = -1, int id = -1)
    {
        ToPage = pageID;
        ID = id;
    }

}

public class LollipopShopContext : BaseContext
{
    public LollipopShopCallInfo CallInfo;
    public LollipopShopContext(LollipopShopCallInfo info)
        : base(UIType.LollipopShopView)
    {
        CallInfo = info;
    }
}
