/*
 * Places where a goods item is held or shown, numbered from None at -1 through MasterShop at 29
 * with no gaps.
 */
namespace TeldeRia.Common.Enum
{
    public enum GoodsOwnerTypes
    {
        None = -1,
        SelfBag = 0,
        OtherRole = 1,
        FallGoods = 2,
        Exchange = 3,
        SelfStall = 4,
        OtherStall = 5,
        SelfPet = 6,
        GoodsPack = 7,
        SelfOnSale = 8,
        OtherOnSale = 9,
        AllOthersOnSale = 10,
        WaBaoGoods = 11,
        SysGifts = 12,
        UpgradeEquip = 13,
        OtherRole2 = 14,
        ViewTaskInfo = 15,
        YangGongBK = 16,//养功宝箱
        QuickEnchance = 17,
        QuickForge=18,
        ChatGoods=19,
        /// <summary>
        /// EmailFujian, NPCSale and BaoKuJiangLi take 20, 21 and 22 after ChatGoods, which lines
        /// them up with the explicit 23 of mallSale.
        /// </summary>
        EmailFujian,
        NPCSale,
        BaoKuJiangLi,
        mallSale = 23,
        SelfBagNoMenu = 24,
        Lianlu =25,
        /// <summary>
        /// Guide, JiaoYiShuo, YuansuBag and MasterShop follow Lianlu implicitly as 26 to 29.
        /// </summary>
        Guide,
        JiaoYiShuo,
        YuansuBag,
        MasterShop       //师徒副本商店 
    }
}
