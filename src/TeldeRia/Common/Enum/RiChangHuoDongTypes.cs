/*
 * Daily activity ids: 1 to 8 are regular, and VIP activities sit just above VIPHuoDongBaseIndex at
 * 10000.
 */
namespace TeldeRia.Common.Enum
{
	public enum RiChangHuoDongTypes
	{
		BloodCastle = 1,
		Demon = 2,
		HuangJin = 3,
		Battle = 4,
		PKKing = 5,
		AngelTemple = 6,
		GuZhanChang = 7,
		ShuiJingHuanJing = 8,
		VIPHuoDongBaseIndex = 10000,
		BossZhiJia = 10001,
		HuangJinShengDian = 10002
	}
}
