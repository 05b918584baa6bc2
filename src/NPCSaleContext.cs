/*
 * Holds the data needed to open the NPC sale view: a sale id, an optional goods config entry, a
 * quantity and a mask flag. NPCSaleContext passes this struct to the view as its data.
 */
using UIFramework;
using TeldeRia;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Data;

public struct NPCSalePos
{
    public int count;

    public int NPCSaleid;

    /// <summary>
    /// Null when built with the constructor that takes no goods id.
    /// </summary>
    public GoodNode Goodid;

    public bool needMask;

    public NPCSalePos(int saleId, int goodId, bool mask = false)
    {
        NPCSaleid = saleId;
        Goodid = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
        needMask = mask;
		count = 1;
    }    
    public NPCSalePos(int saleId, bool mask = false)
    {
        NPCSaleid = saleId;
        Goodid = null;
        needMask = mask;
		count = 1;
    }

	public NPCSalePos(int saleId, int goodId, int needCount, bool mask = false)
	{
		NPCSaleid = saleId;
		Goodid = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodId);
		needMask = mask;
		// Quantities below 2 become 1, e.g. 0 or -3 give 1 and 5 stays 5.
		count = needCount <= 1 ? 1 : needCount;
	}
}

public class NPCSaleContext : BaseContext
{
    public NPCSaleContext(NPCSalePos NPCSaleId)
        : base(UIType.NPCSaleView)
    {
        ViewType.Data = NPCSaleId;
    }
}
