/// <summary>
/// 历史搜索的item
/// </summary>
public class HistoryItem {
    /// <summary>
    /// The constructor replaces this default, even with null.
    /// </summary>
    public string word = string.Empty;
    public string goodsName;
    public TeldeRia.Common.Data.GoodsData goodsD = null;
    /// <summary>
    /// Sets only word; goodsName and goodsD remain null.
    /// </summary>
    public HistoryItem( string t ) {
        word = t;
    }
}
