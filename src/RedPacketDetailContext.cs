using UIFramework;

/// <summary>
/// Opens RedPacketDetail; the view picks the envelope from RedPacketView's current tab.
/// </summary>
public class RedPacketDetailContext : BaseContext
{
    public RedPacketDetailContext() : base(UIType.RedPacketDetail)
    {
    }
}
