/*
 * Opens BatchUseView with the chosen item stored as the view data.
 */
using TeldeRia.Common.Data;
using UIFramework;

public class BatchUseContext : BaseContext
{

    public BatchUseContext(GoodsData data)
        : base(UIType.BatchUseView)
    {
        this.ViewType.Data = data;
    }
}
