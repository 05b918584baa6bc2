/*
 * Groups goods IDs as compile-time constants, which are copied into each caller.
 */
namespace TeldeRia.Common.Manager
{
    /// <summary>
    /// 系统帮助点击物品与成就counterid关系
    /// </summary>
    public static class HelpGoodsIDs
    {
        public const int XiaoZhiLiaoYaoShui = 1011; // 小治疗药水
        public const int BaoXiang5 = 7004; //开启
        /// <summary>
        /// int.MaxValue (2147483647) lies far above the other IDs.
        /// </summary>
        public const int AnyGoods = int.MaxValue; //除制定物品外对有任意物品操作，某些引导使用
    }
}
