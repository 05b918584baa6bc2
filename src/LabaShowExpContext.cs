/*
 * Context for UIFramework.UIType.LabaShowExpView that attaches the given LaPaExpData to its view
 * type.
 */
using TeldeRia.Common.Data;

public class LabaShowExpContext : UIFramework.BaseContext
{
    public LabaShowExpContext(LaPaExpData _LaPaExpData) : base(UIFramework.UIType.LabaShowExpView)
    {
        ViewType.Data = _LaPaExpData;
    }
}
