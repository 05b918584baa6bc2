using TeldeRia.Common.Data;
using UIFramework;

/// <summary>
/// Opens SendRedPacket on the given tab. redPackGoods stays null unless an envelope item opens the
/// view, which then sends that item.
/// </summary>
public class SendRedPacketContext : BaseContext
{
    public int toggleType;
    public GoodsData redPackGoods;

    public SendRedPacketContext(int toggleType) : base(UIType.SendRedPacket)
    {
        this.toggleType = toggleType;
    }
}
