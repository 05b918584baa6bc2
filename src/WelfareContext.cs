/*
 * Packs a WelfareMode and an optional ID (default 0) into WelfareData and opens WelfareView with
 * it through the context base.
 */
using UIFramework;

/// <summary>
/// 福利上下文
/// </summary>
public class WelfareContext : BaseContext
{
    public WelfareContext(WelfareData theData)
        : base(UIType.WelfareView)
    {
        ViewType.Data = theData;
    }
}

public class WelfareData
{
    public WelfareMode theMode;
    public int m_ID;
    public WelfareData(WelfareMode pack, int id = 0)
    {
        theMode = pack;
        m_ID = id;
    }
}
