/*
 * Mixed goods constants: two negative ids, sale and return limits of 16 and 250, and fixed
 * positive goods ids.
 */
namespace TeldeRia.Common.Enum
{
	public enum SaleGoodsConsts
	{
		SaleGoodsID = -1,
		PortableGoodsID = -1000,
		MaxSaleNum = 16,
		MaxReturnNum = 250,
		JinDanGoodsID = 2000,
		YuanShuGoodsID = 3000,
		YuanShuGoodsIDByUsed = 3001,
		PetBagGoodsID = 4000,
		UsingDemonGoodsID = 5000,
		BaiTanJinBiGoodsID = 50200
	}
}
