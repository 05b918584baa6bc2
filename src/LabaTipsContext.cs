/*
 * Carries a buff ID and a multiplier string into LabaTipsView through the context's view data.
 */
using UIFramework;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;

public class LabaTipsViewData
{
    public int buffID;
    /// <summary>
    /// Kept as a string and inserted into the tip name's format placeholder.
    /// </summary>
    public string multiple;

    public LabaTipsViewData(int i_buffID, string i_multiple)
    {
        buffID = i_buffID;
        multiple = i_multiple;
    }
}

public class LabaTipsContext : BaseContext
{
    public LabaTipsContext(LabaTipsViewData data)
        : base(UIType.LabaTipsView)
    {
        ViewType.Data = data;
    }
}
