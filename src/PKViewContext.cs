/*
 * Carries one PK's result data into the PK view, which it opens as UIType.PKView.
 */
using UIFramework;
using TeldeRia.Common.Data;

public class PKViewContext : BaseContext
{
    public PKResultData PKData;

    public PKViewContext(PKResultData pkData)
        : base(UIType.PKView)
    {
        PKData = pkData;
    }
}
