/*
 * Linked UI ids, mostly multiples of 10 from 10 to 320 plus WaBaoNew at 400, with None as -1.
 */
namespace TeldeRia.Common.Enum
{
	public enum UIGuanLianTypes
	{
		None = -1,
		WaBao = 10,
		SkillLearn = 20,
		GetHorse = 30,
		GetPet = 40,
		GoodsPack = 50,
		BatchYinPiao = 60,
		OpenYangGong = 70,
		QuickForge = 80,
		QuickEnchance = 90,
		QuickHorseProg = 100,
		QuickJingMai = 110,
		LingLiGuanZhu = 120,
		WaBaoByYaoShi = 140,
		SubForge = 160,
		BornIndexUpdate = 170,
		EquipInherit = 180,
		EnchanceEquip = 190,
		TianShengEquip = 200,
		QianHuaChuanCheng = 210,
		ShenZhuangLianHua = 220,
		ZaJinDan = 230,
		/// <summary>
		/// Implicit members take the previous value plus one: JingLingZhaoHuan is 231,
		/// ZhuangbeiXilian 251 and ZhuHun 321.
		/// </summary>
		JingLingZhaoHuan,
		JingLian = 240,
		ZhuangbeiZhuijia = 250,
		ZhuangbeiXilian,
		MengpiaoHecheng = 260,
		ChibangHecheng = 270,
		GuoshiHecheng = 280,
		Tujian = 290,
		Chibang = 300,
		ShengqiZaizao = 310,
		ZhuLing = 320,
		ZhuHun,
		WaBaoNew = 400
	}
}
