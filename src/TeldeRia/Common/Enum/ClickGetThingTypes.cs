/*
 * Kinds of click actions on goods, numbered explicitly and without gaps from Forge 0 to ClickEquip
 * 18.
 */
using System;

namespace TeldeRia.Common.Enum
{
	public enum ClickGetThingTypes
	{
		/// <summary>
		/// At -1, None stays outside the 0-based range of real kinds.
		/// </summary>
		None = -1,
		Forge = 0,
		Enchance = 1,
		SaleOut = 2,
		EquipUp = 3,
		EnchaseEquip = 4,
		EnchaseJewel = 5,
		PetSite = 6,
		Exchange = 7,
        BGGoods=8,
        QuickEnchance = 9,
        QuickForge = 10,
        SubForge = 11,
        ZhuangBeiChuanCheng = 12,
        TianSheng = 13,
        DestroyGoods = 14,
        MendEquipment = 15,          //修理装备
        SaleGoodsToNpc = 16,         //卖给NPC物品
        JinDan = 17,                 //金丹
        ClickEquip = 18,             //点击装备
	}
}
