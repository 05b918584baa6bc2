/*
 * Carries the arguments for opening JiaoYiSuoView: a goods ID, the shop type, the starting page, a
 * quick-buy flag, an equipment flag and the required count. Each constructor sets a different
 * subset of these fields. The quick-buy constructor picks the shop type from a config lookup on
 * the goods ID. The remaining fields keep their declared defaults.
 */
using TeldeRia.Common.Manager;
using UIFramework;
using UnityEngine;
public class JiaoYiSuoContext : BaseContext
{
    /// <summary>
    /// Stays -1 when the bool constructor is used, because that constructor takes no goods ID.
    /// </summary>
    public int goodid = -1;
    public bool bEquip = false;
    public JiaoyisuoType Type = JiaoyisuoType.JinbiPlayerShop;
    public JiaoyisuoType pageType = JiaoyisuoType.Buy;
    public bool isQuickBuy = false;
    public int needCount = 0;

    public JiaoYiSuoContext(int id, JiaoyisuoType type = JiaoyisuoType.JinbiPlayerShop,
        JiaoyisuoType page = JiaoyisuoType.Buy) : base(UIType.JiaoYiSuoView)
    {
        goodid = id;
        Type = type;
        pageType = page;
        needCount = 1;
    }

    public JiaoYiSuoContext(int id, int needCount,JiaoyisuoType type = JiaoyisuoType.JinbiPlayerShop,
     JiaoyisuoType page = JiaoyisuoType.Buy) : base(UIType.JiaoYiSuoView)
    {
        goodid = id;
        Type = type;
        pageType = page;
        // Counts below 2 are clamped to 1. For example, 0 or -3 become 1, while 5 stays 5.
        this.needCount = needCount<=1 ? 1 : needCount;
    }

    public JiaoYiSuoContext(bool be = false) : base(UIType.JiaoYiSuoView)
    {
        bEquip = be;
        needCount = 1;
    }

    public JiaoYiSuoContext(int id, bool quickBuy) : base(UIType.JiaoYiSuoView)
    {
        goodid = id;
        isQuickBuy = quickBuy;
        // Goods with a ConfigGoodsType node open the GongXunPlayerShop type; all others open JinbiPlayerShop.
        Type = DataTableManager.Get<ConfigGoodsType>().GetNodeByGoodsID(id) == null ? JiaoyisuoType.JinbiPlayerShop : JiaoyisuoType.GongXunPlayerShop;
        pageType = JiaoyisuoType.Buy;
        needCount = 1;
    }
}
