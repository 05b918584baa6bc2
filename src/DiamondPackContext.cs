/*
 * Builds the context that opens the diamond pack view and hands it the prize data through
 * ViewType.Data.
 */
using TeldeRia.Common.Data;
using UIFramework;

/// <summary>
/// 钻石礼包的界面的上下文.
/// </summary>
public class DiamondPackContext : BaseContext
{
    /// <summary>
    /// 构造方法
    /// </summary>
    public DiamondPackContext(DiamondPrizeInfoResData data)
        : base(UIFramework.UIType.DiamondPackView)
    {
        this.ViewType.Data = data;
    }
}
