using UIFramework;

/// <summary>Opens the red packet rules (RedPacketDesc).</summary>
public class RedPacketDescContext : BaseContext
{
    public RedPacketDescContext() : base(UIType.RedPacketDesc)
    {
    }
}
